/*
 * Saves every selection of an SSelectionManager as JSON into the matching .svlx archive. WriteFile
 * builds the JSON and writes it to a temporary .selection file beside the archive. AddFileToSVLX
 * then replaces any earlier selection entries in the zip with that file and deletes the temporary
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Text;

using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using System.IO;

using Ionic.Zip;

namespace MIROVIA.SView.SViewExtension.Selection
{
    public class SSelectionWriter
    {
        private SSelectionManager _selectionManager;
        private string svlxFileName;
        private string selectionFile;
        private string selectionFileName;

        public SSelectionWriter(string fileName, SSelectionManager manager)
        {
            this.svlxFileName = fileName;
            this._selectionManager = manager;
        }

        public int WriteFile()
        {
            Dictionary<UInt64, SSelection> selectionArray = _selectionManager.getSelectionArray();
            // With no selections nothing is written, any existing selection entry in the archive
            // stays, and 0 is returned.
            if (selectionArray == null || selectionArray.Count == 0) return 0;
            int ret = 0;
            // Example: "C:\m\car.svlx" gives the temporary file "C:\m\car.selection".
            selectionFile = this.svlxFileName.Substring(0, this.svlxFileName.LastIndexOf('.')) + ".selection";
            selectionFileName = selectionFile.Substring(selectionFile.LastIndexOf('\\') + 1, selectionFile.Length - selectionFile.LastIndexOf('\\') - 1);
            JObject jsonRoot = new JObject();    //root
            // Keys use camelCase, one of the two spellings SSelectionReader accepts.
            jsonRoot.Add("version", new JValue("1.0.0"));
            JArray selectionJsonArray = new JArray();
            //Ñ­»¡SelectionArray
            foreach (KeyValuePair<UInt64, SSelection> pair in selectionArray)
            {
                JObject selectionObj = new JObject();
                selectionObj.Add("selectionID", new JValue(pair.Value.ID));
                selectionObj.Add("selectionName", new JValue(pair.Value.Name));
                JArray nodeArray = new JArray();
                foreach (KeyValuePair<UInt64, SAssemblyNode> nodePair in pair.Value.AssemblyNodeArray)
                {
                    JObject nodeObj = new JObject();
                    nodeObj.Add("nodeID", new JValue(nodePair.Value.NodeID));
                    nodeObj.Add("nodeName", new JValue(nodePair.Value.NodeName));
                    // parentID is written for each node, though the reader derives it from the
                    // selection ID instead.
                    nodeObj.Add("parentID", new JValue(nodePair.Value.ParentID));
                    nodeObj.Add("isBaseModel", new JValue(nodePair.Value.IsBaseModel));
                    nodeArray.Add(nodeObj);
                }
                selectionObj.Add("nodeArray", nodeArray);
                selectionJsonArray.Add(selectionObj);
            }
            jsonRoot.Add("selectionArray", selectionJsonArray);
            string jsonString = jsonRoot.ToString();
            File.WriteAllText(this.selectionFile, jsonString);

            //Ìí¼Óµ½svlxÖÐ
            ret = AddFileToSVLX();
            return ret;
        }
        private int AddFileToSVLX()
        {
            int ret = 0;
            try
            {
                using (ZipFile zip = new ZipFile(this.svlxFileName, System.Text.Encoding.UTF8))
                {
                    // If the temporary file is missing, 0 is returned and the archive is not
                    // touched.
                    if (!File.Exists(selectionFile)) return ret;
                    RemoveFile(zip, "selection");
                    // Placed at the archive root under its own file name.
                    zip.AddFile(this.selectionFile, @"./");
                    zip.Save();
                }
            }
            catch (System.Exception ex)
            {
                // On failure the temporary file stays on disk and -1 is returned.
                return -1;
            }
            // Deleted only after the archive has been saved.
            File.Delete(this.selectionFile);
            return ret;
        }

        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> entries = zipFile.Entries;
            List<ZipEntry> removeEntryArray = new List<ZipEntry>();
            // Matching entries are collected first and removed afterwards, so the entry collection
            // is not changed while it is enumerated. The extension match is case-sensitive.
            foreach (ZipEntry entry in entries)
            {
                string ext = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                if (ext == fileExt)
                {
                    removeEntryArray.Add(entry);
                }
            }
            foreach (ZipEntry removeEntry in removeEntryArray)
            {
                zipFile.RemoveEntry(removeEntry);
            }
        }

    }
}
