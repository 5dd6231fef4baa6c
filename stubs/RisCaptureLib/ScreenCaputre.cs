/*
 * Stand-in for RisCaptureLib, a screen-capture library that can't be had. The real library lets
 * the user drag a rectangle over a frozen copy of the screen; this plain stand-in does not rebuild
 * that overlay. StartCaputre copies the primary screen (the top-left area of defaultSize when one
 * is given, else the whole screen) and raises ScreenCaputred with the picture.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace RisCaptureLib
{
    /// <summary>
    /// Carries the captured picture.
    /// </summary>
    public class ScreenCaputredEventArgs : EventArgs
    {
        public ScreenCaputredEventArgs(BitmapSource bmp)
        {
            Bmp = bmp;
        }

        public BitmapSource Bmp { get; private set; }
    }

    public class ScreenCaputre
    {
        public event EventHandler<ScreenCaputredEventArgs> ScreenCaputred;

        /// <summary>
        /// Captures the screen. timeOutSeconds bounds the real library's interactive selection; the
        /// stand-in captures at once.
        /// </summary>
        public void StartCaputre(int timeOutSeconds, System.Windows.Size? defaultSize)
        {
            System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            int width = bounds.Width;
            int height = bounds.Height;
            if (defaultSize.HasValue)
            {
                width = Math.Max(1, Math.Min(width, (int)defaultSize.Value.Width));
                height = Math.Max(1, Math.Min(height, (int)defaultSize.Value.Height));
            }

            BitmapSource source;
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(bounds.Left, bounds.Top, 0, 0, new System.Drawing.Size(width, height));
                }
                IntPtr hBitmap = bitmap.GetHbitmap();
                try
                {
                    source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
            source.Freeze();

            EventHandler<ScreenCaputredEventArgs> handler = ScreenCaputred;
            if (handler != null)
            {
                handler(this, new ScreenCaputredEventArgs(source));
            }
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
