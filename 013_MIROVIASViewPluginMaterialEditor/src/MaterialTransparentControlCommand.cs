using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    class MaterialTransparentControlCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] arg0)
        {
            
        }

        public override void OnExecute()
        {
            Close();
        }
    }
}
