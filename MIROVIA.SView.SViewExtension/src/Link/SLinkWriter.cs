/*
 * Serializes the links held by an SLinkManager to a JSON .link file and stores that file inside
 * the SVLX zip archive. WriteLinkFile builds the JSON and writes it next to the SVLX.
 * AddLinkToSVLX then replaces every .link entry in the archive with the new file and deletes the
 * file on disk. The path fields carry state between the two calls, so AddLinkToSVLX relies on
 * WriteLinkFile having set them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Link
{
    /// <summary>
    /// 装配关系写入类
    /// </summary>
    public class SLinkWriter
    {
        private SLinkManager _LinkManager;
        private string _svlxFileName;
        private string _linkFile;
        private string _linkFileName;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="LinkManager"></param>
        public SLinkWriter(SLinkManager LinkManager)
        {
            _LinkManager = LinkManager;
        }
        /// <summary>
        /// 写入装配关系文件
        /// </summary>
        /// <param name="fileName">SVLX文件名</param>
        /// <returns></returns>
        public int WriteLinkFile(string fileName)
        {
            List<SLink> linkList = _LinkManager.GetAllLinkList();
            if (linkList == null || linkList.Count == 0)
            {
                // No file is touched here, yet the result equals that of a successful write.
                return 0;
            }
            int result = 0;
            _svlxFileName = fileName;
            // fileName must contain a '.'. For D:\m\car.svlx, the temporary file is D:\m\car.link
            // and _linkFileName is car.link.
            _linkFile = _svlxFileName.Substring(0, _svlxFileName.LastIndexOf('.')) + ".link";  //原文件.link
            _linkFileName = _linkFile.Substring(_linkFile.LastIndexOf('\\') + 1, _linkFile.Length - _linkFile.LastIndexOf('\\') - 1); //原文件名.link
            JObject linkRoot = new JObject();
            linkRoot.Add("version", new JValue(_LinkManager.Version));
            JArray linkArray = new JArray();
            foreach (SLink link in linkList)
            {
                JObject linkItem = new JObject();
                linkItem.Add("srcType", new JValue(link.SrcType));
                linkItem.Add("src", new JValue(link.SrcPath));
                linkItem.Add("targetType", new JValue(link.TargetType));
                linkItem.Add("target", new JValue(link.TargetPath));
                linkItem.Add("condition", new JValue(link.Condition));
                linkArray.Add(linkItem);
            }
            linkRoot.Add("links", linkArray);
            String content = linkRoot.ToString();
            File.WriteAllText(_linkFile, content);
            result = AddLinkToSVLX();
            return result;
        }

        /// <summary>
        /// 添加文件到SVLX型
        /// </summary>
        /// <returns></returns>
        private int AddLinkToSVLX()
        {
            int result = 0;

            try
            {
                using (ZipFile zipfile = new ZipFile(_svlxFileName, System.Text.Encoding.UTF8))
                {
                    // RemoveFile drops the old .link entries first, so the archive never keeps
                    // two. The new file is added under the path "./" and written by Save.
                    if (File.Exists(_linkFile))
                    {
                        RemoveFile(zipfile, "link");
                        zipfile.AddFile(_linkFile, "./");
                        zipfile.Save();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while opening, changing or saving the archive returns -1 before
                // File.Delete runs, so the .link file stays on disk.
                return -1;
            }
            File.Delete(_linkFile);
            return result;
        }

        /// <summary>
        /// 删除zip文件包里面的fileExt类型的所有文件
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="fileExt"></param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> list = zipFile.Entries;
            List<ZipEntry> removeList = new List<ZipEntry>();
            foreach (ZipEntry entry in list)
            {
                // Compares the text after the last '.', so "a/car.link" gives "link". A name with
                // no '.' is compared whole, so an entry named just "link" is removed too.
                if (entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    removeList.Add(entry);
                }
            }
            // Entries are removed only after the scan, so the Entries collection is not changed
            // while it is being enumerated.
            foreach (ZipEntry entry in removeList)
            {
                zipFile.RemoveEntry(entry);
            }


        }
    }
}
