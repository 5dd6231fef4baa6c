/*
 * Serializes all of the manager's measurements into JSON with a single top-level "measures" array.
 * WriteMeasureFileTo writes that text to any given path. WriteMeasureFile instead writes a
 * ".measure" file next to the svlx file and packs it into the svlx zip. Before packing, existing
 * entries with that extension are removed, and after a successful save the loose file is deleted.
 * The measureFile field is set in WriteMeasureFile and read by AddMeasureToSVLX, so the two must
 * run in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Native
{
    /// <summary>
    /// 写测量json的类
    /// </summary>
    public class MeasureWriter
    {
        private MeasureManager _measureManager;
        private string svlxFileName;
        private string measureFile;
        private string measureFileName;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="measureManager">测量管理器</param>
        /// <param name="fileName">要写入测量的svlx文件名</param>
        public MeasureWriter(MeasureManager measureManager, string fileName)
        {
            _measureManager = measureManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 写测量json文件并添加到svlx文件中
        /// </summary>
        /// <returns>为0：成功</returns>
        public int WriteMeasureFile()
        {
            int result = 0;
            // Swaps the extension: "D:\a\part.svlx" becomes "D:\a\part.measure". A name with no
            // '.' makes Substring(0, -1) throw ArgumentOutOfRangeException.
            measureFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".measure";  //*.measure路径
            measureFileName = measureFile.Substring(measureFile.LastIndexOf('\\') + 1, measureFile.Length - measureFile.LastIndexOf('\\') - 1);  //*.measure文件名
            File.WriteAllText(measureFile, GetMeasureText(_measureManager.GetMeasures()));
            // Returns 0 on success, or -1 if updating the zip failed.
            result = AddMeasureToSVLX();

            return result;
        }

        /// <summary>
        /// 写测量json文件输出到指定目录
        /// </summary>
        public void WriteMeasureFileTo(string filePath)
        {
            File.WriteAllText(filePath, GetMeasureText(_measureManager.GetMeasures()));
        }

        /// <summary>
        /// 通过测量生成Json字符串
        /// </summary>
        /// <returns></returns>
        public String GetMeasureText(List<SMeasure> measures)
        {
            JObject measureJObject = new JObject();
            JArray measureJArray = new JArray();
            foreach (SMeasure sMeasure in measures)
            {
                measureJArray.Add(GetSingleObject(sMeasure));
            }
            measureJObject.Add("measures", measureJArray);
            // JToken.ToString produces indented JSON.
            return measureJObject.ToString();
        }

        /// <summary>
        /// Builds one measure's object with the keys createID, type, text, position, lines, points
        /// and attributes. Every position or point is written as an [x, y, z] array.
        /// </summary>
        public JObject GetSingleObject(SMeasure sMeasure)
        {
            JObject measureJObject = new JObject();
            //创建ID
            measureJObject.Add("createID", new JValue(sMeasure.GetCreateID()));

            //type
            measureJObject.Add("type", new JValue(sMeasure.GetMeasureType()));

            //值
            measureJObject.Add("text", new JValue(sMeasure.GetMeasureValue()));
            
            //文字位置
            Vector3 textPosition = sMeasure.GetTextPosition();
            JArray textPositionJArray = new JArray();
            textPositionJArray.Add(textPosition.m_x);
            textPositionJArray.Add(textPosition.m_y);
            textPositionJArray.Add(textPosition.m_z);
            measureJObject.Add("position", textPositionJArray);

            //线段
            JArray linePortion = new JArray();  //测量的所有线段
            foreach (var line in sMeasure.GetLines())  //遍历线段
            {
                // Null lines are skipped. A line's "color" key, an [r, g, b, a] array, is omitted
                // when its color is null.
                if (line != null)
                {
                    //测量线属性
                    JObject lineJObject = new JObject();
                    var name = line.GetName();     //线名字
                    var startPoint = line.GetStartPoint();  //线起点
                    var endPoint = line.GetEndPoint();      //线终点
                    var color = line.GetColor();    //线颜色
                    lineJObject.Add("name", new JValue(name));
                    //线起点
                    JArray startPointJArray = new JArray();
                    startPointJArray.Add(startPoint.m_x);
                    startPointJArray.Add(startPoint.m_y);
                    startPointJArray.Add(startPoint.m_z);
                    lineJObject.Add("startPoint", startPointJArray);
                    //线终点
                    JArray endPointJArray = new JArray();
                    endPointJArray.Add(endPoint.m_x);
                    endPointJArray.Add(endPoint.m_y);
                    endPointJArray.Add(endPoint.m_z);
                    lineJObject.Add("endPoint", endPointJArray);
                    if (color != null)
                    {
                        //颜色
                        JArray colorJArray = new JArray();
                        colorJArray.Add(color.m_r);
                        colorJArray.Add(color.m_g);
                        colorJArray.Add(color.m_b);
                        colorJArray.Add(color.m_a);
                        lineJObject.Add("color", colorJArray);
                    }
                    linePortion.Add(lineJObject);
                }
            }
            measureJObject.Add("lines", linePortion);

            //点
            JArray pointPortion = new JArray();  //测量的所有点
            foreach (var point in sMeasure.GetPoints())  //遍历点
            {
                // Null points are skipped. Each point records its draw type, its size and its
                // coordinates.
                if (point != null)
                {
                    //测量点属性
                    JObject pointJObject = new JObject();
                    int type = point.GetDrawType();
                    float size = point.GetSize();
                    var position = point.GetPoint();  //点的坐标
                    pointJObject.Add("type", new JValue(type));
                    pointJObject.Add("size", new JValue(size));
                    //坐标
                    JArray positionJArray = new JArray();
                    positionJArray.Add(position.m_x);
                    positionJArray.Add(position.m_y);
                    positionJArray.Add(position.m_z);
                    pointJObject.Add("point", positionJArray);
                    pointPortion.Add(pointJObject);
                }
            }
            measureJObject.Add("points", pointPortion);

            //属性相关
            JObject attributesJObject = new JObject();
            attributesJObject.Add("guid", sMeasure.GetGUID());
            //创建时间
            attributesJObject.Add("createTime", "");
            //创建人
            attributesJObject.Add("author", sMeasure.GetAuthor());
            measureJObject.Add("attributes", attributesJObject);
            return measureJObject;
        }

        /// <summary>
        /// 添加测量文件到svlx文件中
        /// </summary>
        /// <returns></returns>
        private int AddMeasureToSVLX()
        {
            int result = 0;
            try
            {
                // Opens the existing svlx as a zip, using UTF-8 for entry names. Any exception
                // returns -1 before the delete below, so the loose .measure file is then left on
                // disk.
                using (ZipFile zip = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    if (System.IO.File.Exists(measureFile))
                    {
                        // Old measure entries are removed first, so the archive ends up with only
                        // the newly written file. That file is added under the "./" directory.
                        RemoveFile(zip, "measure");
                        zip.AddFile(measureFile, "./");
                        zip.Save();
                    }
                }
            }
            catch (Exception)
            {
                return -1;
            }
            // Reached only after a successful save. A missing measure file also reaches here, and
            // File.Delete does not throw for a missing file.
            System.IO.File.Delete(measureFile);
            return result;
        }

        /// <summary>
        /// 除去zip文件中的某种类型文件
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="fileExt"></param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            // Compares the text after the last '.' of each entry name exactly and
            // case-sensitively, so "part.measure" gives "measure". Matching entries are collected
            // first and removed afterwards, so the entries collection is not changed while it is
            // being enumerated.
            ICollection<ZipEntry> zipEntries = zipFile.Entries;  //zip中文件
            List<ZipEntry> measureFiles = new List<ZipEntry>();  //zip中需要除去的文件
            foreach (ZipEntry zipEntry in zipEntries)
            {
                if (zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1, zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    measureFiles.Add(zipEntry);
                }
            }
            foreach (ZipEntry measureFileEntry in measureFiles)
            {
                zipFile.RemoveEntry(measureFileEntry);
            }
        }
    }
}
