/*
 * Decal page of DecalCommand: the command hands the face clicked in the view and the point on it
 * (SetDecalInfo); OK puts the chosen picture there as an image of the given size in the scene.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using SyriNex;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public partial class DecalSettingControl : UserControl
    {
        private SViewControl _sviewControl;
        private DecalCommand _cmd;
        private SFace _face;
        private Vector3 _position;

        public DecalSettingControl()
        {
            InitializeComponent();
        }

        public void SetSViewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        public void SetCommand(DecalCommand cmd)
        {
            _cmd = cmd;
        }

        public void InitControl()
        {
            _face = null;
            _position = null;
            textBox_Position.Text = "";
        }

        /// <summary>
        /// 设置贴花所在的面和位置
        /// </summary>
        public void SetDecalInfo(SFace face, Vector3 position)
        {
            _face = face;
            _position = position;
            textBox_Position.Text = string.Format("{0:F},{1:F},{2:F}", position.m_x, position.m_y, position.m_z);
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "图片(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel && dlg.CheckFileExists)
            {
                textBox_ImagePath.Text = dlg.FileName;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            float width;
            float height;
            if (_face == null || _position == null || string.IsNullOrEmpty(textBox_ImagePath.Text))
            {
                MessageBox.Show(ControlResource.FindString("Decal_SelectFaceAndPicture"));
                return;
            }
            if (!float.TryParse(textBox_Width.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out width) || width <= 0
                || !float.TryParse(textBox_Height.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out height) || height <= 0)
            {
                MessageBox.Show(ControlResource.FindString("Decal_SizeError"));
                return;
            }
            SImage image = _sviewControl.ModelManager.CreateImage();
            if (image != null)
            {
                image.SetName("DECAL:" + System.IO.Path.GetFileName(textBox_ImagePath.Text));
                image.SetImagePath(textBox_ImagePath.Text);
                image.SetImageSize(_position, new Vector2(width, height));
                _sviewControl.ModelManager.AddToTemp(image);
                image.SetAllowScall(false);
                image.SetAllowRotate(false);
            }
            _sviewControl.HideIndicator();
            InitControl();
            _sviewControl.Refresh();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _cmd.Close();
        }
    }
}
