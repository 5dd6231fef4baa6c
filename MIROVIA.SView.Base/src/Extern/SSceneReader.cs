/*
 * Restores viewport settings from a scene JSON entry stored in the archive the view control
 * opened. ReadSceneFile finds the entry, copies it into sceneStream and calls InitScene, which
 * parses the JSON and assigns background and viewport values to the control's designer parameters.
 * When the scene refers to a background image or skybox packed in the archive, the files are
 * extracted to a per-user Documents folder split by process bitness. Both InitScene and
 * ExtractEntriesInto check target paths with IsInsideFolder and skip any that resolve outside that
 * folder.
 */
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// Scene文件读取类
    /// </summary>
    public class SSceneReader
    {
        private string svlxFile;
        private string sceneFile;
        private string sceneFileName;
        /// <summary>
        /// Holds the extracted scene JSON between ReadSceneFile and InitScene; it stays null when
        /// no scene entry is found, which InitScene treats as nothing to apply.
        /// </summary>
        private MemoryStream sceneStream;

        private SViewControl _sviewControl = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sviewControl">sview控件</param>
        public SSceneReader(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            // The archive path is captured once here, so a control that later opens another file
            // needs a new reader.
            svlxFile = sviewControl.ReadFilePath;
        }

        /// <summary>
        /// 读取Scene文件方法
        /// </summary>
        /// <returns></returns>
        public int ReadSceneFile()
        {
            //预留
            int result = 0;

            // Expected entry name comes from the opened file, e.g. D:\work\pump.svlx gives
            // pump.scene after the next step keeps the text past the last backslash.
            sceneFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + @".scene";
            sceneFileName = sceneFile.Substring(sceneFile.LastIndexOf('\\') + 1, sceneFile.Length - sceneFile.LastIndexOf('\\') - 1);

            //尝试读取包含外部模型的文件，svlx文件视图文件为外部读取使用
            try
            {
                using (ZipFile viewFileZip = new ZipFile(svlxFile, System.Text.Encoding.GetEncoding("UTF-8")))
                {
                    ICollection<ZipEntry> files = viewFileZip.Entries;

                    ZipEntry target = null;
                    foreach (ZipEntry entry in files)
                    {
                        // Text after the last dot; a name with no dot yields the whole name
                        // because LastIndexOf returns -1.
                        string extension = entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);
                        // The first entry that matches the derived name or has the scene extension
                        // is used.
                        if (entry.FileName == sceneFileName || extension == "scene")
                        {
                            target = entry;
                            break;
                        }
                    }
                    if (target != null)
                    {
                        sceneStream = new MemoryStream();
                        target.Extract(sceneStream);
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // InitScene's return value is discarded, so ReadSceneFile returns 0 even when no scene
            // entry was found; exceptions from parsing are not caught and reach the caller.
            InitScene();

            return result;
        }

        private int InitScene()
        {
            int result = 0;
            // Every value parsed below is assigned to this parameters object.
            SViewDesignerParameters para = _sviewControl?.GetDesignerParameters();

            // With no extracted scene nothing is applied and -1 is returned.
            if (sceneStream == null) { return -1; }

            // The archive is opened a second time because background and skybox files are
            // extracted from it; the finally block disposes it on every path, including parse
            // errors.
            ZipFile viewFileZip = new ZipFile(svlxFile, System.Text.Encoding.GetEncoding("UTF-8"));
            try
            {
            sceneStream.Seek(0, SeekOrigin.Begin);

            string json = new StreamReader(sceneStream).ReadToEnd();

            JObject root = JObject.Parse(json);
            // A document without a scene member changes nothing and does not refresh the control.
            if (root["scene"] != null)
            {
                #region ViewportBackground
                if (root["scene"]["viewportBackground"] != null && root["scene"]["viewportBackground"]["type"] != null)
                {
                    // type selects the background: 0 uses top and bottom colours, 1 an image, 2 a
                    // skybox, and any other value leaves the parameters untouched; a negative or
                    // non-numeric type makes Convert.ToUInt16 throw.
                    UInt16 type = Convert.ToUInt16(root["scene"]["viewportBackground"]["type"].ToString());
                    switch (type)
                    {
                        case 0:
                            {
                                // Each case sets both flags so that exactly one of colour, image
                                // or skybox is selected.
                                para.UseBackImage = false;
                                para.UseSkybox = false;
                                // Each colour is optional and otherwise must be an r, g, b, a
                                // array of four numbers; a missing colour keeps the current value.
                                if (root["scene"]["viewportBackground"]["backgroudTopColor"] != null)
                                {
                                    Color skyColor = new Color();
                                    skyColor.m_r = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudTopColor"][0].ToString());
                                    skyColor.m_g = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudTopColor"][1].ToString());
                                    skyColor.m_b = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudTopColor"][2].ToString());
                                    skyColor.m_a = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudTopColor"][3].ToString());
                                    para.BackgroudTopColor = skyColor;
                                }
                                if (root["scene"]["viewportBackground"]["backgroudBottomColor"] != null)
                                {
                                    Color skyColor = new Color();
                                    skyColor.m_r = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudBottomColor"][0].ToString());
                                    skyColor.m_g = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudBottomColor"][1].ToString());
                                    skyColor.m_b = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudBottomColor"][2].ToString());
                                    skyColor.m_a = Convert.ToSingle(root["scene"]["viewportBackground"]["backgroudBottomColor"][3].ToString());
                                    para.BackgroudBottomColor = skyColor;
                                }
                                break;
                            }
                        case 1:
                            {
                                para.UseBackImage = true;
                                para.UseSkybox = false;
                                if (root["scene"]["viewportBackground"]["imageName"] != null)
                                {
                                    string value = root["scene"]["viewportBackground"]["imageName"].ToString();
                                    // Names containing background\picture refer to an image packed
                                    // in the archive and are extracted locally; other names are
                                    // files in the application's own data\background\picture
                                    // folder.
                                    if (value.Contains(@"background\picture"))
                                    {
                                        // Process bitness picks the subfolder, so a 64-bit process
                                        // extracts under the 64 folder and a 32-bit one under 32.
                                        string is64 = Environment.Is64BitProcess == true ? "64" : "32";
                                        string localPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\HoteamSoft\SView Designer" + @"\" + is64;
                                        if (!Directory.Exists(localPath))
                                        {
                                            Directory.CreateDirectory(localPath);
                                        }
                                        // The name comes from the scene JSON, so it is resolved
                                        // against localPath and skipped if it would land outside,
                                        // e.g. a name climbing out with ..\ segments; a skipped
                                        // name leaves BackgroundImage unchanged.
                                        if (IsInsideFolder(localPath, value))
                                        {
                                            // Extracted entries keep their archive paths below
                                            // localPath, which is why BackgroundImage is localPath
                                            // plus the stored name.
                                            ExtractEntriesInto(viewFileZip, value, @"background\picture", localPath);
                                            para.BackgroundImage = localPath + @"\" + value;
                                        }
                                    }
                                    else
                                    {
                                        // An empty name sets an empty image path while image mode
                                        // stays selected.
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            para.BackgroundImage = "";
                                        }
                                        else
                                        {
                                            // A bare name such as sky.png becomes the base
                                            // directory plus data\background\picture\sky.png.
                                            para.BackgroundImage = AppDomain.CurrentDomain.BaseDirectory + @"data\background\picture\" + value;
                                        }
                                    }
                                }

                                break;
                            }
                        case 2:
                            {
                                para.UseBackImage = false;
                                para.UseSkybox = true;
                                if (root["scene"]["viewportBackground"]["skyboxName"] != null)
                                {
                                    string value = root["scene"]["viewportBackground"]["skyboxName"].ToString();
                                    // Names containing data\background\skyboxes\ are archive
                                    // folders of the form SSceneWriter stores for packed skyboxes;
                                    // their face images are extracted and SkyboxName points at the
                                    // extracted folder.
                                    if (value.Contains(@"data\background\skyboxes\"))
                                    {
                                        string is64 = Environment.Is64BitProcess == true ? "64" : "32";
                                        string localPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\HoteamSoft\SView Designer" + @"\" + is64;
                                        if (!Directory.Exists(localPath))
                                        {
                                            Directory.CreateDirectory(localPath);
                                        }
                                        if (IsInsideFolder(localPath, value))
                                        {
                                            // The six cube faces have fixed names negx, negy,
                                            // negz, posx, posy and posz as jpg; a face missing
                                            // from the archive is simply not extracted.
                                            ExtractEntriesInto(viewFileZip, value + "/negx.jpg", value, localPath);
                                            ExtractEntriesInto(viewFileZip, value + "/negy.jpg", value, localPath);
                                            ExtractEntriesInto(viewFileZip, value + "/negz.jpg", value, localPath);
                                            ExtractEntriesInto(viewFileZip, value + "/posx.jpg", value, localPath);
                                            ExtractEntriesInto(viewFileZip, value + "/posy.jpg", value, localPath);
                                            ExtractEntriesInto(viewFileZip, value + "/posz.jpg", value, localPath);
                                            para.SkyboxName = localPath + "\\"+value;
                                        }
                                    }
                                    else
                                    {
                                        // Other names are looked up in the application's own
                                        // skybox folder.
                                        para.SkyboxName = AppDomain.CurrentDomain.BaseDirectory + @"data\background\skyboxes\" + value;
                                    }
                                }
                                break;
                            }
                    }
                }
                #endregion
                #region ViewPort
                //ViewPort
                if (root["scene"]["viewPort"] != null)
                {
                    // antialiasing is read only when useCullFace is present, so a file carrying
                    // antialiasing alone leaves it unchanged; both values pass through
                    // Convert.ToUInt16 and must lie in 0 to 65535.
                    if (root["scene"]["viewPort"]["general"] != null && root["scene"]["viewPort"]["general"]["useCullFace"] != null)
                    {
                        int useCullFace = Convert.ToUInt16(root["scene"]["viewPort"]["general"]["useCullFace"].ToString());
                        para.UseCullFace = useCullFace;
                        if (root["scene"]["viewPort"]["general"]["antialiasing"] != null)
                        {
                            int antialiasing = Convert.ToUInt16(root["scene"]["viewPort"]["general"]["antialiasing"].ToString());
                            para.Antialiasing = antialiasing;
                        }
                    }
                    // Likewise fieldSize is read only together with verticalAxis, and the axis is
                    // also passed to the control directly besides being stored in the parameters.
                    if (root["scene"]["viewPort"]["camera"] != null && root["scene"]["viewPort"]["camera"]["verticalAxis"] != null)
                    {
                        int verticalAxis = Convert.ToUInt16(root["scene"]["viewPort"]["camera"]["verticalAxis"].ToString());
                        para.DefaultModelDirection = verticalAxis;
                        if (root["scene"]["viewPort"]["camera"]["fieldSize"] != null)
                        {
                            float fieldSize = Convert.ToSingle(root["scene"]["viewPort"]["camera"]["fieldSize"].ToString());
                            para.FieldSize = fieldSize;
                        }
                        _sviewControl?.SetDefaultModelDirection(verticalAxis);
                    }
                }
                #endregion

                _sviewControl.Refresh();
            }

            }
            finally
            {
                viewFileZip.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Extracts every entry matching criteria within directoryInArchive into extractDir,
        /// overwriting existing files. The caller's check covers only the name from the JSON, so
        /// each matched entry's own stored path is checked again and skipped if it resolves outside
        /// extractDir.
        /// </summary>
        private static void ExtractEntriesInto(ZipFile zip, string criteria, string directoryInArchive, string extractDir)
        {
            foreach (ZipEntry entry in zip.SelectEntries(criteria, directoryInArchive))
            {
                if (IsInsideFolder(extractDir, entry.FileName))
                {
                    entry.Extract(extractDir, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Resolves relativePath against baseDir and reports whether the result starts with baseDir
        /// plus a separator; the trailing separator keeps C:\data64\x from passing for base
        /// C:\data6. A rooted relativePath replaces baseDir in Path.Combine and passes only if it
        /// already lies inside. Comparison ignores case, and paths that make GetFullPath throw
        /// count as outside.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string relativePath)
        {
            try
            {
                string basePath = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath));
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
