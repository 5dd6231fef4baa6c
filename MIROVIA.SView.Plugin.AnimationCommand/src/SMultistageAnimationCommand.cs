/*
 * Toggles the animation API's evaluate flag, flipping whatever value is currently set.
 */
using System.Windows;
using MIROVIA.SView.Base;
using AnimationDesignerCLI;
using System.Windows.Forms;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SMultistageAnimationCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {

        }
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            // Without a view nothing changes, but the command still closes.
            if (sviewControl != null)
            {
                bool isEvaluate = sviewControl.AnimationAPI.GetEvaluateFlag();
                sviewControl.AnimationAPI.SetEvaluateFlag(!isEvaluate);
            }
            Close();
        }
    }
}
