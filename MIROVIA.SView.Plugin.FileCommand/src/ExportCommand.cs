/*
 * Exports the open model's animation, annotation, measure and view data into a folder the user
 * picks. OnExecute takes the view control from the manager, builds an ExportControl page,
 * subscribes to its result event and adds the page to the pane. OnResultHandle runs when that page
 * reports a result: it asks for a destination folder and calls ExportFile, which writes one file
 * for each extension chosen in the page, each named after the model's base name. The chosen folder
 * is kept in a static field so the next export's dialog starts there, and OnResultHandle closes
 * the command on every path out.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.ModelView;
using MIROVIA.SView.Base.Native;
using M3DCLI;
using SyriNex;
using MIROVIA.SView.SViewUserControl;
using Xceed.Wpf.Toolkit;
using Ionic.Zip;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class ExportCommand : SaveCommand
    {
        #region variable
        /// <summary>
        /// Page where the user picks which extensions to export; ExportFile reads its _strListExt
        /// after the result event fires.
        /// </summary>
        private ExportControl _exportControl = null;
        private SViewControl _sviewControl = null;
        #endregion

        #region event
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            this._sviewControl = base.GetManager().GetSView();
            // Without a view control there is nothing to export, so the command returns and no
            // page is added.
            if (this._sviewControl is null)
                return;
            this._exportControl = new ExportControl(this._sviewControl);
            // The handler is attached before the page is added, so the page's result always
            // reaches OnResultHandle, which runs the rest of the export.
            this._exportControl.resultEvent += new ExportControl.ExportResultHandler(OnResultHandle);
            base.AddPageToPane(this._exportControl, "WorkshopsPage");
        }
        #endregion

        #region private function
        /// <summary>
        /// Static, so the last chosen folder outlives this command instance for the life of the
        /// process and seeds the next folder dialog.
        /// </summary>
        private static string _gStrFolderPath = null;
        private void OnResultHandle(Object sender,int result)
        {
            // Any nonzero result counts as a cancel, and the command closes without asking for a
            // folder.
            if (result != 0)
            {
                this.Close();
                return;
            }
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = ControlResource.FindString("ExportDir");
            if (_gStrFolderPath != null)//初始化文件夹 
                dialog.SelectedPath = _gStrFolderPath;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.Close();
                return;
            }
            _gStrFolderPath = dialog.SelectedPath;
            // Files are written only if the selected folder exists, but the command closes either
            // way.
            if (_gStrFolderPath != null && Directory.Exists(_gStrFolderPath))
            {
                ExportFile(this._sviewControl.ReadFilePath, _gStrFolderPath);
            }
            this.Close();
        }
        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="strSrcFile">源文件</param>
        /// <param name="strDestPath">目标文件夹</param>
        private void ExportFile(string strSrcFile, string strDestPath)
        {
            if (File.Exists(strSrcFile) == false) 
                return;
            // Output prefix is the destination folder plus the model's base name. For a read path
            // C:\m\part.svl, the last backslash is at 4 and the last dot is at 9, so Substring(5,
            // 4) gives "part"; with folder D:\out the prefix becomes D:\out\part, and each writer
            // appends its own extension.
            string GuidFileName = "";
            ///< 获取源文件名称
            if(this._sviewControl.ReadFilePath != null)
            {
                int nPathIndex = this._sviewControl.ReadFilePath.LastIndexOf('\\');
                int nExtIndex = this._sviewControl.ReadFilePath.LastIndexOf('.');
                string strBaseName = this._sviewControl.ReadFilePath.Substring(nPathIndex + 1, nExtIndex - nPathIndex - 1);
                GuidFileName = strDestPath + "\\" + strBaseName ;
            }
            ///< 遍历导出文件类别
            for (int i = 0; i < this._exportControl._strListExt.Count; i++)
            {
                if(this._exportControl._strListExt[i] == "*.animation")
                {
                    if(this._sviewControl.SAManager != null)
                    {
                        this._sviewControl.SAManager.WriteToFile(GuidFileName + ".animation");
                    }
                }
                if (this._exportControl._strListExt[i] == "*.annotation")
                {
                    if (this._sviewControl.AnnotationManager != null)
                    {
                        SAnnotationWriter annotationWriter = new SAnnotationWriter(this._sviewControl.AnnotationManager, this._sviewControl.ReadFilePath);
                        annotationWriter.WriteAnnotationFileTo(GuidFileName + ".annotation");
                    }
                }
                if (this._exportControl._strListExt[i] == "*.measure")
                {
                    if (this._sviewControl.GetMeasureManager() != null)
                    {
                        MeasureWriter measureWriter = new MeasureWriter(this._sviewControl.GetMeasureManager(), this._sviewControl.ReadFilePath);
                        measureWriter.WriteMeasureFileTo(GuidFileName + ".measure");
                    }
                }
                if (this._exportControl._strListExt[i] == "*.view")
                {
                    if (this._sviewControl.ModelViewManager != null)
                    {
                        SModelViewWriter modelViewWriter = new SModelViewWriter(this._sviewControl.ModelViewManager, this._sviewControl.ReadFilePath);
                        modelViewWriter.WriteModelViewFileTo(GuidFileName + ".view");
                        // A view export also copies the ViewImages folder from the designer temp
                        // path into the destination folder itself, beside the written files.
                        // ImportCommand's LoadView copies this folder back into the same temp
                        // location.
                        string strFrom = this._sviewControl.GetSViewDesignerTempPath() + "\\" + "ViewImages";
                        CopyDirectory(strFrom, strDestPath + "\\" + "ViewImages");
                    }
                }
            }
        }
        /// <summary>
        /// Copies srcdir into desdir recursively, creating folders as needed and overwriting files
        /// that already exist. A missing source does nothing. Any IO error is shown in a message
        /// box instead of being thrown, so ExportFile carries on with the next extension.
        /// </summary>
        private void CopyDirectory(string srcdir, string desdir)
        {
            if (!Directory.Exists(srcdir))
                return;
            try
            {
                if (Directory.Exists(desdir) == false)
                    Directory.CreateDirectory(desdir);
                string folderName = null;
                string srcPath = null;
                string desPath = null;
                foreach (string file in Directory.GetFileSystemEntries(srcdir))
                {
                    if (Directory.Exists(file))//先当作目录处理如果存在这个目录就递归Copy该目录下面的文件 
                    {
                        // The subfolder name is the text after the last backslash, so the source
                        // tree's shape is rebuilt under desdir.
                        string currentDir = desdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                        if (Directory.Exists(currentDir) == false)
                            Directory.CreateDirectory(currentDir);
                        CopyDirectory(file, currentDir);
                    }
                    else //否则直接copy文件 
                    {
                        srcPath = file;
                        folderName = srcPath.Substring(srcPath.LastIndexOf("\\") + 1);
                        desPath = desdir + "\\" + folderName;
                        if (Directory.Exists(desdir) == false)
                            Directory.CreateDirectory(desdir);
                        File.Copy(srcPath, desPath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
