/*
 * Replaces the loaded animation data with data read from a file the user picks. If animations
 * already exist, the user is first offered a save. On confirming the dialog, the current data is
 * cleared, the top model is restored and the file is read. A read file whose animation name is
 * neither "DefaultName" nor the scene's name is rejected: the data is reset and the file path
 * cleared. The animation is then renamed to the scene, and record listeners are notified after the
 * clear and again after a successful read.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using SyriNex;
using M3DCLI;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SAnimationOpenCommand : SAsyncCommand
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

            CCLISimulationAnimationManager saManager = sviewControl.AnimationAPI.GetSAManager();
            if (null == saManager)
            {
                return;
            }

            // ask to save the current animation first if any animation has been recorded
            string warningMsg = ControlResource.FindString("Msg_IsSave");
            // The save prompt appears only when animations exist. Answering No continues to the
            // open dialog without saving.
            if (saManager.HasAnimations() && System.Windows.Forms.MessageBox.Show(warningMsg,
                "SViewDesigner", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                sviewControl.AnimationAPI.SaveSAFile();
            }

            //first show the open file dialog
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Title = ControlResource.FindString("Open");
            openDialog.Filter = ControlResource.FindString("AnimationFilter");
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The current data is cleared before reading, so a failed read leaves the
                // animation empty.
                saManager.ClearData();

                sviewControl.AnimationAPI.FireRecordEvent();

                // now must restore top model
                sviewControl.GetTopModel().Restore(true);

                string loadingPath = openDialog.FileName;
                if (saManager.ReadFromFile(loadingPath))
                {
                    saManager.SetSAFilePath(loadingPath);
                    string sceneName = sviewControl.GetTopModel().GetName();
                    string animationName = saManager.GetName();
                    //if read the file successful,check the model and animation whether coincide.
                    if (animationName != "DefaultName" && animationName != sceneName)
                    {
                        warningMsg = ControlResource.FindString("Msg_OpenFailed");
                        System.Windows.Forms.MessageBox.Show(warningMsg);
                        saManager.InitData();
                        saManager.SetSAFilePath("");
                    }
                    // Runs whether or not the name check passed, so the animation always takes the
                    // scene's name after a successful read.
                    saManager.SetName(sceneName);

                    sviewControl.AnimationAPI.FireRecordEvent();
                }
                else
                {
                    warningMsg = ControlResource.FindString("Msg_OpenFailed");
                    System.Windows.Forms.MessageBox.Show(warningMsg);
                }
            }
            // Reached whether the dialog was confirmed or cancelled.
            openDialog.Dispose();
            Close();
        }
    }
}
