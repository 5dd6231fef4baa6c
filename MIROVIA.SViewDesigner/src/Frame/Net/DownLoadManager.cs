/*
 * Queues URL downloads and runs them one at a time with WebClient, saving each into a per-instance
 * GUID folder under the application's Temp directory. Each DownloadTask owns its WebClient and
 * forwards progress and completion events to its manager. The manager removes the finished task,
 * starts the head of the list, and once the list is empty hides the progress window and fires the
 * finish event. Finished paths accumulate in cacheFilesList, and a successful completion opens a
 * file in the frame only when that list holds exactly one entry.
 */
namespace MIROVIA.SViewDesigner.Frame.Net
{
    using MIROVIA.SView.Base.Utils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Windows;

    public class DownLoadManager
    {
        private Progressbar readProgress;
        private SViewDesignerFrame sViewFrame;
        /// <summary>
        /// Set once in the constructor to BaseDirectory\Temp\&lt;new GUID&gt;, so each manager
        /// writes to its own folder.
        /// </summary>
        private string strCacheDir = "";
        /// <summary>
        /// Destination paths of downloads finished since the last clear; its count decides whether
        /// DownloadCompleted opens a file.
        /// </summary>
        private List<string> cacheFilesList = new List<string>(1);
        /// <summary>
        /// Pending tasks in start order; only index 0 is started, and a task leaves the list when
        /// it finishes, fails or is cancelled.
        /// </summary>
        private List<DownloadTask> downloadList = new List<DownloadTask>();
        /// <summary>
        /// Serializes the completion handlers that change both lists.
        /// </summary>
        private object lockobj = new object();

        /// <summary>
        /// Does the same bookkeeping as DownloadCompleted, then decodes the downloaded bytes as
        /// UTF-8 and passes that text to the frame's OpenFile.
        /// </summary>
        private void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            if ((e.Error == null) && !e.Cancelled)
            {
                lock (lockobj)
                {
                    DownloadTask task = (DownloadTask) sender;
                    cacheFilesList.Add(task.destFileName);
                    RemoveTask(task);
                    StartNextTask();
                    onExecuteDownLoadlistFinish();
                    sViewFrame.OpenFile(Encoding.UTF8.GetString(e.Result));
                }
            }
            else
            {
                ControlResource.FindString("DownloadFailure");
            }
        }

        public DownLoadManager(SViewDesignerFrame sViewFrame)
        {
            this.sViewFrame = sViewFrame;
            strCacheDir = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp"), Guid.NewGuid().ToString());
        }

        public void AddTask(DownloadTask task)
        {
            if (task != null)
            {
                downloadList.Add(task);
            }
        }

        public void DownloadFile(string[] urls)
        {
            // Drops any running queue first, so the new URLs replace it rather than extend it.
            Cancel();
            for (int i = 0; i < urls.Length; i++)
            {
                DownloadFile(urls[i]);
            }
            // The loop only queues tasks; this call starts the first one.
            StartNextTask();
        }

        private string GetCacheFileName()
        {
            if (!Directory.Exists(strCacheDir))
            {
                Directory.CreateDirectory(strCacheDir);
            }
            // A new GUID on each call keeps names unique within the folder.
            return (strCacheDir + "\\" + Guid.NewGuid() + ".svlx");
        }

        private void DownloadFile(string url)
        {
            Uri uri = new Uri(url);
            string destFilename = GetCacheFileName();
            downloadList.Add(new DownloadTask(uri, destFilename, this));
        }

        private void DownloadProgress(DownloadTask sender, DownloadProgressChangedEventArgs e)
        {
            progressChanging(sender, e);
        }

        public void DownloadCorporationModel(string url, string downName)
        {
            // A fresh list of finished paths starts only when nothing is queued; if a batch is
            // running, its paths are kept.
            if (downloadList.Count == 0)
            {
                cacheFilesList.Clear();
            }
            // Unlike DownloadFile, the caller chooses the destination path and the existing queue
            // is not cancelled.
            downloadList.Add(new DownloadTask(new Uri(url), downName, this));
            if ((downloadList.Count > 0) && (downloadList[0].webClient == null))
            {
                downloadList[0].Execute();
            }
        }

