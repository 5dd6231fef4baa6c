/*
 * Serialises the annotations held by an SNoteManager to JSON and writes them to a .annotation file
 * beside the given archive name, optionally moving that file into the zip archive.
 * WriteAnnotationFile gets the JSON from GetNotesJSONString, which calls GetSingleObject once per
 * annotation. When asked, AddAnnotationToSVLX then puts the file into the archive, after
 * RemoveFile drops any existing annotation entries.
 */
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Ionic.Zip;
using System.Collections;

namespace MIROVIA.SView.Base.Extern
{
    public class SNoteWriter
    {
        private SNoteManager sManager;
        private String fileName;
        private String annotationFile;
        private String annotationFileName;

        public SNoteWriter(SNoteManager annotationManager, String name)
        {
            this.sManager = annotationManager;
            this.fileName = name;
        }

        /**
        * 将标注信息写入临时.annotation文件,或者svlx文件
        * @return 0:成功 非0:失败
        */
        public int WriteAnnotationFile(bool isSaveSvlx)
        {
            int result = 0;

            // For example, C:\models\pump.svlx gives C:\models\pump.annotation, and
            // annotationFileName becomes pump.annotation.
            annotationFile = fileName.Substring(0, fileName.LastIndexOf('.')) + ".annotation";
            int lastIndexOfFile = annotationFile.LastIndexOf('\\');
            annotationFileName = annotationFile.Substring(lastIndexOfFile + 1, annotationFile.Length - lastIndexOfFile - 1);

            //生成文件流
            String annotationJson = GetNotesJSONString(sManager.GetAnnotationList());
            File.WriteAllText(annotationFile, annotationJson);

            // With isSaveSvlx false, the .annotation file stays on disk beside the archive and the
            // result is 0.
            if (isSaveSvlx)
            {
                result = AddAnnotationToSVLX();
            }

            return result;
        }

        /**
		 * 批注信息数据转换为一个Json格式的字符串
		 * 
		 * @return
		 */
        public String GetNotesJSONString(List<M3DCLI.SAnnotation> notelist)
        {
            // The output shape is {"annotations": [ ... ]} in list order; an empty list yields an
            // empty array.
            JObject bodyData = new JObject();
            JArray arrayAnnotations = new JArray();
            foreach (M3DCLI.SAnnotation sAnnotation in notelist)
            {
                arrayAnnotations.Add(GetSingleObject(sAnnotation));
            }
            bodyData.Add("annotations", arrayAnnotations);

            return bodyData.ToString();
        }
        //获得批注后台管理的一个批注对象
        public JObject GetSingleObject(M3DCLI.SAnnotation sAnnotation)
        {
            JObject annotation = new JObject();

            annotation.Add("createID", new JValue(sAnnotation.GetCreateID()));
            // The annotation type is stored as its numeric value cast to long.
            annotation.Add("type", new JValue((long)sAnnotation.GetAnnotationType()));
            annotation.Add("text", new JValue(sAnnotation.GetText()));
            // leaderLine, envelope, stub and fixed are always written; the two colours are written
            // only when present, as r, g, b, a.
            annotation.Add("leaderLine", new JValue(sAnnotation.GetHaveLenderLine()));
            annotation.Add("envelope", new JValue(sAnnotation.GetHaveEnvelope()));
            annotation.Add("stub", new JValue(sAnnotation.GetHaveStub()));
            annotation.Add("fixed", new JValue(sAnnotation.GetFixed()));
            if (sAnnotation.GetFrameColor() != null)
            {

                JArray frameColor = new JArray();
                frameColor.Add(sAnnotation.GetFrameColor().m_r);
                frameColor.Add(sAnnotation.GetFrameColor().m_g);
                frameColor.Add(sAnnotation.GetFrameColor().m_b);
                frameColor.Add(sAnnotation.GetFrameColor().m_a);
                annotation.Add("frameColor", frameColor);
            }
            if (sAnnotation.GetFillColor() != null)
            {
                JArray fillColor = new JArray();
                fillColor.Add(sAnnotation.GetFillColor().m_r);
                fillColor.Add(sAnnotation.GetFillColor().m_g);
                fillColor.Add(sAnnotation.GetFillColor().m_b);
                fillColor.Add(sAnnotation.GetFillColor().m_a);
                annotation.Add("fillColor", fillColor);
            }

            // Both positions are read without a null check, so every annotation must supply
            // annotationPos and centerPos.
            Vector3 annotationPos = sAnnotation.GetAnnotationPos();
            JArray annotationPosJArray = new JArray();
            annotationPosJArray.Add(annotationPos.m_x);
            annotationPosJArray.Add(annotationPos.m_y);
            annotationPosJArray.Add(annotationPos.m_z);
            annotation.Add("annotationPos", annotationPosJArray);

            Vector3 centerPos = sAnnotation.GetCenterPos();
            JArray centerPosJArray = new JArray();
            centerPosJArray.Add(centerPos.m_x);
            centerPosJArray.Add(centerPos.m_y);
            centerPosJArray.Add(centerPos.m_z);
            annotation.Add("centerPos", centerPosJArray);


            //作者信息
            JObject jAttributes = new JObject();
            jAttributes.Add("guid", new JValue(sAnnotation.GetGUID()));
            // createTime is always written as an empty string; guid and author come from the
            // annotation.
            jAttributes.Add("createTime", new JValue(""));
            jAttributes.Add("author", new JValue(sAnnotation.GetAuthor()));
            annotation.Add("attributes", jAttributes);

            return annotation;
        }

        /**
		 * 将Json格式的标注数据文件添加到SVLX格式文件中
		 * 
		 * @return 0:成功 非0:失败
		 */
        private int AddAnnotationToSVLX()
        {
            int result = 0;

            try
            {
                //加入Zip文件
                using (ZipFile nzip = new ZipFile(fileName, Encoding.UTF8))
                {
                    if (System.IO.File.Exists(annotationFile))
                    {
                        // Existing entries with the annotation extension are removed before the
                        // new file is added, leaving exactly one after Save.
                        RemoveFile(nzip, "annotation");
                        nzip.AddFile(annotationFile, "./");
                        nzip.Save();
                    }

                }
            }
            catch (Exception ex)
            {
                // A zip failure returns 1, not the -1 used by SLightWriter. It returns before the
                // delete, so the temp file remains on disk.
                return 1;
                
            }

            // Reached only on success; File.Delete does not throw if the file is already gone.
            System.IO.File.Delete(annotationFile);

            return result;
        }

        /**
		 * 移除Zip文件中指定后缀的文件
		 * 
		 * @param zipFile
		 * @param fileExt
		 */
        private void RemoveFile(ZipFile zipFile, String fileExt)
        {
            ICollection<ZipEntry> zes = zipFile.Entries;
            // Entries are gathered first and removed after the loop, so Entries is not changed
            // during enumeration; the extension comparison is case-sensitive.
            List<ZipEntry> list = new List<ZipEntry>();
            foreach (ZipEntry ze in zes)
            {
                if (ze.FileName.Substring(ze.FileName.LastIndexOf('.') + 1, ze.FileName.Length - ze.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    list.Add(ze);
                }

            }
            foreach (ZipEntry ze in list)
            {
                zipFile.RemoveEntry(ze);
            }

        }
    }
}
