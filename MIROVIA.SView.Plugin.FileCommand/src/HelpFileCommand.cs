/*
 * Opens the bundled help page. On execute it takes the view control, starts Help\index.html under
 * the application's base directory through the shell as a file URI, and closes the command at
 * once. If the page is missing, nothing opens and no message appears.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Ionic.Zip;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class HelpFileCommand : SAsyncCommand
    {
        #region 任务变量

        private SViewControl sviewControl;

        #endregion
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            OpenLocalHtmlFile();
            Close();
            
        }
        private void OpenLocalHtmlFile()
        {
            string filepath = AppDomain.CurrentDomain.BaseDirectory + "Help\\index.html";
            if (File.Exists(filepath))
            {
                System.Diagnostics.Process.Start("file:\\\\\\" + filepath);
            }
        }
    }
}
