/*
 * Handles saving and editing of .svlx archives for a scene control. SaveAs and Save hand the
 * actual export to the viewer's SaveAllToSVLX. FindFile, GetFileData, AddFile and RemoveFile open
 * the archive at the control's ReadFilePath and look up entries by file extension.
 * SaveToByIncrease unpacks an archive into a temporary folder, lets the viewer update the unpacked
 * files using the name of the .bom file found there, and zips the folder to the destination.
 * UnZipFile and the ZipFile method supply the extraction and packing for that path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Ionic.Zip;

using M3DCLI;
using System.Windows;
using netoaster;
using System.IO;
using System.Windows.Controls;
using System.Collections;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Base.Loader
{
    public class SVLXWriter
    {
        private string _destFileName;

        private SViewControl sViewControl;

        public string DestFileName
        {
            get { return _destFileName; }
            set { _destFileName = value; }
        }
        public string _srcFileName;

        public string SrcFileName
        {
            get { return _srcFileName; }
            set { _srcFileName = value; }
        }

        public void UnZipFile(string unZipFileAddress, //待解压的文件
                                string unZipFileExistAssress,   //目标存储路径
                                string pass = null  //解压密码
                                )
        {
            //解压文件 
            using (ZipFile zip = new ZipFile(unZipFileAddress, System.Text.Encoding.UTF8))
            {
                // The password is applied only when one is given; a null password reads the
                // archive without one.
                if (pass != null)
                    zip.Password = pass;
                if (!Directory.Exists(unZipFileExistAssress))
                    Directory.CreateDirectory(unZipFileExistAssress);
                // The base path is made absolute and given a trailing separator, so the prefix
                // check below compares whole folder names. For example, C:\tmp\x\ does not match
                // an entry that resolves to C:\tmp\xy\f.
                string baseDir = Path.GetFullPath(unZipFileExistAssress);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    baseDir += Path.DirectorySeparatorChar;
                foreach (ZipEntry entry in zip)
                {
                    string entryPath = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
                    // Entries whose combined path resolves outside the target folder, such as a
                    // name beginning with ..\, are skipped instead of extracted.
                    if (!entryPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                        continue;
                    entry.Extract(unZipFileExistAssress);
                }
            }
        }

        public bool ZipFile(string srcZipFileDir, //待压缩的文件
                            string DestZipFileAssress,   //目标存储路径
                            string pass = null   //压缩文件的密码
                                )
        {
            //压缩文件                   
            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    if (pass != null)
                        zip.Password = pass;
                    // AddDirectory adds the whole tree at the archive root. The loops that follow
                    // call UpdateFile and UpdateDirectory for each top-level file and folder,
                    // replacing those entries.
                    zip.AddDirectory(srcZipFileDir);

                    DirectoryInfo dir = new DirectoryInfo(srcZipFileDir);

                    FileInfo[] fileInfoes = dir.GetFiles();
                    DirectoryInfo[] dirInfoes = dir.GetDirectories();

                    foreach (FileInfo fileItem in fileInfoes)
                    {
                        zip.UpdateFile(fileItem.FullName, "");
                    }

                    foreach (DirectoryInfo dirItem in dirInfoes)
                    {
                        zip.UpdateDirectory(dirItem.FullName, dirItem.Name);
                    }

                    zip.Save(DestZipFileAssress);
                }


            }
            catch (Exception ex)
            {
                // Any failure while packing is shown to the user as an error toast and reported as
                // false instead of being thrown.
                UIHelper.ShowError(sViewControl, "Error", "ZipFile Error..." + ex.Message.ToString(),
                                    ToasterPosition.BottomRight, ToasterAnimation.Scale, 10);
                return false;
            }
            return true;
        }

        public SVLXWriter(SViewControl sViewControl)
        {
            this.sViewControl = sViewControl;
        }
        /// <summary>
        /// 获取工程文件名称
        /// </summary>
        /// <returns></returns>
        private string GetDestFileNameWithoutSuffix(string destDir)
        {
            // Returns the first top-level .bom file name found, lowercased and without its suffix;
            // for example, Pump.BOM gives pump. Returns null when the folder is missing or holds
            // no .bom file.
            if (Directory.Exists(destDir))
            {
                DirectoryInfo currentDir = new DirectoryInfo(destDir);
                FileInfo[] allFiles = currentDir.GetFiles();

                foreach (FileInfo fileItem in allFiles)
                {
                    string lowerFileName = fileItem.Name.ToLower();
                    if (lowerFileName.EndsWith(".bom"))
                    {
                        return lowerFileName.Substring(0, lowerFileName.LastIndexOf(".bom"));
                    }
                }
            }
            return null;
        }


        //导出整个场景到svlx
        public int SaveAllToSVLX(string destFile)
        {
            // Returns -1 without a control, or when the destination does not end in .svlx in any
            // letter case. Otherwise it returns the viewer's own result, using the currently read
            // file as the source.
            int result = -1;
            if (sViewControl == null)
                return result;

            if (destFile != null && destFile.ToLower().EndsWith(".svlx"))
            {
                string srcPath = sViewControl.ReadFilePath;
                result = sViewControl.GetNViewer().SaveAllToSVLX(srcPath, destFile);
            }
            return result;
        }

        /// <summary>
        /// 将svlx文件保存到当前文件
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            bool result = false;
            if (sViewControl == null)
                return result;

            // Saves over the file that was read, through SaveAs.
            String savePath = sViewControl.ReadFilePath;
            result = SaveAs(savePath);

            return result;
        }
        /// <summary>
        /// 将svlx文件保存到指定文件...
        /// NativeShapeManager里有已打开的几何模型对象列表
        /// </summary>
        /// <param name="strFilePath"></param>
        public bool SaveAs(string strFilePath)
        {
            bool result = false;
            // An empty path fails at once. Success means SaveAllToSVLX returned exactly 0, so the
            // -1 guard result and any other viewer code both give false.
            if (strFilePath.Count() <= 0)
                return result;
            if (sViewControl == null)
                return result;

            result = SaveAllToSVLX(strFilePath) == 0;

            return result;
        }
        /// <summary>
        /// 查找是否存在指定文件后缀名的文件
        /// </summary>
        /// <param name="extName"></param>
        /// <returns></returns>
        public bool FindFile(string extName)
        {
            bool findResult = false;
            // Only the archive at ReadFilePath is searched. The match is an exact, case-sensitive
            // extension comparison that stops at the first hit.
            using (ZipFile zip = new ZipFile(sViewControl.ReadFilePath, Encoding.UTF8))
            {
                foreach (ZipEntry entry in zip.Entries)
                {
                    string currentExtName = entry.FileName.Substring(
                        entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);

                    if (currentExtName == extName)
                    {
                        findResult = true;
                        break;
                    }
                }
            }

            return findResult;
        }
        /// <summary>
        /// 获取指定后缀名文件的内容
        /// </summary>
        /// <param name="extName"></param>
        /// <returns></returns>
        public string GetFileData(string extName)
        {
            string findResult = "";
            using (ZipFile zip = new ZipFile(sViewControl.ReadFilePath, Encoding.UTF8))
            {
                ICollection<ZipEntry> zipEntries = zip.Entries;
                ZipEntry findEntry = null;

                foreach (ZipEntry entry in zipEntries)
                {
                    string currentExtName = entry.FileName.Substring(
                        entry.FileName.LastIndexOf('.') + 1, entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1);

                    if (currentExtName == extName)
                    {
                        findEntry = entry;
                        break;
                    }
                }

                // The first matching entry is extracted to memory, rewound and read as text. When
                // nothing matches, an empty string is returned.
                if (findEntry != null)
                {
                    MemoryStream stream = new MemoryStream();
                    findEntry.Extract(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    findResult = new StreamReader(stream).ReadToEnd();
                }

            }
            return findResult;
        }
        /// <summary>
        /// 向当前svlx文件中添加指定文件
        /// </summary>
        /// <param name="strFilePath"></param>
        public bool AddFile(string strFilePath)
        {
            bool result = false;

            // The extension is taken from the added file's name; for example,
            // C:\t\DocumentOption.cfg gives cfg. Every archive entry with that extension is
            // removed before the file is added at the root.
            int pointIndex = strFilePath.LastIndexOf('.');
            string extName = strFilePath.Substring(pointIndex + 1,
                strFilePath.Count() - pointIndex - 1);
            using (ZipFile zip = new ZipFile(sViewControl.ReadFilePath, Encoding.UTF8))
            {
                // If the source file does not exist, the archive is neither changed nor saved, and
                // false is returned.
                if (File.Exists(strFilePath))
                {
                    RemoveFile(zip, extName);

                    zip.AddFile(strFilePath, "./");

                    zip.Save();
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 从svlx中删除指定文件
        /// </summary>
        /// <param name="strExt"></param>
        public bool RemoveFile(string strExt)
        {
            bool result = false;
            string srcPath = sViewControl.ReadFilePath;

            int pointIndex = srcPath.LastIndexOf('.');
            string targetFilePath = srcPath.Substring(0, pointIndex + 1) + strExt;
            using (ZipFile zip = new ZipFile(sViewControl.ReadFilePath, Encoding.UTF8))
            {
                // The archive is saved only when at least one entry was removed, so false means no
                // entry had that extension.
                if (RemoveFile(zip, strExt))
                {
                    zip.Save();
                    result = true;
                }
            }


            return result;
        }

        private bool RemoveFile(ZipFile zipFile, string fileExt)
        {
            bool result = false;
            ICollection<ZipEntry> zipEntries = zipFile.Entries;
            // Entries are gathered before removal so the Entries collection is not modified during
            // enumeration. The method returns true when any entry matched.
            List<ZipEntry> allDeleteEntries = new List<ZipEntry>();
            foreach (ZipEntry item in zipEntries)
            {
                string currentExt = item.FileName.Substring(
                        item.FileName.LastIndexOf('.') + 1, item.FileName.Length - item.FileName.LastIndexOf('.') - 1);

                if (currentExt == fileExt)
                {
                    allDeleteEntries.Add(item);
                    result = true;
                }
            }
            foreach (ZipEntry entry in allDeleteEntries)
            {
                zipFile.RemoveEntry(entry);
            }
            return result;
        }

        public bool SaveToByIncrease(string scrPath, string destFileName)
        {
            if (sViewControl != null)
            {
                // A random name under the system temp folder gives each call its own scratch
                // directory.
                string tempPath = Path.GetTempPath();
                string tempFileNameNoExt = Path.GetRandomFileName();
                string subTempPathDir = Path.Combine(tempPath, tempFileNameNoExt);

                try
                {
                UnZipFile(scrPath, subTempPathDir);
                string destName = GetDestFileNameWithoutSuffix(subTempPathDir);
                // The viewer's incremental save runs only when a .bom file was found. Otherwise
                // the unpacked content is repacked unchanged.
                if (!string.IsNullOrEmpty(destName))
                {
                    sViewControl.GetNViewer().SaveToByIncrease(subTempPathDir, scrPath, destName);
                }
                // The result is that of repacking. A packing failure returns false after the
                // toast, while an extraction error propagates to the caller.
                return ZipFile(subTempPathDir, destFileName);
                }
                finally
                {
                //清除临时路径下的所有文件
                if (Directory.Exists(subTempPathDir))
                {
                    // The scratch directory is deleted recursively whether the method returns or
                    // throws.
                    Directory.Delete(subTempPathDir, true);
                }
                }
            }
            // Without a control, nothing is unpacked and false is returned.
            return false;
        }

    }
}
