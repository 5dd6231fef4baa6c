/*
 * Finds or downloads one model's data and loads it into the viewer through an AsynReader,
 * reporting progress and completion through events. GetWholeFile runs GetWholeFileTask on a task.
 * For a remote source that task fills WholeFile from an HTTP response. Its continuation,
 * OnTaskEnd, branches on PlatformInfo.Type to AnalysisNativeFile or AnalysisRemoteFile. Both
 * create the Reader, start the asynchronous model load and register a handler that closes the
 * reader's file, sets State to COMMUCATE_CLOSE and calls Close once the model is loaded; Close
 * then raises CommucateCloseEvent. A failed download reaches Close through FireLoadError instead,
 * carrying whatever State the request left.
 */
using MIROVIA.SView.Base.Utils;
using Log4N;
using M3DCLI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MIROVIA.SView.Base.Loader
{
    /// <summary>
    /// Key is built once from PlatformInfo in the constructor and is what a manager uses to tell
    /// instances apart. State goes from COMMUCATE_NONE to COMMUCATE_ERROR when a request is sent,
    /// and to COMMUCATE_CLOSE only after the model has loaded.
    /// </summary>
    public class Commucator
    {
        public enum CommucatorExecuteState 
        {
            COMMUCATE_NONE = 100,
            COMMUCATE_OPEN =101,
            COMMUCATE_ERROR =102,
            COMMUCATE_CLOSE = 103
        }

        /// <summary>
        /// Raised by Close with the State current at that moment: COMMUCATE_CLOSE after a
        /// successful load, COMMUCATE_ERROR after a failed request, and COMMUCATE_NONE if no
        /// request was ever sent.
        /// </summary>
        public delegate void OnOnceCommucateCloseHandler(Commucator sender, CommucatorExecuteState commucateState);

        public event OnOnceCommucateCloseHandler CommucateCloseEvent;


        public enum CommucatorDownloadState 
        {
            WHOLE_FILEEND,
            LOAD_IFEND,
            BOM_END,
            LOD_END,
            MODELINFO_END,
        
        }

        public delegate void CommucateorProcessingHandler(Commucator sender, CommucatorProcessingState commucatProcessingState);


        public delegate void OnOnceCommucateDownloadEnded(Commucator sender, CommucatorDownloadState commucateState);
        
        /// <summary>
        /// Raised only by AnalysisRemoteFile, after the load has been started or after starting it
        /// threw; native loads never raise it.
        /// </summary>
        public event OnOnceCommucateDownloadEnded CommucateDownloadEndedEvent;

        public event CommucateorProcessingHandler OnCommucateProcessingEvent;


        public enum CommucatorProcessingState 
        {
            Begin_Loading,
            DownLoading,
            Begin_Process_Assebmly,
            Processing_Assembly,
            Assembly_Loaded,
            Begin_Process_Model,
            Processing_Model,
            Processing_Finished,


        }

        private ulong _id;
        public ulong Id 
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Static, so it is shared by every instance. When set, it overrides each
        /// PlatformInfo.urlPath, and the load-info and separate-file requests post only to it.
        /// </summary>
        public static string _serverAddres;
        private string _path;

        public static string ServerAddres 
        {
            get { return _serverAddres; }
            set { _serverAddres = value; }
        }
        
        /// <summary>
        /// Stays empty when the constructor received a null PlatformInfo, and the manager's lookups
        /// treat an empty key as not found.
        /// </summary>
        private string key;
        public string Key 
        {
            get { return key;}
            set { key= value;}
        }
        /// <summary>
        /// Holds the downloaded response body. It is null while nothing usable has arrived, and
        /// AnalysisRemoteFile treats that null as a failed download.
        /// </summary>
        private byte[] _wholeFile;  //整个文件

        public byte[] WholeFile
        {
            get { return _wholeFile; }
            set { _wholeFile = value; }
        }

        /// <summary>
        /// Raw load-info JSON bytes, filled by loadInfoTask and parsed by GetLoadInfo.
        /// </summary>
        private byte[] LoadInfo;

        private byte[] _bom;
        public byte[] Bom
        {
            get { return _bom; }
            set { _bom = value; }
        }

        private byte[] _lod;
        public byte[] Lod
        {
            get { return _lod; }
            set { _lod = value; }
        }

        private byte[] Material;
        private byte[] ModelInfo;

        /// <summary>
        /// Returns the cached JSON text of platformInfo, or an empty string for null.
        /// </summary>
        public static string ConstructorKey(PlatformInfo platformInfo)
        {
            string key = "";
            if (platformInfo != null)
            {
             key = platformInfo.ToJson();
            }
            return key;
        }

        /// <summary>
        /// Leaves a key that is already set untouched; otherwise derives it from the current
        /// PlatformInfo.
        /// </summary>
        private void InitKey() 
        {
            if (string.IsNullOrEmpty(key))
            {
                key = Commucator.ConstructorKey(this.PlatformInfo);
            }
        }

        private M3DCLI.SModel functionCodeModel=null;
        public M3DCLI.SModel FunctionCodeModel
        {
            get { return functionCodeModel; }
            set { functionCodeModel = value; }
        }



        private AsynReader asynReader=null;
        public AsynReader Reader
        {
            get { return asynReader; }
            set { asynReader = value; }
        }

        private CommucatorExecuteState state= CommucatorExecuteState.COMMUCATE_NONE;

        public CommucatorExecuteState State
        {
            get { return state; }
            set { state = value; }
        }

        private PlatformInfo platformInfo;
        public PlatformInfo PlatformInfo 
        {
            get { return platformInfo; }
            set { platformInfo = value; }
        }

        private SViewControl _sViewBaseControl;

        public SViewControl SViewBaseControl
        {
            get { return _sViewBaseControl; }
            set { _sViewBaseControl = value; }
        }

        /// <summary>
        /// Progress values whose magnitude does not exceed this are treated as zero and not
        /// reported.
        /// </summary>
        public const double TOLERANCE = 1E-6;


        public Commucator(PlatformInfo platformInfo)
        {
            this.PlatformInfo = platformInfo;
            this.InitKey();
        }


        /// <summary>
        /// Drops every buffered part so a new download starts from empty. Unlike Close, it deletes
        /// no file and raises no event.
        /// </summary>
        public void Open()
        {

            _wholeFile = null;
            this.LoadInfo = null;
            _bom = null;
            _lod = null;
            Material = null;
            ModelInfo = null;
        }
        /// <summary>
        /// Releases all buffers, deletes the temporary file at _path if GetLoadInfo created one,
        /// then raises CommucateCloseEvent with the current State. It runs on whichever thread
        /// finished the load or the failed download.
        /// </summary>
        public void Close()
        {
            _wholeFile = null;
            this.LoadInfo = null;
            _bom = null;
            _lod = null;
            Material = null;
            ModelInfo = null;

            if (!string.IsNullOrEmpty(_path))
            {
              File.Delete(_path);
            }
            if (CommucateCloseEvent != null)
            {
                CommucateCloseEvent(this, State);
            }

        }

        /// <summary>
        /// Returns at once. OnTaskEnd is attached with default continuation options, so it runs
        /// after the download task completes whether or not the task faulted.
        /// </summary>
        public void GetWholeFile()
        {
            Task<CommucatorDownloadState> downloadTask = new Task<CommucatorDownloadState>(GetWholeFileTask);
            downloadTask.Start();
            downloadTask.ContinueWith(OnTaskEnd);

        }

        /// <summary>
        /// Reports Processing_Finished so progress listeners end, then Close raises the close event
        /// with the state left by the failed request.
        /// </summary>
        private void FireLoadError() 
        {
            if (OnCommucateProcessingEvent != null)
                OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Finished);
            this.Close();
        }

        /// <summary>
        /// Loads a local file by its path; nothing was downloaded for it. Returns early unless the
        /// source is native, the task yielded WHOLE_FILEEND and no Reader exists yet, so an
        /// existing reader is never replaced. The manager clears Reader before a reload.
        /// </summary>
        private void AnalysisNativeFile(Task<CommucatorDownloadState> task)
        {
            if (platformInfo.Type != 0) return;
            if (task.Result != CommucatorDownloadState.WHOLE_FILEEND) return;

            if (this.Reader != null)
            {
                return;
            }

            if(OnCommucateProcessingEvent!=null)
                OnCommucateProcessingEvent(this, CommucatorProcessingState.Begin_Loading);

            Reader = new AsynReader(this.SViewBaseControl);
            AsynReader.ModelLoadedHandler modelLoadedHander=null;
            // The handler is declared as null first so the lambda can unsubscribe itself. It runs
            // once per load, closes the reader's file and this object, and reports
            // Processing_Finished last.
            modelLoadedHander = (sender, args) =>
                {
                    this.SViewBaseControl.AsynReadCloseFile();
                    State = CommucatorExecuteState.COMMUCATE_CLOSE;
                    this.Close();

                    Reader.ModelLaodedEvent -= modelLoadedHander;
                    LogHelper.WriteLog("完成解析模型...");
                    if (OnCommucateProcessingEvent != null)
                        OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Finished);
                };

            // Progress is reset before the first Processing_Assembly report, so listeners reading
            // ProcessingData start from 0.
            processingData = 0;
            if (OnCommucateProcessingEvent != null)
                OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Assembly);

            Reader.ModelLaodedEvent += modelLoadedHander;
            Reader.AsseblyLoadedEvent += new AsynReader.AssebmlyLoadedHandler(Reader_AsseblyLoadedEvent);
            ReadParameter readParameter = new ReadParameter(platformInfo.fileName);
            // AddFileName is the bare file name; for example C:\models\part.dat gives part.dat.
            FileInfo fileInfo = new System.IO.FileInfo(platformInfo.fileName);
            readParameter.AddFileName = fileInfo.Name;

            LogHelper.WriteLog("开始解析模型...");
            // The returned model is kept in FunctionCodeModel so UnExecute can remove it later.
            // Load progress comes back through SetProcessingModelLoadingData.
            functionCodeModel = Reader.AsynAddModel(readParameter, SetProcessingModelLoadingData);
        }

        /// <summary>
        /// Subscribed only for native loads; remote loads report no Assembly_Loaded.
        /// </summary>
        private void Reader_AsseblyLoadedEvent(object sender, EventArgs arg)
        {
            if (OnCommucateProcessingEvent != null)
                OnCommucateProcessingEvent(this, CommucatorProcessingState.Assembly_Loaded);
        }
        /// <summary>
        /// A null WholeFile is the only failure signal from GetWholeFileTask, so it is checked
        /// before task.Result is read. An exception while starting the load is logged,
        /// Processing_Finished is reported, and CommucateDownloadEndedEvent is still raised.
        /// </summary>
        private void AnalysisRemoteFile(Task<CommucatorDownloadState> task) 
        {

            LogHelper.WriteLog("AnalysisRemoteFile...step0");
            if (this.WholeFile == null)
            {
                FireLoadError();
                LogHelper.WriteLog("AnalysisRemoteFile...FireLoadError();");
               
                return;
            }
            try
            {
                if (task.Result == CommucatorDownloadState.WHOLE_FILEEND && this.Reader == null)
                {

                    Reader = new AsynReader(this.SViewBaseControl);
                    AsynReader.ModelLoadedHandler modelLoadedHander = null;
                    modelLoadedHander = (sender, args) =>
                    {
                        this.SViewBaseControl.AsynReadCloseFile();
                        State = CommucatorExecuteState.COMMUCATE_CLOSE;
                        this.Close();

                        Reader.ModelLaodedEvent -= modelLoadedHander;
                        LogHelper.WriteLog("完成解析模型...");
                        if (OnCommucateProcessingEvent != null)
                            OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Finished);
                    };

                    processingData = 0;
                    if (OnCommucateProcessingEvent != null)
                        OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Assembly);
                    Reader.ModelLaodedEvent += modelLoadedHander;

                    // The reader is given the bytes, and WholeFile is cleared so this object no
                    // longer holds the downloaded buffer.
                    ReadParameter readParameter = new ReadParameter(_wholeFile);
                    WholeFile = null;
                    // Must resolve names the same way as CommucatorManager.ExecuteCommucator. "*"
                    // means use fileName; otherwise assebmlyName is Base64 text decoded to the
                    // name, and a decoding failure leaves the name null.
                    if (this.PlatformInfo.assebmlyName.Equals("*"))
                    {
                        readParameter.AddFileName = this.PlatformInfo.fileName;
                    }
                    else
                    {
                        try
                        {
                            string name = this.PlatformInfo.assebmlyName;
                            readParameter.AddFileName = Base64Helper.Base64StringToStringWithReplace(name);
                        }
                        catch (Exception ex)
                        {
                            readParameter.AddFileName = null;
                        }
                    }
                    LogHelper.WriteLog("开始解析模型...");

                    functionCodeModel = Reader.AsynAddModel(readParameter, SetProcessingModelLoadingData);
                }

                if (CommucateDownloadEndedEvent != null)
                {
                    CommucateDownloadEndedEvent(this, task.Result);
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(ex.ToString());
                if (OnCommucateProcessingEvent != null)
                    OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Finished);
                if (CommucateDownloadEndedEvent != null)
                {
                    CommucateDownloadEndedEvent(this, task.Result);
                }
            }

            LogHelper.WriteLog("AnalysisRemoteFile...step1");

        }
        /// <summary>
        /// Dispatches by source type. A Type other than NativeFile or RemoteFile does nothing and
        /// raises no event.
        /// </summary>
        public void OnTaskEnd(Task<CommucatorDownloadState> task)
        {
            if (platformInfo.Type == PlatformInfo.NativeFile)
            {
                AnalysisNativeFile(task);
                return;
            }

            if (platformInfo.Type == PlatformInfo.RemoteFile)
            AnalysisRemoteFile(task);
        }


        /// <summary>
        /// processData is a fraction; for example 0.437 becomes 43 after truncation. A value within
        /// TOLERANCE of zero is dropped, so an initial report of 0 raises no event.
        /// </summary>
        private void SetProcessingModelLoadingData(float processData)
        {
            if (Math.Abs(processData) > TOLERANCE)
            {
                processingData=(int)(processData*100f);
                if (OnCommucateProcessingEvent != null)
                    OnCommucateProcessingEvent(this, CommucatorProcessingState.Processing_Assembly);
            }
        }

        /// <summary>
        /// One percentage shared by the download and model-load phases. Listeners read it through
        /// ProcessingData when a progress event arrives.
        /// </summary>
        private int processingData=0;
        public int ProcessingData
        {
            get { return processingData; }
            set { processingData = value; }

        }

        /// <summary>
        /// Always returns WHOLE_FILEEND; the real outcome is WholeFile, which stays null for native
        /// sources and after an empty or short response. With a static server address set, the
        /// request goes there and carries this PlatformInfo's ToJson1 payload Base64-encoded as
        /// "parameter". Otherwise it goes to urlPath with the raw parameters string. When bGet is
        /// set, a GET is sent without parameters.
        /// </summary>
        private CommucatorDownloadState GetWholeFileTask()
        {
            LogHelper.WriteLog("GetWholeFileTask...");
            if (platformInfo.Type == PlatformInfo.RemoteFile)
            {
                if(IsServerAddressValid())
                {
                    IDictionary<string, string> parameters = new Dictionary<string, string>();
                
                    string serverAddress = _serverAddres;
                    if (string.IsNullOrEmpty(serverAddress))
                    {
                        serverAddress = platformInfo.urlPath;
                        if (!string.IsNullOrEmpty(platformInfo.parameters))
                        {//因为平台的需求，需要再加一些参数
                            parameters.Add("parameter", platformInfo.parameters);
                        }
                    }
                    else
                    {
                        parameters.Add("parameter", Base64Helper.StringToBase64(this.PlatformInfo.ToJson1()));
                    }
                    // Set before the request, so any later failure closes with COMMUCATE_ERROR.
                    // Only a completed model load overwrites it.
                    this.state = CommucatorExecuteState.COMMUCATE_ERROR;
                    HttpWebResponse response = null;
                    if (platformInfo.bGet)
                    {
                        response = HttpWebResponseUtility.CreateGetHttpResponse(serverAddress, null, null, null);
                    }
                    else
                    {
                        response = HttpWebResponseUtility.CreatePostHttpResponse(serverAddress, parameters, null, null, Encoding.UTF8, null);
                    }

                    if (response.ContentLength != 0)
                    {
                        Stream stream = response.GetResponseStream();
                        // Begin_Loading is announced only for bodies longer than 1000 bytes.
                        if (response.ContentLength > 1000)
                        {
                            if (OnCommucateProcessingEvent != null)
                                OnCommucateProcessingEvent(this, CommucatorProcessingState.Begin_Loading);
                        }
                        // A positive ContentLength lets the helper report download progress. A
                        // length of -1 (unknown) reads the stream with no progress reports.
                        _wholeFile = response.ContentLength > 0
                            ? StreamHelper.ResponseStreamToBytes(stream, response.ContentLength, SetProcessingDownLoadingData)
                            : StreamHelper.StreamToBytes(stream);
                        // A body under 1000 bytes is taken as an error message from the server: it
                        // is logged as UTF-8 text and discarded.
                        if (_wholeFile.Length < 1000)
                        {
                            string responseText = Encoding.UTF8.GetString(_wholeFile);
                            LogHelper.WriteErrorLog("获取数据失败\n" + responseText);
                            this.WholeFile = null;
                        }
                    }
                    else
                    {
                        LogHelper.WriteErrorLog("请求获取数据的长度为0");
                        this.WholeFile = null;
                    }
                }
            }
            else if (platformInfo.Type == PlatformInfo.NativeFile) 
            {
                LogHelper.WriteLog("GetWholeFileTask NativeFile...");
            }
            LogHelper.WriteLog(this.PlatformInfo.fileName + platformInfo.fileName + "获取数据流结束...");
            return CommucatorDownloadState.WHOLE_FILEEND;
        }

        /// <summary>
        /// allSum must exceed 100 so that onePercent is at least 1. Example: allSum 250000 and
        /// downSum 125000 give onePercent 2500 and a progress of 50.
        /// </summary>
        private void SetProcessingDownLoadingData(int downSum, int allSum) 
        {
            if (allSum > 100)
            {
                int onePercent = allSum / 100;
                this.processingData=downSum / onePercent;
                if (OnCommucateProcessingEvent != null)
                    OnCommucateProcessingEvent(this, CommucatorProcessingState.DownLoading);
            }
        }


        /// <summary>
        /// Starts the five part requests in parallel. ContinueWhenAll calls LoadWholeFileEnd once
        /// all of them have finished, whether or not they faulted.
        /// </summary>
        public void GetWholeSeperaFile() 
        {
            CancellationTokenSource cancelSoure = new CancellationTokenSource();

            TaskFactory taskFactory = new TaskFactory();

            Task loadInfoTask = Task.Factory.StartNew(() => { GetLoadInfo(); });
            Task bomTask = Task.Factory.StartNew(() => { GetBom(); });
            Task lodTask = Task.Factory.StartNew(() => { GetLod(); });
            Task materialTask = Task.Factory.StartNew(() => { GetMaterial(); });
            Task modelInfoTask = Task.Factory.StartNew(() => { GetModelInfo(); });

            Task[] tasks = { loadInfoTask, bomTask, lodTask, materialTask, modelInfoTask };
            taskFactory.ContinueWhenAll(tasks, LoadWholeFileEnd, CancellationToken.None);
        }

        /// <summary>
        /// Passes when either the shared server address or this source's urlPath is non-empty.
        /// </summary>
        private bool IsServerAddressValid()
        {
            if (!string.IsNullOrEmpty(ServerAddres) || !string.IsNullOrEmpty(platformInfo.urlPath))
            {
                return true;
            }
            LogHelper.WriteLog("服务器地址为空...");
            return false;

        }

        /// <summary>
        /// Streams the POST response body straight into the file at _path, which GetLoadInfo must
        /// set first. The using blocks close the response, the stream and the file even if copying
        /// throws.
        /// </summary>
        private CommucatorDownloadState GetSpecialFileTask() 
        {
            if (IsServerAddressValid())
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                using (HttpWebResponse response = HttpWebResponseUtility.CreatePostHttpResponse(_serverAddres, parameters, null, null, Encoding.UTF8, null))
                using (Stream stream = response.GetResponseStream())
                using (FileStream fileStream = File.Create(_path))
                {
                    stream.CopyTo(fileStream);
                }
            }

            return CommucatorDownloadState.WHOLE_FILEEND;
        }

        public void LoadWholeFileEnd(Task[] task)
        {
            return;
        }

        /// <summary>
        /// Fetches and parses the load info on the calling thread, reading only fileSize. When
        /// fileSize exceeds 200, the data is downloaded into a new GUID-named .dat file under
        /// LoadInfo.TmpDirectory, which Close later deletes.
        /// </summary>
        public CommucatorDownloadState GetLoadInfo() 
        {
            //{
            //    "faceCount": 224, "fileSize": 57332256, "instanceCount":173, "modelCount":   132, 
            //    "pmiCount":   132,"previewImage": "data/pic/layer1.jpg", "triangleCount":   132,  "unit": "mm", "viewCount":  80
            //}   
            loadInfoTask();
            JObject jobj = (JObject)JsonConvert.DeserializeObject<object>(Encoding.UTF8.GetString(this.LoadInfo, 0, this.LoadInfo.Length));
            LoadInfo loadinfo = new LoadInfo();
            loadinfo.fileSize = int.Parse(jobj["fileSize"].ToString());
            if (loadinfo.fileSize > 200)
            {
                string fileName = Guid.NewGuid().ToString() + ".dat";
                _path = loadinfo.TmpDirectory + fileName;
                GetSpecialFileTask();
            }


            return CommucatorDownloadState.LOAD_IFEND;
        }

        /// <summary>
        /// Posts an empty parameter set to the shared server address and keeps the whole body in
        /// LoadInfo.
        /// </summary>
        private void loadInfoTask() 
        {
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            HttpWebResponse response = HttpWebResponseUtility.CreatePostHttpResponse(_serverAddres, parameters, null, null, Encoding.UTF8, null);
            Stream stream = response.GetResponseStream();
            LoadInfo = StreamHelper.StreamToBytes(stream);
        }

        public void GetBom()
        {
        }
        public void GetLod()
        {
        }
        public void GetMaterial()
        {
        }
        public void GetModelInfo()
        {
        }

        /// <summary>
        /// Removes the loaded model from the viewer asynchronously and forgets it. Does nothing
        /// when no model was loaded or no control is attached; buffers and State are left as they
        /// are.
        /// </summary>
        public void UnExecute()
        {
            if (this.FunctionCodeModel != null && this.SViewBaseControl != null)
            {
                this.SViewBaseControl.ModelManager.AsynRemoveModel(FunctionCodeModel);
                this.FunctionCodeModel = null;
            }
        }




    }
}
