/*
 * Implements commands that act on the loaded model tree: replacing a selected model with a model
 * from a chosen file under one undo record, saving subtrees named by path strings, saving the
 * selection or the whole tree through a save dialog, and making every model, PMI, annotation and
 * measure visible. Each command's OnExecute fetches the view control from its manager, runs its
 * work synchronously and then calls Close, while OnAsyncExecute is empty in all five commands.
 * Lookups by path start at GetTopModel and check a node's direct children before recursing into
 * each child in turn. The save paths read the extension of the view's ReadFilePath as version 1
 * (svl) or 2 (svlx) to choose a dialog filter, and only an svlx target leads to a file being
 * written. ModelInfo and GroupInfo are plain property holders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using MIROVIA.SView.Base.Utils;
using M3DCLI;

using MIROVIA.SView.Plugin.AssembleCommand;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// Replaces the first selected model with a model loaded from a file the user picks, recording
    /// the removal and the insertion as one undo step.
    /// </summary>
    internal class SModelReplaceCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        /// <summary>
        /// Last file chosen for replacement, whose folder seeds the next dialog. With the empty
        /// default, LastIndexOf returns -1 and Substring(0, 0) gives an empty initial directory.
        /// </summary>
        public string strReplacedPath = "";

        protected override void OnAsyncExecute(string[] args)
        {
           
        }

        public override void OnExecute()
        {
            // The view must be fetched first, because StopAnimation and ModelReplace both return
            // early when it is null.
            sviewControl = GetManager().GetSView();

            // Playback is stopped before the model tree is changed.
            StopAnimation();

            ModelReplace();

            Close();
        }

        /// <summary>
        /// 替换模型
        /// </summary>
        private void ModelReplace()
        {
            if (sviewControl == null)
                return;

            // Only modelList[0] is replaced, and any further selected models are ignored.
            List<SModel> modelList = sviewControl.Selector.GetModels();
            if(modelList.Count <= 0)
                return;

            // Version 1 (svl) and 2 (svlx) pick the matching filter. Any other extension yields 0
            // and leaves the filter empty.
            int iFileVersion = GetFileVersion();

            string strFilter = "";
            if (iFileVersion == 1)
            {
                strFilter = ControlResource.FindString("Model_Insert_SVLFilter");
            }
            else if (iFileVersion == 2)
            {
                strFilter = ControlResource.FindString("Model_Insert_SVLXFilter");
            }

            OpenFileDialog openFileDlg = new OpenFileDialog();
            // For strReplacedPath = D:\m\x.svl, LastIndexOf('\\') is 4, so the initial directory
            // becomes D:\m\ with its trailing backslash kept.
            string strInitDir = strReplacedPath.Substring(0, strReplacedPath.LastIndexOf('\\') + 1);
            openFileDlg.InitialDirectory = strInitDir;
            openFileDlg.Filter = strFilter;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so picking a file does not change later relative paths.
            openFileDlg.RestoreDirectory = true;
            openFileDlg.FilterIndex = 1;
            if(openFileDlg.ShowDialog()== DialogResult.OK)
            {
                // BeginRecord and EndRecord bracket the delete and create below so that undo
                // reverts the replacement as a single step. The label carries the replaced model's
                // name.
                GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_ReplaceModel") + "-" + modelList[0].GetName());

                // The deletion is recorded with the old model and its parent before ReplaceWith
                // runs.
                GetUnDoRecorder().DeleteInstance(modelList[0], modelList[0].GetParent());

                string strFileName = openFileDlg.FileName;

                // Remembered so the next replacement dialog starts in this file's folder.
                strReplacedPath = strFileName;

               SModel replaceModel = sviewControl.ModelManager.ReplaceWith(modelList[0], strFileName);

                // When ReplaceWith returns null, no creation is recorded, but EndRecord(true)
                // still closes the record that holds the deletion.
                if (replaceModel != null)
                {
                    GetUnDoRecorder().CreateInstance(replaceModel, modelList[0].GetParent());
                }

                GetUnDoRecorder().EndRecord(true);
            }                        
        }

        /// <summary>
        /// Maps the loaded file's extension to 1 for svl, 2 for svlx and 0 otherwise, ignoring
        /// case. For a path ending part.SVLX, iLastIdx points at the dot, the substring SVLX is
        /// lowered to svlx, and 2 is returned.
        /// </summary>
        private int GetFileVersion()
        {
            int iReturnValue = 0;
            if (sviewControl == null)
                return iReturnValue;

            string strReadFilePath = sviewControl.ReadFilePath;
            int iLastIdx = strReadFilePath.LastIndexOf('.');

            // The length Count() - iLastIdx - 1 takes everything after the last dot. When there is
            // no dot, iLastIdx is -1 and the whole path is compared.
            string strFileType = strReadFilePath.Substring(iLastIdx + 1, strReadFilePath.Count() - iLastIdx -1);
            strFileType = strFileType.ToLower();
            if(strFileType == "svl")
            {
                iReturnValue = 1;
            }
            else if (strFileType == "svlx")
            {
                iReturnValue = 2;
            }
            return iReturnValue;
        }
        private void StopAnimation()
        {
            if (sviewControl == null)
                return;

            AnimationManager animManager = sviewControl.GetAnimationManager();
            if (animManager == null)
                return;

            animManager.StopAnimation();
        }
    }

    /// <summary>
    /// Saves each subtree named in PlcPaths as its own svlx file in FolderPath. Callers set
    /// PlcPaths, FolderPath and FileType before execution and read Result afterwards.
    /// </summary>
    internal class SModelSaveMultipleAssemblesCommand : SAsyncCommand
    {
        static public String Label = "SaveMultipleAssembles";

        private SViewControl sviewControl;
        /// <summary>
        /// The assigned list is edited in place: entries get the prefix prepended, and matched
        /// paths are removed during the search, so after execution it holds only paths that were
        /// never found.
        /// </summary>
        public List<string> PlcPaths
        {
            set { plcPaths = value; }
            get { return plcPaths; }
        }
        public string FolderPath
        {
            set {strFolderPath = value; }
            get {return strFolderPath; }
        }
        public string FileType
        {
            set {strFileType = value; }
            get {return strFileType; }
        }
        public Boolean Result { set; get; }

        private List<string> plcPaths;
        private string strFolderPath;
        private string strFileType;

        public SModelSaveMultipleAssemblesCommand()
        {
            strFolderPath = "";
            Result = false;
        }

        protected override void OnAsyncExecute(string[] args)
        {
           
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            // Result is set true first because SaveFile returns Result after its per-file loop,
            // which can only clear it. The second assignment stores the final outcome.
            Result = true;
            Result = SaveFile();
            Close();
        }

        /// <summary>
        /// 将PlcPath对象另存为文件
        /// </summary>
        /// <returns></returns>
        private bool SaveFile()
        {
            // An empty or null path list, or a null folder or type, fails at once with false.
            if (plcPaths == null || plcPaths.Count() <= 0 || strFolderPath == null || strFileType == null)
                return false;

            for (int i = 0; i < plcPaths.Count;i++ )
            {
                // An entry that does not start with the literal prefix M3D|MAIN|, and any entry of
                // 9 characters or fewer, gets that prefix prepended before matching.
                if(plcPaths[i].Length <= 9 || plcPaths[i].Substring(0, 9) != "M3D|MAIN|")
                {
                    plcPaths[i] = "M3D|MAIN|" + plcPaths[i];
                }
            }

            char[] arrCharacters = strFolderPath.ToCharArray();
            // A folder without a trailing separator gets a backslash, so file names can be
            // appended directly; "out" becomes "out\". An empty folder stays empty, so files are
            // written relative to the current directory.
            if (arrCharacters.Length > 0 && arrCharacters[arrCharacters.Length - 1] != '\\' && arrCharacters[arrCharacters.Length - 1] != '/')
            {
                strFolderPath += @"\";
            }

            // Only all-lowercase svlx or all-uppercase SVLX is accepted. A mixed spelling such as
            // Svlx returns false.
            if(strFileType != "svlx" && strFileType != "SVLX")
            {
                return false;
            }

            List<SModel> modelList = new List<SModel>();
            // GetModels removes paths as it matches them, so modelList follows tree search order
            // rather than the order of the requested paths.
            GetModels(sviewControl.GetTopModel(), ref plcPaths, ref modelList);

            if(modelList.Count<=0)
            {
                return false;
            }

            // A false return clears Result, and the remaining models are still saved. The index i
            // is used to name unnamed models.
            for(int i = 0; i < modelList.Count;i++)
            {
                if(!SaveSingleFile(modelList[i],i))
                {
                    Result = false;
                }
            }

            return Result;
        }

        /// <summary>
        /// 将PlcPath对象另存为单个文件
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool SaveSingleFile(SModel model,int iIdx)
        {
            // Builds folder + name + .svlx, creating the folder first if it is absent, and writes
            // the model with ModelManager.SaveTo. For folder out\ and model Gear the file is
            // out\Gear.svlx, and an unnamed model at index 2 becomes out\default2.svlx. Models
            // sharing a name map to the same file name.
            if(model == null)
            {
                return false;
            }

            string strModelName = "";
            if(model.GetName() == "")
            {
                strModelName = "default" + iIdx;
            }
            else
            {
                strModelName = model.GetName();
            }

            // The length check keeps an empty folder from reaching Directory.Exists and
            // CreateDirectory.
            if(strFolderPath.Length > 0 && !System.IO.Directory.Exists(strFolderPath))
            {
                System.IO.Directory.CreateDirectory(strFolderPath);
            }
       
            string strFileName = strFolderPath + strModelName;
            // SaveFile has already rejected every other type, so this branch is always taken here.
            if(strFileType == "svlx" || strFileType == "SVLX")
            {
                strFileName += ".svlx";
            }

            sviewControl.ModelManager.SaveTo(model, strFileName);

            return true;
        }

        /// <summary>
        /// 获取模型列表
        /// </summary>
        private void GetModels(SModel model, ref List<string> modelPaths, ref List<SModel> listModels)
        {
            // Searches depth-first: it first scans all direct children of model against
            // modelPaths, then recurses into each child. Each match is appended and its path
            // removed, so a path is taken by its first match only, and the search stops once no
            // paths remain. For example, if two requested paths belong to grandchildren under the
            // same child, the root's own children give no hit, and recursion into that child
            // collects both and returns.
            if (model == null || modelPaths == null || modelPaths.Count <= 0)
                return;

            if (model.GetChildren() == null)
                return;

            // A null list is created here, which is why listModels is passed by ref.
            if (listModels == null)
            {
                listModels = new List<SModel>();
            }

            foreach (SModel childModel in model.GetChildren())
            {
                // Matching is exact string equality between a child's GetPath() and a requested
                // entry.
                if (modelPaths.IndexOf(childModel.GetPath()) != (-1))
                {
                    listModels.Add(childModel);
                    modelPaths.Remove(childModel.GetPath());
                    if (modelPaths.Count <= 0)
                        return;
                }
            }

            foreach (SModel childModel in model.GetChildren())
            {
                GetModels(childModel, ref modelPaths, ref listModels);
                if (modelPaths.Count <= 0)
                    return;
            }
        }
    }

    /// <summary>
    /// Saves the single subtree whose path equals PlcPath to FilePath. Result turns true only once
    /// SaveTo has been called.
    /// </summary>
    internal class SModelSaveSingleAssembleCommand : SAsyncCommand
    {
        static public String Label = "SaveSingleAssemble";

        private SViewControl sviewControl;
        public String PlcPath
        {
            set {  strPlcPath = value; }
            get { return strPlcPath; }
        }
        public String FilePath
        {
            set {strFilePath = value; }
            get {return strFilePath; }
        }
        public Boolean Result { set; get; }

        private string strPlcPath;
        private string strFilePath;

        public SModelSaveSingleAssembleCommand()
        {
            strPlcPath = "";
            strFilePath = "";
            Result = false;
        }

        protected override void OnAsyncExecute(string[] args)
        {
           
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            SaveFile();
            Close();
        }

        /// <summary>
        /// 将PlcPath对象另存为文件
        /// </summary>
        private void SaveFile()
        {
            if (strPlcPath == null || strFilePath == null)
                return;

            // This uses the same prefix rule as the multi-file command, so a caller may pass paths
            // with or without the literal prefix.
            if(strPlcPath.Length <= 9 || strPlcPath.Substring(0,9) != "M3D|MAIN|")
            {
                strPlcPath = "M3D|MAIN|" + strPlcPath;
            }

            SModel topModel=sviewControl.GetTopModel();
            
            if(topModel==null)
               return;

            // The top model itself is never compared; only its descendants can match.
            SModel model = GetModelByPlcPath(topModel,strPlcPath);
            if (model == null)
                return;

            // The overload taking the model checks the extension and prepares the folder before
            // writing.
            SaveFile(ref model);

            return;
        }

        /// <summary>
        /// 将模型另存为文件
        /// </summary>
        /// <param name="model"></param>
        private void SaveFile(ref SModel model)
        {
            if (model == null)
                return;

            bool bSVLFile = false;
            bool bSVLXFile = false;

            string strFileName = strFilePath;
            int iLastIdx = strFileName.LastIndexOf('.');
            string strFileType = strFileName.Substring(iLastIdx + 1, strFileName.Count() - iLastIdx - 1);
            // The extension comparison accepts all-lowercase or all-uppercase forms only. An svl
            // target sets bSVLFile, but only the svlx branch below writes a file.
            if (strFileType == "SVL" || strFileType == "svl")
            {
                bSVLFile = true;
            }
            else if (strFileType == "svlx" || strFileType == "SVLX")
            {
                bSVLXFile = true;
            }
            
            if (bSVLXFile)
            {
                // The folder is cut at the last backslash, or failing that at the last forward
                // slash. A bare file name with neither separator returns without saving. For
                // C:\out\a.svlx the folder is C:\out, which is created when absent.
                iLastIdx = strFileName.LastIndexOf(@"\");
                if(iLastIdx == (-1))
                {
                    iLastIdx = strFileName.LastIndexOf('/');
                }
                if(iLastIdx == (-1))
                {
                    return;
                }

                string strFolder = strFileName.Substring(0,iLastIdx);
                if(!System.IO.Directory.Exists(strFolder))
                {
                    System.IO.Directory.CreateDirectory(strFolder);
                }

                SaveSingleAssembleToSVLXFile(model, strFileName);
            }
        }

        /// <summary>
        /// 将PlcPath对象另存为单个文件
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private void SaveSingleAssembleToSVLXFile(SModel model,string strFileName)
        {
            if(model == null || sviewControl == null || sviewControl.ModelManager == null)
            {
                return;
            }

            sviewControl.ModelManager.SaveTo(model, strFileName);
            // Result is set after SaveTo returns; the early return above leaves it false.
            Result = true;

            return;
        }

        /// <summary>
        /// 获取指定路径的模型
        /// </summary>
        /// <param name="parentModel"></param>
        /// <param name="strPlcPath"></param>
        /// <returns></returns>
        private SModel GetModelByPlcPath(SModel parentModel, string strPlcPath)
        {
            // Checks all children of parentModel before descending, then recurses into the
            // children in order. A direct child therefore wins over any deeper match, and among
            // deeper matches the subtree of an earlier child wins. ToArray gives the loops a
            // copied array of the children to iterate.
            SModel outModel = null;
            if (parentModel == null || parentModel.GetChildren() == null || strPlcPath == null)
                return outModel;

            foreach (SModel model in parentModel.GetChildren().ToArray())
            {
                if (model.GetPath() == strPlcPath)
                {
                    outModel = model;
                    break;
                }
            }
            if (outModel != null)
                return outModel;

            foreach (SModel childModel in parentModel.GetChildren().ToArray())
            {
                outModel = GetModelByPlcPath(childModel, strPlcPath);
                if (outModel != null)
                    break;
            }
            return outModel;
        }
    }

    /// <summary>
    /// Save-as for the current selection. It dispatches on whether the selection, after same-name
    /// entries are removed, still holds several models, contains the top model, or is a single
    /// model, and writes svlx files.
    /// </summary>
    internal class SModelSaveAsCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {
           
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            SaveAsFile();

            Close();
        }

        /// <summary>
        /// 另存文件
        /// </summary>
        private void SaveAsFile()
        {
            if (sviewControl == null)
                return;

            // modelList is passed by ref to IsMultiSelectedModel, which may remove same-named
            // entries. SaveAsMultiAssemble then receives the reduced list.
            List<SModel> modelList = sviewControl.Selector.GetModels();

            if (modelList.Count <= 0)
                return;

            if(!IsMultiSelectedModel(ref modelList))
            {
                // This is reached only when at most one model remains after removal, so the check
                // asks whether that model is the top model.
                if(IsTopModelSelected(ref modelList))
                {
                    SaveAsTopAssemble();
                }
                else
                {
                    // SaveAsSingleAssemble reads the selection again and uses its first entry, not
                    // the reduced list.
                    SaveAsSingleAssemble();
                }
            }
            else
            {
                SaveAsMultiAssemble(ref modelList);
            }
        }

        /// <summary>
        /// 保存为多个文件
        /// </summary>
        private void SaveAsMultiAssemble(ref List<SModel> modelList)
        {
            // The dialog serves only to choose a folder: the chosen name is cut to its directory,
            // and each model is saved there as its own name plus .svlx.
            if (modelList == null || modelList.Count <= 0)
                return;

            int iFileVersion = GetFileVersion();

            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.FileName = "(default)";

            string strFilter = "";
            if (iFileVersion == 1)
            {
                strFilter = ControlResource.FindString("Model_SingleSaveAsSVLFilter");
            }
            else if (iFileVersion == 2)
            {
                strFilter = ControlResource.FindString("Model_SingleSaveAsSVLXFilter");
            }

            saveFileDlg.Filter = strFilter;
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.AddExtension = true;

            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                bool bSVL = false;
                bool bSVLX = false;

                string strFileName = saveFileDlg.FileName;
                int iLastIdx = strFileName.LastIndexOf('.');
                string strFileType = strFileName.Substring(iLastIdx + 1, strFileName.Count() - iLastIdx - 1);
                // Extensions other than svl and svlx, including none, are treated as svlx and get
                // .svlx appended. An svl choice sets bSVL, but nothing is written for it.
                if (strFileType == "SVL" || strFileType == "svl")
                {
                    bSVL = true;
                }
                else if (strFileType == "svlx" || strFileType == "SVLX")
                {
                    bSVLX = true;
                }
                else
                {
                    bSVLX = true;

                    strFileName = strFileName + ".svlx";
                }

                // The directory keeps its trailing backslash, so C:\out\x.svlx gives C:\out\ and
                // model names can be appended directly.
                iLastIdx = strFileName.LastIndexOf('\\');
                string strFilePath = strFileName.Substring(0, iLastIdx + 1);

                if (bSVLX)
                {
                    SaveMultiAssembleToSVLXFile(ref modelList, strFilePath);
                }
            }
        }

        /// <summary>
        /// 多个模型保存为多个文件
        /// </summary>
        /// <param name="modelList"></param>
        /// <param name="strFilePath"></param>
        private void SaveMultiAssembleToSVLXFile(ref List<SModel> modelList, string strFilePath)
        {
            if(modelList == null || modelList.Count <=0)
            {
                return;
            }

            // One FileWriter built on the view is reused for every model in the list.
            FileWriter writer = new FileWriter(sviewControl);
            
            for(int i =0;i<modelList.Count;i++)
            {
                SModel model = modelList[i];

                string strModelName = "";
                // Unnamed models get default plus their list index. Names are not made unique
                // here, so two kept models with the same name map to one file name.
                if(model.GetName() == "")
                {
                    strModelName = "default" +i;  
                }
                else 
                {
                    strModelName = model.GetName();
                }

                string strFileName = strFilePath + strModelName + ".svlx";
                writer.WriteChildSVLX(model, strFileName);
            }
        }

        /// <summary>
        /// 保存为单个文件
        /// </summary>
        private void SaveAsSingleAssemble()
        {
            // Suggests the first selected model's name with its double quotes removed, then writes
            // only that model with WriteChildSVLX.
            if (sviewControl == null || sviewControl.Selector == null)
                return;

            List<SModel> modelList = sviewControl.Selector.GetModels();
            if (modelList == null || modelList.Count <= 0)
                return;

            string strName = modelList[0].GetName();
            // Double quotes are not allowed in Windows file names, so they are stripped before the
            // name seeds the dialog.
            HandleModelName(ref strName);


            int iFileVersion = GetFileVersion();

            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.FileName = strName;

            string strFilter = "";
            if (iFileVersion == 1)
            {
                strFilter = ControlResource.FindString("Model_SingleSaveAsSVLFilter");
            }
            else if (iFileVersion == 2)
            {
                strFilter = ControlResource.FindString("Model_SingleSaveAsSVLXFilter");
            }

            saveFileDlg.Filter = strFilter;
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.AddExtension = true;


            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                bool bSVL = false;
                bool bSVLX = false;

                string strFileName = saveFileDlg.FileName;
                int iLastIdx = strFileName.LastIndexOf('.');
                string strFileType = strFileName.Substring(iLastIdx + 1, strFileName.Count() - iLastIdx - 1);
                if (strFileType == "SVL" || strFileType == "svl")
                {
                    bSVL = true;
                }
                else if (strFileType == "svlx" || strFileType == "SVLX")
                {
                    bSVLX = true;
                }
                else
                {
                    bSVLX = true;

                    strFileName = strFileName + ".svlx";
                }

                if (bSVLX)
                {
                    SaveSingleAssembleToSVLXFile(modelList[0], strFileName);
                }
            }
        }

        /// <summary>
        /// 单个模型保存为一个文件
        /// </summary>
        private void SaveSingleAssembleToSVLXFile(SModel model, string strFileName)
        {
            if (model == null || sviewControl == null || sviewControl.ModelManager == null)
                return;

            // Unlike the top-level save, this writer is built from the view alone and receives the
            // model and target name in the call.
            FileWriter writer = new FileWriter(sviewControl);

            writer.WriteChildSVLX(model, strFileName);
        }

        /// <summary>
        /// 处理文件名中含有的双引号
        /// </summary>
        /// <param name="strModelName"></param>
        private void HandleModelName(ref string strModelName)
        {
            // The i-- after Remove re-checks the character that shifted into slot i, so adjacent
            // quotes are all removed; a name with two quotes in a row loses both.
            for (int i = 0; i < strModelName.Length; i++)
            {
                if (strModelName[i] == '"')
                {
                    strModelName = strModelName.Remove(i,1);
                    i--;
                }
            }
        }

        /// <summary>
        /// 保存顶层模型
        /// </summary>
        private void SaveAsTopAssemble()
        {
            // Suggests the loaded file's name and writes the whole scene through
            // FileWriter.Writer. Choosing stl or svl only sets a flag; an svlx file is written
            // only for svlx or an unrecognised extension.
            if (sviewControl == null)
                return;

            int iFileVersion = GetFileVersion();

            string strName = GetFileName();

            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.FileName = strName;

            string strFilter = "";
            if (iFileVersion == 1)
            {
                strFilter = ControlResource.FindString("Model_TopSaveAsSVLFilter");
            }
            else if (iFileVersion == 2)
            {
                strFilter = ControlResource.FindString("Model_TopSaveAsSVLXFilter");
            }

            saveFileDlg.Filter = strFilter;
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.AddExtension = true;

            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                bool bSVL = false;
                bool bSTL = false;
                bool bSVLX = false;

                string strFileName = saveFileDlg.FileName;
                int iLastIdx = strFileName.LastIndexOf('.');
                string strFileType = strFileName.Substring(iLastIdx + 1, strFileName.Count() - iLastIdx - 1);
                if (strFileType == "stl" || strFileType == "STL")
                {
                    bSTL = true;
                }
                else if (strFileType == "SVL" || strFileType == "svl")
                {
                    bSVL = true;
                }
                else if (strFileType == "svlx" || strFileType == "SVLX")
                {
                    bSVLX = true;
                }
                else
                {
                    bSVLX = true;

                    strFileName = strFileName + ".svlx";
                }

                if (bSVLX)
                {
                    SaveTopAssembleToSVLXFile(strFileName);
                }
            }
        }

        /// <summary>
        /// 保存顶层模型为一个SVLX文件
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        private bool SaveTopAssembleToSVLXFile(string strFilePath)
        {
            bool bReturnValue = false;
            if (sviewControl == null)
                return bReturnValue;

            // The target path goes to the constructor here, and Writer() is then called with no
            // arguments.
            FileWriter writer = new FileWriter(sviewControl, strFilePath, 0);
            writer.Writer();
            bReturnValue = true;
            return bReturnValue;
        }

        /// <summary>
        /// 获取文件版本（1：SVL,2:SVLX）
        /// </summary>
        /// <returns></returns>
        private int GetFileVersion()
        {
            int iReturnValue = 0;
            if (sviewControl == null)
                return iReturnValue;

            string strReadFilePath = sviewControl.ReadFilePath;
            int iLastIdx = strReadFilePath.LastIndexOf('.');
            string strFileType = strReadFilePath.Substring(iLastIdx + 1, strReadFilePath.Count() - iLastIdx - 1);
            strFileType = strFileType.ToLower();
            if (strFileType == "svl")
            {
                iReturnValue = 1;
            }
            else if (strFileType == "svlx")
            {
                iReturnValue = 2;
            }
            return iReturnValue;
        }

        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <returns></returns>
        private string GetFileName()
        {
            // Takes the part after the last backslash of ReadFilePath, keeping the extension, and
            // strips double quotes. For a path ending \part.svlx the suggestion is part.svlx, and
            // with no backslash the whole path is kept.
            string strFileName = "";
            if (sviewControl == null)
                return strFileName;
            string strPath = sviewControl.ReadFilePath;
            int iLastIdx = strPath.LastIndexOf(@"\");
            strFileName = strPath.Substring(iLastIdx + 1, strPath.Count() - iLastIdx - 1);
            for (int i = 0; i < strFileName.Count(); i++)
            {
                if (strFileName[i] == '"')
                {
                    strFileName = strFileName.Remove(i, 1);
                    i--;
                }
            }
            return strFileName;
        }

        /// <summary>
        /// 是否选中了顶层模型
        /// </summary>
        /// <param name="modelList"></param>
        /// <returns></returns>
        private bool IsTopModelSelected(ref List<SModel> modelList)
        {
            // Compares each entry by reference with GetTopModel, skipping nulls, and stops at the
            // first hit.
            bool bReturnValue = false;
            if (sviewControl == null || modelList.Count <= 0)
                return bReturnValue;

            SModel topModel = sviewControl.GetTopModel();
            if (topModel == null)
                return bReturnValue;

            for (int i = 0; i < modelList.Count; i++)
            {
                SModel tempModel = modelList[i];
                if (tempModel != null)
                {
                    if (tempModel == topModel)
                    {
                        bReturnValue = true;
                        break;
                    }
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// 是否选中了多个模型
        /// </summary>
        /// <param name="modelList"></param>
        /// <returns></returns>
        private bool IsMultiSelectedModel(ref List<SModel> modelList)
        {
            // Removes later entries that share a name with an earlier one, unless the later
            // entry's parent is also in the list, and then reports whether more than one model
            // remains. Example: [A, A2, B], where A2 has A's name and its parent is not listed,
            // becomes [A, B] and returns true, while [A, A2] becomes [A] and returns false.
            bool bReturnValue = false;
            if (modelList.Count <= 1)
                return bReturnValue;

            //去重复
            for (int i = 0; i < modelList.Count; i++)
            {
                SModel model = modelList[i];
                if (model != null)
                {
                    string strName = model.GetName();
                    for (int j = i + 1; j < modelList.Count; j++)
                    {
                        SModel otherModel = modelList[j];
                        if (otherModel != null)
                        {
                            string strOtherName = otherModel.GetName();
                            if (strName == strOtherName && !IsParentModelSelected(otherModel, ref modelList))
                            {
                                modelList.Remove(otherModel);

                                // Decrementing j compensates for the removal, so the entry shifted
                                // into slot j is checked next.
                                j--;
                            }
                        }
                    }
                }
            }
            if (modelList.Count <= 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 父节点是否选中
        /// </summary>
        /// <param name="model"></param>
        /// <param name="modelList"></param>
        /// <returns></returns>
        private bool IsParentModelSelected(SModel model, ref List<SModel> modelList)
        {
            // Returns true only when the model's direct parent is in the list, compared by
            // reference; grandparents are not considered.
            bool bReturnValue = false;
            if (model == null || modelList.Count <= 0)
                return bReturnValue;

            SModel parentModel = model.GetParent();
            if (parentModel == null)
                return bReturnValue;

            for (int i = 0; i < modelList.Count; i++)
            {
                SModel tempModel = modelList[i];
                if (tempModel != null)
                {
                    if (tempModel == parentModel)
                    {
                        bReturnValue = true;
                        break;
                    }
                }
            }
            return bReturnValue;
        }
    }

    /// <summary>
    /// Makes the whole model tree, every PMI, annotation and measure visible, then switches on
    /// geometry data and scan body display.
    /// </summary>
    internal class SModelShowAllCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {
           
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            ShowAllModel();
            ShowAllPMIs();
            ShowAllAnnotations();
            ShowAllMeasures();

            sviewControl.GetGeometryModelManager().SetGeoDataVisible(true);
            sviewControl.GetGeometryModelManager().SetScanbodyVisiBle(true);
            Close();
        }

        private void ShowAllPMIs()
        {
            // The null-conditional operator leaves lsPMIs null when sviewControl is null, so the
            // loop is skipped.
            List<SPMIData> lsPMIs = sviewControl?.PMIManager.Pmis;
            if (lsPMIs != null)
            {
                foreach (var pmi in lsPMIs)
                {
                    if (pmi != null)
                        pmi.SetVisible(true);
                }
            }
        }

        private void ShowAllAnnotations()
        {
            List<SAnnotation> annotations = sviewControl?.AnnotationManager.Annotations;
            if (annotations != null)
            {
                foreach (var ann in annotations)
                {
                    if (ann != null)
                        ann.SetVisible(true);
                }
            }
        }

        private void ShowAllMeasures()
        {
            // Null measures in the list are skipped rather than shown.
            List<SMeasure> lsMeasure = sviewControl.GetMeasureManager().GetMeasures();
            if (lsMeasure != null)
            {
                foreach (var mea in lsMeasure)
                {
                    if (mea != null)
                        mea.SetVisible(true);
                }
            }
        }

        private void ShowAllModel()
        {
            SModel modelRoot = sviewControl.GetTopModel();
            if (modelRoot == null)
                return;
            ShowChildModels(modelRoot);
        }

        private void ShowChildModels(SModel model)
        {
            // Walks the tree recursively in pre-order, showing each node before its children.
            // Children arrive as an ArrayList and are cast to SModel, and null entries are
            // skipped.
            if (model == null)
                return;
            model.SetVisible(true);
            System.Collections.ArrayList children = model.GetChildren();
            if (children == null)
                return;
            for (int i = 0; i < children.Count; i++)
            {
                SModel child = (SModel)children[i];
                if (child != null)
                {
                    ShowChildModels(child);
                }
            }
        }
    }

    /// <summary>
    /// Holds settable string and object properties with no behaviour of its own.
    /// </summary>
    public class ModelInfo
    {
        public string index { get; set; }
        public string srcType { get; set; }
        public string srcName { get; set; }
        public object srcObject { get; set; }
        public string targetName { get; set; }
    }

    /// <summary>
    /// Pairs a selection name with an SGroup and has no logic of its own.
    /// </summary>
    public class GroupInfo
    {
        public string selectionName { get; set; }
        public SGroup sGroup { get; set; }
    }
}
