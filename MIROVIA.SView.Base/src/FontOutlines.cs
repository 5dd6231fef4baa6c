/*
 * Draws extruded 3D text with OpenGL display lists built from Windows glyph outlines. Each built
 * font is cached as an entry keyed by device context, render context, face, pixel height,
 * deviation and extrusion, so later calls with the same settings reuse the lists. DrawText turns a
 * point size into a pixel height, finds or builds the entry, sets the list base and calls one list
 * per character. It then returns the glyph metrics of that entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharpGL;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// Cache record: the fields used as the lookup key, plus the base of the display lists built
    /// for character codes 0 to 254 and their metrics.
    /// </summary>
    class FontOutlineEntry
    {
        /// <summary>
        /// The device context this font outline entry is created for.
        /// </summary>
        public IntPtr HDC { get; set; }

        /// <summary>
        /// The render context this font outline entry is created for.
        /// </summary>
        public IntPtr HRC { get; set; }

        /// <summary>
        /// The font face name.
        /// </summary>
        public string FaceName { get; set; }

        /// <summary>
        /// The font height.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// The list base of all of the display lists.
        /// </summary>
        public uint ListBase { get; set; }

        /// <summary>
        /// The number of display lists this font builds.
        /// </summary>
        public uint ListCount { get; set; }

        /// <summary>
        /// The deviation.
        /// </summary>
        public float Deviation { get; set; }

        /// <summary>
        /// The extrusion value.
        /// </summary>
        public float Extrusion { get; set; }

        /// <summary>
        /// The font outline format flag.
        /// </summary>
        public FontOutlineFormat FontOutlineFormat { get; set; }

        /// <summary>
        /// The glyph metrics.
        /// </summary>
        public GLYPHMETRICSFLOAT[] GlyphMetrics { get; set; }
    }

    public class FontOutlines
    {
        private readonly List<FontOutlineEntry> fontOutlineEntries = new List<FontOutlineEntry>();

        /// <summary>
        /// A temporary GDI font is selected into the context's device context, and
        /// wglUseFontOutlines turns codes 0 to 254 into display lists starting at listBase, filling
        /// one metrics record per glyph.
        /// </summary>
        private FontOutlineEntry CreateFontOutlineEntry(OpenGL gl, string faceName, int height, float deviation, float extrusion, FontOutlineFormat fontOutlineFormat)
        {
            //  Make sure the OpenGL context is current. Forgetting to do this
            //  probably the most frequent cause of crashes we experience.
            gl.MakeCurrent();

            // Create the font.
            IntPtr font = Win32.CreateFont(height, 0, 0, 0, 0, 0, 0, 0, 1, 8, 0, 5, 2, faceName);

            // Select it into the device context.
            IntPtr oldFont = Win32.SelectObject(gl.RenderContextProvider.DeviceContextHandle, font);

            // Generate the display lists
            uint listBase = gl.GenLists(255);

            // Create the glyph metrics.
            GLYPHMETRICSFLOAT[] metrics = new GLYPHMETRICSFLOAT[255];

            // Build the font.
            Win32.wglUseFontOutlines(gl.RenderContextProvider.DeviceContextHandle, 0, 255, listBase, deviation, extrusion, (int)fontOutlineFormat, metrics);

            // Tidy up - don't forget to re-select the old font before deleting the object!
            Win32.SelectObject(gl.RenderContextProvider.DeviceContextHandle, oldFont);
            // The old font is restored before the new one is deleted, because a font still
            // selected into a device context should not be deleted; the built display lists keep
            // the glyph geometry.
            Win32.DeleteObject(font);

            // Create the new font entry.
            FontOutlineEntry entry = new FontOutlineEntry()
            {
                HDC = gl.RenderContextProvider.DeviceContextHandle,
                HRC = gl.RenderContextProvider.RenderContextHandle,
                FaceName = faceName,
                Height = height,
                ListBase = listBase,
                ListCount = 255,
                Deviation = deviation,
                Extrusion = extrusion,
                FontOutlineFormat = fontOutlineFormat,
                GlyphMetrics = metrics
            };

            // Add the entry to the font outline entry list.
            fontOutlineEntries.Add(entry);

            // Return the new entry.
            return entry;
        }

        /// <summary>
        /// Same drawing as the overload below; the glyph metrics are discarded.
        /// </summary>
        public void DrawText(OpenGL gl, string faceName, float fontSize, float deviation, float extrusion, string text)
        {
            GLYPHMETRICSFLOAT[] metrics;
            this.DrawText(gl, faceName, fontSize, deviation, extrusion, text, out metrics);
        }

        /// <summary>
        /// Worked height: 12 pt times 96/72 gives 16 pixels, and 10.5 pt gives 14. The lookup
        /// compares the face name case-insensitively and deviation and extrusion as exact floats,
        /// and the outline format is not part of the key, so entries from here are always polygon
        /// outlines. Text is drawn at the current modelview transform, and glyphMetrics is the
        /// cached array itself, shared by every call that uses the entry.
        /// </summary>
        public void DrawText(OpenGL gl, string faceName, float fontSize, float deviation, float extrusion, string text, out GLYPHMETRICSFLOAT[] glyphMetrics)
        {
            // Convert the font size to the height required to generate the font,
            // where 1 inch = 72 pts and the power scaling is 96dpi.
            int fontHeight = (int)(fontSize * (96.0f / 72.0f));

            // Get the font outline object we want to use.
            FontOutlineEntry outline = fontOutlineEntries.Where(delegate(FontOutlineEntry fbe) { return fbe.HDC == gl.RenderContextProvider.DeviceContextHandle && fbe.HRC == gl.RenderContextProvider.RenderContextHandle && string.Compare(fbe.FaceName, faceName, StringComparison.OrdinalIgnoreCase) == 0 && fbe.Height == fontHeight && fbe.Deviation == deviation && fbe.Extrusion == extrusion; }).ToList().FirstOrDefault();

            // If we don't have one, create it.
            if (outline == null)
                outline = CreateFontOutlineEntry(gl, faceName, fontHeight, deviation, extrusion, FontOutlineFormat.Polygons);

            // Set the list base.
            gl.ListBase(outline.ListBase);

            // Write the text with display lists
            byte[] buffer = text.Select(c => (byte)c).ToArray();
            // Each char is cast to a byte, keeping its low 8 bits, so 'A' (65) calls list listBase
            // + 65. Each glyph list ends by moving on to the next character position, and empty
            // text calls no lists.
            gl.CallLists(buffer.Length, buffer);

            //  Flush OpenGL.
            gl.Flush();

            // Set the overparam.
            glyphMetrics = outline.GlyphMetrics;
        }
    }
}
