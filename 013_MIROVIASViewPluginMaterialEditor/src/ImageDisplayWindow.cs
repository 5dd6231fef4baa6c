/*
 * Shows a picture file in a plain window. LoadImage decodes the file at 10 by 10 pixels and sets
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
            // Decoding at this size means the window displays a 10 by 10 pixel version of the
            // file, scaled to fit.
            bitmapImage.DecodePixelHeight = 10;
            bitmapImage.DecodePixelWidth = 10;
            bitmapImage.EndInit();
            DisplayImage.Source = bitmapImage;
        }
    }
}
