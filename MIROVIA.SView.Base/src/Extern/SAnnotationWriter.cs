/*
 * Turns the annotations held by an SAnnotationManager into JSON and stores it as a ".annotation"
 * entry inside the SVLX archive, which is handled as a zip file. WriteAnnotationFile builds a
 * temporary file path next to the archive by swapping the archive's extension, writes the JSON
 * there, and then calls AddAnnotationToSVLX. That method opens the archive, drops every entry
 * whose extension is "annotation", adds the new file at the root, saves, and deletes the temporary
 * file. WriteAnnotationFileTo writes the same JSON to any chosen path and leaves the archive
 * untouched.
 */
using System;
using System.IO;
using Ionic.Zip;
using M3DCLI;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 向SVLX文件中写入批注的类
    /// </summary>
    public class SAnnotationWriter
    {
        private SAnnotationManager sManager;
        /// <summary>
        /// Path of the SVLX archive. It must contain a '.', because the annotation path is built by
        /// cutting the name at the last one.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Temporary file path set by WriteAnnotationFile and read by AddAnnotationToSVLX, so
        /// AddAnnotationToSVLX only works after WriteAnnotationFile has run.
        /// </summary>
        private string annotationFile;
        private string annotationFileName;

        public SAnnotationWriter(SAnnotationManager annotationManager,string name)
        {
            this.sManager = annotationManager;
            this.fileName = name;
        }
        
        /// <summary> 
		/// 将批注写入SVLX文件中
		/// </summary>
		/// <returns>为0：成功</returns>
        public int WriteAnnotationFile()
        {
			int ret = 0;
            // Swaps the extension, for example "C:\models\part.svlx" becomes
            // "C:\models\part.annotation". Without a '.', LastIndexOf returns -1 and Substring
            // throws.
            annotationFile = fileName.Substring(0, fileName.LastIndexOf('.')) + ".annotation";
            int indexName = annotationFile.LastIndexOf('\\');
            // Keeps only the text after the last backslash, for example "part.annotation". With no
            // backslash, indexName is -1 and the whole string is kept.
            annotationFileName = annotationFile.Substring(indexName + 1, annotationFile.Length - indexName - 1);
            // Overwrites any existing file. The file has to be on disk first, because
            // AddAnnotationToSVLX leaves the archive unchanged when the file is missing.
            File.WriteAllText(annotationFile, getAnnotationText());
            // 0 on success or when the file was missing; -1 when opening, editing or saving the
            // archive threw.
            ret = AddAnnotationToSVLX();
			return ret;
        }

        /// <summary>
        /// 将批注写入到指定位置
        /// </summary>
        /// <param name="filePath"></param>
        public void WriteAnnotationFileTo(String filePath) {
            // Writes only the JSON; it does not change the archive or the temporary path fields.
            File.WriteAllText(filePath, getAnnotationText());
        }

        /// <summary>
        /// Builds {"annotations":[...]} with one object per annotation, in the manager's order. An
        /// empty manager gives an empty array. Colors are written as [r,g,b,a], positions as
        /// [x,y,z], and the type as its numeric value through the long cast.
        /// </summary>
        private string getAnnotationText() {
            JObject jAnnotationObject = new JObject();
            JArray jAnnotationArray = new JArray();
            foreach (SAnnotation annotation in sManager.Annotations)
            {
                JObject jAnnotation = new JObject();
                jAnnotation.Add("createID", new JValue(annotation.GetCreateID()));
                jAnnotation.Add("type", new JValue((long)annotation.GetAnnotationType()));
                jAnnotation.Add("text", new JValue(annotation.GetText()));
                jAnnotation.Add("leaderLine", new JValue(annotation.GetHaveLenderLine()));
                jAnnotation.Add("envelope", new JValue(annotation.GetHaveEnvelope()));
                jAnnotation.Add("stub", new JValue(annotation.GetHaveStub()));
                jAnnotation.Add("fixed", new JValue(annotation.GetFixed()));
                // The frameColor and fillColor keys are left out when the color is null, so
                // readers must treat them as optional.
                if (annotation.GetFrameColor() != null)
                {
                    JArray jColor = new JArray();
                    jColor.Add(annotation.GetFrameColor().m_r);
                    jColor.Add(annotation.GetFrameColor().m_g);
                    jColor.Add(annotation.GetFrameColor().m_b);
                    jColor.Add(annotation.GetFrameColor().m_a);
                    jAnnotation.Add("frameColor", jColor);
                }
                if (annotation.GetFillColor() != null)
                {
                    JArray jColor = new JArray();
                    jColor.Add(annotation.GetFillColor().m_r);
                    jColor.Add(annotation.GetFillColor().m_g);
                    jColor.Add(annotation.GetFillColor().m_b);
                    jColor.Add(annotation.GetFillColor().m_a);
                    jAnnotation.Add("fillColor", jColor);
                }
                SyriNex.Vector3 position = annotation.GetAnnotationPos();
                JArray jPos = new JArray();
                jPos.Add(position.m_x);
                jPos.Add(position.m_y);
                jPos.Add(position.m_z);
                jAnnotation.Add("annotationPos",jPos);
                // broadPos is a Vector2 and is written only for annotations marked fixed.
                if (annotation.GetFixed())//固定在屏幕中的
                {
                    SyriNex.Vector2 broad = annotation.GetBroadPos();
                    JArray jBroad = new JArray();
                    jBroad.Add(broad.m_x);
                    jBroad.Add(broad.m_y);
                    jAnnotation.Add("broadPos", jBroad);
                }
                SyriNex.Vector3 centerPos = annotation.GetCenterPos();
                JArray jCenterPos = new JArray();
                jCenterPos.Add(centerPos.m_x);
                jCenterPos.Add(centerPos.m_y);
                jCenterPos.Add(centerPos.m_z);
                jAnnotation.Add("centerPos", jCenterPos);
                jAnnotationArray.Add(jAnnotation);
            }
            jAnnotationObject.Add("annotations", jAnnotationArray);
            // JObject.ToString() gives indented JSON text.
            return jAnnotationObject.ToString();
        }

        /// <summary>
        /// 将批注文件添加到SVLX文件中
        /// </summary>
        /// <returns></returns>
        private int AddAnnotationToSVLX()
        {
            int ret = 0;
            try
            {
                // Entry names in the archive are read and written as UTF-8.
                using (ZipFile zip = new ZipFile(fileName, System.Text.Encoding.UTF8))
                {
					if (File.Exists(annotationFile))
					{
						// Old entries are removed first so the archive keeps a single annotation
						// entry and AddFile does not hit a name that already exists.
						RemoveFile(zip, "annotation");
						// "./" puts the entry at the archive root, named after the temporary file.
						zip.AddFile(annotationFile,"./");
						zip.Save();
					}
                }
            }
            catch (Exception)
            {
                // On this path the temporary file stays on disk, because the return skips the
                // delete below.
                return -1;
            }
            // Reached on success and also when the temporary file did not exist.
            File.Delete(annotationFile);
            return ret;
        }

        /// <summary>
        /// 去掉指定扩展名的文件
        /// </summary>
        /// <param name="zipFile">Zip文件</param>
        /// <param name="fileExt">文件类型</param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            // Compares the text after the last '.' case-sensitively, so "notes.annotation" matches
            // "annotation"; a name with no '.' is compared whole. Matches are collected first and
            // removed afterwards, because removing entries while enumerating Entries would break
            // the enumeration.
            System.Collections.Generic.ICollection<ZipEntry> collectionEntries = zipFile.Entries;
            System.Collections.Generic.List<ZipEntry> entriesToRemove = new System.Collections.Generic.List<ZipEntry>();

            foreach (ZipEntry entry in collectionEntries)
            {
                if (entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                    entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    entriesToRemove.Add(entry);
                }
            }

            foreach (ZipEntry entry in entriesToRemove)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
