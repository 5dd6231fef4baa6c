/*
 * Makes a skybox from six pictures, one per face button (ButtonEx.ButtonType tells the face). OK
 * saves them as 0.jpg to 5.jpg (right, left, up, down, front, back) into a folder of that name
 * among the user's skyboxes, the place the viewport background page lists them from (it is chosen
 * there as the view's background).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public partial class CustomSkyBoxWindow : Window
    {
        /// <summary>
        /// 天空盒各面图片的文件序号
        /// </summary>
        private static readonly ButtonType[] FaceOrder =
        {
            ButtonType.SkyboxRight, ButtonType.SkyboxLeft, ButtonType.SkyboxUp,
            ButtonType.SkyboxDown, ButtonType.SkyboxFront, ButtonType.SkyboxBack
        };

        private Dictionary<ButtonType, string> _faceImages = new Dictionary<ButtonType, string>();

        public CustomSkyBoxWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 用户天空盒目录
        /// </summary>
        public static string GetCustomSkyboxDirectory()
        {
            string is32OrIs64 = Environment.Is64BitProcess ? "64" : "32";
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                @"\HoteamSoft\SView Designer\" + is32OrIs64 + @"\background\skyboxes\";
        }

        private void FaceButton_Click(object sender, RoutedEventArgs e)
        {
            ButtonEx button = sender as ButtonEx;
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "图片(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";
            if (button != null && dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel && dlg.CheckFileExists)
            {
                _faceImages[button.ButtonType] = dlg.FileName;
                ImageBrush brush = new ImageBrush(new BitmapImage(new Uri(dlg.FileName)));
                button.Background = brush;
                button.Content = "";
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string name = textBox_Name.Text.Trim();
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(ControlResource.FindString("CustomSkyBox_NameError"));
                return;
            }
            foreach (ButtonType face in FaceOrder)
            {
                if (!_faceImages.ContainsKey(face))
                {
                    MessageBox.Show(ControlResource.FindString("CustomSkyBox_ImageMissing"));
                    return;
                }
            }
            string directory = GetCustomSkyboxDirectory() + name;
            Directory.CreateDirectory(directory);
            for (int i = 0; i < FaceOrder.Length; i++)
            {
                SaveAsJpeg(_faceImages[FaceOrder[i]], Path.Combine(directory, i + ".jpg"));
            }

            DialogResult = true;
        }

        private static void SaveAsJpeg(string source, string target)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(source);
            image.EndInit();
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream stream = new FileStream(target, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
