/*
 * Writes the open model's animation, annotation, measurement and viewpoint data to separate files
 * named after the target path or after the loaded model. OnExecute gets the SViewControl from the
 * manager and runs ExportFile synchronously. It stores the outcome in Result and then closes the
 * command, so callers read Result only after execution. ExportFile first splits FilePath into a
 * directory and a base name. It then picks what to write from Type, and for viewpoint data it also
 * mirrors the designer temp ViewImages folder through the recursive CopyDirectory.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.ModelView;
using MIROVIA.SView.Base.Native;
using System;
using System.IO;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 导出命令
    /// </summary>
    public class API_ExportCommand : SAsyncCommand
    {
        /// <summary>
        /// Set in OnExecute before ExportFile runs; ExportFile reads ReadFilePath and every manager
        /// through it.
        /// </summary>
        SViewControl sviewControl;

        /// <summary>
        /// Selects what ExportFile writes: 0 writes every kind whose manager exists, 1 animation, 2
        /// annotation, 3 measure, and 4 viewpoints plus images; any other value writes nothing and
        /// still yields true.
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// Either a file path whose extension marks it as a file, or a directory with or without a
        /// trailing separator; an empty string makes the export return false.
        /// </summary>
        public string FilePath { get; set; }
        public bool Result { get; set; }
        public API_ExportCommand()
        {
            Type = 0;
            FilePath = "";
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }
        /// <summary>
        /// 执行方法
        /// </summary>
        public override void OnExecute()
        {
            this.sviewControl = this.GetManager().GetSView();
            Result = ExportFile();
            this.Close();
        }

        private bool ExportFile()
        {
            if (FilePath.Equals(""))
                return false;
            string fileDir = "";
            string fileName = "";
            // tmp is 0 when the last dot comes after the last separator, meaning FilePath names a
            // file; e.g. C:\out\model.animation gives 0, while C:\out\ or C:\v1.2\out gives -1 and
            // is treated as a directory.
            int tmp = FilePath.LastIndexOf('.') > Math.Max(FilePath.LastIndexOf('\\'), FilePath.LastIndexOf('/')) ? 0 : -1;
            if (tmp != -1)
            {
                // A backslash is preferred, and a forward slash is used only when the path has no
                // backslash; a bare name with no separator makes the export return false.
                tmp = FilePath.LastIndexOf('\\');
                if (tmp == -1)
                    tmp = FilePath.LastIndexOf('/');
                if (tmp == -1)
                    return false;
                fileDir = FilePath.Substring(0, tmp);
                fileName = FilePath.Substring(tmp + 1);
                // Cuts at the first dot, so model.v2.animation yields the base name model.
                fileName = fileName.Substring(0, fileName.IndexOf('.'));
            }
            else
            {
                // FilePath is non-empty here, so reading its last character is in range; a
                // trailing separator is dropped so the later fileDir + "\\" join does not double
                // it.
                if (FilePath[FilePath.Length - 1] == '\\' || FilePath[FilePath.Length - 1] == '/')
                {
                    fileDir = FilePath.Substring(0, FilePath.Length - 1);
                }
                else
                    fileDir = FilePath;
                // In directory mode the base name comes from the loaded model path:
                // D:\data\part.svl exported to C:\out\ gives C:\out\part.animation and its
                // siblings; a ReadFilePath without any separator returns false.
                fileName = sviewControl.ReadFilePath;
                tmp = fileName.LastIndexOf('\\');
                if (tmp == -1)
                    tmp = fileName.LastIndexOf('/');
                if (tmp == -1)
                    return false;
                fileName = fileName.Substring(tmp + 1);
                if (fileName.IndexOf('.') != -1)
                    fileName = fileName.Substring(0, fileName.IndexOf('.'));
            }
            // Type 0 writes each kind whose manager exists and skips the rest, so it returns true
            // even when nothing is written.
            if (Type == 0)
            {
                //动画数据
                if (sviewControl.SAManager != null)
                {
                    // Output paths are always joined with a backslash, whichever separator
                    // FilePath used.
                    string path = fileDir + "\\" + fileName + ".animation";
                    sviewControl.SAManager.WriteToFile(path);
                }
                //标注数据
                if (sviewControl.AnnotationManager != null)
                {
                    string path = fileDir + "\\" + fileName + ".annotation";
                    SAnnotationWriter sAnnotationWriter = new SAnnotationWriter(sviewControl.AnnotationManager, sviewControl.ReadFilePath);
                    sAnnotationWriter.WriteAnnotationFileTo(path);
                }
                //测量数据
                if (sviewControl.GetMeasureManager() != null)
                {
                    string path = fileDir + "\\" + fileName + ".measure";
                    MeasureWriter measureWriter = new MeasureWriter(sviewControl.GetMeasureManager(), sviewControl.ReadFilePath);
                    measureWriter.WriteMeasureFileTo(path);
                }
                //视点数据
                if (sviewControl.ModelViewManager != null)
                {
                    string path = fileDir + "\\" + fileName + ".view";
                    SModelViewWriter sModelViewWriter = new SModelViewWriter(sviewControl.ModelViewManager, sviewControl.ReadFilePath);
                    sModelViewWriter.WriteModelViewFileTo(path);
                }
            }
            else if (Type == 1)
            {
                //动画数据
                if (sviewControl.SAManager == null)
                    return false;
                // Reached only when the manager exists; the single-kind modes return false for a
                // missing manager instead of skipping it.
                string path = fileDir + "\\" + fileName + ".animation";
                sviewControl.SAManager.WriteToFile(path);
            }
            else if (Type == 2)
            {
                //标注数据
                if (sviewControl.AnnotationManager == null)
                    return false;
                string path = fileDir + "\\" + fileName + ".annotation";
                SAnnotationWriter sAnnotationWriter = new SAnnotationWriter(sviewControl.AnnotationManager, sviewControl.ReadFilePath);
                sAnnotationWriter.WriteAnnotationFileTo(path);
            }
            else if (Type == 3)
            {
                //测量数据
                if (sviewControl.GetMeasureManager() == null)
                    return false;
                string path = fileDir + "\\" + fileName + ".measure";
                MeasureWriter measureWriter = new MeasureWriter(sviewControl.GetMeasureManager(), sviewControl.ReadFilePath);
                measureWriter.WriteMeasureFileTo(path);
            }
            else if (Type == 4)
            {
                //视点数据
                if (sviewControl.ModelViewManager == null)
                    return false;
                string path = fileDir + "\\" + fileName + ".view";
                SModelViewWriter sModelViewWriter = new SModelViewWriter(sviewControl.ModelViewManager, sviewControl.ReadFilePath);
                sModelViewWriter.WriteModelViewFileTo(path);
                //目录复制
                string queryDir = sviewControl.GetSViewDesignerTempPath() + "\\ViewImages";
                // Images go into a ViewImages folder beside the .view file; a missing source
                // folder copies nothing, and a copy error returns false after the .view file has
                // already been written.
                try
                {
                    CopyDirectory(queryDir, fileDir + "\\" + "ViewImages");
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Recursively mirrors srcdir into desdir, creating directories as needed and overwriting
        /// existing files; it does nothing when srcdir is absent and lets IO errors reach the
        /// caller.
        /// </summary>
        private void CopyDirectory(string srcdir, string desdir)
        {
            if (!Directory.Exists(srcdir))
                return;
            try
            {
                //最后一个目录是否存在
                if (!Directory.Exists(desdir))
                {
                    Directory.CreateDirectory(desdir);
                }
                // Entries come back as full paths, and each name is taken after the last
                // backslash, so backslash-separated source paths are expected.
                string[] filelist = Directory.GetFileSystemEntries(srcdir);
                foreach (string file in filelist)
                {
                    if (Directory.Exists(file))//子目录
                    {
                        //子目录的名字
                        string last = file.Substring(file.LastIndexOf("\\") + 1);
                        string targetDir = desdir + "\\" + last;
                        //确定目录存在
                        if (!Directory.Exists(targetDir))
                        {
                            Directory.CreateDirectory(targetDir);
                        }
                        // Recursion covers nested folders to any depth, and each level creates its
                        // own target before copying into it.
                        CopyDirectory(file, targetDir);
                    }
                    else
                    {
                        string last = file.Substring(file.LastIndexOf("\\") + 1);
                        string path = desdir + "\\" + last;
                        //确定目录存在
                        if (!Directory.Exists(desdir))
                        {
                            Directory.CreateDirectory(desdir);
                        }
                        // The overwrite flag replaces files left by an earlier export instead of
                        // throwing.
                        File.Copy(file, path, true);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
