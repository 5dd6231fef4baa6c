/*
 * Loads a model file or adds one model to the scene, then fills the mesh data of each model not
 * yet loaded, either inline or on one worker thread. LoadFile opens the file, reads its lights and
 * fires ReadBeginEvent and AsseblyLoadedEvent before filling starts; it fires ReadEndEvent once
 * filling has been started. AsynLoad walks the tree and fires ModelLaodedEvent when filling ends.
 * _readThread is the shared state that marks a running fill: a new fill requested while it is set
 * is queued on loadEndHandlers and runs on that same thread after the current one. Close cancels a
 * running fill and waits for the worker to exit.
 */
using M3DCLI;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Timers;
using MIROVIA.SView.Base.Extern;
using System.Linq;
using MIROVIA.SView.Base.Utils;
namespace MIROVIA.SView.Base.Loader
{
    public class AsynReader
    {
        #region Event
        public delegate void ReadBeginEventHandler(object sender, EventArgs arg);
        public event ReadBeginEventHandler ReadBeginEvent = null;
        public delegate void AssebmlyLoadedHandler(object sender, EventArgs arg);
        public event AssebmlyLoadedHandler AsseblyLoadedEvent = null;
        public delegate void ModelLoadedHandler(object sender, EventArgs arg);
        public event ModelLoadedHandler ModelLaodedEvent = null;
        public delegate void ReadEndEventHandler(object sender, EventArgs arg);
        public event ReadEndEventHandler ReadEndEvent = null;
        public delegate void ModelLoadedResponseHandler(float processData);
        public event ModelLoadedResponseHandler onModelLoadedResponseHandler = null;
        #endregion
        private FileLoadManager _fileLoadManager;
        public SViewControl ViewControl { get => _viewControl; set => _viewControl = value; }


