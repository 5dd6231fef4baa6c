/*
 * Merges the faces of the selected models on a background thread. OnExecute runs the base setup
 * and then starts MergeThread. That thread calls SetBlock, keeps only the selected SModel shapes
 * whose parent is not also selected, stores their count from GetMergeCount, passes them to
 * sMerge.MergeFaces and closes the command. An empty selection sets bMerge to false and closes at
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using SyriNex;
using System.Threading;
using System.Windows;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class SurfaceMergeCommand:MergeCommand
    {
        /// <summary>
        /// Set to false only when the selection is empty.
        /// </summary>
        public bool bMerge = true;

        public SurfaceMergeCommand():base()
	    {

	    }
        #region 系统函数
        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            base.OnExecute();
            ExcuteMerge();
        }
        #endregion
        #region 执行第二部命令
        public override void Close()
        {
            base.Close();
        }
        #endregion


        #region 执行合并过程
        private void ExcuteMerge()
        {
            isShow = true;
            // The thread and isShow fields come from the base class; the merge runs off the
            // calling thread.
            thread = new Thread(new ThreadStart(MergeThread));
            thread.Start();
        }

        private void MergeThread()
        {
            SetBlock();
            //获取选择的shape集合
            List<M3DCLI.SShape> selectedShapes = sviewControl.Selector.GetShapes();
            if (selectedShapes == null || selectedShapes.Count == 0)
            {
                bMerge = false;
                Close();
                return;
            }
            ArrayList models = new ArrayList();
            foreach (M3DCLI.SShape shape in selectedShapes)
            {
                // The exact type comparison leaves out anything that is only derived from SModel.
                if (shape != null && shape.GetType() == typeof(M3DCLI.SModel))
                {
                    M3DCLI.SModel model = shape as M3DCLI.SModel;
                    // Skipping a model whose parent is also selected keeps each subtree to one
                    // entry; selecting assembly A and its child B passes only A.
                    if (!selectedShapes.Contains(model.GetParent()))
                    {
                        models.Add(shape as M3DCLI.SModel);
                    }
                }
            }
            // The count is taken from the filtered list before the merge runs.
            mergeCount = GetMergeCount(models);
            sMerge.MergeFaces(models);
            Close();
        }
        #endregion

    }
}
