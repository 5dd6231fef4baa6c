/*
 * Keeps one Commucator per PlatformInfo key and lets only one of them download and load at a time.
 * ExecuteCommucator queues requests while isBusy is set and skips sources whose shape already
 * exists in the viewer. Otherwise it frees memory, gets or creates the commucator and starts its
 * download. When that commucator raises its close event, CommucatorOnCommucateCloseEvent clears
 * isBusy and starts the next queued request. Each method that touches the dictionary, the queue or
 * the flag takes lockObject. C# locks are re-entrant, so the nested calls between these methods on
 * one thread do not block.
 */
using MIROVIA.SView.Base.Utils;
using Log4N;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MIROVIA.SView.Base.Loader
{
    public class CommucatorManager
    {
        ///<remarks>
        /// already open
        /// </remarks>
        public Dictionary<string, Commucator> commucators = new Dictionary<string, Commucator>();

        /// <summary>
        /// Added to each commucator's event when it is created. The delegate value at that moment
        /// is what gets attached, so assigning a new handler here later does not reach existing
        /// commucators.
        /// </summary>
        public Commucator.CommucateorProcessingHandler CommucateorProcessingHandler;

        private List<PlatformInfo> allPlatforms = new List<PlatformInfo>();

        public delegate void OnceCommucateCloseHandler(Commucator sender, Commucator.CommucatorExecuteState commucatState);

        public event OnceCommucateCloseHandler OnceCommucateCloseEvent;

        private object lockObject = new object();

        /// <summary>
        /// First-in, first-out list of requests received while a load was running. One is taken
        /// after each close or skipped request.
        /// </summary>
        private Queue<PlatformInfo> notExecuteCommucatorList = new Queue<PlatformInfo>();

        public CommucatorManager(SViewControl sViewControl) 
        {
            this.sViewControl = sViewControl;
        }

        public SViewControl ViewControl
        {
            get { return sViewControl; }
            set { sViewControl = value; }
        }

        private SViewControl sViewControl;
        /// <summary>
        /// Next Id to hand out. The post-increment in GetOrCreateCommucator gives the first
        /// commucator 0, so lower Ids are older, and OptimizeMemory relies on that.
        /// </summary>
        private ulong _addIndex = 0;

        public ulong AddIndex
        {
            get { return _addIndex; }
            set { _addIndex = value; }
        }

        public List<PlatformInfo> AllPlatforms
        {
            get { return allPlatforms; }
            set { allPlatforms = value; }
        }

        /// <summary>
        /// Looks up by the PlatformInfo's JSON key; a null or unknown source returns null.
        /// </summary>
        public Commucator  GetCommucator(PlatformInfo platformInfo) 
        {
            lock (lockObject) 
            {
                string key = Commucator.ConstructorKey(platformInfo);
                if(!string.IsNullOrEmpty(key))
                {
                    if(commucators.ContainsKey(key))
                        return commucators[key];        
                }
            }
            return null;
        }

        public Commucator GetCommucator(string key)
        {
            lock (lockObject) 
            {
                if (!string.IsNullOrEmpty(key))
                {
                    if (commucators.ContainsKey(key))
                        return commucators[key];
                }
            }
            return null;
        }

        private string GetValidFunctionCode(string functionCode) 
        {
            string temp = "*";
            if (string.IsNullOrEmpty(functionCode)) 
            {
                temp = functionCode;
            }
            return temp;
        }

        /// <summary>
        /// Replaces AllPlatforms with the given list and starts each entry; while one is running,
        /// the rest go into the queue. Always returns true.
        /// </summary>
        public bool ExecuteCommucators(List<PlatformInfo> platforms)
        {
            lock (lockObject)
            {
                if (platforms != null && platforms.Count > 0)
                {
                    allPlatforms = platforms;
                    foreach (PlatformInfo platform in platforms)
                    {

                        ExecuteCommucator(platform);
                    }
                }
            }
            return true;
        }
        
        public bool UnExecuteCommucators(List<PlatformInfo> platforms) 
        {
            lock (lockObject)
            {
                if (platforms != null && platforms.Count > 0)
                {

                    foreach (PlatformInfo platform in platforms)
                    {

                        UnExecuteCommucator(platform);
                    }
                }
            }
            return true;
        }

        public bool ExecuteCommucator(PlatformInfo platformInfo) 
        {
            lock (lockObject)
            {
                if (isBusy)
                {
                    // Contains compares by reference, since PlatformInfo does not override Equals.
                    // Only the same instance is kept from being queued twice.
                    if (!notExecuteCommucatorList.Contains(platformInfo))
                        notExecuteCommucatorList.Enqueue(platformInfo);
                    return true;
                }

                string name = null;

                if (platformInfo.assebmlyName.Equals("*"))
                {
                    name = platformInfo.fileName;
                }
                else
                {
                    try
                    {
                        name = Base64Helper.Base64StringToStringWithReplace(platformInfo.assebmlyName);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("AssebmlyName Error" + platformInfo.assebmlyName + ex.ToString());
                    }
                }

                // The shape already exists, or the name could not be resolved. Nothing is loaded,
                // and the next queued request starts instead so the queue keeps moving.
                if (!string.IsNullOrEmpty(name) && (this.sViewControl.GetShapeByName(name) != null))
                {
                    ExecuteNextCommucator();
                    return true;
                }
                else if ((string.IsNullOrEmpty(name)))
                {
                    ExecuteNextCommucator();
                    return true;
                }

                // Old models are evicted first when memory is low, before the new load begins.
                OptimizeMemory();
                Commucator commucator = GetOrCreateCommucator(platformInfo);
                if (commucator.State == Commucator.CommucatorExecuteState.COMMUCATE_NONE)
                {
                    LogHelper.WriteLog("ExecuteCommucator;" + commucator.PlatformInfo.ToJson());
                    isBusy = true;
                    commucator.CommucateCloseEvent += new Commucator.OnOnceCommucateCloseHandler(CommucatorOnCommucateCloseEvent);
                    commucator.GetWholeFile();

                }
                else if (commucator.State == Commucator.CommucatorExecuteState.COMMUCATE_CLOSE || commucator.State == Commucator.CommucatorExecuteState.COMMUCATE_ERROR)
                {
                    isBusy = true;
                    // On a reload after success or error, the handler is removed before being
                    // added so it stays attached once. Reader is cleared because the Analysis
                    // methods skip when a reader exists.
                    commucator.CommucateCloseEvent -= new Commucator.OnOnceCommucateCloseHandler(CommucatorOnCommucateCloseEvent);
                    commucator.CommucateCloseEvent += new Commucator.OnOnceCommucateCloseHandler(CommucatorOnCommucateCloseEvent);
                    commucator.Reader = null;
                    commucator.GetWholeFile();
                }
            }
            return true;
        }

        public bool UnExecuteCommucator(PlatformInfo platformInfo) 
        {
            lock (lockObject)
            {
                Commucator commucator = this.GetCommucator(platformInfo);
                UnExecuteCommucator(commucator);
            }
            return true;
        }

        /// <summary>
        /// Removes the commucator from the dictionary, unloads its model and reports
        /// COMMUCATE_CLOSE to listeners. A null or unregistered commucator is ignored.
        /// </summary>
        public bool UnExecuteCommucator(Commucator commucator)
        {
            lock (lockObject)
            {
                if ((commucator != null) && commucators.ContainsKey(commucator.Key))
                {
                    LogHelper.WriteLog("UnExecuteCommucator; step 0" + commucator.PlatformInfo.ToJson());
                    commucators.Remove(commucator.Key);
                    commucator.UnExecute();
                    if (this.OnceCommucateCloseEvent != null)
                    {
                        OnceCommucateCloseEvent(commucator, Commucator.CommucatorExecuteState.COMMUCATE_CLOSE);
                    }
                    LogHelper.WriteLog("UnExecuteCommucator; step 1" + commucator.PlatformInfo.ToJson());
                }
            }
            return true;

        }

        private void ExecuteNextCommucator() 
        {
            lock (lockObject)
            {
                if (notExecuteCommucatorList.Count > 0)
                {
                    PlatformInfo platformInfo = notExecuteCommucatorList.Dequeue();
                    this.ExecuteCommucator(platformInfo);
                }
            }
        }

        /// <summary>
        /// Runs on the commucator's thread. A successful close is forwarded. An error close drops
        /// the commucator from the dictionary, so the next request for that source creates a new
        /// one. Any other state, such as COMMUCATE_NONE when no request was sent, only ends the
        /// busy period before the next queued request starts.
        /// </summary>
        private void CommucatorOnCommucateCloseEvent(Commucator sender, Commucator.CommucatorExecuteState commucateState)
        {
            lock (lockObject)
            {
                if (commucateState == Commucator.CommucatorExecuteState.COMMUCATE_CLOSE)
                {
                    if (this.OnceCommucateCloseEvent != null)
                    {
                        OnceCommucateCloseEvent(sender, commucateState);
                    }
                }
                else if (commucateState == Commucator.CommucatorExecuteState.COMMUCATE_ERROR)
                {
                    this.Remove(sender);
                }

                isBusy = false;
                ExecuteNextCommucator();
            }

        }

         /// <summary>
         /// Creates, numbers, wires and registers a commucator only when none exists for the key.
         /// </summary>
         public Commucator GetOrCreateCommucator(PlatformInfo platformInfo) 
         {
             lock (lockObject) 
             {
                 Commucator commucator = GetCommucator(platformInfo);
                 if (commucator == null)
                 {
                     commucator = new Commucator(platformInfo);
                     commucator.Id = AddIndex++;
                     commucator.OnCommucateProcessingEvent += CommucateorProcessingHandler;
                     commucator.SViewBaseControl = this.ViewControl;
                     Add(commucator);
                 }
                 return commucator;
             }
        }

        /// <summary>
        /// Runs only when IsMemoryRich is false, then for at most as many rounds as there were
        /// commucators. Each round in which IsMemoryRichForOptimize still fails unloads the
        /// commucator with the lowest Id. Example: with Ids 3, 8 and 12 and memory low for two
        /// rounds, 3 and 8 are unloaded.
        /// </summary>
        public void OptimizeMemory() 
        {
            int count = this.commucators.Count;
            if (!this.sViewControl.IsMemoryRich())
            {
                while (count-- > 0)
                {
                    if (!this.sViewControl.IsMemoryRichForOptimize())
                    {
                        Commucator oldestCommucator = null;
                        foreach (Commucator commucator in commucators.Values)
                        {
                            if (oldestCommucator == null)
                                oldestCommucator = commucator;
                            else if (oldestCommucator.Id > commucator.Id)
                                oldestCommucator = commucator;
                        }
                        UnExecuteCommucator(oldestCommucator);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first commucator stored for a key; a later one with the same key is not
        /// stored.
        /// </summary>
        private bool Add(Commucator commucator)
        {
            lock (lockObject)
            {
                if (GetCommucator(commucator.Key) == null)
                {
                    commucators[commucator.Key] = commucator;
                }
            }

            return true;
        }

        /// <summary>
        /// A null or unregistered commucator leaves the dictionary unchanged.
        /// </summary>
        private bool Remove(Commucator commucator)
        {
            lock (lockObject)
            {
                if ((commucator != null) && (GetCommucator(commucator.Key) != null))
                {
                    commucators.Remove(commucator.Key);
                }
            }
            return true;
        }

        /// <summary>
        /// Unloads every model, then forgets all commucators and queued requests.
        /// </summary>
        public void CloseAllCommucator() 
        {
            lock (lockObject)
            {
                foreach (Commucator commucator in commucators.Values)
                {
                    commucator.UnExecute();
                }
                commucators.Clear();
                notExecuteCommucatorList.Clear();
            }
        }

        /// <summary>
        /// True from the start of a download until that commucator raises its close event.
        /// </summary>
        private bool isBusy = false;


    }
}
