/*
 * Shared base for the merge commands. On execute it caches the view control, and it holds the
 * worker thread, leaf count, progress flag and pane-visibility callback that subclasses use.
 * Progress callers read GetProcessShow, GetMergePercent and GetTitle, which subclasses may
 * override.
 */
using System.Collections;
using System.Threading;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class BaseCommand : SAsyncCommand
    {
        protected SViewControl sviewControl;
        protected Thread thread;
        /// <summary>
        /// Number of leaf models taking part in the current merge, set by subclasses from
        /// GetMergeCount.
        /// </summary>
        protected int mergeCount = 0;
        protected int currentStep = 0;
        protected bool isShow = false;
        
        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
        }

        public bool GetProcessShow()
        {
            return isShow;
        }

        public delegate void PaneVisiblityHandle(string paneName, bool isVisibly);

        /// <summary>
        /// 界面显示事件
        /// </summary>
        protected event PaneVisiblityHandle PaneVisiblityEvent;
        
        /// <summary>
        /// 计算合并数量
        /// </summary>
        public virtual int GetMergeCount(ArrayList models)
        {
            int count = 0;
            // Counts leaves recursively. A model with a null or empty children list counts as 1;
            // otherwise its children are counted instead. A model with one leaf child and one
            // child holding two leaves gives 3, and null entries add nothing.
            foreach (SModel model in models)
            {
                if (model != null)
                {
                    ArrayList children = model.GetChildren();
                    if (children != null && children.Count > 0)
                    {
                        count += GetMergeCount(children);
                    }
                    else
                    {
                        count += 1;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 获得合并百分比
        /// </summary>
        public virtual double GetMergePercent()
        {
            // The default reports 100 and tracks no progress.
            return 100;
        }

        /// <summary>
        /// 获得标题
        /// </summary>
        public virtual string GetTitle()
        {
            return "";
        }

        public void SetPaneVisiblityHandle( PaneVisiblityHandle function)
        {
            // Plain assignment replaces any earlier handler rather than adding to it.
            PaneVisiblityEvent = function;
        }

        protected void SetPaneVisibly(string paneName, bool isVisibly)
        {
            // With no handler set, the visibility request is ignored.
            if (PaneVisiblityEvent != null)
            {
                PaneVisiblityEvent( paneName,  isVisibly);
            }
        }
    }
}
