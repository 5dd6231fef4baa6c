/*
 * Saves the control's current designer parameters as scene JSON and stores it in an existing
 * archive file. WriteSceneFile builds the JSON, packing the background image or skybox faces into
 * the archive when they lie outside the application's data folders, and writes the JSON to a
 * .scene file beside the archive. AddSceneToSVLX then replaces any .scene entries in the archive
 * with that file and deletes the loose copy. The layout matches what SSceneReader parses:
 * viewportBackground with a type of 0, 1 or 2, and viewPort with general and camera groups.
 */
using MIROVIA.SView.Base;
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 视图描述文件写入类
    /// </summary>
    public class SSceneWriter
    {
        private SViewControl _sviewControl;
        /// <summary>
        /// Path of the archive to update; it must already exist.
        /// </summary>
        private string svlxFileName;

        /// <summary>
        /// Path of the scene file written beside the archive, shared by WriteSceneFile and
        /// AddSceneToSVLX.
        /// </summary>
        private string sceneFile;
        private string sceneFileName;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="sviewControl">viewControl对象</param>
        /// <param name="fileName">svlx文件的文件名</param>
        public SSceneWriter(SViewControl sviewControl, string fileName)
        {
            _sviewControl = sviewControl;
            svlxFileName = fileName;
        }

        /// <summary>
        /// 写视图描述文件的方法
        /// </summary>
        /// <returns>返回值暂留</returns>
        public int WriteSceneFile()
        {
            int result = 0;

            // Returns -1 without writing anything when the archive is missing.
            if (!File.Exists(svlxFileName))
            {
                return -1;
            }

            // This handle is used for background content only and is disposed in the finally block
            // before AddSceneToSVLX opens the same archive again.
            ZipFile zipFile = new ZipFile(svlxFileName, System.Text.Encoding.GetEncoding("UTF-8"));
            try
            {
            SViewDesignerParameters para = _sviewControl?.GetDesignerParameters();

            // C:\out\pump.svlx gives C:\out\pump.scene as the file to write.
            sceneFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + @".scene";
            sceneFileName = sceneFile.Substring(sceneFile.LastIndexOf('\\') + 1, sceneFile.Length - sceneFile.LastIndexOf('\\') - 1);

            // The version field is written, but SSceneReader does not read it.
            JObject root = new JObject { { "version",new JValue("1.0.0")} };


            JObject scene = new JObject();
            root.Add("scene", scene);

            //Create viewportBackground
            JObject viewportBackground = new JObject();

            // Image mode wins when both image and skybox flags are set; the reader clears the
            // unused flag again when loading.
            if (para.UseBackImage)
            {
                viewportBackground.Add("type", new JValue(1));

                // Bare file name after the last backslash, e.g. C:\img\sky.png gives sky.png.
                string imageName = para.BackgroundImage == null ? null : para.BackgroundImage.Substring(para.BackgroundImage.LastIndexOf(@"\") + 1, para.BackgroundImage.Length - para.BackgroundImage.LastIndexOf(@"\") - 1);
                string pictureFolderPath = AppDomain.CurrentDomain.BaseDirectory + @"data\background\picture\";
                if (string.IsNullOrEmpty(para.BackgroundImage) || para.BackgroundImage.Length == 0)
                {
                    viewportBackground.Add("imageName", "");
                }
                else
                {
                    string fileDir = para.BackgroundImage.Substring(0, para.BackgroundImage.LastIndexOf(@"\"));
                    // An image already in the application's picture folder is stored by bare name;
                    // the folder test is exact string equality, including case.
                    if (pictureFolderPath == fileDir + @"\")
                    {
                        viewportBackground.Add("imageName", new JValue(imageName));
                    }
                    else
                    {
                        // Any other image is packed under background\picture and the stored name
                        // keeps that prefix, which is how the reader knows to extract it from the
                        // archive.
                        string imageEntryName = @"background\picture\" + imageName;
                        viewportBackground.Add("imageName", new JValue(imageEntryName));
                        // Earlier entries containing the same path are removed first so AddFile
                        // does not meet an entry already stored under that name.
                        RemoveItem(zipFile, imageEntryName);
                        zipFile.AddFile(para.BackgroundImage, "./background/picture");
                        zipFile.Save();
                    }
                }
            }
            else if (para.UseSkybox)
            {
                viewportBackground.Add("type", new JValue(2));

                // The skybox folder name is the last path segment, e.g. C:\sky\clouds gives
                // clouds.
                string skyboxName = para.SkyboxName.Substring(para.SkyboxName.LastIndexOf(@"\") + 1, para.SkyboxName.Length - para.SkyboxName.LastIndexOf(@"\") - 1);
                string skyboxesFolderPath = AppDomain.CurrentDomain.BaseDirectory + @"data\background\skyboxes\";

                // Skyboxes inside the application's skybox folder are stored by bare name; any
                // other folder is packed into the archive.
                if (para.SkyboxName.Contains(skyboxesFolderPath))
                {
                    viewportBackground.Add("skyboxName", new JValue(skyboxName));
                }
                else
                {
                    string skyboxEntryFolder = @"data\background\skyboxes\" + skyboxName;
                    // Old entries for the six faces are removed first so the AddFile calls below
                    // do not meet entries stored under the same names.
                    RemoveItem(zipFile, skyboxEntryFolder + "/negx.jpg");
                    RemoveItem(zipFile, skyboxEntryFolder + "/negy.jpg");
                    RemoveItem(zipFile, skyboxEntryFolder + "/negz.jpg");
                    RemoveItem(zipFile, skyboxEntryFolder + "/posx.jpg");
                    RemoveItem(zipFile, skyboxEntryFolder + "/posy.jpg");
                    RemoveItem(zipFile, skyboxEntryFolder + "/posz.jpg");

                    string zipPath = @"data\background\skyboxes\" + skyboxName;
                    // Each face must exist as a jpg inside SkyboxName; the stored skyboxName keeps
                    // the data\background\skyboxes\ prefix that the reader uses to recognise
                    // packed skyboxes.
                    zipFile.AddFile(para.SkyboxName + "/negx.jpg", zipPath);
                    zipFile.AddFile(para.SkyboxName + "/negy.jpg", zipPath);
                    zipFile.AddFile(para.SkyboxName + "/negz.jpg", zipPath);
                    zipFile.AddFile(para.SkyboxName + "/posx.jpg", zipPath);
                    zipFile.AddFile(para.SkyboxName + "/posy.jpg", zipPath);
                    zipFile.AddFile(para.SkyboxName + "/posz.jpg", zipPath);
                    viewportBackground.Add("skyboxName", new JValue(skyboxEntryFolder));
                    zipFile.Save();
                }
            }
            else
            {
                viewportBackground.Add("type", new JValue(0));
                // Colours are written as [r, g, b, a] arrays, the shape the reader expects, and
                // left out when null.
                if (para.BackgroudTopColor != null)
                {
                    JArray backgroudTopColor = new JArray();
                    backgroudTopColor.Add(para.BackgroudTopColor.m_r);
                    backgroudTopColor.Add(para.BackgroudTopColor.m_g);
                    backgroudTopColor.Add(para.BackgroudTopColor.m_b);
                    backgroudTopColor.Add(para.BackgroudTopColor.m_a);
                    viewportBackground.Add("backgroudTopColor", backgroudTopColor);
                }
                if (para.BackgroudBottomColor != null)
                {
                    JArray backgroudBottomColor = new JArray();
                    backgroudBottomColor.Add(para.BackgroudBottomColor.m_r);
                    backgroudBottomColor.Add(para.BackgroudBottomColor.m_g);
                    backgroudBottomColor.Add(para.BackgroudBottomColor.m_b);
                    backgroudBottomColor.Add(para.BackgroudBottomColor.m_a);
                    viewportBackground.Add("backgroudBottomColor", backgroudBottomColor);
                }
            }

            scene.Add("viewportBackground", viewportBackground);

            //general
            JObject general = new JObject();
            // general ends up holding both the general and camera groups and is stored under
            // viewPort.
            JObject generalProperty = new JObject();
            generalProperty.Add("useCullFace", new JValue(para.UseCullFace));
            generalProperty.Add("antialiasing", new JValue(para.Antialiasing));
            general.Add("general", generalProperty);
            //Camera
            JObject cameraProperty = new JObject();
            cameraProperty.Add("verticalAxis", new JValue(para.DefaultModelDirection));
            cameraProperty.Add("fieldSize", new JValue(para.FieldSize));
            general.Add("camera", cameraProperty);

            scene.Add("viewPort", general);
            
            string json = root.ToString();
            // The JSON goes to a real file beside the archive because AddSceneToSVLX adds it with
            // AddFile from disk.
            File.WriteAllText(sceneFile, json);

            }
            finally
            {
            zipFile.Dispose();
            }

            // Runs only after the finally block has disposed the first archive handle; an
            // exception while building the JSON skips it.
            result = AddSceneToSVLX();

            return result;
        }

        /// <summary>
        /// 将.scene文件添加进.svlx文件并删除当前文件
        /// </summary>
        /// <returns>结果暂留</returns>
        private int AddSceneToSVLX()
        {
            int result = 0;
            try
            {
                using (ZipFile labelZip = new ZipFile(svlxFileName, System.Text.Encoding.GetEncoding("UTF-8")))
                {
                    if (File.Exists(sceneFile))
                    {
                        // Every entry with the scene extension is removed, leaving the newly added
                        // file as the only .scene entry.
                        RemoveFile(labelZip, "scene");
                        // ./ places the entry at the archive root under the scene file's own name.
                        labelZip.AddFile(sceneFile, @"./");
                        labelZip.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure -1 is returned and the loose .scene file stays on disk.
                return -1;
            }
            // Also reached when the scene file does not exist; File.Delete does nothing for a
            // missing file.
            File.Delete(sceneFile);

            return result;
        }

        /// <summary>
        /// Matches are collected first and removed afterwards because the entry collection cannot
        /// change while it is enumerated; the extension is the text after the last dot, compared
        /// case-sensitively.
        /// </summary>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> files = zipFile.Entries;
            List<ZipEntry> list = new List<ZipEntry>();
            foreach (ZipEntry item in files)
            {
                if (item.FileName.Substring(item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    list.Add(item);
                }
            }
            foreach (ZipEntry item in list)
            {
                zipFile.RemoveEntry(item);
            }
        }

        private void RemoveItem(ZipFile zipFile, string ItemName)
        {
            ICollection<ZipEntry> files = zipFile.Entries;
            List<ZipEntry> list = new List<ZipEntry>();
            foreach (ZipEntry item in files)
            {
                // Backslashes become forward slashes because archive entry names use forward
                // slashes; any entry whose name contains the resulting path matches.
                if (item.FileName.Contains(ItemName.Replace('\\', '/')))
                {
                    list.Add(item);
                }
            }
            foreach (ZipEntry item in list)
            {
                zipFile.RemoveEntry(item);
            }
        }
    }
}
