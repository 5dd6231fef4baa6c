/*
 * Saves the manager's pivots into a .svlx archive. WriteFile serialises each pivot and its nodes
 * to JSON in the layout SPivotReader parses and writes it to a .pivot file beside the archive;
 * AddFileToSVLX then swaps that file into the archive and deletes it from disk. Both steps share
 * the derived pivotFile path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Pivot
{
    public class SPivotWriter
    {
        private SPivotManager _pivotManager = null;
        private string svlxFileName;
        private string pivotFile = "";  //pivot file.
        private string pivotFileName = "";


        public SPivotWriter(string fileName,SPivotManager manager)
        {
            svlxFileName = fileName;

            _pivotManager = manager;
        }//end SPivotWriter constructor method...


        /// <summary>
        ///  Write file 
        /// </summary>
        public int WriteFile()
        {
            // Returns AddFileToSVLX's status, 0 on success or -1 if updating the archive threw.
            // The version written is always "2.0", whatever SVersion holds.
            int iSt = 0;

            // The temporary file sits next to the archive with its extension replaced:
            // "C:\docs\pump.svlx" gives "C:\docs\pump.pivot"; WriteAllText overwrites any file
            // already there.
            pivotFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".pivot";
            pivotFileName = pivotFile.Substring(pivotFile.LastIndexOf('\\') + 1,
                                pivotFile.Length - pivotFile.LastIndexOf('\\') - 1);

            //1.Data...
            JObject objMain = new JObject();
            //<1>version
            objMain.Add("version", new JValue("2.0"));

            //<2>
            JArray pivotArray = new JArray();

            //2.pivotSet....
            foreach (KeyValuePair<UInt64, SPivot> exPair in _pivotManager.getPivotArray())
            {
                //2.1-1-Define main object
                JObject pivotObject = new JObject();

                // Field names mirror those SPivotReader reads; an ID written here must fit in
                // UInt16 for that reader to load it back.
                pivotObject.Add("pivotID", new JValue(exPair.Value.ID));
                pivotObject.Add("pivotName", new JValue(exPair.Value.Name));
                pivotObject.Add("matrix", new JValue(exPair.Value.Matrix));

                //3.node array...
                JArray nodeArray = new JArray();
                foreach (KeyValuePair<UInt64,SAssemblyNode> no in exPair.Value.AssemblyNodeArray)
                {
                    JObject nodeObject = new JObject();
                    nodeObject.Add("nodeID", new JValue(no.Value.NodeID));
                    nodeObject.Add("nodeName", new JValue(no.Value.NodeName));

                    nodeArray.Add(nodeObject);
                }

                //4.Add to parent object.
                pivotObject.Add("nodeArray", nodeArray);
                pivotArray.Add(pivotObject);

            }//for each_...

            //5.
            objMain.Add("pivotArray", pivotArray);


            //2.Write json file
            string json = objMain.ToString();
            System.IO.File.WriteAllText(pivotFile, json);

            //3.
            iSt = AddFileToSVLX();

            //end.
            return iSt;
        }//end method writeFile...


        /// <summary>
        /// Add .pivot file to .svlx file.
        /// </summary>
        private int AddFileToSVLX()
        {
            int iSt = 0;
            try
            {
                //using用于释放相应资源，实现IDisposable接口
                using (ZipFile zipFile = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    // Existing .pivot entries are removed first so the archive ends up with only
                    // the new one; if the temporary file is missing the archive is left as it was.
                    if (System.IO.File.Exists(pivotFile))
                    {
                        //1.Remove pivot...
                        RemoveFile(zipFile, "pivot");

                        //2.
                        zipFile.AddFile(pivotFile, "./");
                        // Rewrites the archive on disk with the changed entry list.
                        zipFile.Save();
                    }//if-
                }//Using-

            }
            catch (Exception)
            {
                // This early return skips the delete below, so on failure the .pivot file stays on
                // disk.
                return -1;
            }//try-catch

            //4.Delete temp file...
            System.IO.File.Delete(pivotFile);
            return iSt;
        }//end AddFileToSVLX method...

        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            // 1. Get file entry.
            ICollection<ZipEntry> zipEntryList = zipFile.Entries;
            // Matches are collected first and removed afterwards, because removing entries while
            // enumerating Entries would change the collection being iterated.
            List<ZipEntry> removeList = new List<ZipEntry>();
            foreach (ZipEntry zipEntry in zipEntryList)
            {
                // 2. Find the file with .extension .
                string fileEx = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1,
                                                            zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1);
                // Case-sensitive comparison of the text after the last '.'; a name without '.' is
                // compared whole.
                if (fileEx == fileExt)
                {
                    removeList.Add(zipEntry);
                }
            }//for each-

            //3.Remove all matched files...
            foreach (ZipEntry removeEntry in removeList)
            {
                zipFile.RemoveEntry(removeEntry);
            }//for each...

        }//end RemoveFile method...

    }//end class SPivotWriter...
}//end namespace...
