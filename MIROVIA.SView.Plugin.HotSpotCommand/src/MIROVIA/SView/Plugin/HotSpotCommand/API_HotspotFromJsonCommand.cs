/*
 * Imports hotspots described in a JSON text into the open view and reports the IDs it gave them.
 * The caller sets HotspotJson, executes the command and reads Result afterwards; OnExecute fetches
 * the view, runs the import synchronously and closes the command. For each entry of the "hotspots"
 * array, CreateHotspot builds an SHotSpot, places a fixed marker image at its position, copies
 * voice resources through CopyDirectory when the entry names a voice file, and registers the
 * hotspot with the view's manager. IDs collect in strRet, which is trimmed, and the view is
 * refreshed once, after all entries are done.
 */
using System;
using System.IO;

using SyriNex;
using M3DCLI;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Plugin.HotSpotCommand
{
    class API_HotspotFromJsonCommand : SAsyncCommand
    {
        private SViewControl _viewControl = null;
        /// <summary>
        /// Must hold a JSON object with a "hotspots" array; while it stays empty the import does
        /// nothing.
        /// </summary>
        private string hotspotJson = "";
        public string HotspotJson
        {
            set { hotspotJson = value; }
        }
        /// <summary>
        /// Built one entry at a time by CreateHotspot; the trailing separator is dropped at the end
        /// of HotspotFromJson.
        /// </summary>
        private string strRet = "";//返回值首位用“;”隔开

        /// <summary>
        /// Read after execution; it stays empty when the import exits early or the array has no
        /// entries.
        /// </summary>
        public string Result
        {
            get { return strRet; }
        }


        /// <summary>
        /// Left empty: all work runs synchronously in OnExecute.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {

        }
        public override void OnExecute()
        {
            _viewControl = GetManager().GetSView();
            HotspotFromJson();
            this.Close();
        }

        private void HotspotFromJson()
        {
            // Any missing input leaves Result empty and the view untouched.
            if(hotspotJson == "" || _viewControl == null || _viewControl.SHotSpotManager == null)
            {
                return;
            }
            // JObject.Parse throws on text that isn't a JSON object, and nothing here catches it.
            JObject jsonAll = JObject.Parse(hotspotJson);
            if (jsonAll == null)
            {
                return;
            }
            // The explicit cast throws if "hotspots" exists but isn't an array; a missing key
            // gives null and ends the import.
            JArray hotspotJsonArray = (JArray)jsonAll["hotspots"];
            if (hotspotJsonArray == null)
            {
                return;
            }
            foreach (JToken j in hotspotJsonArray)
            {
                // Each element must be an object or the cast throws; hotspots created before a
                // failing element stay registered.
                JObject hotspotObject = (JObject)j;
                CreateHotspot(hotspotObject);
            }

            // Example: IDs 5 and 6 give "5;6;", which is trimmed here to "5;6".
            if (strRet != "" && strRet.LastIndexOf(';') == strRet.Length - 1)
            {
                strRet = strRet.Substring(0, (strRet.Length - 1));
            }
            // One refresh after all markers are added, not one per hotspot.
            _viewControl.Refresh();
        }

        private void CreateHotspot(JObject hotspotObject)
        {
            SHotSpot hotspotData = new SHotSpot();
            // A fresh ID is taken from the manager for every entry; no ID is read from the JSON.
            hotspotData.ID = _viewControl.SHotSpotManager.RegisterHotspotID();
            // "name" and "description" are required: a missing key makes the indexer return null,
            // and ToString then throws.
            hotspotData.name = hotspotObject["name"].ToString();

            hotspotData.describe = hotspotObject["description"].ToString();

            // Optional fields fall back to defaults: visible is true, and the model view,
            // animation step and animation process IDs are -1. Convert.ToBoolean accepts "true" or
            // "false" in any case, which is how a JSON boolean prints.
            if(hotspotObject["visible"] != null)
            {
                hotspotData.isVisible = Convert.ToBoolean(hotspotObject["visible"].ToString());
            }
            else
            {
                hotspotData.isVisible = true;
            }

            if (hotspotObject["modelViewID"] != null)
            {
                // int.Parse throws for text that isn't an integer, such as "2.5".
                hotspotData.modelViewID = int.Parse(hotspotObject["modelViewID"].ToString());
            }
            else
            {
                hotspotData.modelViewID = -1;
            }

            if (hotspotObject["animationStepID"] != null)
            {
                hotspotData.AnimationStepID = int.Parse(hotspotObject["animationStepID"].ToString());
            }
            else
            {
                hotspotData.AnimationStepID = -1;
            }

            if (hotspotObject["animationProcessID"] != null)
            {
                hotspotData.AnimationProcessID = int.Parse(hotspotObject["animationProcessID"].ToString());
            }
            else
            {
                hotspotData.AnimationProcessID = -1;
            }

            if (hotspotObject["voiceFileName"] != null)
            {
                hotspotData.voiceFileName = hotspotObject["voiceFileName"].ToString();
                //将knowledge复制到cache目录
                int slashIndex = _viewControl.ReadFilePath.LastIndexOf("\\");
                // Derives the model's base name from ReadFilePath: for "dir\\part.ext", fileName
                // is "part" and the folder read is "dir\\part_hotspotres". The path must have a
                // dot after its last backslash, or Substring throws.
                int dotIndex = _viewControl.ReadFilePath.LastIndexOf(".");
                string fileName = _viewControl.ReadFilePath.Substring(slashIndex + 1, dotIndex - slashIndex - 1);
                string tempPath = _viewControl.ReadFilePath.Substring(0, (_viewControl.ReadFilePath.LastIndexOf("\\") + 1))
                        + fileName + "_hotspotres";
                // The destination sits under the user's documents folder, keyed by the current
                // process ID, then by the model name when there is one, and ends in "Voice", so
                // separate running instances don't share files.
                string sourcePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                        + "\\TalraTo\\SView Designer Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id;
                // An empty name, as for "dir\\.ext", skips the per-model level.
                if (fileName != null && fileName != "")
                {
                    sourcePath += "\\" + fileName;
                }
                sourcePath += "\\Voice";
                if (!Directory.Exists(sourcePath))
                {
                    Directory.CreateDirectory(sourcePath);
                }
                // Runs once for each hotspot that names a voice file, so several such hotspots
                // copy the same folder again and overwrite the earlier copies.
                CopyDirectory(tempPath, sourcePath);
            }
            else
            {
                hotspotData.voiceFileName = "";
            }

            // "position" must be an array of at least three numbers; each one is turned into text
            // and converted with Convert.ToSingle.
            hotspotData.posX = Convert.ToSingle(hotspotObject["position"][0].ToString());
            hotspotData.posY = Convert.ToSingle(hotspotObject["position"][1].ToString());
            hotspotData.posZ = Convert.ToSingle(hotspotObject["position"][2].ToString());

            // Each hotspot gets its own marker that uses the fixed icon under the application's
            // data folder. The marker is sized 1 by 1 at the hotspot position, can't be scaled or
            // rotated, and is drawn on top.
            SImage hotspotImage = _viewControl.ModelManager.CreateImage();
            Vector3 imagePos = new Vector3(hotspotData.posX, hotspotData.posY, hotspotData.posZ);
            string path = System.AppDomain.CurrentDomain.BaseDirectory
                        + "data\\pic\\hotspot.png";
            hotspotImage.SetImagePath(path);
            hotspotImage.SetImageSize(imagePos, new Vector2(1, 1));
            string imageName = "hotspot" + hotspotData.GetID().ToString();
            hotspotImage.SetName(imageName);
            _viewControl.ModelManager.AddToTemp(hotspotImage);
            hotspotImage.SetAllowScall(false);
            hotspotImage.SetAllowRotate(false);
            hotspotImage.SetInTopShow(true);
            hotspotData.hotspotImage = hotspotImage;

            // "camera" must hold ten numbers: position X, Y and Z at indices 0–2, rotation W at 3,
            // then rotation X, Y and Z at 4–6, and zoom X, Y and Z at 7–9.
            hotspotData.cameraPositionX = Convert.ToSingle(hotspotObject["camera"][0].ToString());
            hotspotData.cameraPositionY = Convert.ToSingle(hotspotObject["camera"][1].ToString());
            hotspotData.cameraPositionZ = Convert.ToSingle(hotspotObject["camera"][2].ToString());
            hotspotData.cameraRotationW = Convert.ToSingle(hotspotObject["camera"][3].ToString());
            hotspotData.cameraRotationX = Convert.ToSingle(hotspotObject["camera"][4].ToString());
            hotspotData.cameraRotationY = Convert.ToSingle(hotspotObject["camera"][5].ToString());
            hotspotData.cameraRotationZ = Convert.ToSingle(hotspotObject["camera"][6].ToString());
            hotspotData.cameraZoomX = Convert.ToSingle(hotspotObject["camera"][7].ToString());
            hotspotData.cameraZoomY = Convert.ToSingle(hotspotObject["camera"][8].ToString());
            hotspotData.cameraZoomZ = Convert.ToSingle(hotspotObject["camera"][9].ToString());

            // A missing projection type defaults to 0; Convert.ToInt16 throws for values outside
            // −32768..32767.
            if (hotspotObject["cameraProjectionType"] == null)
            {
                hotspotData.cameraProjectionType = 0;
            }
            else
            {
                hotspotData.cameraProjectionType = Convert.ToInt16(hotspotObject["cameraProjectionType"].ToString());
            }

            // Adds the hotspot to the "TeamworkPage" pane before it is handed to the hotspot
            // manager.
            EditObjectToPane("TeamworkPage", ControlResource.FindString("hotspot"), "", hotspotData, 
                MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            _viewControl.SHotSpotManager.AddHotspot(hotspotData);

            strRet += hotspotData.GetID().ToString();
            strRet += ";";

        }

        /// <summary>
        /// 复制文件到指定目录
        /// </summary>
        private void CopyDirectory(String srcdir, String desdir)
        {
            // A missing source folder is skipped without notice, so a model without a resource
            // folder leaves the destination empty.
            if (!Directory.Exists(srcdir))
            {
                return;
            }
            // Any exception raised while copying is caught and dropped, so the caller gets no
            // signal that a copy was partial.
            try
            {
                if (!Directory.Exists(desdir))
                {
                    Directory.CreateDirectory(desdir);
                }
                // Entries come back as full paths; the part after the last backslash is the name
                // reused under desdir.
                String[] filesEntries = Directory.GetFileSystemEntries(srcdir);
                foreach (String file in filesEntries)
                {
                    // Subfolders are recreated under desdir and copied recursively; files replace
                    // existing ones because File.Copy gets true for overwrite.
                    if (Directory.Exists(file))
                    {
                        String targetPath = desdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                        if (!Directory.Exists(targetPath))
                        {
                            Directory.CreateDirectory(targetPath);
                        }
                        CopyDirectory(file, targetPath);
                    }
                    else
                    {
                        String targetPath = file.Substring(file.LastIndexOf("\\") + 1);
                        targetPath = desdir + "\\" + targetPath;
                        if (!Directory.Exists(desdir))
                        {
                            Directory.CreateDirectory(desdir);
                        }
                        File.Copy(file, targetPath, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
