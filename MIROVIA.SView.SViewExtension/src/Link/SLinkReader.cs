/*
 * Loads stored links into an SLinkManager. ReadLinkFile finds the link entry inside a .svlx zip
 * archive and ReadLinkFile2 reads a standalone .link file; both only fill _linkStream and then
 * call InitLinks. InitLinks parses that stream as JSON, sets the manager's version and turns each
 * element of "links" into an SLink passed to the manager's AddLink. Links already in the manager
 * stay, so loading appends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.Link
{
    public class SLinkReader
    {
        private SLinkManager _linkManager = null;
        private string _svlxFile = "";
        private string _linkFile = "";   
        private string _linkFileName = "";
        /// <summary>
        /// Shared between the read methods and InitLinks; reset to null at the start of each read
        /// so a read that finds nothing parses nothing instead of old data.
        /// </summary>
        private MemoryStream _linkStream = null;

        //Accessor...
        public List<SLink> LinkList = new List<SLink>();


        public SLinkReader(SLinkManager LinkManager)
        {
            _linkManager = LinkManager;
        }//end SLinkReader constructor method...

        public int ReadLinkFile(string fileName)
        {
            // 0 when the archive was read, -1 when opening or extracting it threw; a missing link
            // entry still gives 0. Parsing runs after the try, so JSON errors reach the caller.
            int iSt = 0;
            _linkStream = null;
            _svlxFile = fileName;
            //1.					
            //Get link file name from .svlx file.
            _linkFile = _svlxFile.Substring(0, _svlxFile.LastIndexOf('.')) + ".link";
            // The expected entry is the archive's base name with .link: "C:\docs\pump.svlx" gives
            // "pump.link". The path must contain a '.', since LastIndexOf returns -1 otherwise and
            // Substring throws before the try.
            _linkFileName = _linkFile.Substring(_linkFile.LastIndexOf('\\') + 1, _linkFile.Length - _linkFile.LastIndexOf('\\') - 1);

            //2.Open the .svlx ziper...
            try
            {
                //using用于释放相应资源，实现IDisposable接口
                using (ZipFile zipFile = new ZipFile(_svlxFile, Encoding.UTF8))
                {
                    // 1. Find file entry
                    ICollection<ZipEntry> zipEntryList = zipFile.Entries;
                    ZipEntry linkEntry = null;
                    foreach (ZipEntry zipEntry in zipEntryList)
                    {
                        // 2.Find file with .extension
                        string fileEx = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1,
                                                                  zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1);
                        // The first entry with the expected name or any .link extension is taken;
                        // the extension test is case-sensitive.
                        if (zipEntry.FileName == _linkFileName || fileEx == "link")
                        {
                            linkEntry = zipEntry;
                            break;
                        }
                    }//for each-...

                    // 3.Read file from entry
                    if (linkEntry != null)
                    {
                        //3.1 Read file
                        _linkStream = new MemoryStream();
                        linkEntry.Extract(_linkStream);
                    }//if-...

                }//using-...

            }
            catch (Exception)
            {
                //Read error...
                iSt = -1;
            }//try-catch...

            //3.Convert...
            InitLinks();
            //4.End...
            return iSt;
        }//end ReadLinkFile method...


        public int ReadLinkFile2(string fileName)
        {
            int iSt = 0;
            _linkStream = null;

            // Only a path ending exactly in "link" is read; any other file leaves the stream null,
            // loads nothing and still returns 0.
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "link")
            {
                _linkStream = new MemoryStream();
                FileStream fileStream = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // The whole file is buffered in one array, so its length must fit in an int.
                Byte[] buffer = new Byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                _linkStream.Write(buffer, 0, (int)fileStream.Length);
                fileStream.Close();
            }

            //Convert...
            InitLinks();

            //End...
            return iSt;
        }//end ReadLinkFile2 method...


        private int InitLinks()
        {
            int iSt = 0;
            if (_linkStream != null)
            {
                // Rewinds because writing or extracting into the stream leaves its position at the
                // end, and ReadToEnd would otherwise read nothing.
                _linkStream.Seek(0, SeekOrigin.Begin);
                JObject jsonObj = JObject.Parse(new StreamReader(_linkStream).ReadToEnd());
                //assign version...
                _linkManager.Version = jsonObj["version"].ToString();

                //Convert all data...
                JArray arrLinks = (JArray)jsonObj["links"];
                foreach (JObject linktemplate in arrLinks)
                {
                    InitLink(linktemplate);
                }//for each-...
            }//if...
            return iSt;
        }//end InitLinks method...


        private int InitLink(JObject LinkObject)
        {
            int iSt = 0;
            string srcType = "";
            string srcPath = "";
            string targetType = "";
            string targetPath = "";
            string condition = "";
            // Each missing key leaves an empty string, which SLink treats as no action and no
            // condition.
            if (LinkObject["srcType"] != null)
            {
                srcType = LinkObject["srcType"].ToString();
            }
            if (LinkObject["src"] != null)
            {
                srcPath = LinkObject["src"].ToString();
            }
            if (LinkObject["targetType"] != null)
            {
                targetType = LinkObject["targetType"].ToString();
            }
            if (LinkObject["target"] != null)
            {
                targetPath = LinkObject["target"].ToString();
            }
            if (LinkObject["condition"] != null)
            {
                condition = LinkObject["condition"].ToString();
            }
            SLink newLink = new SLink(srcType, srcPath, targetType, targetPath, condition);
            _linkManager.AddLink(newLink);

            return iSt;

        }//end InitLink method...



    }
}
