/*
 * Imports a child animation from a file onto the most recently selected model, all inside one undo
 * record. The user picks either a .animation file, which is imported directly, or a .svlx archive.
 * The archive is first unpacked into a temporary folder, and the .animation file found inside is
 * imported. If the model already has a child animation, the user must confirm the replacement. A
 * successful import selects the Animation page and records either a creation or an edit in the
 * undo history. IsInsideDirectory limits which archive entries are unpacked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using MIROVIA.SView.Base;
using SyriNex;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows.Forms;
using System.IO;
using UnDoCLI;
using Ionic.Zip;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SImportChildAnimationCommand : SAsyncCommand
    {
        /// <summary>
        /// Seeds the dialog's starting folder and is then overwritten with the chosen file, which
        /// becomes the source passed to ImportChildAnimation.
        /// </summary>
        public string _strInsertedPath = "";
        private SViewControl _sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            StopAnimation();
            Import();
            Close();
        }

        private void StopAnimation()
        {
            if (_sviewControl != null && _sviewControl.GetAnimationManager() != null)
            {
                _sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        //导入
        void Import()
        {
            if (_sviewControl == null)
            {
                return;
            }
            // Opened before any checks, so each return path after this point calls EndRecord to
            // close it.
            _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_ChildAnimation_Import"));

            List<SModel> models = _sviewControl.Selector.GetModels();
            if (models.Count < 1)
            {
                _sviewControl.GetUnDoRecorder().EndRecord(true);
                return;
            }

            string strFilter = "";
            strFilter = ControlResource.FindString("ImportAnimation_Filter");

            OpenFileDialog openFileDialog = new OpenFileDialog();
            string strTemp = ControlResource.FindString("ImportAnimation");
            string strDefaultPath = _strInsertedPath.Substring(0,_strInsertedPath.LastIndexOf('\\') + 1);
            openFileDialog.Title = strTemp;
            openFileDialog.InitialDirectory = strDefaultPath;
            openFileDialog.Filter = strFilter;
            // 是否还原当前目录
            openFileDialog.RestoreDirectory = false;
            // 过滤器索引
            openFileDialog.FilterIndex = 1;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strSelFilePath = openFileDialog.FileName;
                _strInsertedPath = strSelFilePath;

                // The last selected model receives the child animation.
                SModel pModel = models[models.Count - 1];
                string strName = pModel.GetName();
                string strPath = pModel.GetPath();

				//DCID到SAPLC的转换
				strPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(strPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);

				if (strPath.Length > 6 && strPath.Contains("PLCID:"))
				{
					//去掉"PLCID:"
					strPath = strPath.Substring(6);
				}

                CCLIProcessManager pManger = _sviewControl.SAManager.GetAnimationStepManager().GetChildAnimationByPlcPath(strPath);
                if (pManger != null)
                {
                    // Declining keeps the existing child animation and ends the command after
                    // closing the undo record; accepting continues with pManger still set.
                    if (System.Windows.Forms.MessageBox.Show(ControlResource.FindString("ExistChildAnimation"), "SViewDesigner", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        _sviewControl.GetUnDoRecorder().EndRecord(true);
                        return;
                    }
                }

                CCLIChildAnimation pChildAni = null;
                // The extension is taken from the last dot and compared in lower case, so ".SVLX"
                // is also accepted. Any other extension leaves pChildAni null, and nothing is
                // recorded.
                string strFileExt = strSelFilePath.Substring(strSelFilePath.LastIndexOf('.'));
                if (strFileExt.ToLower() == ".animation")
                {
                    pChildAni = _sviewControl.AnimationAPI.ImportChildAnimation(strName, _strInsertedPath, strPath);
                }
                else if (strFileExt.ToLower() == ".svlx")
                {
                    //解压动画文件
                    string strExtAnimationDir = ExtractAnimation(_strInsertedPath);
                    // An empty string means extraction failed or the archive held no .animation
                    // entry, so no import is attempted.
                    if (strExtAnimationDir != "")
                    {
                        //解压成功调用LE动画接口
                        pChildAni = _sviewControl.AnimationAPI.ImportChildAnimation(strName, strExtAnimationDir, strPath);
                    }
                }
                if (pChildAni != null)
                { //成功
                    LayoutManager.GetInstance().SetSelected("AnimationPage", true);
                    // pManger records whether a child animation was already present: none gives a
                    // creation entry, an existing one gives an edit entry.
                    if (pManger == null)
                    {
                        _sviewControl.GetUnDoRecorder().CreateSAProcessManager(pChildAni, pChildAni.GetAnimationStepManager());
                    }
                    else
                    {
                        _sviewControl.GetUnDoRecorder().EditSAProcessManager(pChildAni);
                    }
                }
            }
            _sviewControl.GetUnDoRecorder().EndRecord(true);
        }

        /// <summary>
        /// Unpacks a .svlx archive into "&lt;designer temp path&gt;\&lt;archive base name&gt;\" and
        /// returns the path of the first .animation entry. It returns "" when there is no view, no
        /// such entry, or an exception. For example "D:\x\pump.svlx" unpacks into
        /// "&lt;temp&gt;\pump\".
        /// </summary>
        private string ExtractAnimation(string strSVLXFilePath)
        {
            string strAnimationPath = "";
            if (_sviewControl == null)
            {
                return strAnimationPath;
            }

            string strTempPath = _sviewControl.GetSViewDesignerTempPath() + "\\";

            string strTemp = strSVLXFilePath.Substring(strSVLXFilePath.LastIndexOf('\\') + 1);
            strTemp = strTemp.Substring(0, strTemp.LastIndexOf('.'));
            string strAnimationDirName = strTempPath + strTemp + "\\";
            // All three extraction targets are the same folder, so the entries keep their relative
            // layout under one root.
            string strSAResDirName = strAnimationDirName;
            string strAnimationResPath = "sares/";
            string strChildrenAnimationDir = strAnimationDirName;
            string strChildrenAnimationResPath = "ChildrenAnimation/";
            try
            {
                using (ZipFile zip = new ZipFile(strSVLXFilePath, System.Text.Encoding.UTF8))
                {
                    foreach (ZipEntry e in zip.Entries)
                    {
                        string strFileName = e.FileName;
                        // Entries whose name resolves outside the extraction folder are skipped
                        // and never written.
                        if (!IsInsideDirectory(strAnimationDirName, strFileName))
                        {
                            continue;
                        }
                        // Matches ".animation" anywhere in the lower-cased name. Every match is
                        // extracted, but only the first one's path is returned.
                        if (strFileName.ToLower().LastIndexOf(".animation") != -1)
                        {
                            e.Extract(strAnimationDirName, ExtractExistingFileAction.OverwriteSilently);
                            if (strAnimationPath == "")
                            {
                                strAnimationPath = strAnimationDirName + strFileName;
                            }
                        }
                        else if (strFileName.Length > 6 &&
                                 strFileName.Substring(0, 6) == strAnimationResPath)
                        {
                            //需要释放动画素材文件
                            e.Extract(strSAResDirName, ExtractExistingFileAction.OverwriteSilently);
                        }
                        else if (strFileName.Length > strChildrenAnimationResPath.Length &&
                                 strFileName.Substring(0, strChildrenAnimationResPath.Length) == strChildrenAnimationResPath)
                        {
                            e.Extract(strChildrenAnimationDir, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one partway through the loop, discards the found path and
                // shows the exception text to the user.
                strAnimationPath = "";
                System.Windows.Forms.MessageBox.Show(ex.Message, "SViewDesigner");
            }

            return strAnimationPath;
        }

        /// <summary>
        /// Resolves the entry against the base folder and checks that the result still lies under
        /// it. The trailing backslash on the base makes "C:\t\pump" reject targets under
        /// "C:\t\pump2\". For example "../x.txt" resolves to "C:\t\x.txt", which fails the prefix
        /// test.
        /// </summary>
        private static bool IsInsideDirectory(string strBaseDir, string strEntryName)
        {
            string strBase = Path.GetFullPath(strBaseDir);
            if (!strBase.EndsWith("\\"))
            {
                strBase += "\\";
            }
            string strTarget = Path.GetFullPath(Path.Combine(strBaseDir, strEntryName));
            return strTarget.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
        }
    }
}
