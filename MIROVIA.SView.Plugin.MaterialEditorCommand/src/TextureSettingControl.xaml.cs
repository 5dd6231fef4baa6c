/*
 * Texture page of MaterialTextureCommand: a picture file, chosen here or picked from a model in the
 * view (NeedPickTexture; the command reads the picked model's diffuse map and hands its path to
 * SetTexturePath), is put as the diffuse map on the materials of the selected models.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public partial class TextureSettingControl : UserControl
    {
        private SViewControl _sviewControl;
        private MaterialTextureCommand _cmd;

        public TextureSettingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 是否从模型拾取贴图
        /// </summary>
        public bool NeedPickTexture
        {
            get { return toggleButtonPickTexture.IsChecked == true; }
            set { toggleButtonPickTexture.IsChecked = value; }
        }

        public void SetSViewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        public void SetCommand(MaterialTextureCommand cmd)
        {
            _cmd = cmd;
        }

        /// <summary>
        /// 显示拾取到的贴图路径
        /// </summary>
        public void SetTexturePath(string path)
        {
            textBox_TexturePath.Text = path;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "图片(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel && dlg.CheckFileExists)
            {
                textBox_TexturePath.Text = dlg.FileName;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string path = textBox_TexturePath.Text;
            List<SModel> models = _sviewControl.Selector.GetModels();
            if (string.IsNullOrEmpty(path) || models.Count == 0)
            {
                MessageBox.Show(ControlResource.FindString("Texture_SelectModelAndPicture"));
                return;
            }
            STexture texture = _sviewControl.ResourceManager.GetOrCreateTexture(path, STexture.TEXTURE_2D);
            foreach (SModel model in models)
            {
                SMaterial material = _sviewControl.ResourceManager.GetMaterial(model);
                if (material is SPhongMaterial)
                {
                    (material as SPhongMaterial).SetDiffuseMap(texture);
                }
                else if (material is SPhysicsMaterial)
                {
                    (material as SPhysicsMaterial).SetDiffuseMap(texture);
                }
            }
            _sviewControl.Refresh();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _cmd.Close();
        }
    }
}
