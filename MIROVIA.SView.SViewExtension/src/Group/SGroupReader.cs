/*
 * Loads groups saved as JSON into an SGroupManager. ReadGroupFile reads them from a .group entry
 * inside a zip-format archive, and ReadGroupFile2 reads a standalone .group file. Both copy the
 * data into a MemoryStream field. DecodeGroupArray then parses it, stores Version in the manager
 * and passes each decoded group to the manager's AddGroup. Loaded groups are always visible, and
 * their nodes take the group's ID as ParentID.
 */
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MIROVIA.SView.SViewExtension.Group
{
    public class SGroupReader
    {
        private SGroupManager _groupManager;

        private string svlxFile;

        private string groupFile;
        private string groupFileName;

        public SGroupReader(SGroupManager groupManager, string fileName)
        {
            _groupManager = groupManager;
            svlxFile = fileName;
        }

        public Dictionary<ulong, SGroup> groupArray = new Dictionary<ulong, SGroup>();

        private MemoryStream groupStream;

        /// <summary>
        /// 读取组文件
        /// </summary>
        /// <returns></returns>
        public int ReadGroupFile()
        {
            int ret = 0;
            groupStream = null;

            // For C:\a\model.svlx this gives C:\a\model.group, then the entry name model.group.
            // Only backslashes count as separators; without one, the whole path is kept.
            groupFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".group";
            groupFileName = groupFile.Substring(groupFile.LastIndexOf('\\') + 1,
                                            groupFile.Length - groupFile.LastIndexOf('\\') - 1);

            try
            {
                using (ZipFile zipFile = new ZipFile(svlxFile, System.Text.Encoding.UTF8))
                {
                    ICollection<ZipEntry> entries = zipFile.Entries;
                    ZipEntry sGroupEntry = null;

                    foreach (ZipEntry entry in entries)
                    {
                        string fileExt = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                                                                    entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);

                        // The first entry with either the expected name or any .group extension is
                        // used. A name without a dot is compared whole, because LastIndexOf
                        // returns -1 and the substring starts at 0.
                        if (entry.FileName == groupFileName || fileExt == "group")
                        {
                            sGroupEntry = entry;

                            break;
                        }
                    }

                    if (sGroupEntry != null)
                    {
                        groupStream = new MemoryStream();
                        sGroupEntry.Extract(groupStream);
                    }
                }
            }
            catch (Exception ex)
            {
                // On an open or extract failure this sets -1, but decoding below still runs on
                // whatever stream was set, which is null if nothing was extracted.
                ret = -1;
            }

            DecodeGroupArray();

            return ret;
        }

        /// <summary>
        /// 直接读取.group文件
        /// </summary>
        /// <returns></returns>
        public int ReadGroupFile2()
        {
            int ret = 0;
            groupStream = null;
            String fileExt = svlxFile.Substring(svlxFile.LastIndexOf('.') + 1);
            // Any other extension leaves the stream null, so nothing is loaded and 0 is returned.
            if (fileExt == "group")
            {
                groupStream = new MemoryStream();
                FileStream fileStream = new FileStream(svlxFile, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                groupStream.Write(buffer, 0, (int)fileStream.Length);
                fileStream.Close();
            }

            DecodeGroupArray();

            return ret;
        }

        private int DecodeGroupArray()
        {
            int ret = 0;

            if (groupStream != null)
            {
                // Extract and Write leave the position at the end, so the stream is rewound first.
                // JSON parse errors are not caught and reach the caller.
                groupStream.Seek(0, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(groupStream);
                string json = reader.ReadToEnd();
                JObject rootObject = JObject.Parse(json);

                if (rootObject["Version"] != null)
                {
                    _groupManager.SVersion = rootObject["Version"].ToString();
                }

                JArray groupArray = null;
                if (rootObject["GroupArray"] != null)
                {
                    groupArray = (JArray)rootObject["GroupArray"];
                }

                if (groupArray != null)
                {
                    foreach (JObject groupObject in groupArray)
                    {
                        DecodeGroup(groupObject);
                    }
                }
            }

            return ret;
        }

        private int DecodeGroup(JObject groupObject)
        {
            int ret = 0;

            // The constructor draws a fresh ID from the shared counter, and GroupID replaces it
            // when the file has one.
            SGroup group = new SGroup();

            if (groupObject["GroupID"] != null)
            {
                // Convert.ToUInt16 fits the 0..65535 range produced by AllotGroupID; a larger
                // value throws OverflowException.
                group.ID = Convert.ToUInt16(groupObject["GroupID"].ToString());
            }
            if (groupObject["GroupName"] != null)
            {
                group.Name = groupObject["GroupName"].ToString();
            }
            // Visibility is not stored in the file, so every loaded group starts visible.
            group.isVisible = true;
            JArray nodeArray = null;
            if (groupObject["NodeArray"] != null)
            {
                nodeArray = (JArray)groupObject["NodeArray"];
            }
            if (nodeArray != null)
            {
                foreach (JObject nodeObject in nodeArray)
                {
                    SAssemblyNode node = new SAssemblyNode();

                    if (nodeObject["NodeID"] != null)
                    {
                        node.NodeID = Convert.ToUInt64(nodeObject["NodeID"].ToString());
                    }
                    if (nodeObject["NodeName"] != null)
                    {
                        node.NodeName = nodeObject["NodeName"].ToString();
                    }
                    // ParentID comes from the group, not from the ParentID field that the writer
                    // stores.
                    node.ParentID = group.ID;
                    if (nodeObject["IsBaseModel"] != null)
                    {
                        node.IsBaseModel = Boolean.Parse(nodeObject["IsBaseModel"].ToString());
                    }

                    // A repeated NodeID within one group makes Add throw, and the exception is not
                    // caught here.
                    group.AssemblyNodeArray.Add(node.NodeID, node);
                }
            }

            // If a group with this ID already exists, AddGroup returns false and this group is
            // dropped while ret stays 0.
            _groupManager.AddGroup(group);

            return ret;
        }
    }
}
