/*
 * Inserts a model file under the first selected model and records the insertion for undo.
 * OnExecute stops any playing animation. ModelInsert then asks for a file in a dialog that opens
 * in the folder of the previously inserted file, reads the file's user-defined attributes and adds
 * it through ModelManager.AddTo. When that succeeds it imports any child animation found in the
 * archive. ExtractAnimation unpacks animation, resource and child-script entries into a per-file
 * temp folder, and IsInsideFolder rejects entries that would resolve outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using AnimationDesignerCLI;
using Ionic.Zip;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 模型插入命令
    /// </summary>
    class SModelInsertCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        /// <summary>
        /// Holds the path of the last chosen file. It sets the dialog's start folder and is the
        /// archive ExtractAnimation reads. It starts empty, which gives an empty start folder
        /// because LastIndexOf returns -1 and the substring has length 0.
        /// </summary>
        public string strInsertedPath = "";
        
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            StopAnimation();

            ModelInsert();

            this.Close();
        }

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager() != null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }


        private void ModelInsert()
        {
            if (sviewControl == null)
            {
                return;
            }
            List<SModel> listSModels = sviewControl.Selector.GetModels();
            // Nothing happens without a selected model, since the new model needs a parent.
            if (listSModels.Count <= 0)
            {
                return;
            }
            GetFileVersion();

            string strZipFilter = "";
            strZipFilter = ControlResource.FindString("Model_Insert_SVLFilter");

            OpenFileDialog dlg = new OpenFileDialog();
            string strDefaultPath = strInsertedPath.Substring(0, strInsertedPath.LastIndexOf('\\') + 1);
            dlg.InitialDirectory = strDefaultPath;
            dlg.Filter = strZipFilter;
            dlg.RestoreDirectory = false;
            dlg.FilterIndex = 1;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string strFilePath = dlg.FileName;
                
                strInsertedPath = strFilePath;
                InsertModelUserDefinedAttribute(strFilePath);

                // The first selected model is the parent; any other selected models are ignored.
                SModel addModel = sviewControl.ModelManager.AddTo(strFilePath, listSModels[0]);
                if (addModel != null)
                {
                    CCLIChildAnimation clipAni = ImportAnimation(addModel, strFilePath);
                    // The record is opened after the model and its animation already exist, and it
                    // holds both the instance creation and the animation process, so one undo step
                    // covers both.
                    GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_InsertModel") + "-" + addModel.GetName());
                        GetUnDoRecorder().CreateInstance(addModel, listSModels[0]);
                        //撤销添加动画帧逻辑
                        if (clipAni != null)
                        {
                            GetUnDoRecorder().CreateSAProcessManager(clipAni, clipAni.GetAnimationStepManager());
                        }
                    GetUnDoRecorder().EndRecord(true);
                }
            }
        }

        //解析用户定义属性
        private void InsertModelUserDefinedAttribute(string strFileName)
        {
            SUserDefinedAttributeReader reader = new SUserDefinedAttributeReader(strFileName,true);
            reader.ReadFile();
        }

        /// <summary>
        /// Maps the extension of the currently open file, case-insensitively, to 1 for svl and 2
        /// for svlx; any other extension, or no view, gives 0. For example, 'part.SVLX' gives 2.
        /// </summary>
        private int GetFileVersion()
        {
            int nVersion = 0;

            if (sviewControl == null)
            {
                return nVersion;
            }

            string strName = sviewControl.ReadFilePath;

            int nDotPos = strName.LastIndexOf('.');
            string suffix = strName.Substring(nDotPos + 1, strName.Count() - nDotPos - 1);
            suffix = suffix.ToLower();
            if (suffix == "svl")
            {
                nVersion = 1;
            }
            else if (suffix == "svlx")
            {
                nVersion = 2;
            }
            return nVersion;
        }

        /// <summary>
        /// Returns null when the archive yields no animation entry. Otherwise the model path is
        /// converted to an animation placement path, and if that path contains 'PLCID:' its first
        /// six characters are dropped. The child animation is then imported under the model's name.
        /// </summary>
        private CCLIChildAnimation ImportAnimation(SModel model, string strSVLXFilePath)
        {
            CCLIChildAnimation clipAni = null;

            string path = ExtractAnimation(strInsertedPath);
            if (path != "")
            {
                string modelName = model.GetName();

                string plcPath = model.GetPath();
                plcPath = sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                if (plcPath.Length > 6 && plcPath.Contains("PLCID:"))
                {
                    plcPath = plcPath.Substring(6);
                }
                clipAni = sviewControl.AnimationAPI.ImportChildAnimation(modelName, path, plcPath);
            }
            return clipAni;
        }

        /// <summary>
        /// Unpacks into the temp folder plus the file name without its extension, so
        /// 'C:\m\part.svlx' goes to '&lt;temp&gt;\part\'. Returns the full path of the first
        /// '.animation' entry, or an empty string when there is none, when there is no view, or
        /// when reading the archive throws, because any exception is swallowed.
        /// </summary>
        private string ExtractAnimation(string strSVLXFilePath)
        {
            string strResult = "";

            if (sviewControl == null)
            {
                return strResult;
            }

            string tempFolder = sviewControl.GetSViewDesignerTempPath() + "\\";

            string designerName = strSVLXFilePath.Substring(strSVLXFilePath.LastIndexOf('\\') + 1);
            designerName = designerName.Substring(0, designerName.LastIndexOf('.'));
            string strFilder = tempFolder + designerName + "\\";

            // The resource and child-script folders equal strFilder, so all three kinds of entry
            // land under the same folder with their relative paths.
            string strResourceFolder = strFilder;
            string strResourcePath = "sares/";

            string strChildScriptFolder = strFilder;
            string strChildScriptPath = "ChildrenAnimation/";
            try
            {
                using (ZipFile zip = new ZipFile(strSVLXFilePath, System.Text.Encoding.UTF8))
                {
                    foreach (ZipEntry e in zip.Entries)
                    {
                        string str = e.FileName;
                        // Entries whose names resolve outside the target folder, such as names
                        // containing '..\', are skipped before any extraction.
                        if (!IsInsideFolder(strFilder, str))
                        {
                            continue;
                        }
                        // Any name containing '.animation' counts, not only those ending with it.
                        // Every such entry is extracted, but only the first one's path is
                        // returned.
                        if (str.ToLower().LastIndexOf(".animation") != -1)
                        {
                            e.Extract(strFilder, ExtractExistingFileAction.OverwriteSilently);
                            if(strResult=="")
                            {
                                strResult = strFilder + str;
                            }
                        }
                        else if (str.Length > 6 && str.Substring(0, 6) == strResourcePath)
                        {
                            // Six is the length of 'sares/'; the Length check keeps Substring in
                            // range.
                            e.Extract(strResourceFolder, ExtractExistingFileAction.OverwriteSilently);
                        }
                        else if (str.Length > 18 && str.Substring(0, 18) == strChildScriptPath)
                        {
                            // Eighteen is the length of 'ChildrenAnimation/'; the Length check
                            // keeps Substring in range.
                            e.Extract(strChildScriptFolder, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return strResult;
        }

        /// <summary>
        /// Resolves both paths to full form and requires the entry to start with the folder plus a
        /// trailing separator, compared case-insensitively. The separator stops a sibling such as
        /// 'part2\x' from matching folder 'part'. Any path error counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            try
            {
                string basePath = System.IO.Path.GetFullPath(folder);
                if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += System.IO.Path.DirectorySeparatorChar;
                }
                string targetPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(folder, entryName));
                return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
