/*
 * Toggles the animation API's recording UI visibility, then closes; without a view or animation
 * API it only closes.
 */
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class SSetTranscribeCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            if (sviewControl != null && (sviewControl.AnimationAPI != null))
            {
                // Reading then negating means two runs restore the previous visibility.
                sviewControl.AnimationAPI.SetShowRecUI(!sviewControl.AnimationAPI.GetShowRecUI());

            }
            Close();
        }
    }
}
