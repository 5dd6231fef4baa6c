/*
 * Loads companion data files back into the open model. OnExecute takes the view control and opens
 * a multi-select dialog that offers animation, annotation, measure and view files. If the first
 * chosen file's base name differs from the model's, the user must confirm before
 * OpenFile(string[]) loads each path in turn and closes the command. The single-path OpenFile
 * clears the undo history, picks a clear-and-load routine by extension, and refreshes the view
 * afterwards. Helpers also close the current file with an optional save, empty the temp directory,
 * pull view images and options out of the model's zip archive, and copy directory trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using M3DCLI;
using SyriNex;
using Ionic.Zip;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class ImportCommand : SAsyncCommand
    {
        #region 任务变量

        /// <summary>
        /// Set in OnExecute; every loader reaches the managers it needs through this control.
        /// </summary>
        private SViewControl _sviewControl;

        #endregion

        #region 构造函数

        public ImportCommand()
        {
        }

        #region 命令处理函数

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            // The control must be taken before OpenFile, because the name check and every loader
            // read it.
            _sviewControl = GetManager().GetSView();
            OpenFile();
        }

        public override void Close()
        {
            base.Close();
        }
        #endregion

        #region 内部命令函数

        private void OpenFile()
        {
            var dlg = new OpenFileDialog();

            var openDialogFilterString = ControlResource.FindString("OpenFile_Filter");

            var workFilesString = ControlResource.FindString("AllSupportedFormats");
            var fileString = ControlResource.FindString("File");
            var otherFilesString = ControlResource.FindString("OtherFiles");
            var allFilesString = ControlResource.FindString("AllFiles");
            
            // Filter index 1 is the combined entry that covers all four extensions. The localized
            // strings only fill in label text.
            dlg.Filter = string.Format("{0}(*.animation;*.annotation;*.measure;*.view)|*.animation;*.annotation;*.measure;*.view|ANIMATION {1}(*.animation)|*.animation|ANNOTATION {1}(*.annotation)|*.annotation|MEASURE {1}(*.measure)|*.measure|VIEW {1}(*.view)|*.view", workFilesString, fileString);
            dlg.Multiselect = true;
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = 1;
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                // SafeFileName and FileName describe only the first selected file, so the name
                // check below covers that one file, while FileNames carries every selection on to
                // loading.
                string strFilename = dlg.SafeFileName;
                string strFilepath = dlg.FileName;
                string[] strFilenameArray = dlg.FileNames;
                string strReadPath = _sviewControl.ReadFilePath;
                // Base names are compared without extensions. Choosing part.measure for a model
                // read from C:\m\part.svl gives "part" on both sides and loads with no prompt;
                // other.measure raises the warning.
                string strFileBaseName = strFilename.Substring(0, strFilename.LastIndexOf('.'));
                string strReadBaseName = strReadPath.Substring(strReadPath.LastIndexOf('\\') + 1, strReadPath.LastIndexOf('.') - strReadPath.LastIndexOf('\\') - 1);
                if (strFileBaseName != strReadBaseName)
                {
                    var title = ControlResource.FindString("Reminder");
                    // Any answer but Yes returns here without loading any of the selected files.
                    if (System.Windows.Forms.MessageBox.Show(ControlResource.FindString("LayoutWarn"), title, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                OpenFile(strFilenameArray);
                
            }
        }

        /// <summary>
        /// Loads the given paths in order and calls Close once after the last one. The single-path
        /// overload catches its own exceptions, so a failing file does not stop the files after it.
        /// </summary>
        public void OpenFile(string[] readPaths)
        {
            for (var i = 0; i < readPaths.GetLength(0); i++)
            {
                string readPath = readPaths[i];
                OpenFile(readPath);
            }
            Close();
        }      
        protected void OpenFile(string strName)
        {
            // The text after the last dot, lower-cased in the switch, selects the loader. A name
            // with no dot yields the whole name. An extension that matches no case loads nothing,
            // but the undo clear and the refresh still run.
            string extName = strName.Substring(strName.LastIndexOf('.') + 1);
            try
            {
                // The undo history is cleared for every path, including paths whose extension
                // matches no case.
                _sviewControl.UnDoManager.Clear();
                switch (extName.ToLower())
                {
                    // In this order: remove all lights and PMIs, have the animation manager
                    // re-read its data, load the light file, then restore the default PMIs.
                    case "light":
                        if (this._sviewControl != null)
                        {
                            this._sviewControl?.LightManager.RemoveAllLights();
                        }
                        if(this._sviewControl != null)
                        {
                            this._sviewControl.PMIManager.RemoveAllPMIs();
                        }
                        if (_sviewControl.GetAnimationManager() != null)
                        {
                            _sviewControl.GetAnimationManager().ReadAnimation();
                        }
                        LoadLight(strName);
                        _sviewControl?.PMIManager.InitDefaultPMis();
                        
                        break;
                    case "shotspot":
                        ClearHotspot();
                        LoadHotspot(strName);
                        break;
                    
                    case "annotation":
                        ClearAnnotation();
                        LoadAnnotation(strName);
                        break;
                    case "attribute":
                        ClearUserDefinedAttribute();
                        LoadUserDefinedAttribute(strName);
                        break;
                    case "image":
                        LoadImage(strName);
                        break;
                    case "measure":
                        ClearMeasure();
                        LoadMeasure(strName);
                        break;
                    case "section":
                        LoadSectionPlane(strName);
                        break;
                    case "story":
                        LoadStory(strName);
                        break;
                    case "link":
                        LoadLink(strName);
                        break;
                    case "pivot":
                        LoadPivot(strName);
                        break;
                    case "view":
                        LoadView(strName);
                        break;
                    case "animation":
                        _sviewControl.SAManager.ClearData();
                        _sviewControl.SAManager.ReadFromFile(strName);
                        break;
                }
            }
            catch(Exception ex)
            {
                // Loader errors end up here. BeginInvoke posts the message box to the view
                // control's dispatcher thread, so this method does not wait for the user to
                // dismiss it.
                _sviewControl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "SView Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
            }
            finally
            {
                // Runs after both success and failure, so the view redraws whatever was loaded or
                // cleared.
                _sviewControl?.Refresh();
            }
        }
        #region hotspot
        private void ClearHotspot()
        {
            if (this._sviewControl != null)
            {
                if (this._sviewControl.SHotSpotManager != null)
                    this._sviewControl.SHotSpotManager.ClearData("");
            }
        }
        /// <summary>
        /// Reads hotspot records into the hotspot manager, then gives each hotspot a marker image
        /// and stores that image back on the hotspot. Exceptions are rethrown to OpenFile's
        /// handler.
        /// </summary>
        private void LoadHotspot(string strName)
        {
            try
            {
                if (this._sviewControl == null)
                    return;
                MIROVIA.SView.SViewExtension.HotSpot.SHotSpotReader shotSpotReader =
                    new MIROVIA.SView.SViewExtension.HotSpot.SHotSpotReader(this._sviewControl.SHotSpotManager, this._sviewControl.ReadFilePath);
            
                shotSpotReader.ReadHotspotFile(strName);
            
                // Walks every hotspot the manager holds after the read, not only those that came
                // from this file.
                List<MIROVIA.SView.SViewExtension.HotSpot.SHotSpot> hotSpotList = this._sviewControl.SHotSpotManager.GetAllHotSpotList();
                foreach (MIROVIA.SView.SViewExtension.HotSpot.SHotSpot hotSpot in hotSpotList)
                {
                    // Each marker uses the app's data\pic\hotspot.png. It is placed at the
                    // hotspot's position at size 1 by 1, named "hotspot" plus the hotspot's ID,
                    // added to the model's temp set, fixed in scale and rotation, and drawn on
                    // top.
                    SImage image = this._sviewControl.ModelManager.CreateImage();
                    Vector3 position = new Vector3(hotSpot.posX, hotSpot.posY, hotSpot.posZ);
                    string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    string imagePath = appDirectory + "data\\pic\\hotspot.png";
                    image.SetImagePath(imagePath);
                    image.SetImageSize(position, new Vector2(1.0f, 1.0f));
                    string hotspotImageName = "hotspot" + hotSpot.GetID().ToString();
                    image.SetName(hotspotImageName);
                    this._sviewControl.ModelManager.AddToTemp(image);
                    image.SetAllowScall(false);
                    image.SetAllowRotate(false);
                    image.SetInTopShow(true);
                    hotSpot.hotspotImage = image;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region modelview
        /// <summary>
        /// Clears the model views and reads the .view file. It then copies a ViewImages folder
        /// found beside the file into the designer temp path's ViewImages, where ExportCommand
        /// looks for it on export.
        /// </summary>
        private void LoadView(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                MIROVIA.SView.Base.ModelView.SModelViewManager modelviewManager = this._sviewControl.ModelViewManager;
                modelviewManager.Clear();
                MIROVIA.SView.Base.ModelView.SModelViewReader reader = new MIROVIA.SView.Base.ModelView.SModelViewReader(modelviewManager, strName);
                reader.ReadModelViewFile();
                // The directory part keeps its trailing backslash. For C:\d\a.view this gives
                // C:\d\ and then C:\d\\ViewImages.
                string strFromDir = strName.Substring(0, strName.LastIndexOf("\\") + 1);
                strFromDir = strFromDir + "\\" + "ViewImages";
                string strToDir = this._sviewControl.GetSViewDesignerTempPath() + "\\ViewImages";
                // This copy rethrows errors, so a failed copy reaches OpenFile's message box. A
                // missing ViewImages folder is skipped without a message.
                CopyDirectory(strFromDir, strToDir);
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region pivot
        /// <summary>
        /// Empties the pivot array and then reads the file. Unlike the light, hotspot, annotation,
        /// measure and view loaders, this loader swallows any exception and ends the load silently.
        /// </summary>
        private void LoadPivot(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                MIROVIA.SView.SViewExtension.Pivot.SPivotManager pivotManager = this._sviewControl.PivotManager;
                pivotManager.ClearPivotArray();
                MIROVIA.SView.SViewExtension.Pivot.SPivotReader reader = new MIROVIA.SView.SViewExtension.Pivot.SPivotReader(pivotManager, strName);
                reader.ReadPivotFile2();
            }
            catch
            {
                return;
            }
        }
        #endregion
        #region light
        private void LoadLight(string strName)
        {
            try
            {
                if (this._sviewControl == null)
                    return;
                // The light reader gets the model's read path along with the light manager; any
                // error is rethrown to OpenFile.
                SLightReader lightReader = new SLightReader(this._sviewControl.LightManager, this._sviewControl.ReadFilePath);
                lightReader.ReadLightFile(strName);
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region annotation
        private void ClearAnnotation()
        {
            if (this._sviewControl != null)
            {
                if (this._sviewControl.AnnotationManager != null)
                    this._sviewControl.AnnotationManager.Clear();
            }
        }
        private void LoadAnnotation(string strName)
        {
            try
            {
                if (this._sviewControl == null)
                    return;
                // The annotation reader takes the whole view control, and its errors are rethrown,
                // unlike the silent loaders below.
                SAnnotationReader annotationReader = new SAnnotationReader(this._sviewControl);
                annotationReader.ReadAnnotationFile(strName);
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region user-defined attribute
        private void ClearUserDefinedAttribute()
        {
            // Clears the attribute manager returned by its static accessor, not one reached
            // through the view control.
            SUserDefinedAttributeManager attManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            attManager.Clear();
        }
        private void LoadUserDefinedAttribute(string strName)
        {
            try
            {
                if (this._sviewControl == null)
                    return;
                // The reader is built from the file path and a false flag only, and any error is
                // swallowed.
                SUserDefinedAttributeReader reader = new SUserDefinedAttributeReader(strName, false);
                reader.ReadFile2();
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Asks the model manager to load attributes and ignores any failure.
        /// </summary>
        private void LoadSVLXInfo()
        {
            try
            {
                this._sviewControl.ModelManager.LoadAttribute();
            }
            catch
            {
                return;
            }
        }
        #endregion
        #region section plane
        private void LoadSectionPlane(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                // Section, image, link and story loads all swallow exceptions, so a bad file of
                // these kinds produces no message.
                SectionReader sectionReader = new SectionReader(this._sviewControl);
                sectionReader.ReadsectionFile(strName);
            }
            catch
            {
                return;
            }
        }
        #endregion
        #region measure
        private void ClearMeasure()
        {
            if (this._sviewControl != null)
            {
                if (this._sviewControl.GetMeasureManager() != null)
                    this._sviewControl.GetMeasureManager().Clear();
            }
        }
        private void LoadMeasure(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                MIROVIA.SView.Base.Native.MeasureReader measureReader = new MIROVIA.SView.Base.Native.MeasureReader(this._sviewControl);
                measureReader.ReadMeasureFile(strName);
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region image
        private void LoadImage(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                MIROVIA.SView.Base.Extern.SImageReader imageReader = new SImageReader(this._sviewControl);
                imageReader.ReadImageFile(strName);
            }
            catch
            {
                return;
            }
        }
        #endregion

        #region link
        private void LoadLink(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                // The link manager reads the file itself, with no separate reader or clear step.
                this._sviewControl.LinkManager.ReadFile2(strName);
            }
            catch
            {
                return;
            }
        }
        #endregion

        #region story
        private void LoadStory(string strName)
        {
            if (this._sviewControl == null)
                return;
            try
            {
                this._sviewControl.StoryManager.ReadFile2(strName);
            }
            catch
            {
                return;
            }
        }
        #endregion
        /// <summary>
        /// Closes the open model. When a model is loaded and the last history entry is not a save,
        /// it first offers to save. It then clears the designer file path and the selection, closes
        /// the file, empties the temp directory and removes all HUDs.
        /// </summary>
        private void CloseFile()
        {
            if (_sviewControl != null)
            {
                if(_sviewControl.GetTopModel() != null)
                {
                    var histories = _sviewControl.GetCommandManager().GetHistories();
                    if (histories.Count > 0)
                    {
                        string cmd = histories[histories.Count - 1];
                        // Only the most recent history entry is checked; menu_Save or menu_SaveAs
                        // there means no prompt.
                        if (cmd != "menu_Save" && cmd != "menu_SaveAs")
                        {
                            string path = null;
                            // The prompt shows the designer file path when one is set, and
                            // otherwise the read path.
                            if (_sviewControl.HTXDFilePath != null)
                                path = _sviewControl.HTXDFilePath;
                            else
                                path = _sviewControl.ReadFilePath;
                            if (System.Windows.MessageBox.Show(ControlResource.FindString("CloseFile_Confirm") + path, "SView Designer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                PluginManager pluginManager = PluginManager.GetInstance();
                                // The order matters. Enable this command to run others, whitelist
                                // menu_Save, run it, remove the whitelist, and then restore the
                                // enable state captured here.
                                bool saveState = pluginManager.EnableDoOther(this.GetName(), true);
                                List<string> names = new List<string>();
                                names.Add("menu_Save");
                                pluginManager.AddWhiteList(GetName(), ref names);
                                pluginManager.ExecuteCmd("menu_Save");
                                pluginManager.RemoveWhiteList(GetName(), names);
                                pluginManager.EnableDoOther(GetName(), saveState);
                            }
                        }
                    }
                }
                _sviewControl.HTXDFilePath = null;
                _sviewControl?.Selector.Clear();
                _sviewControl?.CloseFile();
                string strAppath = _sviewControl.GetSViewDesignerTempPath();
                if (Directory.Exists(strAppath))
                    DelectDir(strAppath);
                _sviewControl.ScreenUILayerManager.RemoveAllHuds();
            }
        }
        /// <summary>
        /// Deletes every file and every subfolder, with its contents, inside srcPath, but keeps
        /// srcPath itself. An error on any entry propagates and stops the loop.
        /// </summary>
        private void DelectDir(string srcPath)
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] entries = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录 
            foreach (FileSystemInfo entry in entries)
            {
                if (entry is DirectoryInfo)     //判断是否文件夹 
                {
                    DirectoryInfo subdir = new DirectoryInfo(entry.FullName);
                    subdir.Delete(true);      //删除子目录和文件 
                }
                else
                {
                    File.Delete(entry.FullName);      //删除指定文件 
                }
            }
        }
        /// <summary>
        /// Opens the model's read path as a zip archive with UTF-8 entry names. Every entry whose
        /// name contains ViewImages or DocumentOption.cfg is extracted into the temp path,
        /// overwriting existing files. Returns false for a null or empty path or on any exception,
        /// and true otherwise, even when no entry matched.
        /// </summary>
        private bool Extract(SViewControl viewControl)
        {
            string scPath = viewControl.ReadFilePath;
            if(scPath == null || scPath.Length == 0)
                return false;
            try
            {
                string desPath = this._sviewControl.GetSViewDesignerTempPath();
                string cfgPath = System.IO.Path.Combine(desPath, "DocumentOption.cfg");
                using (ZipFile zip = new ZipFile(scPath, System.Text.Encoding.UTF8))
                {
                    foreach (ZipEntry entry in zip.Entries)
                    {
                        var entryName = entry.FileName;
                        if(entryName.Contains("ViewImages"))
                        {
                            entry.Extract(desPath, ExtractExistingFileAction.OverwriteSilently);
                        }
                        if(entryName.Contains("DocumentOption.cfg"))
                        {
                            entry.Extract(desPath, ExtractExistingFileAction.OverwriteSilently);
                            // An extracted entry keeps its folder inside the archive. The config
                            // is therefore loaded only when it sat at the archive root and landed
                            // exactly at cfgPath. Static parameters load first, then the control's
                            // own parameters if it has any.
                            if(File.Exists(cfgPath))
                            {
                                SViewDesignerParameters.LoadStaticParameters(cfgPath);
                                SViewDesignerParameters parameters = viewControl.GetDesignerParameters();
                                if(parameters != null)
                                    parameters.LoadParameters();
                            }
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Does the same recursive copy as ExportCommand's version, but rethrows errors instead of
        /// showing them, so LoadView's failures reach OpenFile's message box.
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
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #endregion

    }
}
