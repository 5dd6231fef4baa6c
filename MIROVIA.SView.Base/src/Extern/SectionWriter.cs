using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 写剖切面json的类，与 SectionReader 读取的格式相同：
    /// {"sectionPlanes":[{createID, name, selectPos, normalPos, ShowClipPlane, ShowCappingPlane, visible}]}
    /// </summary>
    public class SectionWriter
    {
        private SectionManager _sectionManager;
        private string svlxFileName;
        private string sectionFile;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sectionManager">剖切管理器</param>
        /// <param name="fileName">要写入剖切面的svlx文件名</param>
        public SectionWriter(SectionManager sectionManager, string fileName)
        {
            _sectionManager = sectionManager;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 写剖切面json文件(*.section)并添加到svlx文件中
        /// </summary>
        /// <returns>为0：成功</returns>
        public int WriteSectionFile()
        {
            int result = 0;
            sectionFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".section";  //*.section路径
            File.WriteAllText(sectionFile, GetSectionText(_sectionManager.SectionPlanes));
            try
            {
                using (ZipFile zip = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    RemoveFile(zip, "section");
                    zip.AddFile(sectionFile, "./");
                    zip.Save();
                }
            }
            catch (Exception)
            {
                return -1;
            }
            File.Delete(sectionFile);
            return result;
        }

        /// <summary>
        /// 通过剖切面生成Json字符串
        /// </summary>
        public string GetSectionText(List<SSectionPlane> planes)
        {
            JArray planeJArray = new JArray();
            foreach (SSectionPlane plane in planes)
            {
                JObject planeJObject = new JObject();
                planeJObject.Add("createID", new JValue(plane.GetCreateId()));
                planeJObject.Add("name", new JValue(plane.GetName()));
                planeJObject.Add("selectPos", ToJArray(plane.GetCenterPoint()));
                planeJObject.Add("normalPos", ToJArray(plane.GetNormal()));
                planeJObject.Add("ShowClipPlane", new JValue(plane.GetShowClipPlane()));
                planeJObject.Add("ShowCappingPlane", new JValue(plane.GetShowCappingPlane()));
                planeJObject.Add("visible", new JValue(plane.Visible()));
                planeJArray.Add(planeJObject);
            }
            JObject sectionJObject = new JObject();
            sectionJObject.Add("sectionPlanes", planeJArray);
            return sectionJObject.ToString();
        }

        private static JArray ToJArray(Vector3 vector)
        {
            JArray array = new JArray();
            array.Add(vector.m_x);
            array.Add(vector.m_y);
            array.Add(vector.m_z);
            return array;
        }

        /// <summary>
        /// 除去zip文件中的某种类型文件
        /// </summary>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            List<ZipEntry> sectionFiles = new List<ZipEntry>();
            foreach (ZipEntry zipEntry in zipFile.Entries)
            {
                if (zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1) == fileExt)
                {
                    sectionFiles.Add(zipEntry);
                }
            }
            foreach (ZipEntry sectionFileEntry in sectionFiles)
            {
                zipFile.RemoveEntry(sectionFileEntry);
            }
        }
    }
}
