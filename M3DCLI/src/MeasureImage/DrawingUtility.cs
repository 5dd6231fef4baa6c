/*
 * Measures the 2D extent of a measure label's text, for the engine's measure text callback
 * (MeasureImageHelper.MeasureText): the text is laid out in the given font and pixel size, and
 * the rectangle runs from the origin to its width and height.
 */
using System.Drawing;
using MIROVIA.SView.MeasureImage.Model2D;

namespace MIROVIA.SView.MeasureImage
{
    public static class DrawingUtility
    {
        public static Rect2D Measure2DText(string text, float fontSize, string fontName)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(fontName, fontSize, GraphicsUnit.Pixel))
            {
                SizeF size = graphics.MeasureString(text, font);
                return new Rect2D(new Point2D(0, 0), new Point2D(size.Width, size.Height));
            }
        }
    }
}
