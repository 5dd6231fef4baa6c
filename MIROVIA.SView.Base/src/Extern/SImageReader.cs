/*
 * Loads screen-space images described by a ".image" JSON document and adds them as HUD items on an
 * SViewControl. ReadImageFile() opens the archive at the control's ReadFilePath. It extracts every
 * entry under "seal/" into a per-process temp folder ending in "<pid>\<archive name>\Image", takes
 * the first entry that looks like image data, and passes it to InitImages. ReadImageFile(String)
 * reads a standalone .image file instead. InitImages rebuilds the same temp folder path and parses
 * the "images" array. It resolves each relative path against the application startup folder for
 * "ARROW:" names, or against the temp folder otherwise, and skips anything that IsInsideFolder
 * places outside that root. It then creates an SImage and adds it through ScreenUILayerManager.
 */
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 加载QMark纸质标记的类
    /// </summary>
    public class SImageReader
    {
        /// <summary>
        /// Stays null with the parameterless constructor or a null control. ReadImageFile() then
        /// returns 0 at once, but InitImages reads this field without a null check.
        /// </summary>
        private SViewControl _sviewControl = null;
        private String _svlxFilePath;
        private String _strImageFilePath;
        private String _strImageFileName;

        public SImageReader()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sviewControl"></param>
        public SImageReader(SViewControl sviewControl)
        {
            if (sviewControl == null)
                return;

            _sviewControl = sviewControl;
            // The archive path is captured once here, so later changes to ReadFilePath are not
            // seen.
            _svlxFilePath = _sviewControl.ReadFilePath;
        }

        /// <summary>
        /// 读取并解压带有标记的压缩文件，同时将标记初始化
        /// </summary>
        /// <returns></returns>
        public int ReadImageFile()
        {
            int ret = 0;
            if (_sviewControl == null)
                return ret;

            // The process id keeps the temp folders of running instances apart. InitImages
            // rebuilds this exact path, so the two computations must stay identical.
            string dest = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\" + Process.GetCurrentProcess().Id.ToString();

            if (_svlxFilePath == null)
                return ret;

            var index = _svlxFilePath.LastIndexOf("\\");
            var indexSvlx = _svlxFilePath.LastIndexOf(".");
            // The archive name without folder or extension. For "C:\m\part.svlx", index is 4 and
            // indexSvlx is 9, so Substring(5, 4) gives "part". This runs before the try, so a path
            // without '.' throws out to the caller.
            string svlxName = _svlxFilePath.Substring(index + 1, indexSvlx - index - 1);
            // An empty name, as in "C:\m\.svlx", skips the name level and extracts straight under
            // the process folder.
            if (svlxName != null && svlxName != "")
            {
                dest += "\\" + svlxName;
            }
            dest += "\\Image";
            if (!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
            }
            // The expected entry name is the archive name with ".image" in place of its extension.
            _strImageFilePath = _svlxFilePath.Substring(0, _svlxFilePath.LastIndexOf('.')) +   ".image";
            _strImageFileName = _strImageFilePath.Substring(_strImageFilePath.LastIndexOf("\\") + 1);

            try
            {
                using (ZipFile zip = new ZipFile(this._svlxFilePath, System.Text.Encoding.UTF8))
                {
                    System.Collections.Generic.ICollection<ZipEntry> collectionEntries = zip.Entries;
                    ZipEntry imageEntry = null;

                    foreach (ZipEntry zipEntry in collectionEntries)
                    {
                        string strExt = zipEntry.FileName.Substring(zipEntry.FileName.LastIndexOf('.') + 1);

                        // Only the first match in archive order is kept: either the exact expected
                        // name or any entry whose extension is "image". The loop continues so that
                        // seal entries after it are still extracted.
                        if (imageEntry == null)
                        {
                            if (zipEntry.FileName == _strImageFileName || strExt == "image")
                            {
                                imageEntry = zipEntry;
                            }
                        }

                        #region 拷贝印章文件夹下的图片
                        // Matches names starting with "seal/" that are longer than the bare folder
                        // entry. Names that would resolve outside dest, for example through "..",
                        // are skipped. Extract keeps the archive path, so "seal/a.png" lands in
                        // dest\seal\a.png.
                        if (zipEntry.FileName.IndexOf("seal/") == 0 && zipEntry.FileName.Length > 5
                            && IsInsideFolder(dest, dest + "\\" + zipEntry.FileName))
                        {
                            zipEntry.Extract(dest, ExtractExistingFileAction.OverwriteSilently);
                        }
                        #endregion
                    }
                    if (imageEntry != null)
                    {
                        MemoryStream stream = new MemoryStream();
                        // Extracting leaves the stream positioned at its end; InitImages seeks
                        // back to 0 before parsing.
                        imageEntry.Extract(stream);
                        InitImages(stream);
                        // Set to 1 once an image entry was found and InitImages returned, whatever
                        // InitImages itself returned.
                        ret = 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            // 0 also when any exception was thrown above, because the catch discards it.
            return ret;
        }



        /// <summary>
        /// Only a name whose extension is exactly "image" is read. Any other name passes a null
        /// stream, and InitImages then returns 0. The return value is InitImages' result, 1 when
        /// the images were processed.
        /// </summary>
        public int ReadImageFile(String fileName) {
            MemoryStream stream = null;
            if (fileName.Substring (fileName.LastIndexOf('.')+1)== "image") {
                stream = new MemoryStream();
                FileStream imageStream=new FileStream(fileName,FileMode.Open,FileAccess.Read);
                byte[] fileBytes = new byte[imageStream.Length];
                // The whole file is read into memory with a single Read call sized to the file
                // length.
                imageStream.Read(fileBytes,0,(int)imageStream.Length);
                stream.Write(fileBytes, 0, (int)imageStream.Length);
                imageStream.Close();
            }
            return InitImages(stream);
        }

        /// <summary>
        /// 初始化图片
        /// </summary>
        /// <param name="imageStream"></param>
        /// <returns></returns>
        private int InitImages(MemoryStream imageStream)
        {
            int ret = 0;

            // Both managers are needed, one to create images and one to show them; without them
            // nothing is loaded and 0 is returned.
            if (_sviewControl.ModelManager == null || _sviewControl.ScreenUILayerManager == null)
                return ret;

            if (imageStream != null)
            {
                string dest = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TalraTo\\SView Designer Temp\\" + Process.GetCurrentProcess().Id.ToString();

                if (_svlxFilePath == null)
                    return ret;

                var index = _svlxFilePath.LastIndexOf("\\");
                var indexSvlx = _svlxFilePath.LastIndexOf(".");
                string svlxName = _svlxFilePath.Substring(index + 1, indexSvlx - index - 1);
                if (svlxName != null && svlxName != "")
                {
                    dest += "\\" + svlxName;
                }
                dest += "\\Image";
                imageStream.Seek(0, SeekOrigin.Begin);
                // Expects {"images":[{"name","path","position":[x,y,z],"size":[w,h],"ID"?}]}, the
                // layout that SImageWriter produces.
                JObject jsonImage = JObject.Parse(new StreamReader(imageStream).ReadToEnd());

                foreach (JObject jImage in (JArray)jsonImage["images"])
                {
                    string name = jImage["name"].ToString();
                    string path = jImage["path"].ToString();
                    SyriNex.Vector3 position = new SyriNex.Vector3();
                    SyriNex.Vector2 size = new SyriNex.Vector2();
                    // Stored paths begin with a backslash and are appended as they are. For
                    // example, "\data\Arrow\a.png" goes under the startup folder for arrows, and
                    // "\seal\s.png" goes under dest, where ReadImageFile extracted the seal
                    // entries.
                    if (name.IndexOf("ARROW:") >= 0) {
                        path = Application.StartupPath + path;
                        // An entry that resolves outside its root folder is skipped and no image
                        // is created for it.
                        if (!IsInsideFolder(Application.StartupPath, path))
                            continue;
                    }
                    else
                    {
                        path = dest + path;
                        if (!IsInsideFolder(dest, path))
                            continue;
                    }
                    SImage image = _sviewControl.ModelManager.CreateImage();
                    position.m_x = Convert.ToSingle(jImage["position"][0].ToString());
                    position.m_y = Convert.ToSingle(jImage["position"][1].ToString());
                    position.m_z = Convert.ToSingle(jImage["position"][2].ToString());
                    size.m_x = Convert.ToSingle(jImage["size"][0].ToString());
                    size.m_y = Convert.ToSingle(jImage["size"][1].ToString());
                    image.SetName(name);
                    image.SetImagePath(path);
                    image.SetImageSize(position, size);
                    image.SetAllowScall(true);
                    image.SetAllowRotate(true);
                    image.SetInTopShow(true);
                    image.SetFixShowInScreen(true);
                    // ID is optional. SImageWriter stores it as a string, so it is parsed with
                    // Convert.ToInt32.
                    if (jImage["ID"] != null) {
                        var idstr = jImage["ID"].ToString();
                        image.SetSVLId(Convert.ToInt32(idstr));
                    }
                    // AddHud caches the model and adds it to the HUD list only when it is not
                    // already there.
                    _sviewControl.ScreenUILayerManager.AddHud(image);
                }
                // 1 once the array was walked, even if every entry was skipped.
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// Normalizes both paths with GetFullPath and appends a single trailing backslash to the
        /// root, so "C:\a\Image" does not accept "C:\a\Images\x". The path equal to the folder
        /// itself returns false. The comparison ignores case, and any exception from an invalid
        /// path gives false.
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
