/*
 * Shows a picture file in a plain window. LoadImage decodes the file at its natural size and sets
 * the result as the Image control's source.
 */
using System.Windows;
using System;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// ImageDisplayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImageDisplayWindow : Window
    {
        public ImageDisplayWindow()
        {
            InitializeComponent();
        }

        public void LoadImage(string path)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(path);
            // A decode size of 0 keeps the file's own pixel dimensions, so the window displays
            // the full picture.
            bitmapImage.DecodePixelHeight = 0;
            bitmapImage.DecodePixelWidth = 0;
            bitmapImage.EndInit();
            DisplayImage.Source = bitmapImage;
        }
    }
}
