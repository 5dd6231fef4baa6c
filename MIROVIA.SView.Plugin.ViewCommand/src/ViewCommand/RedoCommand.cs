/*
 * Redoes StepCount undo-manager steps, one Redo call per step, then refreshes the view and closes.
 * With the default of 1 it redoes a single step, and with zero or a negative count it performs no
 * redo but still refreshes.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using SyriNex;
using System.Windows;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class RedoCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;

        private int stepCount = 1;
        #endregion

        #region interface parameter
        public int StepCount
        {
            set { stepCount = value; }
            get { return stepCount; }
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

            // Refresh runs once after all the steps, not after each Redo.
            for (int i = 0; i < stepCount; i++)
            {
                sviewControl?.UnDoManager.Redo();
            }
            sviewControl.Refresh();
            Close();
        }
    }
}
