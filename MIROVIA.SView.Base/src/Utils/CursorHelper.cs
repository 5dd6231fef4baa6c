/*
 * Makes a mouse cursor from an image file. The image is re-encoded as PNG and wrapped in a
 * one-entry .cur container (6-byte header and a 16-byte entry holding the size and hot spot),
 * which WPF's Cursor reads from a stream.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Input;

namespace MIROVIA.SView.Base.Utils
{
    public static class CursorHelper
    {
        public static Cursor CreateCursor(string filePath, int xHotSpot, int yHotSpot)
        {
            byte[] png;
            int width, height;
            using (Bitmap bitmap = new Bitmap(filePath))
            using (MemoryStream pngStream = new MemoryStream())
            {
                bitmap.Save(pngStream, ImageFormat.Png);
                png = pngStream.ToArray();
                width = bitmap.Width;
                height = bitmap.Height;
            }

            MemoryStream cursorStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(cursorStream);
            writer.Write((short)0);                     // reserved
            writer.Write((short)2);                     // 2 = cursor
            writer.Write((short)1);                     // image count
            writer.Write((byte)(width >= 256 ? 0 : width));
            writer.Write((byte)(height >= 256 ? 0 : height));
            writer.Write((byte)0);                      // colour count
            writer.Write((byte)0);                      // reserved
            writer.Write((short)xHotSpot);
            writer.Write((short)yHotSpot);
            writer.Write(png.Length);
            writer.Write(22);                           // image offset: 6 + 16
            writer.Write(png);
            writer.Flush();
            cursorStream.Position = 0;
            return new Cursor(cursorStream);
        }
    }
}
