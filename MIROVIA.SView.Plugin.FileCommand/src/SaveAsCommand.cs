/*
 * Saves the model shown in the current SView control to a new file and picks the writer from the
 * target's extension. OnExecute gets the control from the manager, then SaveAsTopAssemble takes
 * the target path from a save dialog, which is pre-filled from the open file's name, or from
 * FileName when ShowDialog is false. SaveThread works out the extension, creates the target folder
 * and passes the path to STLWriter for .stl, or to FileWriter for .svlx and unknown extensions.
 * Result holds the writer's outcome. The progress helpers keep the overlay in _aniStepDesc, so at
 * most one overlay is created and it is removed by reference.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewUserControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class SaveAsCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        private SViewProgress _aniStepDesc = null;
        /// <summary>
        /// Name of the open file with its folder and any double quotes removed; it pre-fills the
        /// dialog.
        /// </summary>
        private string _strTmpFileName = null;
        /// <summary>
        /// Target path from the dialog or copied from FileName; SaveThread may append .svlx to it.
        /// </summary>
        private string _strSaveFileName = null;
        /// <summary>
        /// When false, no dialog is shown and FileName is used as the target path exactly as given.
        /// </summary>
        private bool _bShowDialog = true;

        public bool ShowDialog
        {
            get { return _bShowDialog; }
            set { _bShowDialog = value; }
        }
        private string strFileName;
        public string FileName
        {
            get { return strFileName; }
            set { strFileName = value; }
        }

        /// <summary>
        /// Set only by the STL and SVLX branches of SaveThread; it stays false on cancel or when
        /// the path has no folder separator.
        /// </summary>
        public bool Result { get; set; }


        public SaveAsCommand()
        {
            strFileName = "";
            Result = false;
        }

        /// <summary>
        /// The asynchronous entry does nothing, and all work runs synchronously from OnExecute.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {

        }
        public override void OnExecute()
        {
            // If the manager's view is not an SViewControl, the cast gives null and
            // SaveAsTopAssemble returns at once.
            _sviewControl = GetManager().GetSView() as SViewControl;
            SaveAsTopAssemble();
        }

        private void SaveThread()
        {
            // An empty target path returns before any extension handling or write.
            if (_strSaveFileName == null || _strSaveFileName.Equals(""))
            {
                return;
            }
            bool bSaveAsSVLFile = false;
            bool bSaveAsSTLFile = false;
            bool bSaveAsSVLXFile = false;
            //获取扩张名
            int nPos = _strSaveFileName.LastIndexOf('.');
            // Takes the text after the last dot. With no dot, nPos is -1 and the whole path
            // becomes the extension, which then falls to the default branch.
            string strFileExt = _strSaveFileName.Substring(nPos + 1, _strSaveFileName.Count() - nPos - 1);
            // Only all-lower or all-upper spellings match, so a mixed case such as .Stl is treated
            // as unknown.
            if (strFileExt == "stl" || strFileExt == "STL")
            {
                bSaveAsSTLFile = true;
            }
            else if (strFileExt == "SVL" || strFileExt == "svl")
            {
                bSaveAsSVLFile = true;
            }
            else if (strFileExt == "svlx" || strFileExt == "SVLX")
            {
                bSaveAsSVLXFile = true;
            }
            else //默认为svlx格式
            {
                bSaveAsSVLXFile = true;
                // An unknown extension is kept and .svlx is added after it, e.g. part.obj becomes
                // part.obj.svlx.
                _strSaveFileName = _strSaveFileName + ".svlx";
            }
            //获取文件所在路径并创建文件夹
            nPos = _strSaveFileName.LastIndexOf('\\');
            // The folder is the text before the last backslash, or before the last slash if there
            // is no backslash; a bare file name has neither and closes the command without saving.
            if (nPos == -1)
            {
                nPos = _strSaveFileName.LastIndexOf('/');
            }
            if (nPos == -1)
            {
                Close();
                return; //查找不到
            }
            string strFilePath = _strSaveFileName.Substring(0, nPos);
            // CreateDirectory also creates any missing parent folders, so the writer can open the
            // file.
            if (!Directory.Exists(strFilePath))
            {
                Directory.CreateDirectory(strFilePath);
            }
            if (bSaveAsSVLXFile)
            {
                Result = SaveTopAssembleToSVLXFile(_strSaveFileName);
            }
            else if (bSaveAsSTLFile)
            {
                Result = SaveTopAssembleToSTLFile(_strSaveFileName);
            }
            else if (bSaveAsSVLFile)
            {
            }
            // Close runs after the write whatever the writer returned.
            Close();
        }

        private void ShowSViewProgress()
        {
            // Creates the overlay only if none is held, so repeated calls do not stack overlays.
            if (_aniStepDesc == null)
            {
                CreateSViewProgress();
            }
        }

        private void CreateSViewProgress()
        {
            Canvas container = _sviewControl.GetCanvas();
            _aniStepDesc = new SViewProgress();       //创建进度条
            container.Children.Add(_aniStepDesc);
            // Right and Bottom offsets of half the canvas size put the overlay's bottom-right
            // corner at the canvas centre.
            _aniStepDesc.SetValue(Canvas.RightProperty, container.ActualWidth / 2);
            _aniStepDesc.SetValue(Canvas.BottomProperty, container.ActualHeight / 2);
            SetBlock();
        }

        private void HideSViewProgress()
        {
            if (_aniStepDesc != null)
            {
                DestroySViewProgress();
            }
        }

        private void DestroySViewProgress()
        {
            Canvas cvRoot = _sviewControl.GetCanvas();
            // Removal is tried only when the canvas has more than one child and matches by
            // reference; the field is cleared only when the overlay is found.
            if (cvRoot.Children.Count > 1)
            {
                for (int i = 0; i < cvRoot.Children.Count; ++i)
                {
                    if (cvRoot.Children[i] == _aniStepDesc)
                    {
                        cvRoot.Children.RemoveAt(i);
                        _aniStepDesc = null;
                        break;
                    }
                }
            }
        }

        private void SaveAsTopAssemble()
        {
            if (_sviewControl == null)
            {               
                return;
            }           
            // Both values come from the control's ReadFilePath: the version chooses the dialog
            // filter and the name pre-fills the dialog.
            int nFileVersion = GetFileVersion();
            _strTmpFileName = GetFileName();

            if (_bShowDialog)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = _strTmpFileName;
                string strFilter = "";
                // The filter resource is loaded only when the open file was .svl, .stl or .svlx;
                // otherwise the filter stays empty.
                if (nFileVersion == (int)SVLFileVersion.svlV1 || nFileVersion == (int)SVLFileVersion.svlV2)
                {
                    strFilter = ControlResource.FindString("Model_TopSaveAsSVLFilter");
                }
                dlg.Filter = strFilter;
                dlg.RestoreDirectory = true;
                dlg.AddExtension = true;
                // Any result other than OK, such as Cancel, closes the command without saving.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    Close();
                    return;
                }
                // With AddExtension set, the dialog may add an extension before the path reaches
                // SaveThread.
                _strSaveFileName = dlg.FileName;
            }
            else
            {
                _strSaveFileName = strFileName;
            }

            SaveThread();

        }

        #region STL

        private bool SaveTopAssembleToSTLFile(string strFilePath)
        {
            if (_sviewControl == null)
            {
                return false;
            }
            return SaveCommonDataToSTLFile(strFilePath);
        }

        /// <summary>
        /// 保存通用格式数据到stl文件
        /// </summary>
        private bool SaveCommonDataToSTLFile(string strFilePath)
        {
            // An empty path returns false before an STLWriter is built.
            if (strFilePath.Count() <= 0)
            {
                return false;
            }
            STLWriter stlWriter = new STLWriter(_sviewControl);
            // The STL writer's return value becomes Result.
            return stlWriter.SaveAs(strFilePath);
        }

        #endregion

        #region SVL

        private bool SaveTopAssembleToSVLXFile(string strFilePath)
        {
            if (_sviewControl == null)
            {
                return false;
            }

            FileWriter fileWriter = new FileWriter(_sviewControl, strFilePath, 0);
            fileWriter.Writer();
            // Success is reported as soon as Writer returns without throwing.
            return true;
        }
        #endregion
        /// <summary>
        /// 获取文件版本号 0:初始化值 1:.svl 2:.svlx
        /// </summary>
        /// <returns></returns>
        private int GetFileVersion()
        {
            // Starts from svlDefult, so a missing control or an unmatched extension keeps the
            // default.
            int nFileVersion = (int)SVLFileVersion.svlDefult;
            if (_sviewControl == null)
            {
                return nFileVersion;
            }
            string strReadFilePath = _sviewControl.ReadFilePath ?? "";

            // With no dot, nPos is -1 and the whole lower-cased path is compared instead.
            int nPos = strReadFilePath.LastIndexOf('.');

            string strFileExtName = strReadFilePath.Substring(nPos + 1, strReadFilePath.Count() - nPos - 1);
            strFileExtName = strFileExtName.ToLower();
            // .stl is grouped with .svl as version 1, so both get the same dialog filter.
            if (strFileExtName == "svl" || strFileExtName == "stl")
            {
                nFileVersion = (int)SVLFileVersion.svlV1;
            }
            else if (strFileExtName == "svlx")
            {
                nFileVersion = (int)SVLFileVersion.svlV2;
            }

            return nFileVersion;
        }
        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <returns></returns>
        private string GetFileName()
        {
            string strFileName = "";
            if (_sviewControl == null)
            {
                return strFileName;
            }
            string strReadFilePath = _sviewControl.ReadFilePath ?? "";

            // Only backslashes are searched; with none, nPos is -1 and the whole path is kept as
            // the name.
            int nPos = strReadFilePath.LastIndexOf('\\');

            strFileName = strReadFilePath.Substring(nPos + 1, strReadFilePath.Count() - nPos - 1);
            // Strips every double quote, e.g. C:\data\"part.svlx" gives "part.svlx" after the cut
            // and then part.svlx.
            for (int i = 0; i < strFileName.Count(); ++i)
            {
                if (strFileName[i] == '"')
                {
                    strFileName = strFileName.Remove(i, 1);
                    // Stepping i back re-checks the character that moved into position i, so
                    // adjacent quotes are both removed.
                    --i;
                }
            }
            return strFileName;
        }
    }
}
