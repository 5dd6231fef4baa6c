/*
 * Loads model data on background threads in queued batches. Callers hand over a model tree or
 * list, which is split into batches. Each batch becomes a FileloadTask in a blocking queue. A
 * listener thread takes a task only when fewer than LOADING_MAX_COUNT tasks are loading, so
 * batches load one after another. Each task fills its models on its own thread and raises
 * LoadChanged. The manager counts Started and Completed events in LoadingTaskCount to throttle the
 * listener. When the queue is empty the listener exits and closes the view's async reader. Cancel
 * stops the listener, waits for running loads to end and drains the queue.
 */
using M3DCLI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace MIROVIA.SView.Base
{
    public class FileLoadManager
    {
        /// <summary>
        /// The arguments hold the task itself, so LoadState reads the task's state at the moment of
        /// access; the same args instance reports later states as the task moves on.
        /// </summary>
        public class LoadTaskEventArgs : EventArgs
        {
            FileloadTask loadTask;
            public LoadTaskEventArgs(FileloadTask loadTask)
            {
                this.loadTask = loadTask;
            }

            public FileloadTask.LoadState LoadState
            {
                get { return loadTask.State; }
            }
        }

        public class FileloadTask
        {
            public enum LoadState
            {
                Waiting,
                Started,
                Converting,
                Stopped,
                Failed,
                Completed,
                Canceled
            }

            LoadState _state;
            public LoadState State
            {
                get { return _state; }
                set { _state = value; }
            }

            /// <summary>
            /// Cancel does not interrupt the load; it polls every 10 ms until AsynLoad clears
            /// _readThread at its end, so it blocks until the batch finishes, and it returns at
            /// once for a task whose thread never started.
            /// </summary>
            public void Cancel()
            {
                while (true)
                {
                    if (_readThread == null)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(10);
                }
            }

            public FileloadTask(List<SModel> model)
            {
                _models = model;
            }

            private SViewControl _sViewBaseControl;
            public SViewControl SViewBaseControl
            {
                get { return _sViewBaseControl; }
                set { _sViewBaseControl = value; }
            }

            private List<SModel> _models;
            public List<SModel> Model
            {
                get { return _models; }
                set { _models = value; }
            }

            public delegate void LoadTaskEventHandler(object sender, LoadTaskEventArgs e);
            public event LoadTaskEventHandler LoadChanged;

            Thread _readThread;
            LoadTaskEventArgs loadTaskEventArgs;
            /// <summary>
            /// A null model list makes this a no-op with no event. Started is raised on the
            /// caller's thread before the load thread starts, so the manager's count rises before
            /// the listener checks again.
            /// </summary>
            public void Execute()
            {
                if (_models != null)
                {
                    loadTaskEventArgs = new LoadTaskEventArgs(this);
                    State = LoadState.Started;
                    if (LoadChanged != null)
                    {
                        LoadChanged(this, loadTaskEventArgs);
                    }

                    // While a load thread is running, a second Execute raises Started again but
                    // starts no new thread.
                    if (_readThread == null)
                    {
                        _readThread = new Thread(new ThreadStart(this.AsynLoad));
                        _readThread.Start();
                    }
                }
            }

            /// <summary>
            /// Loading happens only when a LoadChanged handler is attached; AddTask always attaches
            /// the manager's handler.
            /// </summary>
            private unsafe void AsynLoad()
            {
                if (LoadChanged != null)
                {
                    try
                    {
                    // The state changes to Converting without raising an event.
                    State = LoadState.Converting;
                    SViewControl sView = _sViewBaseControl;
                    if (sView.AsynReader.ReadParameter != null)
                    {
                        // The fixed block pins the buffer, so the pointer handed to the model
                        // manager stays valid while every model is filled inside the block; an
                        // empty buffer makes &bytes[0] throw IndexOutOfRangeException.
                        byte[] bytes = sView.AsynReader.ReadParameter.GetByteBuffer();
                        fixed (byte* p = &bytes[0])
                        {
                            sView.ModelManager.AsynSetFillModelBuffer(p, bytes.Length);
                            foreach (SModel model in _models)
                            {
                                sView.AsynFillModel(model);
                            }
                        }
                    }
                    else
                    {
                        foreach (SModel model in _models)
                        {
                            sView.AsynFillModel(model);
                        }
                    }
                    // The event fires twice. The first time the state is still Converting, which
                    // the manager ignores. The second time, after Completed is set and _readThread
                    // is cleared, it lowers the loading count, and clearing the thread lets a
                    // waiting Cancel return.
                    LoadChanged(this, loadTaskEventArgs);
                    }
                    catch (Exception)
                    {
                    }
                    State = LoadState.Completed;
                    _readThread = null;
                    LoadChanged(this, loadTaskEventArgs);
                }
            }
        }


        /// <summary>
        /// A BlockingCollection lets AddTask enqueue from any thread while the listener thread
        /// takes tasks with a timeout.
        /// </summary>
        BlockingCollection<FileloadTask> _waitingTaskQueue = new BlockingCollection<FileloadTask>();
        /// <summary>
        /// Tasks handed to Execute; finished tasks stay here until Cancel clears the list.
        /// </summary>
        List<FileloadTask> _executingTasks = new List<FileloadTask>();
        /// <summary>
        /// With a limit of 1, at most one batch loads at a time.
        /// </summary>
        int LOADING_MAX_COUNT = 1;
        /// <summary>
        /// The TimeSpan(long) constructor counts 100 ns ticks, so 10 ticks is 1 microsecond and
        /// TryTake barely waits.
        /// </summary>
        TimeSpan _takeSpan = new TimeSpan(10);
        System.Threading.Thread _loadManagerThread;
        private bool _waitingTaskListenFlag;
        private bool _loadCompleteFlag;
        private readonly object _listenLock = new object();




        /// <summary>
        /// The batch size; DownloadFiles overwrites it with the list length.
        /// </summary>
        private int TaskModelNum = 200;
        /// <summary>
        /// Raised on a task's Started event and lowered on its Completed event through
        /// OnTaskChanged; the listener reads it to decide whether to take another task.
        /// </summary>
        private int LoadingTaskCount { get; set; }

        public FileLoadManager(SViewControl sviewbase)
        {
            SViewBase = sviewbase;
            LoadingTaskCount = 0;
        }

        /// <summary>
        /// A listener is started only while the field is null. Cancel and a listener that finds
        /// the queue empty reset the field, so a later Start launches a new one.
        /// </summary>
        public void Start()
        {
            lock (_listenLock)
            {
                if (_loadManagerThread == null)
                {
                    _loadManagerThread = new Thread(WaitingTaskListen);
                    _loadManagerThread.Start();
                }
            }
        }

        public void Stop()
        {
            Cancel();
        }

        /// <summary>
        /// 一直监听任务池
        /// </summary>
        private void WaitingTaskListen()
        {
            try
            {
                _waitingTaskListenFlag = true;

                while (_waitingTaskListenFlag)
                {
                    // While a batch is loading, the listener sleeps 10 ms and checks again instead
                    // of taking the next task.
                    if (LoadingTaskCount < LOADING_MAX_COUNT)
                    {
                        lock (_listenLock)
                        {
                        if (_loadManagerThread != Thread.CurrentThread)
                        {
                            break;
                        }
                        FileloadTask loadTask;
                        _waitingTaskQueue.TryTake(out loadTask, this._takeSpan);
                        // Because Started raises the count synchronously inside Execute, an empty
                        // take can only happen while no batch is loading, so an empty queue here
                        // ends the listener.
                        if (loadTask != null)
                        {
                            _executingTasks.Add(loadTask);
                            loadTask.Execute();
                        }
                        else
                        {
                            //所有任务都已经执行了
                            _waitingTaskListenFlag = false;
                            _loadManagerThread = null;
                        }
                        }
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                }
            }
            catch (Exception)
            {
            }


            // This runs after the loop ends on its own, after Cancel clears the flag, or after any
            // exception, which the empty catch swallows. The reader is closed only when no newer
            // listener has taken over.
            lock (_listenLock)
            {
                if (_loadManagerThread == null || _loadManagerThread == Thread.CurrentThread)
                {
                    _loadManagerThread = null;
                    SViewBase.AsynReadCloseFile();
                }
            }
        }



        #region 处理任务变动
        private void OnTaskChanged(object sender, LoadTaskEventArgs e)
        {

            // Only Started and Completed change the count, and other states pass through
            // untouched. Started arrives on the listener thread and Completed on the task's load
            // thread.
            switch (e.LoadState)
            {
                case FileloadTask.LoadState.Started:
                    OnTaskStart(sender, e);
                    break;
                case FileloadTask.LoadState.Completed:
                    OnTaskFinish(sender, e);
                    break;
            }
        }

        private void OnTaskStart(object sender, LoadTaskEventArgs e)
        {
            LoadingTaskCount++;
        }

        private void OnTaskCancel(object sender, FileLoadManager.LoadTaskEventArgs e)
        {
            LoadingTaskCount--;
        }

        private void OnTaskFinish(object sender, LoadTaskEventArgs e)
        {
            LoadingTaskCount--;
            _loadCompleteFlag = true;
        }

        
        #endregion

        /// <summary>
        /// The handler and the render control are set before queuing, because the listener may take
        /// and execute the task as soon as it is added; a null task is ignored.
        /// </summary>
        public void AddTask(FileloadTask task)
        {
            if (task != null)
            {
                task.LoadChanged += this.OnTaskChanged;
                task.SViewBaseControl = this.SViewBase;

                _waitingTaskQueue.Add(task);
            }
        }

        

        public void RemoveTask(FileloadTask task)
        {
        }

        public SViewControl SViewBase
        {
            get;
        }

        /// <summary>
        /// The field and flag are cleared first so the listener leaves its loop on the next check.
        /// Each executing task is then waited on until its thread ends, and the queue is emptied
        /// last.
        /// </summary>
        public void Cancel()
        {
            lock (_listenLock)
            {
                _loadManagerThread = null;
                _waitingTaskListenFlag = false;
                foreach (var task in _executingTasks)
                {
                    task.Cancel();
                }
                _executingTasks.Clear();
            }

            // TryTake without a timeout removes queued tasks one at a time until none remain.
            while (_waitingTaskQueue.Count > 0)
            {
                FileloadTask result;
                _waitingTaskQueue.TryTake(out result);
            }
        }

        /// <summary>
        /// The model and all its descendants that have not finished loading are collected and then
        /// queued.
        /// </summary>
        public void DownloadTop(SModel topModel)
        {
            List<SModel> allModels = new List<SModel>();
            GetAllSumModel(allModels, topModel);

            DownloadFiles(allModels);
        }

        //循环获取所有模型总成
        private void GetAllSumModel(List<SModel> allModels, SModel model)
        {
            if (model == null)
            {
                return;
            }
            // A model that is already loaded is skipped, but its children are still visited.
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

        public void DownloadFiles(List<SModel> models)
        {
            // The batch size becomes the whole list length, so each call queues a single batch; an
            // empty list sets it to 1 so the loop step is not zero, but the loop then adds no
            // task.
            TaskModelNum = models.Count;
            if (TaskModelNum == 0)
            {
                TaskModelNum = 1;
            }

            List< List<SModel>> allTaskModels = new List<List<SModel>>();



            //分组

            int iMaxNum = TaskModelNum;
            for (int i = 0; i < models.Count; i += TaskModelNum)
            {
                List<SModel> oneList = new List<SModel>();
                // Take then Skip yields the items from i up to iMaxNum minus 1; with a size of 200
                // and 450 models this gives the ranges 0 to 199, 200 to 399 and 400 to 449.
                oneList = models.Take(iMaxNum).Skip(i).ToList();
                iMaxNum += TaskModelNum;
                allTaskModels.Add(oneList);
            }

            foreach (List<SModel> taskModels in allTaskModels)
            {
                AddOneTask(taskModels);
            }

            // The listener is started after the tasks are queued, so its first take finds work.
            Start();
        }

        public void DownloadFile(SModel[] models)
        {
            // Pending and running loads are cancelled first; this blocks until any running batch
            // ends, and it resets the thread field so Start launches a fresh listener.
            Cancel();
            List<SModel> modelList = new List<SModel>();
            foreach (SModel m in models)
            {
                modelList.Add(m);
            }


            DownloadFiles(modelList);
        }

        private void AddOneTask(List<SModel> models)
        {
            FileloadTask task = new FileloadTask(models);
            AddTask(task);
        }
    }
}
