/*
 * Deletes each non-null view in SModelViewList, then clears the list and closes. For each view it
 * optionally records an undo entry, removes the view from the ViewPage pane and the view manager,
 * and deletes links that target its ID. When Undo is set, all deletions form one undo step named
 * after the first view in the list.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using System.Collections.Generic;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class API_SDeleteViewCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        #endregion

        #region Interface Parameter
        /// <summary>
        /// 最终要删除的视图
        /// </summary>
        public List<SModelView> SModelViewList
        {
            set;
            get;
        }

        /// <summary>
        /// 是否可撤销
        /// </summary>
        public bool Undo
        {
            set;
            get;
        }
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            // A null or empty list goes straight to Close, and no undo record is opened.
            if (SModelViewList != null && SModelViewList.Count > 0)
            {
                CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
                if (Undo == true)
                {
                    // The step label reads element 0, so that element must be non-null here, even
                    // though null entries later in the loop are skipped.
                    unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_DeleteView") + "-" + SModelViewList[0].GetName());
                }
                for (int i = 0; i < SModelViewList.Count; i++)
                {
                    SModelView view = SModelViewList[i];
                    if(view != null)
                    {
                        if (Undo == true)
                        {
                            // The undo entry is recorded before the view is removed from the pane,
                            // the manager and its links.
                            unDoRecorder.DeleteModelView(view, sviewControl.GetTopModel());
                        }

                        EditObjectToPane("ViewPage", "", "", view, (int)SPaneEditType.REMOVE, true);

                        sviewControl.ModelViewManager.RemoveView(view);

                        // Links are matched by the view's ID text together with the "view" target
                        // kind, so links pointing at this view are dropped with it.
                        sviewControl.LinkManager.DeleteLinkByTarget(view.GetID().ToString(), "view");
                    }
                }

                // Clearing the list means that running the same command instance a second time
                // deletes nothing.
                SModelViewList = null;
                if (Undo == true)
                {
                    unDoRecorder.EndRecord(true);
                }
            }

            Close();
        }
    }
}
