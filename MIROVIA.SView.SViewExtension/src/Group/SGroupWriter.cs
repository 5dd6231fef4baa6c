/*
 * Saves the manager's groups as JSON into the .group entry of a zip-format archive. WriteFile
 * builds the JSON and writes it to a temporary .group file next to the archive. AddFileToSVLX then
 * replaces every .group entry in the archive with that file and deletes the file.
 */
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace MIROVIA.SView.SViewExtension.Group
{
    public class SGroupWriter
    {
        private SGroupManager _groupManager;

        private string svlxFileName;
        private string groupFile;
        private string groupFileName;
        public SGroupWriter(string fileName, SGroupManager manager)
        {
            svlxFileName = fileName;
            _groupManager = manager;
        }

        public int WriteFile()
        {
            Dictionary<ulong, SGroup> groupArray = _groupManager.getGroupArray();

            if (groupArray == null || groupArray.Count == 0)
            {
                // With no groups the archive is left untouched, so a .group entry saved earlier
                // stays in place.
                return 0;
            }

            int ret = 0;

            groupFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".group";
            groupFileName = groupFile.Substring(groupFile.LastIndexOf('\\') + 1,
                                            groupFile.Length - groupFile.LastIndexOf('\\') - 1);

            JObject jsonRoot = new JObject();
            // SGroupReader parses this layout: Version, then GroupArray entries with GroupID,
            // GroupName and a NodeArray of NodeID, NodeName, ParentID and IsBaseModel. Visibility
            // is not written.
            jsonRoot.Add("Version", new JValue("1.0.0"));
            JArray groupJsonArray = new JArray();

            foreach (KeyValuePair<ulong, SGroup> item in groupArray)
            {
                JObject groupObject = new JObject();
                groupObject.Add("GroupID", new JValue(item.Value.ID));
                groupObject.Add("GroupName", new JValue(item.Value.Name));

                JArray nodeArray = new JArray();
                foreach (KeyValuePair<ulong, SAssemblyNode> node in item.Value.AssemblyNodeArray)
                {
                    JObject nodeObject = new JObject();
                    nodeObject.Add("NodeID", new JValue(node.Value.NodeID));
                    nodeObject.Add("NodeName", new JValue(node.Value.NodeName));
                    nodeObject.Add("ParentID", new JValue(node.Value.ParentID));
                    nodeObject.Add("IsBaseModel", new JValue(node.Value.IsBaseModel));

                    nodeArray.Add(nodeObject);
                }

                groupObject.Add("NodeArray", nodeArray);

                groupJsonArray.Add(groupObject);
            }

            jsonRoot.Add("GroupArray", groupJsonArray);

            var resultGroupString = jsonRoot.ToString();

            // The temporary path is the archive path with its extension replaced, so model.svlx
            // becomes model.group in the same folder. Write errors are not caught here and reach
            // the caller.
            File.WriteAllText(groupFile, resultGroupString);

            ret = AddFileToSVLX();

            return ret;
        }

        /// <summary>
        /// 保存文件到SVLX中
        /// </summary>
        private int AddFileToSVLX()
        {
            int ret = 0;
            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFileName, System.Text.Encoding.UTF8))
                {
                    if (File.Exists(groupFile))
                    {
                        RemoveFile(zipFile, "group");
                        // Removing every .group entry first leaves a single group entry in the
                        // archive, and AddFile never adds a name that already exists.
                        zipFile.AddFile(groupFile, "./");
                        zipFile.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure this returns before File.Delete, so the temporary .group file stays
                // on disk.
                return -1;
            }

            File.Delete(groupFile);

            return ret;
        }

        /// <summary>
        /// 移除文件
        /// </summary>
        /// <param name="zipFile">zip文件</param>
        /// <param name="fileExt">文件扩展名</param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> entries = zipFile.Entries;
            // Matching entries are gathered first and removed afterwards, because removing entries
            // while enumerating Entries would change the collection being iterated. A name without
            // a dot is compared whole.
            List<ZipEntry> removes = new List<ZipEntry>();
            foreach (ZipEntry item in entries)
            {
                string entryExtension = item.FileName.Substring(item.FileName.LastIndexOf('.') + 1,
                                                item.FileName.Length - item.FileName.LastIndexOf('.') - 1);
                if (entryExtension == fileExt)
                {
                    removes.Add(item);
                }
            }
            foreach (ZipEntry removeEntry in removes)
            {
                zipFile.RemoveEntry(removeEntry);
            }
        }
    }
}