        private SViewControl _viewControl;
        private ReadParameter readParameter = null;
        private Thread _readThread = null;
        /// <summary>
        /// Read by AsynLoad only between models, so a model that is already filling is not
        /// interrupted; Close sets it and nothing shown clears it.
        /// </summary>
        private bool CancelRead = false;
        /// <summary>
        /// Set only by LoadFile(string) and cleared by AsynLoad after the file is closed, so it
        /// selects the close-and-restore path for exactly one fill.
        /// </summary>
        private bool isLocalFile = false;//是否本地打开文件
        public AsynReader(SViewControl viewControl)
        {
            ViewControl = viewControl;
            ChangeLanguage();
        }
        /// <summary>
        /// A strLanguage of 0 selects zh_CN and any other value selects en_US; the dictionary is
        /// merged into the application resources so later FindResource lookups for warning texts
        /// resolve. If loading fails, the exception is swallowed and the resources are left as they
        /// were.
        /// </summary>
        private void ChangeLanguage()
        {
            var currentLanguage = SViewDesignerParameters.strLanguage;
            var strLanguage = "zh_CN";
            if (currentLanguage == 0)
            {
                strLanguage = "zh_CN";
            }
            else
            {
                strLanguage = "en_US";
            }
            ResourceDictionary languageDictionary = null;

            try
            {
                languageDictionary = System.Windows.Application.LoadComponent(new Uri(@"/SViewBase;Component/lang/" + strLanguage + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception e)
            {
            }


            if (languageDictionary != null)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(languageDictionary);

            }
        }
        /// <summary>
        /// The Fire* helpers raise their event with this as sender and null EventArgs, so handlers
        /// must not read the argument.
        /// </summary>
        private void FireReadBeginEvent()
        {
            if (ReadBeginEvent != null)
            {
                ReadBeginEvent(this, null);
            }
        }
        private void FireAsseblyReadEndEvent()
        {
            if (AsseblyLoadedEvent != null)
            {
                AsseblyLoadedEvent(this, null);
            }
        }
        private void FireModelLoadedEvent()
        {
            if (ModelLaodedEvent != null)
            {
                ModelLaodedEvent(this, null);
            }
        }
        private void FireReadEndEvent()
        {
            if (ReadEndEvent != null)
            {
                ReadEndEvent(this, null);
            }
        }
        public ReadParameter ReadParameter
        {
            get { return readParameter; }
            set { readParameter = value; }
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        public void LoadFile(ReadParameter readParameter)
        {
            this.readParameter = readParameter;
            FireReadBeginEvent();
            ViewControl.ModelManager.AsynOpenFile(readParameter);

            SLightReader lightReader = new SLightReader(ViewControl.LightManager, ViewControl.ReadFilePath);
            lightReader.ReadLightFile();

            SModel topModel = ViewControl.GetTopModel();
            FireAsseblyReadEndEvent();
            AsynFillTopModel(topModel);

            FireReadEndEvent();
        }
        /// <summary>
        /// 加载模型
        /// </summary>
        public SModel AsynAddModel(ReadParameter readParameter, ModelLoadedResponseHandler modelLoadedHander)
        {
            SModel model = null;
            // Every 100 ms the timer passes GetReadPercent to the caller's handler.
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler must
            // marshal to the UI itself.
            System.Timers.Timer updateTimer = new System.Timers.Timer(100);
            try
            {
                onModelLoadedResponseHandler = modelLoadedHander;
                updateTimer.Elapsed += UpdateTimer_Elapsed;
                updateTimer.AutoReset = true;
                updateTimer.Enabled = true;
                this.readParameter = readParameter;
                FireReadBeginEvent();
                model = ViewControl.ModelManager.AsynGetModel(readParameter);

                // Drops the input buffer once the model has been built from it.
                readParameter.SetByteBuffer(null);
                if (readParameter.AddFileName != null)
                {
                    // The upper-cased file name is used only when the model has no name of its
                    // own; for example "part.stl" with an empty model name gives "PART.STL".
                    var fileName = readParameter.AddFileName.ToUpper();
                    var modelName = model.GetName();
                    if (!string.IsNullOrEmpty(modelName))
                    {
                        fileName = modelName;
                    }
                    model.SetName(fileName);
                  
                }

                ViewControl.ModelManager.AsynAddModelInLast(model, ViewControl.GetTopModel());
                FireAsseblyReadEndEvent();
                updateTimer.Stop();
                updateTimer.Close();
                // Default lights are created only when the manager exists and the scene has no
                // lights at all, so lights already read from a file are kept.
                if ((ViewControl.LightManager != null) && (ViewControl.LightManager.Lights.Count == 0))
                {
                    ViewControl.LightManager.CreateDefaultLights();
                }

          

                M3DCLI.Viewer viewer = this.ViewControl.GetNViewer();
                // Replays the viewer's animation XML, if there is any, so that it also covers the
                // newly added model.
                string animationXml = viewer.GetAnimationXMLData();
                if (animationXml.Length > 0)
                {
                    viewer.AnimationOpenXMLData(animationXml);
                }
                AsynFillTopModel(model);
                FireReadEndEvent();
            }
            catch (Exception e)
            {
                updateTimer.Stop();
                updateTimer.Close();
                string titlestr = ControlResource.FindString("Warning");

                UIHelper.ShowWarning(ViewControl, Application.Current.FindResource("Memory_Warning_stop_Fill_model")
                as string, titlestr);
            }
            return model;
        }

        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (onModelLoadedResponseHandler != null)
            {
                onModelLoadedResponseHandler(ViewControl.GetReadPercent());
            }
        }

        #region 填充模型
        /// <summary>
        /// Sets the default material's specular value from designer or viewer parameters, using 200
        /// when neither branch overrides it. Then fills the models either on a worker thread or
        /// inline on the caller's thread.
        /// </summary>
        private void AsynFillTopModel(SModel topModel)
        {
            int nSpecularity = 200;
            if (ViewControl.IsDesigner)
            {
                nSpecularity = ViewControl.GetDesignerParameters().DefaultSpecularity;
            }
            else
            {
                nSpecularity = ViewControl.GetParameters().DefaultSpecular;
            }
            ViewControl.ResourceManager.DefaultMaterial.SetSpecular(nSpecularity);

            // The async path is taken if either parameter set enables AsynLoadMesh.
            if (ViewControl.GetParameters().AsynLoadMesh || ViewControl.GetDesignerParameters().AsynLoadMesh)
            {
                if (_readThread == null)
                {
                    _readThread = new Thread(AsynLoad);
                    _readThread.Start(topModel);
                }
                else
                {
                    // A fill is already running: this one-shot handler removes itself and then
                    // runs AsynLoad on the worker thread when the current fill ends, so fills
                    // never run in parallel.
                    loadEndHandler pending = null;
                    pending = m => { loadEndHandlers -= pending; AsynLoad(topModel); };
                    loadEndHandlers += pending;
                }
            }
            else
            {
                AsynLoad(topModel);
            }
        }

        private event loadEndHandler loadEndHandlers;
        private delegate void loadEndHandler(SModel loadModel);
        /// <summary>
        /// Fills each model that is not yet loaded, in depth-first parent-before-child order. It
        /// stops early on low memory, on cancel, or after AsynFillModel returns false; in that last
        /// case the model that returned false has been filled. It then finishes the view, runs
        /// queued fills and fires ModelLaodedEvent.
        /// </summary>
        private void AsynLoad(object topModel)
        {
            var rootModel = topModel as SModel;
            var allModels = new List<SModel>();
            GetAllSumModel(allModels, rootModel);
            SViewControl sViewControl = ViewControl;

            bool inView = true;
            foreach (var model in allModels)
            {
                if (!sViewControl.IsMemoryRich())
                {
                    Log4N.LogHelper.WriteErrorLog("Memory_Warning_stop_Fill_model");
                    string titlestr = ControlResource.FindString("Warning");
                    UIHelper.ShowWarning(sViewControl, Base.Utils.ControlResource.FindString("Memory_Warning_stop_Fill_model")
        , titlestr);


                    break;
                }

                if (CancelRead)
                {
                    break;
                }
                if (!inView)
                {
                    break;
                }
                inView = sViewControl.AsynFillModel(model);
            }
            if (isLocalFile)
            {
                ViewControl.AsynReadCloseFile();
                ViewControl.RequestRestoreViewIfNeed();
                isLocalFile = false;
            }
            else
            {
                // For an added or opened non-local model, the camera is reset only when the scene
                // holds exactly one top-level child.
                if (1 == ViewControl.GetTopModel().GetChildren().Count)
                {
                    ViewControl.InitCamera();
                }
            }
            // Queued fills run here, before _readThread is cleared, so they execute on this thread
            // and a new request in the meantime queues behind them.
            if (loadEndHandlers != null)
            {
                loadEndHandlers(rootModel);
            }
            FireModelLoadedEvent();

            _readThread = null;
        }
        /// <summary>
        /// Only models whose LoadComplete is false are collected, but children are always visited,
        /// so an already-loaded parent can still have unloaded children filled.
        /// </summary>
        private void GetAllSumModel(List<SModel> allModels, SModel model)
        {
            if (model != null)
            {
                if (!model.LoadComplete())
                {
                    allModels.Add(model);
                }
                if (model.GetChildren() != null)
                {
                    foreach (SModel child in model.GetChildren())
                    {
                        GetAllSumModel(allModels, child);
                    }
                }
            }
        }
        #endregion

        public void LoadFile(string filePath)
        {
            // Marks this fill as a local-file fill so AsynLoad closes the file and restores the
            // view afterwards.
            isLocalFile = true;
            FireReadBeginEvent();
            ViewControl.ModelManager.AsynOpenFile(filePath);
            SLightReader lightReader = new SLightReader(ViewControl.LightManager, ViewControl.ReadFilePath);
            lightReader.ReadLightFile();
            SModel topModel = ViewControl.GetTopModel();
            ViewControl.isJewel();
            // After the jewel check, loads the jewel material template from the app's work folder
            // before filling starts.
            string xmlDefaultJewelPath = SViewParameters.GetAppDefaultWorkPath() + "data/materialTemplate/materialTemplateJewel.material";
            ViewControl.GetNViewer().LoadMaterialTemplateManager(xmlDefaultJewelPath);
            FireAsseblyReadEndEvent();
            AsynFillTopModel(topModel);
            FireReadEndEvent();
        }
        public void Close()
        {
            // The field is copied because the worker clears it when it ends. Join blocks the
            // caller until the worker finishes its current model and any queued fills, which also
            // stop at once because CancelRead stays set.
            var readThread = _readThread;
            if (readThread != null)
            {
                CancelRead = true;
                readThread.Join();
            }

            readParameter = null;
        }

    }

}
