/*
 * Serialises the manager's hotspots to JSON and stores the result inside the model's zip archive.
 * WriteHotspotFile writes a temporary .shotspot file next to the archive, replaces any .shotspot
 * entry in the archive with it, and then deletes the temporary file. While the JSON is being
 * built, any hotspot with a voice file triggers the resource step. That step copies the
 * "_hotspotres" folder left by the reader beside the archive, packs it under hotspotres, and
 * removes the copy. The key names and the camera array order match what SHotSpotReader parses.
 */
using System;
using System.Collections.Generic;

using System.Text;
using Ionic.Zip;
using M3DCLI;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.SViewExtension.HotSpot
{
   public class SHotspotWriter
    {
        private SHotSpotManager _hotspotManager;
        string svlxFileName;

        string hotspotFile;
        string hotspotFileName;
        /// <summary>
        /// Path of the archive the hotspots were read from; its "_hotspotres" folder is the source
        /// of the resource images.
        /// </summary>
        string readPath;

        public SHotspotWriter(SHotSpotManager hotspotManager, string fileName, string readPath)
        {
            _hotspotManager = hotspotManager;
            svlxFileName = fileName;
            this.readPath = readPath;
        }

        public int WriteHotspotFile()
        {
            int ret = 0;
            // Example: "D:\out\new.svlx" gives the temporary file "D:\out\new.shotspot".
            hotspotFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".shotspot";
            hotspotFileName = hotspotFile.Substring(hotspotFile.LastIndexOf('\\') + 1, hotspotFile.Length - hotspotFile.LastIndexOf('\\') - 1);
            // GetHotSpotJson is evaluated before the text is written, so any resource packing into
            // the archive happens before the .shotspot entry is added.
            System.IO.File.WriteAllText(hotspotFile, GetHotSpotJson(_hotspotManager.GetAllHotSpotList()));
            // Returns 0 on success and -1 if updating the archive throws.
            ret = AddHotspotToSVLX();
            return ret;
        }

        /// <summary>
        /// 将热点集合编码为json格式
        /// </summary>
        /// <param name="hotspots">热点集合</param>
        public string GetHotSpotJson(List<SHotSpot> hotspots)
        {
            // Produces {"hotspots":[...]} with one object per hotspot in list order.
            JObject hotspotManagerObject = new JObject();
            JArray hotspotArray = new JArray();

            foreach (SHotSpot hotspot in hotspots)
            {
                JObject hotspotObject = new JObject();
                hotspotObject.Add("id", new JValue(hotspot.ID));
                hotspotObject.Add("name", new JValue(hotspot.name));
                hotspotObject.Add("visible", new JValue(hotspot.isVisible));
                hotspotObject.Add("description", new JValue(hotspot.describe));
                hotspotObject.Add("modelViewID", new JValue(hotspot.modelViewID));
                hotspotObject.Add("animationProcessID", new JValue(hotspot.AnimationProcessID));
                hotspotObject.Add("animationStepID", new JValue(hotspot.AnimationStepID));

                hotspotObject.Add("voiceFileName", new JValue(hotspot.voiceFileName));
                // Runs once for every hotspot that has a voice name, repacking the same resource
                // folder each time.
                if (!string.IsNullOrEmpty(hotspot.voiceFileName))
                {
                    string strResPath = null;
                    CopyRes(ref strResPath);//先复制资源到svlx所在路径
                    AddResToSVLX();//将热点资源包保存进svlx
                    DeleteDirectory(ref strResPath);//将模型svlx所在路径下的资源清掉
                }

                JArray positionArray = new JArray();
                positionArray.Add(hotspot.posX);
                positionArray.Add(hotspot.posY);
                positionArray.Add(hotspot.posZ);
                hotspotObject.Add("position", positionArray);

                // The layout is 3 position values, then 4 rotation values in W, X, Y, Z order,
                // then 3 zoom values, matching the reader's indexes 0–9.
                JArray cameraArray = new JArray();
                cameraArray.Add(hotspot.cameraPositionX);
                cameraArray.Add(hotspot.cameraPositionY);
                cameraArray.Add(hotspot.cameraPositionZ);

                cameraArray.Add(hotspot.cameraRotationW);
                cameraArray.Add(hotspot.cameraRotationX);
                cameraArray.Add(hotspot.cameraRotationY);
                cameraArray.Add(hotspot.cameraRotationZ);

                cameraArray.Add(hotspot.cameraZoomX);
                cameraArray.Add(hotspot.cameraZoomY);
                cameraArray.Add(hotspot.cameraZoomZ);
                hotspotObject.Add("camera", cameraArray);

                hotspotObject.Add("cameraProjectionType", new JValue(hotspot.cameraProjectionType));

                hotspotArray.Add(hotspotObject);
            }

            hotspotManagerObject.Add("hotspots", hotspotArray);

            return hotspotManagerObject.ToString();
        }

        /// <param name="strDesResPath">out,资源包拷贝后路径</param>
        private void CopyRes(ref string strDesResPath)
        {
            // With no readPath the destination stays null, and the later DeleteDirectory call does
            // nothing because Directory.Exists returns false for null.
            if (readPath == null)
            {
                return;
            }

            string sourceResPath = readPath;
            // Drops the last five characters, e.g. "C:\a\model.svlx" becomes "C:\a\model", which
            // then becomes "C:\a\model_hotspotres".
            sourceResPath = sourceResPath.Substring(0, sourceResPath.Length-5);
            sourceResPath +="_hotspotres";
            int lastIndex = svlxFileName.LastIndexOf('\\');
            // The destination is a "hotspotres" folder beside the target archive, e.g.
            // "D:\out\hotspotres", which is where AddResToSVLX looks for it.
            strDesResPath = svlxFileName.Substring(0, lastIndex + 1);
            strDesResPath = strDesResPath + "hotspotres";
            CopyDirectory(sourceResPath, strDesResPath);
        }

        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="srcDir">原文件夹</param>
        /// <param name="desDire">目标文件夹</param>
        private void CopyDirectory(string srcDir, string desDire)
        {
            // Same recursive, overwriting copy as in the reader; a missing source is a no-op.
            if (!System.IO.Directory.Exists(srcDir))
                return;
            try
            {
                if (!System.IO.Directory.Exists(desDire))
                {
                    System.IO.Directory.CreateDirectory(desDire);
                }
                //拷贝文件
                string[] entries = System.IO.Directory.GetFileSystemEntries(srcDir);

                foreach (string path in entries)
                {

                    if (System.IO.Directory.Exists(path))//如果文件夹里仍有文件夹，递归
                    {
                        string targetSubdirectory = desDire + "\\" + path.Substring(path.LastIndexOf("\\") + 1);
                        if (!System.IO.Directory.Exists(targetSubdirectory))
                        {
                            System.IO.Directory.CreateDirectory(targetSubdirectory);
                        }
                        CopyDirectory(path, targetSubdirectory);
                    }
                    else    //不是文件夹就直接拷贝文件
                    {
                        string name = path.Substring(path.LastIndexOf("\\") + 1);
                        name = desDire + "\\" + name;
                        if (!System.IO.Directory.Exists(desDire))
                            System.IO.Directory.CreateDirectory(desDire);
                        System.IO.File.Copy(path, name, true);
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        private void DeleteDirectory(ref string srcPath)
        {
            // Deletes recursively; a missing folder is a no-op and errors are rethrown.
            if (!System.IO.Directory.Exists(srcPath))
                return;
            try
            {
                System.IO.Directory.Delete(srcPath, true);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 将.shotspot文件添加到svlx文件中
        /// </summary>
        private int AddHotspotToSVLX()
        {
            // Does nothing unless the temporary .shotspot file exists.
            int ret = 0;
            try
            {
                using (ZipFile zip = new ZipFile(svlxFileName, System.Text.Encoding.UTF8))
                {
                    if (System.IO.File.Exists(hotspotFile))
                    {
                        // Removes every .shotspot entry first so that the archive ends up holding
                        // only the new one, added at the root.
                        RemoveFile(zip, "shotspot");
                        zip.AddFile(hotspotFile, "./");
                        zip.Save();
                    }
                }
            }
            catch (Exception e)
            {
                return -1;
            }
            // Reached only after a successful save; on an exception the method returns -1 earlier
            // and the temporary file stays on disk.
            System.IO.File.Delete(hotspotFile);
            return ret;
        }

        /// <summary>
        /// 将热点资源文件添加到svlx文件中
        /// </summary>
        private int AddResToSVLX()
        {
            int ret = 0;
            // Packs the folder made by CopyRes; if that folder is absent it returns 0 without
            // opening the archive.
            int lastIndex = svlxFileName.LastIndexOf('\\');
            string fileNamePath = svlxFileName.Substring(0, lastIndex + 1);
            fileNamePath += "hotspotres";
            if (!System.IO.Directory.Exists(fileNamePath))
            {
                return 0;
            }
            try
            {
                using (ZipFile zip = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    // Adds or refreshes the folder's contents under hotspotres inside the archive.
                    zip.UpdateDirectory(fileNamePath, "./hotspotres");
                    zip.Save();
                }
            }
            catch (Exception e)
            {
                ret = -1;
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// 向svlx文件中添加声音文件
        /// </summary>
        /// <param name="voiceFileName">声音文件名</param>
        private int AddVoiceFilesToSVLX(string voiceFileName)
        {
            int ret = 0;
            // Builds the same per-process, per-model Voice folder that the reader's CacheVoiceFile
            // fills.
            string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();//临时文件夹路径
            if (svlxFileName == null)
            {
                return ret;
            }
            int lastIndex = svlxFileName.LastIndexOf("\\");
            int dotLastIndex = svlxFileName.LastIndexOf(".");
            string fileName = svlxFileName.Substring(lastIndex + 1, dotLastIndex - lastIndex - 1);
            if (fileName != null && fileName != "")
            {
                //模型文件对应的声音文件所在文件夹
                path = path + "\\" + fileName;
            }
            path += "\\Voice";//暂存voice文件的文件夹
            string voiceFilePath = path + "\\" + voiceFileName;
            try
            {
                using (ZipFile zip = new ZipFile(svlxFileName, System.Text.Encoding.UTF8))
                {
                    if (System.IO.File.Exists(voiceFilePath))
                    {
                        string entryName = "Voice/" + voiceFileName;
                        // Removes any existing entry of the same name before adding the file under
                        // Voice; errors are swallowed and the method returns 0.
                        RemoveItem(zip, entryName);
                        zip.AddFile(voiceFilePath, "./Voice");
                        zip.Save();
                    }
                }
            }
            catch (Exception e)
            {
            }
            return ret;
        }
        /// <summary>
        /// 移除文件
        /// </summary>
        /// <param name="fileExt">文件后缀</param>
        private void RemoveFile(ZipFile zipFile, String fileExt)
        {
            // Compares the text after the last dot, e.g. "model.shotspot" gives "shotspot".
            ICollection<ZipEntry> entries = zipFile.Entries;
            List<ZipEntry> delEntries = new List<ZipEntry>();
            foreach (ZipEntry entry in entries)
            {
                if (entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    delEntries.Add(entry);
                }
            }
            // Matches are collected first so the entry collection is not changed while it is being
            // enumerated.
            foreach (ZipEntry item in delEntries)
            {
                zipFile.RemoveEntry(item);
            }
        }

        /// <summary>
        /// 移除item
        /// </summary>
        /// <param name="itemName">要移除的item名称</param>
        private void RemoveItem(ZipFile zipFile, String itemName)
        {
            // Removes every entry whose full name matches exactly, collecting them before removal
            // for the same reason as RemoveFile.
            ICollection<ZipEntry> entries = zipFile.Entries;
            List<ZipEntry> delEntries = new List<ZipEntry>();
            foreach (ZipEntry entry in entries)
            {
                if (entry.FileName == itemName)
                {
                    delEntries.Add(entry);
                }
            }
            foreach (ZipEntry item in delEntries)
            {
                zipFile.RemoveEntry(item);
            }
        }
    }
}
