/*
 * Saves the current scene: OnExecute takes the view from the manager, has an SSceneWriter write
 * the scene file for the view's ReadFilePath, then closes the command.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using System.Windows;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class SaveSceneCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            SaveScene();
            this.Close();
        }
        private void SaveScene()
        {
            SSceneWriter writer = new SSceneWriter(_sviewControl, _sviewControl.ReadFilePath);
            writer.WriteSceneFile();
        }
    }
}
