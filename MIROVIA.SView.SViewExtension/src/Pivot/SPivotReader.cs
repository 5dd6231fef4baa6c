/*
 * Loads pivots from .pivot JSON into an SPivotManager. The file name given to the constructor
 * serves both read methods: ReadPivotFile treats it as a .svlx zip archive and extracts its pivot
 * entry, ReadPivotFile2 treats it as a standalone .pivot file. Either way the bytes land in
 * pivotStream and decodePivotArray parses them, building one SPivot with its nodes per array
 * element and adding it through the manager's AddPivot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Pivot
{
    /// <summary>
    /// SPivot standard reader
    /// </summary>
    public class SPivotReader
    {
        private SPivotManager _pivotManager = null;
        private string svlxFile = "";   //svl filename.
        private string pivotFile = "";  //pivot filename.
        private string pivotFileName = "";
        /// <summary>
        /// Filled by the read methods and consumed by decodePivotArray; reset to null at the start
        /// of each read so nothing stale is parsed.
        /// </summary>
        private MemoryStream pivotStream=null;
        public Dictionary<UInt64, SPivot> pivotArray = new Dictionary<UInt64,SPivot>();

        public SPivotReader(SPivotManager pivotManager,string fileName)
        {
            _pivotManager = pivotManager;
            svlxFile = fileName;
        }//end SPivotReader constructor method...


        public int ReadPivotFile()
        {
            // Returns -1 only when opening or extracting the archive threw; decoding runs after
            // the try, so JSON errors reach the caller.
            int iSt = 0;
            pivotStream = null;

            //1.					
		    //Get pivot file name from .svlx file.
		    pivotFile = svlxFile.Substring( 0, svlxFile.LastIndexOf('.') ) + ".pivot";
		    // Expected entry name: "C:\docs\pump.svlx" gives "pump.pivot"; without a backslash the
		    // whole derived name is kept.
		    pivotFileName = pivotFile.Substring(pivotFile.LastIndexOf('\\') + 1, pivotFile.Length - pivotFile.LastIndexOf('\\') - 1);

		    //2.Open the .svlx ziper...
		    try 
            {
                //2.1 Using zip frame to read zip file
                using (ZipFile zipFile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    // 2.Find all entries from zip file
                    ICollection<ZipEntry> zipEntryList = zipFile.Entries;
                    ZipEntry pivotEntry = null;
                    foreach (ZipEntry zipEntry in zipEntryList)
                    {
                        // 3.Find pivot fileName with .pivot extension
                        string fileEx = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1,
                                                      zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1);
                        // The first entry with the expected name or any .pivot extension
                        // (case-sensitive) is used.
                        if (zipEntry.FileName == pivotFileName || fileEx == "pivot")
                        {
                            pivotEntry = zipEntry;
                            break;
                        }
                    }//for each-...

                    // 4.Read .pivot file from entry
                    if (pivotEntry != null)
                    {
                        //4.1: Read .pivot file
                        pivotStream = new MemoryStream();
                        pivotEntry.Extract(pivotStream);
                    }//if-...

                }//using zipFile-..

		    }
		    catch( Exception ) 
            {
                //2.1 Read error...
                iSt = -1;
            }//try-catch..

            //3.Convert...
            decodePivotArray();
		    //4.End..
            return iSt;
        }//end ReadPivotFile method...

        public int ReadPivotFile2()
        {
            int iSt = 0;
            pivotStream = null;

            // Reads only when the stored name ends exactly in "pivot"; otherwise nothing is loaded
            // and 0 is returned.
            if (svlxFile.Substring(svlxFile.LastIndexOf('.') + 1) == "pivot")
            {
                pivotStream = new MemoryStream();
                FileStream fileStream = new FileStream(svlxFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                Byte[] buffer = new Byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                pivotStream.Write(buffer, 0, (int)fileStream.Length);
                fileStream.Close();
            }

            //Convert...
            decodePivotArray();

            //End..
            return iSt;
        }


        /// <summary>
        /// File object to JSON Object.
        /// </summary>
        private int decodePivotArray()
        {
            int iSt = 0;
            if (pivotStream != null)
            {
                // Rewinds because filling the stream left its position at the end.
                pivotStream.Seek(0, SeekOrigin.Begin);
                JObject jsonObj = JObject.Parse(new StreamReader(pivotStream).ReadToEnd());

                // Requires a "version" value and a "pivotArray" array of objects; a missing one
                // throws here.
                _pivotManager.SVersion = jsonObj["version"].ToString();
                foreach (JObject template in (JArray)jsonObj["pivotArray"])
                {
                    decodePivot(template);
                }//for each-
            }
            //end...
            return iSt;

        }//end decodePivotArray method...


        private int decodePivot(JObject pivotObject)
        {
            int iSt = 0;
            // pivotID goes through Convert.ToUInt16, so values above 65535 throw OverflowException
            // and non-numeric text FormatException; pivotID, pivotName, matrix and nodeArray must
            // all be present. Each loaded pivot starts visible.
            SPivot newPivot = new SPivot();

            //1.pivotID
            newPivot.ID = Convert.ToUInt16(pivotObject["pivotID"].ToString());
            //2.name
            newPivot.Name = pivotObject["pivotName"].ToString();
            //3.matrix
            newPivot.Matrix = pivotObject["matrix"].ToString();
            //4.Visible
            newPivot.IsVisible = true;


            foreach (JObject nObject in (JArray)pivotObject["nodeArray"])
            {
                SAssemblyNode newNode = new SAssemblyNode();
                // Node IDs use the full UInt64 range, and a repeated nodeID within one pivot makes
                // Dictionary.Add throw. After the loop the pivot goes to AddPivot, whose false
                // result for an ID already present is ignored, so that later entry is dropped.
                newNode.NodeID = Convert.ToUInt64(nObject["nodeID"].ToString());
                newNode.NodeName = nObject["nodeName"].ToString();

                //6.Add to pivot object...
                newPivot.AssemblyNodeArray.Add(newNode.NodeID, newNode);
            }//for each-...


            //101.Add to parent object.
            _pivotManager.AddPivot(newPivot);
            //return....
            return iSt;
        }//end decodePivot method...

    }
}
