/*
 * Saves the current animation data through AnimationAPI.SaveSAFile and shows a success message
 * only when it returns 0. Any other return value closes the command silently.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using SyriNex;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SAnimationSaveCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            MIROVIA.SView.Base.SViewControl sviewControl = GetManager().GetSView();

            if (null == sviewControl || null == sviewControl.AnimationAPI || null == sviewControl.GetTopModel())
            {
                return;
            }

            if (sviewControl.AnimationAPI.SaveSAFile() == 0)
            {
                System.Windows.Forms.MessageBox.Show(ControlResource.FindString("Msg_SaveSuccess"));
            }

            Close();
        }
    }
}
