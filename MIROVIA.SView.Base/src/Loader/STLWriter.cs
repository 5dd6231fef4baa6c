/*
 * Exports the loaded scene to STL through the viewer and handles zip archives for an incremental
 * save. SaveToByIncrease unpacks an archive into a random temp folder, lets the viewer write an
 * incremental save named after the archive's .bom file, repacks the folder to the destination and
 * always deletes the temp folder. Save and SaveAs write STL only and report success when the
 * viewer returns 0.
 */
using MIROVIA.SView.Base.Utils;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MIROVIA.SView.Base.Loader
{
    //STL文件的写入器
    public class STLWriter
    {
        private string _destFileName;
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
        private SViewControl sViewControl;
        /// <summary>
        /// Extracts every entry, using the password if one is given. Entries whose full path would
        /// land outside the target folder, such as "../x", are skipped.
        /// </summary>
        public void UnZipFile(string unZipFileAddress, string unZipFileExistAssress, string pass = null)
        {
            using (ZipFile zip = new ZipFile(unZipFileAddress, Encoding.UTF8))//解压
            {
                if (pass != null)
                {
                    zip.Password = pass;
                }
                if (!Directory.Exists(unZipFileExistAssress))
                {
                    Directory.CreateDirectory(unZipFileExistAssress);
                }
                string baseDir = Path.GetFullPath(unZipFileExistAssress);
                // The trailing separator stops "C:\out" from prefix-matching a path under
                // "C:\out2".
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                foreach (ZipEntry file in zip)
                {
                    string entryPath = Path.GetFullPath(Path.Combine(baseDir, file.FileName));
                    if (!entryPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    file.Extract(unZipFileExistAssress);
                }
            }
        }
        /// <summary>
        /// Top-level files go to the archive root and each subfolder goes under its own name;
        /// UpdateFile and UpdateDirectory replace entries already added by AddDirectory. Any
        /// failure is shown as an error dialog and returns false.
        /// </summary>
        public bool ZipFile(string srcZipFileDir, string DestZipFileAssress, string pass = null)
        {
            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    if (pass != null)
                    {
                        zip.Password = pass;
                    }
                    zip.AddDirectory(srcZipFileDir);
                    DirectoryInfo folder = new DirectoryInfo(srcZipFileDir);
                    FileInfo[] files = folder.GetFiles();

                    DirectoryInfo[] dirs = folder.GetDirectories();
                    foreach (var file in files)
                    {
                        zip.UpdateFile(file.FullName, "");
                    }
                    foreach (var dir in dirs)
                    {
                        zip.UpdateDirectory(dir.FullName, dir.Name);
                    }
                    zip.Save(DestZipFileAssress);
                }
            }
            catch (Exception e)
            {
                UIHelper.ShowError(sViewControl, "Error", "ZipFile Error..." + e.Message.ToString());
                return false;
            }
            return true;



        }

        public STLWriter(SViewControl sViewControl)
        {
            this.sViewControl = sViewControl;
        }
        /// <summary>
        /// Returns the lower-cased name, without extension, of the first .bom file GetFiles returns
        /// in the top level of the folder. For example "Part.BOM" gives "part". Returns null if the
        /// folder is missing or has no .bom file.
        /// </summary>
        private string GetDestFileNameWithoutSuffix(string destDir)
        {
            if (Directory.Exists(destDir))
            {
                DirectoryInfo folder = new DirectoryInfo(destDir);
                foreach (FileInfo file in folder.GetFiles())
                {
                    var fileName = file.Name.ToLower();
                    if (fileName.EndsWith(".bom"))
                    {
                        return fileName.Substring(0, fileName.LastIndexOf(".bom"));
                    }
                }
            }
            return null;
        }
        /// 写模型
        public int SaveAllToSTL(string destFile)
        {
            int result = -1;

            if (sViewControl == null)
            {
                return result;
            }

            if (destFile != null && destFile.ToLower().EndsWith(".stl"))
            {
                string srcFile = sViewControl.ReadFilePath;
                result = sViewControl.GetNViewer().SaveAllToSTL(srcFile, destFile);
            }
            return result;
        }
        /// <summary>
        /// Writes STL back to the path the scene was read from, so it succeeds only when that path
        /// ends in .stl.
        /// </summary>
        public bool Save()
        {
            bool saved = false;

            if (sViewControl == null)
            {
                return saved;
            }

            string strFilePathReadfile = sViewControl.ReadFilePath;
            saved = SaveAs(strFilePathReadfile);
            return saved;
        }

        #region 保存文件
        public bool SaveAs(string strFilePath)
        {
            bool bResult = false;

            // An empty path returns false before any write.
            if (strFilePath.Count() <= 0)
            {
                return bResult;
            }
            if (sViewControl == null)
            {
                return bResult;
            }

            bResult = SaveAllToSTL(strFilePath) == 0;
            return bResult;
        }
        #endregion

        /// <summary>
        /// Compares the text after the last dot, case-sensitively and without the dot, to fileExt;
        /// a name without a dot is compared whole. Entries are collected first and removed
        /// afterwards, because the collection cannot be changed while it is being enumerated.
        /// </summary>
        private void RemoveFile(ZipFile zipFile, string fileExt)
        {
            ICollection<ZipEntry> entrys = zipFile.Entries;
            List<ZipEntry> fileList = new List<ZipEntry>();
            foreach (ZipEntry entry in entrys)
            {
                if (entry.FileName.Substring(entry.FileName.LastIndexOf('.') + 1,
                    entry.FileName.Length - entry.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    fileList.Add(entry);
                }
            }
            foreach (var entry in fileList)
            {
                zipFile.RemoveEntry(entry);
            }
        }
        /// <summary>
        /// Returns false without a control. If no .bom file is found, the viewer is skipped and the
        /// archive is repacked unchanged. An exception from unzipping still propagates, but only
        /// after the finally block deletes the temp folder.
        /// </summary>
        public bool SaveToByIncrease(string scrPath, string destFileName)
        {
            if (sViewControl != null)
            {
                string path = System.IO.Path.GetTempPath();
                string fileName = Path.GetRandomFileName();
                string fullDir = Path.Combine(path, fileName);
                try
                {
                    UnZipFile(scrPath, fullDir);
                    string destFile = GetDestFileNameWithoutSuffix(fullDir);
                    if (!string.IsNullOrEmpty(destFile))
                    {
                        sViewControl.GetNViewer().SaveToByIncrease(fullDir, scrPath, destFile);
                    }
                    return ZipFile(fullDir, destFileName);
                }
                finally
                {
                    if (Directory.Exists(fullDir))
                    {
                        DirectoryInfo folder = new DirectoryInfo(fullDir);
                        foreach (FileInfo file in folder.GetFiles())
                        {
                            file.Delete();
                        }
                        foreach (DirectoryInfo dir in folder.GetDirectories())
                        {
                            dir.Delete(true);
                        }
                        folder.Delete(true);
                    }
                }
            }
            return false;
        }
    }
}
