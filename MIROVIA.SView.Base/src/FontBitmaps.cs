/*
 * Draws flat screen-space text with OpenGL bitmap display lists built from a Windows font. Each
 * built font is cached as an entry keyed by device context, render context, face and pixel height.
 * DrawText finds or builds the entry, then swaps in a pixel-sized orthographic projection and an
 * identity modelview. It turns off lighting, texturing and depth testing, sets the raster position
 * and calls one list per character. Afterwards it restores the pushed attributes and matrices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharpGL;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// Cache record: the key fields plus the base of the bitmap display lists built for character
    /// codes 0 to 254.
    /// </summary>
    class FontBitmapEntry
    {
        /// <summary>
        /// The device context this font bitmap entry is created for.
        /// </summary>
        public IntPtr HDC { get; set; }

        /// <summary>
        /// The render context this font bitmap entry is created for.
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
    }


    public class FontBitmaps
    {
        private readonly List<FontBitmapEntry> fontBitmapEntries = new List<FontBitmapEntry>();

        /// <summary>
        /// A temporary GDI font is selected into the context's device context, and
        /// wglUseFontBitmaps builds one bitmap display list per code from 0 to 254 starting at
        /// listBase.
        /// </summary>
        private FontBitmapEntry CreateFontBitmapEntry(OpenGL gl, string faceName, int height)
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

            // Build the font.
            Win32.wglUseFontBitmaps(gl.RenderContextProvider.DeviceContextHandle, 0, 255, listBase);

            // Tidy up - don't forget to re-select the old font before deleting the object!
            Win32.SelectObject(gl.RenderContextProvider.DeviceContextHandle, oldFont);
            // The old font is restored before the temporary font is deleted; the bitmap lists stay
            // usable after deletion.
            Win32.DeleteObject(font);

            // Create the new font entry.
            FontBitmapEntry entry = new FontBitmapEntry()
            {
                HDC = gl.RenderContextProvider.DeviceContextHandle,
                HRC = gl.RenderContextProvider.RenderContextHandle,
                FaceName = faceName,
                Height = height,
                ListBase = listBase,
                ListCount = 255
            };

            // Add the entry to the font bitmap entry list.
            fontBitmapEntries.Add(entry);

            // Return the new entry.
            return entry;
        }



        /// <summary>
        /// x and y are window pixels measured from the bottom-left corner, because of the
        /// orthographic mapping set up below. Worked height: 12 pt times 96/72 gives 16 pixels, and
        /// the cache lookup compares the face case-insensitively and the height exactly.
        /// </summary>
        public void DrawText(OpenGL gl, int x, int y, float r, float g, float b, string faceName, float fontSize, string text)
        {
            // Convert the font size to the height required to generate the font,
            // where 1 inch = 72 pts and the power scaling is 96dpi.
            int fontHeight = (int)(fontSize * (96.0f / 72.0f));

            // Get the font bitmap object we want to use.
            FontBitmapEntry bitmap = fontBitmapEntries.Where(delegate(FontBitmapEntry fbe) { return fbe.HDC == gl.RenderContextProvider.DeviceContextHandle && fbe.HRC == gl.RenderContextProvider.RenderContextHandle && string.Compare(fbe.FaceName, faceName, StringComparison.OrdinalIgnoreCase) == 0 && fbe.Height == fontHeight; }).ToList().FirstOrDefault();

            // If we don't have one, create it.
            if (bitmap == null)
                bitmap = CreateFontBitmapEntry(gl, faceName, fontHeight);

            // Get the width and height of the window.
            double width = gl.RenderContextProvider.Width;
            // The window size from the render context provider sets the orthographic range, so one
            // unit maps to one pixel of that size.
            double height = gl.RenderContextProvider.Height;

            // Set up the projection.
            gl.MatrixMode(OpenGL.GL_PROJECTION);
            // The scene's projection is saved so it can be restored after the text is drawn.
            gl.PushMatrix();
            gl.LoadIdentity();
            int[] viewport = new int[4];
            gl.GetInteger(OpenGL.GL_VIEWPORT, viewport);
            // With origin at the bottom left and y up, near and far of -1 and 1 are enough for the
            // raster position, which has z of 0.
            gl.Ortho(0, width, 0, height, -1, 1);

            // Switch to model, push and clear.
            gl.MatrixMode(OpenGL.GL_MODELVIEW);
            // The scene's modelview is saved before the identity replaces it, so the text ignores
            // any camera transform.
            gl.PushMatrix();
            gl.LoadIdentity();

            // Set the color.
            gl.Color(r, g, b);

            // Set the position.
            gl.RasterPos(x, y);

            // Set up the attribs.

            gl.PushAttrib(OpenGL.GL_LIST_BIT | // display list bit is for OpenGL.CallLists below
                 OpenGL.GL_CURRENT_BIT | // color
                 OpenGL.GL_ENABLE_BIT |  // glDisable
                 OpenGL.GL_TRANSFORM_BIT);

            //  Set the colour.
            gl.Color(r, g, b);

            // Turn off lighting etc, geometry is drawn flat on screen.
            gl.Disable(OpenGL.GL_LIGHTING);
            // Lighting is turned off before the second RasterPos because the raster color is
            // latched when RasterPos runs and comes from lighting while it is enabled; the first
            // RasterPos ran before this and its color is replaced.
            gl.Disable(OpenGL.GL_TEXTURE_2D);
            // With depth testing off, the text is drawn over the scene geometry instead of being
            // hidden by it; PopAttrib restores these flags through GL_ENABLE_BIT.
            gl.Disable(OpenGL.GL_DEPTH_TEST);

            // Set the text position in the frame.
            gl.RasterPos(x, y);

            // Set the output list base.
            gl.ListBase(bitmap.ListBase);

            // Ok, write the text.
            byte[] buffer = text.Select(c => (byte)c).ToArray();
            // Each char is cast to a byte, so its low 8 bits pick list listBase + code; each
            // bitmap list moves the raster position on by the glyph's advance.
            gl.CallLists(buffer.Length, buffer);

            // Flush OpenGL.
            gl.Flush();

            // Tidy up state.
            gl.PopAttrib();
            // State is restored in reverse order: PopAttrib first restores the list base, color
            // and enable flags, then the modelview matrix is popped.
            gl.PopMatrix();
            gl.MatrixMode(OpenGL.GL_PROJECTION);
            gl.PopMatrix();
            // Matrix mode is left as MODELVIEW whatever it was on entry.
            gl.MatrixMode(OpenGL.GL_MODELVIEW);
        }
    }
}
