/*
 * Restores section (clipping) planes from JSON. The JSON comes either from a .section entry inside
 * the archive at the view control's ReadFilePath or from a standalone .section file. Both
 * ReadsectionFile overloads load the text into the sectionStream field and then call
 * InitSectionPlanes, which walks the "sectionPlanes" array and builds one SSectionPlane per entry.
 * Entries whose createID the SectionManager already holds are skipped. Only the SViewControl
 * constructor sets sManager and svlxFile, so the parameterless one leaves them null.
 */
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;

namespace MIROVIA.SView.Base.Extern
{
    public class SectionReader
    {
        SectionManager sManager;
        private SViewControl _viewControl;
        private string svlxFile;
        private string sectionFile;
        private string sectionFileName;
        private MemoryStream sectionStream;
        public SectionReader()
        {}
        public SectionReader(SViewControl viewControl)
        {
            _viewControl = viewControl;
            sManager = viewControl.SectionManager;
            svlxFile = viewControl.ReadFilePath;
        }

        

        public int ReadsectionFile()
        {   
            // sectionFile svlxFile样名文件
            int result = 0;
            // Derives the entry name from the archive path. For example, "C:\dir\part.svlx" gives
            // sectionFile "C:\dir\part.section" and sectionFileName "part.section". A path with no
            // dot makes Substring(0, -1) throw before the try block.
            sectionFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".section";
            sectionFileName = sectionFile.Substring(sectionFile.LastIndexOf('\\') + 1, sectionFile.Length - sectionFile.LastIndexOf('\\') - 1);
            
            try
            {
                using (ZipFile zipfile = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    var entries = zipfile.Entries;
                    ZipEntry zipentry = null;
                    // The first entry that matches the derived name or has any .section extension
                    // wins.
                    foreach (var item in entries)
                    {
                        string extension = item.FileName.Substring(item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1);
                        if (item.FileName == sectionFileName || extension == "section")
                        {
                            zipentry = item;
                            break;
                        }
                    }
                    if (zipentry != null)
                    {
                        sectionStream = new MemoryStream();
                        zipentry.Extract(sectionStream);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any archive or extraction error leaves no stream and returns -1 without building
                // planes.
                string error = ex.Message;
                sectionStream = null;
                result = -1;
                return result;
            }
            InitSectionPlanes();
            return result;
        }
        public int ReadsectionFile(string fileName)
        {
            int result = 0;
            sectionStream = null;
            // Files with any other extension leave sectionStream null, so nothing is loaded but
            // the method still returns 0.
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "section")
            {
                sectionStream = new MemoryStream();
                FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                byte[] data = new byte[fileStream.Length];
                fileStream.Read(data, 0, (int)fileStream.Length);
                sectionStream.Write(data, 0, (int)fileStream.Length);
                fileStream.Close();
            }

            InitSectionPlanes();
            return result;
        }
        private int InitSectionPlanes()
        {
            int ret =0;
            if (sectionStream != null)
            {
                // Rewinds because writing or extracting left the stream position at its end, and
                // ReadToEnd would otherwise read nothing.
                sectionStream.Seek(0,SeekOrigin.Begin);
                string sectionstring = new StreamReader(sectionStream).ReadToEnd();
                var sectionJObject = JObject.Parse(sectionstring);
                foreach (JObject planeJObject in (JArray)sectionJObject["sectionPlanes"])
                {
                    InitSecionPlane(planeJObject);
                }
            }
            return ret;
        }

        private int InitSecionPlane(JObject sectionJObject)
        {
            int ret = 0;
            if (sectionJObject == null) { return ret; }
            // The createID check makes a repeated read harmless, because planes already in the
            // manager are not added again.
            UInt64 createId = Convert.ToUInt64(sectionJObject["createID"].ToString());
            if (sManager.GetPlaneByCreateID(createId)!=null)
            {
                return ret;
            }
            Vector3 selectPoint = new Vector3();
            selectPoint.m_x = Convert.ToSingle(sectionJObject["selectPos"][0].ToString());
            selectPoint.m_y = Convert.ToSingle(sectionJObject["selectPos"][1].ToString());
            selectPoint.m_z = Convert.ToSingle(sectionJObject["selectPos"][2].ToString());
            Vector3 normalPoint = new Vector3();
            normalPoint.m_x = Convert.ToSingle(sectionJObject["normalPos"][0].ToString());
            normalPoint.m_y = Convert.ToSingle(sectionJObject["normalPos"][1].ToString());
            normalPoint.m_z = Convert.ToSingle(sectionJObject["normalPos"][2].ToString());
            // Clip and capping visibility default to true when their keys are absent, while
            // visibility is changed only when "visible" is present.
            bool clipPlane = true;
            if (sectionJObject["ShowClipPlane"] != null)
            {
                clipPlane = bool.Parse(sectionJObject["ShowClipPlane"].ToString());
            }
            bool cappingPlane = true;
            if (sectionJObject["ShowCappingPlane"] != null)
            {
                cappingPlane = bool.Parse(sectionJObject["ShowCappingPlane"].ToString());
            }
            SSectionPlane sSectionPlane = new SSectionPlane(normalPoint, selectPoint);
            // The plane is added to the manager first, then its flags, ID and name are set on the
            // same instance.
            sManager.AddPlane(sSectionPlane);
            sSectionPlane.SetShowCappingPlane(cappingPlane);
            sSectionPlane.SetShowClipPlane(clipPlane);
            sSectionPlane.SetCreateId(createId);
            sSectionPlane.SetName(sectionJObject["name"].ToString());
            if (sectionJObject["visible"]!=null)
            {
                sSectionPlane.SetVisible(Convert.ToBoolean(sectionJObject["visible"].ToString()));
            }
            return ret;
        }
    }
}
