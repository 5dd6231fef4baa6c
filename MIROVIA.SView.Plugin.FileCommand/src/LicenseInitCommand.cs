/*
 * Runs the license initialisation check: takes the view control, passes it to
 * License.InitCheckLicense, ignores the returned state and closes the command.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class LicenseInitCommand: SAsyncCommand
    {
        #region 任务变量

        private SViewControl sviewControl;

        #endregion
        protected override void OnAsyncExecute(string[] arg0)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            License.InitCheckLicense(sviewControl);
            
            Close();
        }
    }
}
