/*
 * Loads one kind of saved data (animation, annotation, measurement or viewpoints) from a file into
 * the open model, replacing what was there. OnExecute gets the SViewControl from the manager, runs
 * ImportFile synchronously, stores the outcome in Result and closes the command. ImportFile checks
 * Type, file existence and extension, clears the matching manager, reads the file and refreshes
 * the view. Viewpoint import also copies the ViewImages folder beside the file into the designer
 * temp folder through the recursive CopyDirectory.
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
    /// 导入命令
    /// </summary>
    internal class API_ImportCommand : SAsyncCommand
    {
        SViewControl sviewControl;

        /// <summary>
        /// 1 is animation, 2 annotation, 3 measure and 4 viewpoints; 0 is rejected, and values
        /// above 4 import nothing but still refresh and return true.
        /// </summary>
        public int Type { get; set; }
        public string FilePath { get; set; }
        public bool Result { get; set; }
        public API_ImportCommand()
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
            Result = ImportFile();
            this.Close();
        }

        /// <summary>
        /// 导入外部数据
        /// </summary>
        /// <returns></returns>
        private bool ImportFile()
        {
            // Unlike export, there is no all-kinds mode, so Type 0 fails at once.
            if (Type == 0 || FilePath.Equals(""))
                return false;
            if (!File.Exists(FilePath))
                return false;
            // Takes the text after the last dot; with no dot LastIndexOf gives -1, so the whole
            // path is kept and fails the extension match, while a path ending in a dot gives the
            // empty string.
            string fileType = FilePath.Substring(FilePath.LastIndexOf('.') + 1);
            if (fileType == "")
                return false;
            // Extension checks are exact and case-sensitive, so scene.Animation is rejected for
            // Type 1.
            if (Type == 1)
            {
                //动画数据
                if (fileType != "animation")
                {
                    return false;
                }
                // Existing animation data is cleared first, and the reader's result is returned
                // directly, so this branch skips the final Refresh.
                sviewControl.SAManager.ClearData();
                return sviewControl.SAManager.ReadFromFile(FilePath);
            }
            else if (Type == 2)
            {
                //标注数据
                if (fileType != "annotation")
                {
                    return false;
                }
                if (sviewControl != null && sviewControl.AnnotationManager != null)
                {
                    sviewControl.AnnotationManager.Clear();
                }
                // The annotation and measure readers report no result, so these branches return
                // true once the read call returns.
                SAnnotationReader sAnnotationReader = new SAnnotationReader(sviewControl);
                sAnnotationReader.ReadAnnotationFile(FilePath);
            }
            else if (Type == 3)
            {
                //测量数据
                if (fileType != "measure")
                {
                    return false;
                }
                if (sviewControl != null && sviewControl.GetMeasureManager() != null)
                {
                    sviewControl.GetMeasureManager().Clear();
                }
                MeasureReader measureReader = new MeasureReader(sviewControl);
                measureReader.ReadMeasureFile(FilePath);
            }
            else if (Type == 4)
            {
                //视点数据
                if (fileType != "view")
                {
                    return false;
                }
                // The viewpoint manager is cleared and then refilled by a reader bound to it and
                // to the file path.
                SModelViewManager sModelViewManager = sviewControl.ModelViewManager;
                sModelViewManager.Clear();
                SModelViewReader sModelViewReader = new SModelViewReader(sModelViewManager, FilePath);
                sModelViewReader.ReadModelViewFile();

                //拷贝视图缩略图
                int lastpos = FilePath.LastIndexOf("\\");
                if (lastpos == -1)
                {
                    lastpos = FilePath.LastIndexOf("/");
                }
                // The images folder is taken as ViewImages in the folder of the imported file,
                // e.g. D:\views\a.view looks under D:\views; a missing folder copies nothing.
                string srcdir = FilePath.Substring(0, lastpos + 1) + "\\" + "ViewImages";
                string desdir = sviewControl.GetSViewDesignerTempPath() + "\\ViewImages";
                // A copy failure returns false after the viewpoints are already loaded, and the
                // view is then not refreshed.
                try
                {
                    CopyDirectory(srcdir, desdir);
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            // Reached by types 2 to 4 and by values above 4, so the viewport redraws with the
            // imported data.
            sviewControl.Refresh();
            return true;
        }

        /// <summary>
        /// Recursive mirror matching the export copy: it skips a missing source, creates folders,
        /// overwrites files and rethrows errors so ImportFile can report false.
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
