/*
 * Loads saved selections into an SSelectionManager from one of two sources. ReadSelectionFile
 * reads a .selection entry inside an .svlx zip archive, and ReadSelectionFile2 reads a standalone
 * .selection file. Both copy the JSON into an in-memory stream and call decodeSelectionArray,
 * which reads the version, builds SSelection and SAssemblyNode objects, and hands each selection
 * to the manager. Every key is accepted in PascalCase or camelCase, with PascalCase tried first;
 * SSelectionWriter writes the camelCase form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;

using Ionic.Zip;

namespace MIROVIA.SView.SViewExtension.Selection
{
    public class SSelectionReader
    {
        private SSelectionManager _selectionManager;
        public Dictionary<UInt64, SSelection> selectionArray = new Dictionary<ulong, SSelection>();
        private string svlxFile;
        private string selectionFile;
        private string selectionFileName;

        /// <summary>
        /// Shared by the read methods and decodeSelectionArray; null means there is nothing to
        /// decode.
        /// </summary>
        private MemoryStream selectionStream;                        //memory stream of selection information

        public SSelectionReader(SSelectionManager selectionManager, string fileName)
        {
            _selectionManager = selectionManager;
            svlxFile = fileName;
        }

        public int ReadSelectionFile()
        {
            int ret = 0;
            selectionStream = null;
            // The expected entry name is the archive path with its extension replaced by
            // .selection, cut after the last backslash. For example, "C:\m\car.svlx" becomes
            // "car.selection".
            selectionFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".selection";
            selectionFileName = selectionFile.Substring(selectionFile.LastIndexOf('\\') + 1, selectionFile.Length - selectionFile.LastIndexOf('\\') - 1);
            try
            {
                using (ZipFile zip = new ZipFile(svlxFile, System.Text.Encoding.UTF8))
                {
                    ICollection<ZipEntry> entries = zip.Entries;
                    ZipEntry selectionEntry = null;
                    foreach (ZipEntry entry in entries)
                    {
                        // Takes the text after the last dot; for a name without a dot LastIndexOf
                        // returns -1, so the whole name is used.
                        string ext = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                        // The first entry that matches either test wins; an exact name match is
                        // not preferred over an earlier entry that only has the extension.
                        if (entry.FileName == this.selectionFileName || ext == "selection")
                        {
                            selectionEntry = entry;
                            break;
                        }
                    }
                    if (selectionEntry != null)
                    {
                        selectionStream = new MemoryStream();
                        // Extraction leaves the stream position at the end; decodeSelectionArray
                        // rewinds before parsing.
                        selectionEntry.Extract(selectionStream);
                    }
                }
            }
            catch (System.Exception ex)
            { ret = -1; }
            // Decoding runs even after a caught failure. With no matching entry the stream stays
            // null, so nothing is loaded and 0 is still returned.
            decodeSelectionArray();

            return ret;
        }

        public int ReadSelectionFile2()
        {
            int ret = 0;
            selectionStream = null;
            // Only a path whose extension is exactly "selection" (case-sensitive) is read. Any
            // other path leaves the stream null, loads nothing and returns 0.
            if (this.svlxFile.Substring(this.svlxFile.LastIndexOf('.') + 1) == "selection")
            {
                selectionStream = new MemoryStream();
                FileStream fileStream = new FileStream(this.svlxFile, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fileStream.Length];
                // The whole file is read into one buffer and copied into the memory stream.
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                this.selectionStream.Write(buffer, 0, (int)fileStream.Length);
                fileStream.Close();
            }
            decodeSelectionArray();

            return ret;
        }

        private int decodeSelectionArray()
        {
            int ret = 0;
            if (selectionStream != null)
            {
                selectionStream.Seek(0, SeekOrigin.Begin);
                // A parse error thrown here is not caught by either read method.
                JObject root = JObject.Parse(new StreamReader(selectionStream).ReadToEnd());
                if (root["Version"] != null)
                {
                    // Overwrites any earlier SVersion; when neither version key is present
                    // SVersion keeps its old value.
                    this._selectionManager.SVersion = root["Version"].ToString();
                }
                else if(root["version"] != null)
                {
                    this._selectionManager.SVersion = root["version"].ToString();
                }
                
                //µÏπÈSelectionArray
                JArray selectionJsonArray = null;
                // The value must be a JSON array, or the cast throws.
                if (root["SelectionArray"] != null)
                {
                    selectionJsonArray = (JArray)root["SelectionArray"];
                }
                else if (root["selectionArray"] != null)
                {
                    selectionJsonArray = (JArray)root["selectionArray"];
                }
                if (selectionJsonArray != null)
                {
                    // Each element must be a JSON object, or the foreach cast throws.
                    foreach (JObject selectionObject in selectionJsonArray)
                    {
                        decodeSelection(selectionObject);
                    }
                }
            }
            return ret;
        }

        private int decodeSelection(JObject selectionObject)
        {
            int ret = 0;
            // The constructor already assigns a generated ID, which survives only if the object
            // has no selection ID key.
            SSelection selectionNode = new SSelection();
            if (selectionObject["SelectionID"] != null)
            {
                // Convert.ToUInt16 accepts 0..65535 and throws above that; "selectionID": 300
                // gives ID 300.
                selectionNode.ID = (UInt16)(Convert.ToUInt16(selectionObject["SelectionID"].ToString()));
            }
            else if (selectionObject["selectionID"] != null)
            {
                selectionNode.ID = (UInt16)(Convert.ToUInt16(selectionObject["selectionID"].ToString()));
            }
            if (selectionObject["SelectionName"] != null)
            {
                selectionNode.Name = selectionObject["SelectionName"].ToString();
            }
            else if (selectionObject["selectionName"] != null)
            {
                selectionNode.Name = selectionObject["selectionName"].ToString();
            }
            // Visibility is not stored in the file, so every loaded selection starts visible.
            selectionNode.isVisible = true;
            //µÏπÈNodeArray
            JArray nodeArray = null;
            if (selectionObject["NodeArray"] != null)
            {
                nodeArray = (JArray)selectionObject["NodeArray"];
            }
            else if (selectionObject["nodeArray"] != null)
            {
                nodeArray = (JArray)selectionObject["nodeArray"];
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
                    else if (nodeObject["nodeID"] != null)
                    {
                        node.NodeID = Convert.ToUInt64(nodeObject["nodeID"].ToString());
                    }
                    if (nodeObject["NodeName"] != null)
                    {
                        node.NodeName = nodeObject["NodeName"].ToString();
                    }
                    else if (nodeObject["nodeName"] != null)
                    {
                        node.NodeName = nodeObject["nodeName"].ToString();
                    }
                    // ParentID comes from the owning selection's ID; any stored parentID value is
                    // not read.
                    node.ParentID = selectionNode.ID;
                    if (nodeObject["IsBaseModel"] != null)
                    {
                        node.IsBaseModel = bool.Parse(nodeObject["IsBaseModel"].ToString());
                    }
                    else if (nodeObject["isBaseModel"] != null)
                    {
                        node.IsBaseModel = bool.Parse(nodeObject["isBaseModel"].ToString());
                    }
                    // A NodeID repeated within one selection makes Add throw and stops the load.
                    selectionNode.AssemblyNodeArray.Add(node.NodeID, node);
                }
            }
            // The boolean result is ignored, so a selection whose ID already exists in the manager
            // is dropped without notice.
            _selectionManager.AddSelection(selectionNode);
            return ret;
        }
    }
}
