/*
 * Opens a model file into the view control on a worker thread and then rebuilds the data stored
 * alongside the model. OnExecute checks the license first. It then either shows a file dialog or
 * reuses RecentFile, and in both cases closes the current document through the closeFile command
 * before opening. The worker thread sets the last-read file type from the extension, opens the
 * file, and then runs the Load* readers one by one against ReadFilePath; each clears its manager
 * first and swallows its own errors. It then extracts view images and designer options from the
 * archive and registers model views, including an "OrignalView". Finally it closes the command and
 * queues ChangeDefaultView on the UI dispatcher. _bCanceled carries the closeFile outcome back,
 * and IsFinished, GetProcessShow and getProcessData expose progress to callers.
 */
using Ionic.Zip;
using System.Collections;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.GeometryModel;
using MIROVIA.SView.Base.Native;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.SViewExtension.Pivot;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using M3DCLI;
using SyriNex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class OpenCommand : SAsyncCommand
    {
        /// <summary>
        /// The paths of the current open request. Only a single path is actually opened.
        /// </summary>
        public String[] readPaths;
        /// <summary>
        /// Set to true in the worker's finally block, whether the open succeeded or failed.
        /// </summary>
        public bool IsFinished = false;
        private delegate void ChangeDefaultViewHandler();
        /// <summary>
        /// Stored with backslashes only. A non-empty value that names an existing file skips the
        /// dialog.
        /// </summary>
        private string _recentFile = "";
        public string RecentFile
        {
            get { return _recentFile; }
            set
            {
                // For example, "C:/models/a.svl" is stored as "C:\models\a.svl".
                value = value.Replace("/", "\\");
                this._recentFile = value;
            }
        }
        /// <summary>
        /// The worker thread that is running the open. The worker sets this back to null when it
        /// finishes.
        /// </summary>
        private Thread openFileThread;
        private SViewControl sviewControl;
        /// <summary>
        /// Becomes true once a worker is started, which tells progress UI to begin polling
        /// getProcessData.
        /// </summary>
        private bool _processShow = false;
        /// <summary>
        /// 0 opens the dialog at its default location. Any other value opens it at the sample file
        /// folder.
        /// </summary>
        private int _openType = 0;
        public int OpenType
        {
            get { return _openType; }
            set { this._openType = value; }
        }
        /// <summary>
        /// Set by CloseCommandEventHandler when closeFile reports CANCLED. It is checked right
        /// after CloseFile so that a cancelled close stops the open.
        /// </summary>
        private bool _bCanceled;
        public OpenCommand()
            : base()
        {
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            base.OnExecute();
            sviewControl = this.GetManager().GetSView();
            // If the license import has not succeeded, it is initialised once and then checked. If
            // the import still fails, the command returns without opening anything.
            if (!License.importState.Equals(License.ImportState.Success))
            {
                License.InitCheckLicense(sviewControl);
                if (License.importState.Equals(License.ImportState.Success))
                {
                    if (!License.CheckLicense(sviewControl))
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (!License.CheckLicense(sviewControl))
                {
                    Close();
                    return;
                }
            }
            // An empty RecentFile goes through the file dialog. A RecentFile that does not exist
            // on disk falls through both branches, and nothing is opened.
            if (string.IsNullOrEmpty(_recentFile))
            {
                OpenFile();
            }
            else if (File.Exists(_recentFile))
            {
                CloseFile();
                if (_bCanceled)
                {
                    Close();
                    return;
                }
                readPaths = new[] { _recentFile };
                OpenFileCor(readPaths);
            }

        }
        public override void Close()
        {
            base.Close();
        }

        private void OpenFile()
        {
            if (_openType.Equals(0))
            {
                OpenBaseFile();
            }
            else
            {
                OpenSampleFile();
            }
        }

        private void OpenBaseFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The filter's first entry groups every supported extension, and FilterIndex 1 selects
            // it by default. Placeholders {0} to {3} take the localized labels.
            string allFormat = ControlResource.FindString("AllSupportedFormats");
            string file = ControlResource.FindString("File");
            string otherFile = ControlResource.FindString("OtherFiles");
            string allFile = ControlResource.FindString("AllFiles");
            dlg.Filter = String.Format("{0}(*.svlx;*.svl;*.svp;*.obj;*.3ds;*.stl)|*.svlx;*.svl;*.svp;*.obj;*.3ds;*.stl|SVLX {1}(*.svlx)|*.svlx|SVL {1}(*.svl)|*.svl|SVP {1}(*.svp)|*.svp|{2}|*.obj;*.3ds;*.stl|{3}|*.*",
            allFormat, file, otherFile, allFile);
            dlg.Multiselect = true;
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = 1;

            DialogResult dialogResult = dlg.ShowDialog();
            if (dialogResult != DialogResult.Cancel)
            {
                string fileName = dlg.SafeFileName;
                string filePath = dlg.FileName;
                String[] fileNames = dlg.FileNames;
                OpenFileDlgOk(fileName, filePath, fileNames);
            }
            else
            {
                this.Close();
            }
        }

        private void OpenSampleFile()
        {
            String exePath = this.sviewControl.GetParameters().GetNativeParameter("app_default_work_path");
            // The sample folder is found by appending "data\SampleFile" to the native work path
            // parameter.
            string defaultPath = exePath + "data\\SampleFile";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = defaultPath;
            string allFormat = ControlResource.FindString("AllSupportedFormats");
            string file = ControlResource.FindString("File");
            string otherFile = ControlResource.FindString("OtherFiles");
            string allFile = ControlResource.FindString("AllFiles");
            dlg.Filter = String.Format("{0}(*.svlx;*.svl;*.svp;*.obj;*.3ds;*.stl)|*.svlx;*.svl;*.svp;*.obj;*.3ds;*.stl|SVLX {1}(*.svlx)|*.svlx|SVL {1}(*.svl)|*.svl|SVP {1}(*.svp)|*.svp|{2}|*.obj;*.3ds;*.stl|{3}|*.*",
            allFormat, file, otherFile, allFile);
            dlg.Multiselect = true;
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = 1;
            DialogResult dialogResult = dlg.ShowDialog();
            if (dialogResult != DialogResult.Cancel)
            {
                string fileName = dlg.SafeFileName;
                string filePath = dlg.FileName;
                String[] fileNames = dlg.FileNames;
                OpenFileDlgOk(fileName, filePath, fileNames);
            }
            else
            {
                this.Close();
            }
        }

        private void OpenFileDlgOk(string file_name, string file_path, String[] file_names)
        {
            // The extension is taken only from SafeFileName, which is the first selected file.
            // Other selected files are not checked here.
            string fileType = Path.GetExtension(file_name);
            if (fileType.Equals(".svlx", StringComparison.CurrentCultureIgnoreCase) ||
                fileType.Equals(".svl", StringComparison.CurrentCultureIgnoreCase) ||
                fileType.Equals(".svp", StringComparison.CurrentCultureIgnoreCase) ||
                fileType.Equals(".obj", StringComparison.CurrentCultureIgnoreCase) ||
                fileType.Equals(".3ds", StringComparison.CurrentCultureIgnoreCase) ||
                fileType.Equals(".stl", StringComparison.CurrentCultureIgnoreCase))
            {
                // The current document is closed first. If that close was cancelled, the command
                // ends without opening.
                CloseFile();
                if (_bCanceled)
                {
                    Close();
                    return;
                }
                readPaths = file_names;
                OpenFileCor(file_names);
            }
        }


        public void OpenFileCor(String[] readPaths)
        {
            this.OpenFile(readPaths);
        }
        public void OpenFile(String[] readPaths)
        {
            this.readPaths = readPaths;
            // Only a single selection is opened. Selecting two or more files closes the command
            // without reading any of them.
            if (readPaths.Length == 1)
            {
                this.OpenFile(new ReadParameter(readPaths[0]));
            }
            else
            {
                this.Close();
            }
        }


        private void OpenFile(ReadParameter readParameter)
        {
            this._processShow = true;
            this.openFileThread = new Thread(this.OpenFileThread);
            // The worker receives the ReadParameter as its thread argument. SetBlock is called
            // only after the thread has started.
            this.openFileThread.Start(readParameter);
            SetBlock();
        }

        protected void OpenFileThread(object obj)
        {
            ReadParameter ReadParameter = obj as ReadParameter;
            //文件打开前要关掉all
            if (sviewControl != null)
            {
                // Lights and PMIs from the previous document are dropped before the new file is
                // read.
                sviewControl.LightManager.RemoveAllLights();
                sviewControl.PMIManager.RemoveAllPMIs();
            }
            try
            {
                sviewControl.GetParameters().SetIntParameter("export_image", 1);
                
                String filePath = ReadParameter.FilePath;
                // The file type code is chosen from the path's ending. For svlx, svl and svp it is
                // 3; an update load writes 4, and a merge writes 3 only when the previous code was
                // 0 and otherwise keeps it. For example, merging an svl into a document last read
                // as stl leaves 2.
                if (filePath.EndsWith("svlx", StringComparison.OrdinalIgnoreCase) || filePath.EndsWith("svl", StringComparison.OrdinalIgnoreCase) || filePath.EndsWith("svp", StringComparison.OrdinalIgnoreCase))
                {
                    int modelFileType = sviewControl.GetParameters().GetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE);
                    if (ReadParameter.ReadType.Equals(ReadParameter.READFILE_TYPE_MERGE))
                    {
                        if (modelFileType.Equals(0))
                        {
                            sviewControl.GetParameters().SetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE, 3);
                        }
                    }
                    else if (ReadParameter.ReadType.Equals(ReadParameter.READFILE_TYPE_UPDATELOAD))
                    {
                        sviewControl.GetParameters().SetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE, 4);
                    }
                    else
                    {
                        sviewControl.GetParameters().SetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE, 3);
                    }
                }
              else if(filePath.EndsWith("ransac"))
              {
                  // Only this ending is compared case-sensitively, so "RANSAC" falls through to
                  // code 1.
                  sviewControl.GetParameters().SetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE, 6);
              }
                else if (filePath.EndsWith("stl", StringComparison.OrdinalIgnoreCase) || filePath.EndsWith("ply", StringComparison.OrdinalIgnoreCase))
                {
                    // stl and ply get 2, and any other ending gets 1. For example, "part.STL"
                    // gives 2 and "part.obj" gives 1.
                    sviewControl.GetParameters().SetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE, 2);
                }
                else
                {
                    sviewControl.GetParameters().SetIntParameter((int)NAPIPARAMETER.R_LAST_READ_FILE_TYPE, 1);
                }

                sviewControl.OpenFile(ReadParameter);
              if (sviewControl.GetAnimationManager() != null)
              {
                    sviewControl.GetAnimationManager().ReadAnimation();
              }
                
                // The readers below all read sidecar data for sviewControl.ReadFilePath. Each
                // catches its own exceptions, so a missing or broken section leaves the remaining
                // ones loading.
                sviewControl.PMIManager.InitDefaultPMis();
                LoadHotspot();
                LoadAnnotation();
                LoadSVLXInfo();
                LoadUserDefinedAttribute();
                LoadImage();
                LoadMeasure();
                LoadSectionPlane();
                LoadGroup();
                LoadSelection();
                LoadPivot();
                LoadStory();
                LoadLink();
                LoadGeometry();
                LoadScene();
                sviewControl.InitRotationCenter();

                // Extract runs after the readers, and its return value is not used. For a file
                // that is not a zip archive, it returns false and has no effect.
                Extract(sviewControl);
                ArrayList modelViewList = sviewControl?.GetTopModel()?.GetModelViewList();
                // Model views from the top model are copied into ModelViewManager first, so that
                // CreateOrignalView can look up an existing "OrignalView" by name.
                List<SModelView> modelViews = new List<SModelView>((SModelView[])modelViewList.ToArray(typeof(SModelView)));
                sviewControl?.ModelViewManager.SetModleViews(modelViews);
