/*
 * Collects the HUD images whose names contain "SEAL:" or "ARROW:" and saves them into the SVLX
 * archive as a ".image" JSON entry, together with copies of the seal pictures. WriteImageFile
 * builds a staging folder "<archive base>_image\seal" next to the archive and copies each seal
 * picture into it. It then writes name, relative path, position, size and ID for each kept image
 * to "<archive base>.image" and calls AddImageToSVLX. That method replaces the archive's ".image"
 * entries, adds or updates the staged seal files under "seal", saves, and removes the staging
 * folder on success. The relative paths match the ones SImageReader resolves.
 */
using System;
using System.IO;
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 向SVLX文件中写入图片的类
    /// </summary>
    public class SImageWriter
    {
        private ScreenUILayerManager _screenUILayerManager;
        private String _svlxFilePath;

        public SImageWriter(ScreenUILayerManager screenUILayerManager, string filePath)
        {
            _screenUILayerManager = screenUILayerManager;
            _svlxFilePath = filePath;
        }

        /// <summary> 
        /// 将图片写入SVLX文件中
        /// </summary>
        /// <returns>为0：成功</returns>
        public int WriteImageFile()
        {
            int ret = 0;
            // For "C:\m\part.svlx" this gives "C:\m\part", so the staging folder is
            // "C:\m\part_image" and the JSON file is "C:\m\part.image".
            string strSVLXPath = _svlxFilePath.Substring(0, _svlxFilePath.LastIndexOf('.'));
            string strImageDirPath = strSVLXPath + "_image";
            if (!Directory.Exists(strImageDirPath))
            {
                Directory.CreateDirectory(strImageDirPath);
            }

            string strImageFilePath = strSVLXPath + ".image";
            // Set again for each kept image before it is written into that image's JSON.
            string strImagePath = "";
            string strSealImagePath = strImageDirPath + "\\seal";
            if (!Directory.Exists(strSealImagePath))
            {
                Directory.CreateDirectory(strSealImagePath);
            }

            //图片
            JObject jsonImage = new JObject();
            JArray jArray = new JArray();
             
            var models = _screenUILayerManager.HudModels;

            for (int count = 0; count < models.Count; count++)
            {
                SImage image = (models[count]) as SImage;
                if (image != null)
                {
                    string strImageName = image.GetName();

                    // The "IMAGE:" check comes first, so a name containing both "IMAGE:" and
                    // "SEAL:" is still skipped.
                    if (strImageName.IndexOf("IMAGE:") >= 0)
                    {
                        continue;
                    }

                    string strSealPath = image.GetImagePath();
                    // Keeps the leading backslash, so "C:\pics\stamp.png" gives "\stamp.png". A
                    // path without a backslash makes Substring(-1) throw.
                    string strSealName = strSealPath.Substring(strSealPath.LastIndexOf("\\"));
                    if (strImageName.IndexOf("SEAL:") >= 0)
                    {
                        string strAbsoluteSealPath = strSealImagePath + strSealName;
                        strImagePath = "\\seal" + strSealName;
                        // File.Copy without the overwrite flag throws when the target exists, so a
                        // staged copy left from an earlier image with the same file name is
                        // deleted first.
                        if (File.Exists(strAbsoluteSealPath))
                        {
                            File.Delete(strAbsoluteSealPath);
                        }
                        if (strSealPath != strAbsoluteSealPath)
                        {
                            File.Copy(strSealPath, strAbsoluteSealPath);
                        }
                    }
                    else if (strImageName.IndexOf("ARROW:") >= 0)
                    {
                        // Arrow pictures are not copied. Only a path relative to the application
                        // folder is stored, and SImageReader prefixes it with the startup path.
                        strImagePath = "\\data\\Arrow" + strSealName;
                    }
                    else
                    {
                        continue;
                    }               

                    //印章或箭头坐标
                    SyriNex.Vector3 position = image.GetImagePosition();

                    //印章或箭头尺寸
                    SyriNex.Vector2 size = image.GetImageSize();

                    JObject jImage = new JObject();
                    // ID is stored as a string; SImageReader converts it back with
                    // Convert.ToInt32.
                    jImage.Add("ID", (new JValue(image.GetSVLId().ToString())));
                    jImage.Add("name", new JValue(strImageName));
                    jImage.Add("path", new JValue(strImagePath));
                    JArray jPosition = new JArray();
                    jPosition.Add(position.m_x);
                    jPosition.Add(position.m_y);
                    jPosition.Add(position.m_z);
                    jImage.Add("position", jPosition);

                    // An image with zero width or height is dropped entirely, not only its size.
                    if (size.m_x != 0 && size.m_y != 0)
                    {
                        JArray jSize = new JArray();
                        jSize.Add(size.m_x);
                        jSize.Add(size.m_y);
                        jImage.Add("size", jSize);

                        jArray.Add(jImage);
                    }
                }
            }
            jsonImage.Add("images", jArray);


            string strJson = jsonImage.ToString();
            // Overwrites any earlier .image file at this path.
            System.IO.File.WriteAllText(strImageFilePath, strJson);
            ret = AddImageToSVLX(strImageFilePath);
            // The JSON file is deleted whether or not the archive update succeeded.
            File.Delete(strImageFilePath);
            return ret;
        }

        /// <summary>
        /// 将文件添加到SVLX文件中
        /// </summary>
        /// <returns></returns>
        private int AddImageToSVLX(string strImagePath)
        {
            int ret = 0;
            // Rebuilds the same staging paths as WriteImageFile, so both derivations must stay in
            // step.
            string strImageDirPath = _svlxFilePath.Substring(0, _svlxFilePath.LastIndexOf('.')) + "_image";
            string strSealDirPath = strImageDirPath + "\\seal";   
            try
            {
                using (ZipFile zip = new ZipFile(_svlxFilePath, System.Text.Encoding.UTF8))
                {
                    if (File.Exists(strImagePath))
                    {
                        // Every entry whose extension is "image" is removed before the new one is
                        // added at the root, so only one remains.
                        RemoveFile(zip, "image");
                        zip.AddFile(strImagePath, "./");
                    }

                    if (Directory.Exists(strSealDirPath))
                    {
                        DirectoryInfo sealDirectory = new DirectoryInfo(strSealDirPath);
                        FileInfo[] sealFiles = sealDirectory.GetFiles();
                        foreach (FileInfo sealFile in sealFiles)
                        {
                            // UpdateFile adds the file or replaces an entry of the same name in
                            // the archive's "seal" folder. This matches the "seal/" prefix that
                            // SImageReader extracts.
                            zip.UpdateFile(sealFile.FullName, "./seal");
                        }
                    }
                    // The archive is saved even when nothing was added.
                    zip.Save();   
                }
            }
            catch (Exception)
            {
                ret = -1;
            }
            // The staging folder and its copied seal pictures are removed recursively, and only
            // when the archive was saved without an exception.
            if (ret == 0 && Directory.Exists(strImageDirPath))
            {
                Directory.Delete(strImageDirPath, true);
            }
            return ret;
        }


        /// <summary>
        /// 去掉指定扩展名的文件
        /// </summary>
        /// <param name="zipFile">Zip文件</param>
        /// <param name="fileExt">文件类型</param>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            // Compares the text after the last '.' case-sensitively, and a name with no '.' is
            // compared whole. Matches are collected before removal, because removing while
            // enumerating Entries would break the loop.
            System.Collections.Generic.ICollection<ZipEntry> collectionEntries = zipFile.Entries;
            System.Collections.Generic.List<ZipEntry> entriesToRemove = new System.Collections.Generic.List<ZipEntry>();

            foreach (ZipEntry entry in collectionEntries)
            {
                if (entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                    entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    entriesToRemove.Add(entry);
                }
            }

            foreach (ZipEntry entry in entriesToRemove)
            {
                zipFile.RemoveEntry(entry);
            }
        }
    }
}
