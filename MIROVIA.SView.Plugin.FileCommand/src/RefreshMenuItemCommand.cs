/*
 * Runs as a command that stores the manager's view control and closes itself at once; its
 * asynchronous part does nothing.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using System.Windows.Controls;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace MIROVIA.SView.Plugin.FileCommand
{
    internal class RefreshMenuItemCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            this.sviewControl = this.GetManager().GetSView();
            Close();
        }
    }
}