CreateOrignalView();
                sviewControl?.FillModelExternInfo(); 
            }
            catch (Exception ex)
            {
                // Any error in the sequence stops the remaining steps and is shown in a message
                // box from this worker thread. The finally block still runs.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                IsFinished = true;
                // Clearing the field tells CloseThread that there is no longer a worker to join.
                openFileThread = null;
                sviewControl?.Refresh();
                Close();

                // The default view is chosen after the open. It is queued at Background priority
                // on the view control's dispatcher, so it runs on the UI thread once pending work
                // there is done.
                sviewControl?.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ChangeDefaultViewHandler(ChangeDefaultView));
            }
        }

        private void LoadGroup()
        {
            if (sviewControl == null)
                return;
            try
            {
                string filepath = sviewControl.ReadFilePath;
                SGroupManager groupmanager = sviewControl.GroupManager;
                // Each Load* reader clears its manager before reading, so data from the previously
                // opened file does not carry over.
                groupmanager.ClearGroupArray();
                SGroupReader groupReader = new SGroupReader(groupmanager, filepath);
                groupReader.ReadGroupFile();
            }
            catch
            {

            }
        }

        private void LoadSelection()
        {
            if (sviewControl == null)
                return;
            try
            {
                SSelectionManager selectionManager = sviewControl.SelectionManager;
                selectionManager.ClearSelectionArray();
                SSelectionReader selectionReader = new SSelectionReader(selectionManager, sviewControl.ReadFilePath);
                selectionReader.ReadSelectionFile();
            }
            catch
            {

            }
        }

        private void LoadPivot()
        {
            if (sviewControl == null)
                return;
            try
            {
                SPivotManager pivotManager = sviewControl.PivotManager;
                pivotManager.ClearPivotArray();
                SPivotReader pivotReader = new SPivotReader(pivotManager, sviewControl.ReadFilePath);
                pivotReader.ReadPivotFile();
            }
            catch
            {

            }
        }

        private void LoadStory()
        {
            if (sviewControl == null)
                return;
            try
            {
                sviewControl.StoryManager.ClearData();
                sviewControl.StoryManager.ReadFile(sviewControl.ReadFilePath);
            }
            catch
            {

            }
        }

        private void LoadLink()
        {
            if (sviewControl == null)
                return;
            try
            {
                sviewControl.LinkManager.ClearData();
                sviewControl.LinkManager.ReadFile(sviewControl.ReadFilePath);
            }
            catch
            {

            }
        }

        private bool Extract(SViewControl viewControl)
        {   /*解压缩*/
            // An empty or null ReadFilePath returns false before any archive is opened.
            string svlxfile = viewControl.ReadFilePath;
            if (svlxfile == null || svlxfile.Length == 0)
            {
                return false;
            } else {
                string sdpath = viewControl.GetSViewDesignerTempPath();
                string svdcfgfile = Path.Combine(sdpath, "DocumentOption.cfg");

                try {
                    // The file is opened as a zip with UTF-8 entry names. Opening a file that is
                    // not an archive throws, and the catch turns that into false.
                    using (ZipFile zip = new ZipFile(svlxfile, Encoding.UTF8))
                    {
                        foreach (ZipEntry e in zip.Entries)
                        {
                            string eFileName = e.FileName;
                            // Entries whose name would resolve outside the designer temp folder
                            // are skipped before any extraction.
                            if (!IsEntryInsideFolder(sdpath, eFileName))
                            {
                                continue;
                            }
                            if (eFileName.Contains("ViewImages"))
                            {
                                e.Extract(sdpath, ExtractExistingFileAction.OverwriteSilently);
                            }

                            // After DocumentOption.cfg is extracted, the static designer
                            // parameters load from it. The current designer parameters, if any,
                            // then reload.
                            if (eFileName.Contains("DocumentOption.cfg"))
                            {
                                e.Extract(sdpath, ExtractExistingFileAction.OverwriteSilently);
                                if (File.Exists(svdcfgfile))
                                {
                                    SViewDesignerParameters.LoadStaticParameters(svdcfgfile);
                                    SViewDesignerParameters designerParameters = viewControl.GetDesignerParameters();
                                    if (designerParameters != null)
                                        designerParameters.LoadParameters();
                                }
                            }
                        }
                        return true;
                    }
                } catch (Exception ex) {
                    return false;
                }
            }
        }

        private static bool IsEntryInsideFolder(string baseFolder, string entryName)
        {
            try
            {
                // An empty base folder falls back to the current directory. The base path always
                // ends in a separator so that, for example, "C:\tmp" cannot match an entry that
                // resolves to "C:\tmp2\x".
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? Directory.GetCurrentDirectory() : baseFolder);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                // GetFullPath resolves ".." segments, and Path.Combine returns a rooted entry name
                // unchanged. For example, base "C:\tmp\" with entry "../x.cfg" gives "C:\x.cfg",
                // which does not start with the base and returns false.
                string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
                return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A name that cannot be resolved as a path counts as outside the folder.
                return false;
            }
        }

        /// <summary>
        /// Makes sure a view named "OrignalView" exists. If one came with the file, its stored
        /// placements become each model's original placement; otherwise a new view is captured from
        /// the current scene and added.
        /// </summary>
        private void CreateOrignalView()
        {
            if (sviewControl == null)
                return;
            string orignalViewName = "OrignalView";
            SModelView originalView = sviewControl.ModelViewManager.GetViewByName(orignalViewName);
            if (sviewControl.ModelViewManager.GetViewByName(orignalViewName) != null)
            {
                List<SModel> sModelList = sviewControl.ModelManager.GetAllModels();
                //归位原始视角中的模型位置
                Dictionary<int, SInstanceAttribute> originalInstanceAttributes = originalView.GetInstanceAttributeDictionary();
                if (originalInstanceAttributes != null)
                {

                    for (int i = 0; i < sModelList.Count; i++)
                    {
                        SModel sModel = sModelList[i];
                        if (sModel != null)
                        {
                            Matrix3x4 oldModelMatrix = sModel.GetOrigPlcMartirx();
                            SInstanceAttribute instanceInfo = null;
                            originalInstanceAttributes.TryGetValue(sModel.GetSVLId(), out instanceInfo);
                            // A model is changed only when its stored placement differs from its
                            // current original placement. The current placement is read first and
                            // written back after, so only the original placement is replaced.
                            if (instanceInfo != null && !instanceInfo.GetPlaceMatrix().Equals(oldModelMatrix.ToMatrix4()))
                            {
                                Matrix3x4 newModelMatrix = sModel.GetPlcMatrix();
                                oldModelMatrix = new Matrix3x4(instanceInfo.GetPlaceMatrix());
                                sModel.SetOrigPlcMatrix(oldModelMatrix);
                                sModel.SetPlcMatrix(newModelMatrix);
                            }
                        }
                    }
                }
            }
            else
            {
                // The new view is created as the base view and captures the scene as it is right
                // after loading.
                originalView = new SModelView((int)SModelViewType.OrignalView, orignalViewName);
                originalView.SetSvlUseType(SModelViewSvlUseType.VIEW_USAGE_SV_BASE_VIEW);
                originalView.SetUpDataModel(true);
                sviewControl?.UpdateViewByCurrentScene(originalView);
                sviewControl?.ModelViewManager.Add(originalView);
            }
        }

        #region 读取数据

        private void LoadHotspot()
        {
            try
            {
                String fileName = sviewControl.ReadFilePath;
                if (sviewControl == null)
                    return;
                SHotSpotReader hotspotReader = new SHotSpotReader(sviewControl.SHotSpotManager, sviewControl.ReadFilePath);
                hotspotReader.ReadHotspotFile();
                List<SHotSpot> listHotspot = sviewControl.SHotSpotManager.GetAllHotSpotList();
                foreach (SHotSpot hotspot in listHotspot)
                {
                    // Each hotspot gets a 1×1 marker image at its position, named "hotspot" plus
                    // its id. The marker is held in the temporary model set, cannot be scaled or
                    // rotated, and always draws on top. OnAddShape in ModelListener skips the box
                    // dragger for these images.
                    SImage img = sviewControl.ModelManager.CreateImage();
                    Vector3 pos = new Vector3(hotspot.posX, hotspot.posY, hotspot.posZ);
                    string imagePath = AppDomain.CurrentDomain.BaseDirectory + "data\\pic\\hotspot.png";
                    img.SetImagePath(imagePath);
                    img.SetImageSize(pos, new Vector2(1, 1));
                    string hotspotImageName = "hotspot" + hotspot.GetID().ToString();
                    img.SetName(hotspotImageName);
                    sviewControl.ModelManager.AddToTemp(img);
                    img.SetAllowScall(false);
                    img.SetAllowRotate(false);
                    img.SetInTopShow(true);
                    hotspot.hotspotImage = img;
                }
            }
            catch
            {
            }
        }

        private void LoadLight()
        {
            try
            {
                String fileName = sviewControl.ReadFilePath;
                if (sviewControl == null)
                    return;
                SLightReader lightReader = new SLightReader(sviewControl.LightManager, sviewControl.ReadFilePath);
                lightReader.ReadLightFile();
            }
            catch
            {
            }
        }

        private void LoadAnnotation()
        {
            try
            {
                String fileName = sviewControl.ReadFilePath;
                if (sviewControl == null)
                    return;
                SAnnotationReader annotationReader = new SAnnotationReader(sviewControl);
                annotationReader.ReadAnnotationFile();
            }
            catch
            {
            }
        }


        private void LoadUserDefinedAttribute()
        {
            try
            {
                string fileName = sviewControl.ReadFilePath;
                if (sviewControl == null)
                    return;
                // The second argument is passed as false.
                SUserDefinedAttributeReader userFile = new SUserDefinedAttributeReader(fileName, false);
                userFile.ReadFile();
            }
            catch
            {
            }
        }


        private void LoadSVLXInfo()
        {
            try
            {
                this.sviewControl.ModelManager.LoadAttribute();
            }
            catch
            {

            }
        }


        private void LoadSectionPlane()
        {
            if (sviewControl == null)
                return;
            try
            {
                SectionReader sectionReader = new SectionReader(sviewControl);
                sectionReader.ReadsectionFile();
            }
            catch
            {

            }
        }


        private void LoadMeasure()
        {
            if (sviewControl == null)
                return;
            try
            {
                MeasureReader measureReader = new MeasureReader(sviewControl);
                measureReader.ReadMeasureFile();
            }
            catch
            {

            }
        }

        private void LoadImage()
        {
            if (sviewControl == null)
                return;
            try
            {
                SImageReader imageReadre = new SImageReader(sviewControl);
                imageReadre.ReadImageFile();
            }
            catch
            {

            }
        }

        private void LoadGeometry()
        {
            if (sviewControl == null || sviewControl.ReadFilePath == null)
                return;
            try
            {
                GeometryReader geometryReader = new GeometryReader(sviewControl.GetGeometryModelManager(), sviewControl.ReadFilePath);
                geometryReader.ReadGeometryFile();
            }
            catch
            {

            }
        }

        private void LoadScene()
        {
            if (sviewControl == null || sviewControl.ReadFilePath == null)
            {
                return;
            }
                
            try
            {
                SSceneReader sceneReader = new SSceneReader(sviewControl);
                sceneReader.ReadSceneFile();
            }
            catch
            {

            }
        }
        #endregion
        public void CloseThread()
        {
            // The field is copied to a local first because the worker sets it to null when it
            // finishes. Join then blocks until any running open completes.
            Thread thread = openFileThread;
            if (thread != null)
            {
                thread.Join();
            }
        }

        public void CloseCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            if (commandEventArgs.CommandEvent == SCommandEvent.CANCLED)
            {
                _bCanceled = true;
            }
        }


        private bool CloseFile()
        {
            bool isClose = true;
            PluginManager pluginManager = PluginManager.GetInstance();
            // "Do other" is enabled for this command only while closeFile runs, and the previous
            // setting is restored afterwards.
            bool previousDoOther = pluginManager.EnableDoOther(this.GetName(),true);
            // closeFile runs only when the command history has entries, and it is whitelisted for
            // this command during the call. The return value is false when closeFile ran, but
            // callers check _bCanceled instead.
            if (sviewControl.GetCommandManager().GetHistories().Count > 0)
            {
                List<String> names = new List<string>();
                names.Add("closeFile");
                pluginManager.AddWhiteList(this.GetName(), ref names);
                pluginManager.ExecuteCmd("closeFile", CloseCommandEventHandler);
                pluginManager.RemoveWhiteList(this.GetName(), names);
                isClose = false;
            }
            pluginManager.EnableDoOther(this.GetName(), previousDoOther);
            return isClose;
        }


        public bool GetProcessShow()
        {
            return this._processShow;
        }

        public double getProcessData()
        {
            if (this.sviewControl != null)
            {
                // Scales the read fraction to a percentage, so a fraction of 0.42 gives 42. Before
                // a view control exists, the result is 0.
                return this.sviewControl.GetReadPercent() * 100;
            }
            return 0;
        }

        public void ChangeDefaultView()
        {
            ArrayList modelViewList = sviewControl?.GetTopModel()?.GetModelViewList();
            if (modelViewList != null && modelViewList.Count > 0)
            {
                List<SModelView> modelViews = new List<SModelView>((SModelView[])modelViewList.ToArray(typeof(SModelView)));
                SModelView oriView = null;
                bool inited = false;
                foreach (SModelView modelView in modelViews)
                {
                    //视角必须是设计器生成的视角
                    if (!(modelView.GetViewType() == SModelView.VIEW_TYPE_MODELVIEW 
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_OTHER_VIEW 
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_DEFAULT_VIEW
                        || modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_SV_USER_VIEW))
                        continue;
                    // The first eligible view marked as the initial view wins. Otherwise the first
                    // eligible view whose usage is the default view is used, and if there is
                    // neither, the current view is left unchanged.
                    if (modelView.IsInitView())
                    {
                        sviewControl.ModelViewManager.SetCurrentModelView(modelView, false);
                        inited = true;
                        break;
                    }
                    else if (oriView == null && modelView.GetSvlUseType() == SModelViewSvlUseType.VIEW_USAGE_DEFAULT_VIEW)
                    {
                        // For example, for views [default A, user B marked init], A is remembered
                        // first, B is marked init and applied, and A is never used.
                        oriView = modelView;
                    }
                }
                if (!inited && oriView != null)
                {
                    sviewControl.ModelViewManager.SetCurrentModelView(oriView, false);
                }
            }
        }
    }
}
