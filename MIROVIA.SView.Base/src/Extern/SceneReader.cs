/*
 * Reads the scene settings stored as a ".scene" JSON entry in the SVLX archive and applies the
 * viewport background to an SViewControl. ReadSceneFile finds the first matching entry, extracts
 * it into the sceneStream field and calls InitScene, so the field carries the data between the
 * two. InitScene parses the JSON and acts on the background type: 0 sets gradient colors, 1 sets a
 * picture, and 2 sets a skybox, then the control is refreshed. For pictures and skyboxes,
 * InitScene reopens the archive and extracts files into a temp folder under the user's Personal
 * folder. Names taken from the JSON are checked with IsInsideFolder before their files are
 * extracted or used.
 */
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MIROVIA.SView.Base.Extern
{
    public class SceneReader
    {
        private SViewControl _sviewControl = null;
        private String svlxFile;
        private String sceneFile;
        private String sceneFileName;
        /// <summary>
        /// Filled by ReadSceneFile and read by InitScene; null until an entry has been extracted.
        /// </summary>
        private MemoryStream sceneStream = null;

        public SceneReader(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            // ReadFilePath is read directly, so a non-null control is required here.
            this.svlxFile = sviewControl.ReadFilePath;
        }

        /// <summary>
        /// 读取并解压Scene文件
        /// </summary>        
        /// <returns></returns>
        public int ReadSceneFile()
        {
            int ret = 0;

            // Swaps the archive extension, so "C:\m\part.svlx" expects an entry named
            // "part.scene".
            this.sceneFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".scene";            
            sceneFileName = sceneFile.Substring(sceneFile.LastIndexOf('\\') + 1, sceneFile.Length - sceneFile.LastIndexOf('\\') - 1);

            try
            {
                using (ZipFile zip = new ZipFile(this.svlxFile, System.Text.Encoding.UTF8))
                {
                    ZipEntry entry = null;                    
                    System.Collections.Generic.ICollection<ZipEntry> entityList = zip.Entries;
                    foreach (ZipEntry zipEntry in entityList)
                    {
                        string ext = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1
                                                                , zipEntry.FileName.Length - zipEntry.FileName.LastIndexOf('.') - 1);
                        // Stops at the first entry that has the expected name or any ".scene"
                        // extension, in archive order.
                        if (zipEntry.FileName == sceneFileName || ext == "scene")
                        {
                            entry = zipEntry;
                            break;
                        }
                    }

                    // With no matching entry nothing is extracted. On a first call sceneStream is
                    // still null, so InitScene returns -1, which ReadSceneFile does not pass on.
                    if (entry != null)
                    {
                        sceneStream = new MemoryStream();
                        entry.Extract(sceneStream);
                    }                    
                }
            }
            catch (Exception)
            {
                // Any archive error clears the stream and returns -1 without touching the scene.
                sceneStream = null;
                return -1;
            }
            InitScene();
            return ret;
        }
        
        /// <summary>
        /// 场景初始化
        /// </summary>
        /// <returns></returns>
        private int InitScene()
        {
            int ret = 0;
            // Null when the control is null; cases 0 and 1 below then write to it without a check.
            SViewParameters sviewParameters = _sviewControl?.GetParameters();
            if (sceneStream == null)
            {
                return -1;
            }
            // A second handle on the archive, used only to extract background files; the finally
            // block disposes it even when parsing throws.
            ZipFile zip = new ZipFile(this.svlxFile, System.Text.Encoding.UTF8);
            try
            {
            sceneStream.Seek(0, SeekOrigin.Begin);
            JObject jsonScene = JObject.Parse(new StreamReader(sceneStream).ReadToEnd());
            if (jsonScene["scene"] != null)
            {
                if (jsonScene["scene"]["viewportBackground"] != null && jsonScene["scene"]["viewportBackground"]["type"] != null)
                {
                    // Values other than 0, 1 and 2 leave the background unchanged, but the control
                    // is still refreshed.
                    ushort type = Convert.ToUInt16(jsonScene["scene"]["viewportBackground"]["type"].ToString());
                    switch (type)
                    {
                        // Gradient background: pictures and skybox are switched off. Each color is
                        // optional and read as [r,g,b,a].
                        case 0:
                            sviewParameters.UseBackImage = false;
                            sviewParameters.UseSkybox = false;
                            if (jsonScene["scene"]["viewportBackground"]["backgroudTopColor"] != null)
                            {
                                SyriNex.Color topColor = new SyriNex.Color();
                                topColor.m_r = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudTopColor"][0].ToString());
                                topColor.m_g = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudTopColor"][1].ToString());
                                topColor.m_b = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudTopColor"][2].ToString());
                                topColor.m_a = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudTopColor"][3].ToString());
                                sviewParameters.BackgroundTopColor = topColor;
                            }
                            if (jsonScene["scene"]["viewportBackground"]["backgroudBottomColor"] != null)
                            {
                                SyriNex.Color bottomColor = new SyriNex.Color();
                                bottomColor.m_r = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudBottomColor"][0].ToString());
                                bottomColor.m_g = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudBottomColor"][1].ToString());
                                bottomColor.m_b = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudBottomColor"][2].ToString());
                                bottomColor.m_a = Convert.ToSingle(jsonScene["scene"]["viewportBackground"]["backgroudBottomColor"][3].ToString());
                                sviewParameters.BackgroundBottomColor = bottomColor;
                            }
                            break;
                        // Picture background: a name containing "background\picture" refers to a
                        // file inside the archive; any other name refers to the application's own
                        // data folder.
                        case 1:
                            sviewParameters.UseBackImage = true;
                            sviewParameters.UseSkybox = false;
                            if (jsonScene["scene"]["viewportBackground"]["imageName"] != null)
                            {
                                string imageName = jsonScene["scene"]["viewportBackground"]["imageName"].ToString();
                                if (imageName.Contains("background\\picture"))
                                {
                                    string sceneFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Temp\\";
                                    // The name is checked against the temp folder before anything
                                    // is extracted, so a name that climbs out of that folder is
                                    // ignored.
                                    if (IsInsideFolder(sceneFolderPath, sceneFolderPath + "\\" + imageName))
                                    {
                                        if (!Directory.Exists(sceneFolderPath))
                                            Directory.CreateDirectory(sceneFolderPath);
                                        // Extracts the archive entries selected by imageName from
                                        // the "background\picture" folder into the temp folder,
                                        // keeping their archive path. The control is then pointed
                                        // at the temp folder plus imageName.
                                        zip.ExtractSelectedEntries(imageName, "background\\picture", sceneFolderPath, ExtractExistingFileAction.OverwriteSilently);
                                        _sviewControl?.SetBackgroundImage(sceneFolderPath + "\\" + imageName, 0);
                                    }
                                }
                                else
                                {
                                    // An empty name clears the stored background picture instead
                                    // of loading a file.
                                    if (String.IsNullOrEmpty(imageName))
                                        sviewParameters.BackgroundImage = "";
                                    else {
                                        string pictureFolderPath = AppDomain.CurrentDomain.BaseDirectory + "data\\background\\picture\\";
                                        if (IsInsideFolder(pictureFolderPath, pictureFolderPath + imageName))
                                        {
                                            _sviewControl?.SetBackgroundImage(pictureFolderPath + imageName, 0);
                                        }
                                    }
                                }
                            }

                            break;
                        // Skybox background: "BlueSky" and "Street" are loaded from the
                        // application's data folder. Any other name has its faces extracted from
                        // the archive.
                        case 2:
                            if (jsonScene["scene"]["viewportBackground"]["skyboxName"] != null)
                            {
                                String skyboxName = jsonScene["scene"]["viewportBackground"]["skyboxName"].ToString();
                                if (skyboxName.Equals("BlueSky") || skyboxName.Equals("Street"))
                                {
                                    _sviewControl?.SetSkybox(AppDomain.CurrentDomain.BaseDirectory + "data\\background\\skyboxes\\" + skyboxName);
                                }
                                else if (IsInsideFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\",
                                    Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\" + "background\\skyboxes\\" + skyboxName))
                                {
                                    String extractDirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\";
                                    if (!Directory.Exists(extractDirPath))
                                        Directory.CreateDirectory(extractDirPath);
                                    string skyboxFolder = "background\\skyboxes\\" + skyboxName;
                                    // The six cube faces, negx through posz, are extracted one by
                                    // one from "background\skyboxes\<name>" into the temp folder.
                                    // The control is then pointed at that extracted folder.
                                    zip.ExtractSelectedEntries(skyboxFolder + "\\negx.jpg", skyboxFolder, extractDirPath, ExtractExistingFileAction.OverwriteSilently);
                                    zip.ExtractSelectedEntries(skyboxFolder + "\\negy.jpg", skyboxFolder, extractDirPath, ExtractExistingFileAction.OverwriteSilently);
                                    zip.ExtractSelectedEntries(skyboxFolder + "\\negz.jpg", skyboxFolder, extractDirPath, ExtractExistingFileAction.OverwriteSilently);
                                    zip.ExtractSelectedEntries(skyboxFolder + "\\posx.jpg", skyboxFolder, extractDirPath, ExtractExistingFileAction.OverwriteSilently);
                                    zip.ExtractSelectedEntries(skyboxFolder + "\\posy.jpg", skyboxFolder, extractDirPath, ExtractExistingFileAction.OverwriteSilently);
                                    zip.ExtractSelectedEntries(skyboxFolder + "\\posz.jpg", skyboxFolder, extractDirPath, ExtractExistingFileAction.OverwriteSilently);

                                    _sviewControl?.SetSkybox(extractDirPath + skyboxFolder);
                                }
                            }
                            // The skybox is enabled even when the JSON had no skyboxName or the
                            // name failed the folder check.
                            _sviewControl.SetBackgroundUseSkybox(true);
                            break;
                    }
                }

                // Refresh runs only when the JSON has a "scene" object.
                _sviewControl.Refresh();
            }
            }
            finally
            {
                zip.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath, and the root gets exactly one trailing
        /// backslash, so only paths strictly inside the folder pass. The comparison ignores case,
        /// and an invalid path gives false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(folder).TrimEnd('\\') + "\\";
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

}