        /// <summary>
        /// A null webClient means the head task has not been started; this check keeps a completion
        /// callback from restarting a download that is already running.
        /// </summary>
        private void StartNextTask()
        {
            if ((downloadList.Count > 0) && (downloadList[0].webClient == null))
            {
                downloadList[0].Execute();
            }
        }

        private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if ((e.Error == null) && !e.Cancelled)
            {
                lock (lockobj)
                {
                    DownloadTask task = (DownloadTask) sender;
                    cacheFilesList.Add(task.destFileName);
                    // RemoveTask also calls task.Cancel, which unlinks the task from this manager
                    // so later callbacks from its WebClient are ignored.
                    RemoveTask(task);
                    StartNextTask();
                    onExecuteDownLoadlistFinish();
                    string[] cachedFiles = cacheFilesList.ToArray();
                    // Example: with three URLs queued, the first finished download makes the count
                    // 1 and is opened; the second and third make it 2 and 3 and are not opened.
                    if (cachedFiles.Length == 1)
                    {
                        sViewFrame.OpenFile(cachedFiles[0]);
                    }
                }
            }
            else
            {
                // Failed or cancelled tasks still leave the queue so the next one can start.
                lock (lockobj)
                {
                    DownloadTask task = (DownloadTask) sender;
                    RemoveTask(task);
                    StartNextTask();
                    // Cancellations, such as those raised by Cancel, end silently; only real
                    // errors show the message.
                    if ((e.Error != null) && !e.Cancelled)
                    {
                        MessageBox.Show(ControlResource.FindString("DownloadFailure"));
                    }
                }
            }
        }

        private void progressChanging(DownloadTask task, DownloadProgressChangedEventArgs e)
        {
            // The window is created on the first progress event and reused until the queue
            // empties.
            if (readProgress == null)
            {
                readProgress = new Progressbar(sViewFrame);
                readProgress.Show();
            }
            string localPath = task.uri.LocalPath;
            // Example: LocalPath /models/part.svlx gives index 8 and a title ending in part.svlx;
            // with no slash, -1 + 1 = 0 keeps the whole path.
            int index = localPath.LastIndexOf('/') + 1;
            string downloadingText = ControlResource.FindString("Downloading");
            readProgress.SetTitle(downloadingText + localPath.Substring(index));
            readProgress.SetProgress(e.ProgressPercentage);
        }

        private void ProgressCompleted(AsyncCompletedEventArgs e)
        {
            if (readProgress != null)
            {
                readProgress.Hide();
            }
        }

        /// <summary>
        /// Returns false without touching the disk when the application base is empty; otherwise it
        /// makes sure the Temp folder exists and returns true.
        /// </summary>
        public bool CheckTempFolder()
        {
            string applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (string.IsNullOrEmpty(applicationBase))
            {
                return false;
            }
            string path = Path.Combine(applicationBase,"Temp");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return true;
        }

        public void ClearCacheFiles()
        {
            Cancel();
            string applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (string.IsNullOrEmpty(applicationBase))
            {
                return;
            }
            // strCacheDir is already an absolute path, so Path.Combine returns it unchanged.
            string path = Path.Combine(applicationBase, strCacheDir);
            if (!Directory.Exists(path))
            {
                return;
            }
            DeleteDirectory(path);
        }

        /// <summary>
        /// Deletes the subfolders, then the folder itself recursively; any exception is swallowed,
        /// leaving whatever could not be removed.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                if (directory.Exists)
                {
                    DirectoryInfo[] directories = directory.GetDirectories();
                    foreach (DirectoryInfo subdirectory in directories)
                    {
                        subdirectory.Delete(true);
                    }
                    directory.Delete(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stops each task's WebClient but keeps its manager link, so the cancelled completion
        /// still reaches DownloadCompleted, where RemoveTask finds nothing left to remove.
        /// </summary>
        public void Cancel()
        {
            foreach (DownloadTask task in downloadList)
            {
                task.CancelTaskOnly();
            }
            downloadList.Clear();
            cacheFilesList.Clear();
        }

        public void Pause()
        {
        }

        /// <summary>
        /// Removal must come before task.Cancel, because Cancel calls back into RemoveTask; the
        /// Contains check then fails and the recursion stops.
        /// </summary>
        public void RemoveTask(DownloadTask task)
        {
            if ((task != null) && downloadList.Contains(task))
            {
                downloadList.Remove(task);
                task.Cancel();
            }
        }

        public void Resume()
        {
        }

        /// <summary>
        /// Runs after every successful completion but acts only once the queue is empty; setting
        /// readProgress to null makes the next batch open a new window.
        /// </summary>
        private void onExecuteDownLoadlistFinish()
        {
            if (downloadList.Count == 0)
            {
                if (readProgress != null)
                {
                    readProgress.Hide();
                    readProgress = null;
                }
                OcxHelper.FireDownloadFinishEvent();
            }
        }

        /// <summary>
        /// Holds one download's source, destination and WebClient; downloadManager stays non-null
        /// while the task is linked, and the handlers forward events only then.
        /// </summary>
        public class DownloadTask
        {
            public string destFileName;
            public Uri uri;
            public System.Net.WebClient webClient;
            public DownLoadManager downloadManager;

            /// <summary>
            /// Used by the manager's Cancel, which clears the list itself; the task stays linked to
            /// its manager.
            /// </summary>
            public void CancelTaskOnly()
            {
                if (downloadManager != null)
                {
                    if ((webClient != null) && webClient.IsBusy)
                    {
                        webClient.CancelAsync();
                    }
                    webClient = null;
                }
            }

            /// <summary>
            /// Clears downloadManager before calling RemoveTask, so the manager's call back into
            /// Cancel returns at the null check.
            /// </summary>
            public void Cancel()
            {
                if (downloadManager != null)
                {
                    if ((webClient != null) && webClient.IsBusy)
                    {
                        webClient.CancelAsync();
                    }
                    webClient = null;
                    DownLoadManager manager = this.downloadManager;
                    downloadManager = null;
                    manager.RemoveTask(this);
                }
            }

            public DownloadTask(Uri uri, string destFilename, DownLoadManager downloadManager)
            {
                this.uri = uri;
                destFileName = destFilename;
                this.downloadManager = downloadManager;
            }

            /// <summary>
            /// Does nothing if any field is null, as after Cancel; otherwise it starts an
            /// asynchronous file download whose progress and completion events come back through
            /// this task.
            /// </summary>
            public void Execute()
            {
                if (((destFileName != null) && (uri != null)) && (downloadManager != null))
                {
                    webClient = new System.Net.WebClient();
                    webClient.DownloadProgressChanged += DownloadProgress;
                    webClient.DownloadFileCompleted += DownloadCompleted;
                    webClient.DownloadFileAsync(uri, destFileName);
                }
            }

            private void DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
            {
                if (downloadManager != null)
                {
                    downloadManager.DownloadProgress(this, e);
                }
            }

            /// <summary>
            /// Forwards the result only when the download succeeded and the task is still linked.
            /// </summary>
            private void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
            {
                if ((e.Error == null) && !e.Cancelled && (downloadManager != null))
                {
                    MemoryStream stream = new MemoryStream();
                    stream.Write(e.Result, 0, e.Result.Length);
                    downloadManager.DownloadDataCompleted(this, e);
                }
            }

            private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
            {
                if (downloadManager != null)
                {
                    downloadManager.DownloadCompleted(this, e);
                }
            }

            private void progressChanging(DownloadProgressChangedEventArgs e)
            {
            }
        }
    }
}
