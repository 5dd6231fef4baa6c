using System.Collections.Generic;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// 材质颜色：选择颜色，设置为所选模型材质的漫反射颜色（模型没有材质时设置模型颜色）。
    /// </summary>
    public class MaterialModelColorCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            List<SModel> models = sviewControl.Selector.GetModels();
            if (models.Count > 0)
            {
                System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Color color = new Color(dlg.Color.R / 255.0f, dlg.Color.G / 255.0f, dlg.Color.B / 255.0f, 1.0f);
                    SetMaterialColor(models, color);
                }
            }
            Close();
        }

        private void SetMaterialColor(List<SModel> models, Color color)
        {
            foreach (SModel model in models)
            {
                SMaterial material = sviewControl.ResourceManager.GetMaterial(model);
                if (material is SPhongMaterial)
                {
                    (material as SPhongMaterial).SetDiffuseColor(color);
                }
                else if (material is SPhysicsMaterial)
                {
                    (material as SPhysicsMaterial).SetDiffuseColor(color);
                }
                else if (material is SMatCapMaterial)
                {
                    (material as SMatCapMaterial).SetDiffuseColor(color);
                }
                else
                {
                    model.SetColor(color);
                }
            }
            sviewControl.Refresh();
        }
    }
}
