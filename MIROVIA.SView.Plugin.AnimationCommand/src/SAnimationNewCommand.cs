/*
 * Starts a new simulation animation file. Any animation already loaded is auto-saved first, and
 * the user then picks a target file, with a confirmation if it already exists. The animation
 * manager is then reset and bound to that path. The top model is restored, its name becomes the
 * animation's name, and listeners are told through the record event.
 */
using System.Windows;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Forms;
using System.IO;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SAnimationNewCommand : SAsyncCommand
    {

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute() 
        {
            SViewControl viewControl = GetManager().GetSView();
            if (viewControl == null || viewControl.AnimationAPI == null || viewControl.GetTopModel() == null)
            {
                // Needs a view, its animation API and a top model; any missing one ends the
                // command without calling Close.
                return;
            }
            CCLISimulationAnimationManager animationManager = viewControl.AnimationAPI.GetSAManager();
            if (animationManager == null)
            {
                return;
            }

            //判断之前是否有动画，有则自动保存
            if (animationManager.HasAnimations())
            {
                viewControl.AnimationAPI.AutoSaveSAFile();
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = ControlResource.FindString("Create");
            saveFileDialog.Filter = ControlResource.FindString("AnimationFilter");
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string sFileName = saveFileDialog.FileName;
                string message = ControlResource.FindString("Msg_FileIsExist");
                // Short-circuit: the overwrite prompt appears only when the chosen file already
                // exists. A new path, or a "Yes" to the prompt, both go ahead.
                if (!System.IO.File.Exists(sFileName) || System.Windows.Forms.MessageBox.Show(message, "SViewDesigner", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // InitData clears the manager before the new path is set, so the old animation
                    // data does not carry over into the new file.
                    animationManager.InitData();
                    animationManager.SetSAFilePath(sFileName);
                    // The name is read before Restore and is then applied to the freshly
                    // initialised animation.
                    string name = viewControl.GetTopModel().GetName();
                    viewControl.GetTopModel().Restore(true);
                    animationManager.SetName(name);
                    viewControl.AnimationAPI.FireRecordEvent();
                }
            }
            // Reached whether or not the dialog was confirmed, so the dialog is always disposed
            // and the command closed.
            saveFileDialog.Dispose();
            Close();
        }
    }
}
