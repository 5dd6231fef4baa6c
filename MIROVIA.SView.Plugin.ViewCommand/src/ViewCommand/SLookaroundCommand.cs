/*
 * Copies the Lookaround flag onto the control's Lookaround property and closes at once. The flag
 * defaults to false, so running the command without setting it turns look-around off. When no
 * control is available the flag is not applied, but the command still closes.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using Microsoft.Win32;
using System.Windows.Controls.Ribbon;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    public class SLookaroundCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        /// <summary>
        /// Applied only when OnExecute runs, so a later change has no effect until the next
        /// execution.
        /// </summary>
        private bool lookaround = false;        //环视标识
        #endregion

        #region interface parameter
        /// <summary>
        /// 环视标识
        /// </summary>
        public bool Lookaround
        {
            set 
            {
                lookaround = value;
            }
            get
            {
                return lookaround;
            }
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

            if(sviewControl != null)
            {
                sviewControl.Lookaround = lookaround;
            }
            Close();
        }
    }
}
