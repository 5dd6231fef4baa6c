/*
 * Carries a transparency value: setting Percent applies it to every selected model, and running
 * the command just closes it.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    class MaterialTransparentControlCommand : SAsyncCommand
    {
        /// <summary>
        /// 功能区透明度滑块的值(0-255)，设到所选模型上；在命令开始之前设置，工具栏开始时读回的即是新值
        /// </summary>
        public double Percent
        {
            set
            {
                SViewControl control = GetManager().GetSView();
                foreach (M3DCLI.SModel model in control.Selector.GetModels())
                {
                    // The 0–255 value becomes the alpha, e.g. 255 gives 1.0 and 51 gives 0.2.
                    model.SetAlpha((float)(value / 255.0));
                }
                control.Refresh();
            }
        }

        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            Close();
        }
    }
}
