/*
 * Renders into an off-screen OpenGL framebuffer built from an RGBA colour renderbuffer and a
 * combined depth-stencil renderbuffer, and copies its pixels into GDI+ bitmaps. The constructor
 * records whichever framebuffer was bound at that moment, builds the buffers and leaves the new
 * framebuffer bound. Callers then draw, call Capture, and call UnBind to return to the recorded
 * framebuffer. SetDimensions frees all three objects and rebuilds them at a new size, and Destroy
 * frees them. Every call needs the same OpenGL context to be current as at construction, because
 * the object names belong to that context.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;

namespace MIROVIA.SView.Base.Utils
{
    public class OffScreenRenderer
    {
        protected OpenGL gl;
        protected uint depthRenderBufferID;
        protected uint colourRenderBufferID;
        protected uint frameBufferID;
        /// <summary>
        /// Holds the framebuffer that was bound when the constructor ran, and UnBind restores it;
        /// SetDimensions does not refresh it.
        /// </summary>
        private int[] priFrameBufferId = new int[1];
        private IntPtr imageDatePtr = IntPtr.Zero;
        private byte[] imageByte = null;
        int MSample = 4;

        //初始化离屏渲染
        public OffScreenRenderer(OpenGL gl, int width, int height, int MSample)
        {
            Create(gl, width, height, MSample);
       }
        int Width = 0;
        int Height = 0;
        private bool Create(OpenGL gl, int width, int height, int MSample)
        {
            //  Store the width and height.
            this.Width = width;
            this.Height = height;
            this.gl = gl;
            // This is read before anything is generated, so it holds the caller's binding, which
            // is 0 when the default framebuffer was bound.
            this.gl.GetInteger(OpenGL.GL_FRAMEBUFFER_BINDING, priFrameBufferId);

            uint[] id = new uint[1];

            //  Generate the framebuffer.
            gl.GenFramebuffersEXT(1, id);
            this.frameBufferID = id[0];
            //  Generate and initialise the colour renderbuffer.
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, this.frameBufferID);
            gl.GenRenderbuffersEXT(1, id);
            this.colourRenderBufferID = id[0];
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, this.colourRenderBufferID);
            gl.RenderbufferStorageEXT(OpenGL.GL_RENDERBUFFER, OpenGL.GL_RGBA, width, height);

            //  Generate and initialise the depth renderbuffer.
            gl.GenRenderbuffersEXT(1, id);
            this.depthRenderBufferID = id[0];
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, this.depthRenderBufferID);
            // The same renderbuffer is attached below as both the depth and the stencil
            // attachment, which its packed depth-stencil format allows.
            gl.RenderbufferStorageEXT(OpenGL.GL_RENDERBUFFER, 35056u /* GL_DEPTH24_STENCIL8 */, width, height);
            //  Now attach the renderbuffers to the frame buffer.
            gl.FramebufferRenderbufferEXT(OpenGL.GL_FRAMEBUFFER, OpenGL.GL_COLOR_ATTACHMENT0,
                OpenGL.GL_RENDERBUFFER, this.colourRenderBufferID);
            gl.FramebufferRenderbufferEXT(OpenGL.GL_FRAMEBUFFER, OpenGL.GL_DEPTH_ATTACHMENT,
                OpenGL.GL_RENDERBUFFER, this.depthRenderBufferID);
            gl.FramebufferRenderbufferEXT(OpenGL.GL_FRAMEBUFFER, OpenGL.GL_STENCIL_ATTACHMENT,
                OpenGL.GL_RENDERBUFFER, this.depthRenderBufferID);
            // The new framebuffer stays bound on return, so drawing right after construction goes
            // straight into it.
            return true;

        }
        bool isNeedReAlloc = false;
        //    //销毁离屏渲染
        private void DestroyFramebuffers()
        {
            // OpenGL ignores names of 0 on delete, so a second call after the names have been
            // zeroed does nothing.
            gl.DeleteRenderbuffersEXT(2, new uint[] { colourRenderBufferID, depthRenderBufferID});
            gl.DeleteFramebuffersEXT(1, new uint[] { frameBufferID });
            colourRenderBufferID = 0;
            depthRenderBufferID = 0;
            frameBufferID = 0;
        }


        //    //释放
        public void Destroy()
        {
            DestroyFramebuffers();
        }

        //    //绑定
        public void Bind()
        {
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, frameBufferID);
        }

        //    //解绑
        public void UnBind()
        {
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, 0);
            // Binding 0 first and then the recorded framebuffer makes the caller's earlier target
            // active again; when that was the default framebuffer, the second call binds 0 again.
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, (uint)priFrameBufferId[0]);
        }
        public   void  SetDimensions(int width,int height)
        {
            this.Width=width;
            this.Height=height;
            DestroyFramebuffers();
            imageByte = null;
            uint[] id=new uint[1];
             
            gl.GenFramebuffersEXT(1, id);
            this.frameBufferID = id[0];
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, this.frameBufferID);
            gl.GenRenderbuffersEXT(1, id);
            this.colourRenderBufferID = id[0];
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, this.colourRenderBufferID);
            gl.RenderbufferStorageEXT(OpenGL.GL_RENDERBUFFER, OpenGL.GL_RGBA, width, height);

            //  Generate and initialise the depth renderbuffer.

            gl.GenRenderbuffersEXT(1, id);
            this.depthRenderBufferID = id[0];
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, this.depthRenderBufferID);
            gl.RenderbufferStorageEXT(OpenGL.GL_RENDERBUFFER, 35056u /* GL_DEPTH24_STENCIL8 */, width, height);
            //  Now attach the renderbuffers to the frame buffer.
            gl.FramebufferRenderbufferEXT(OpenGL.GL_FRAMEBUFFER, OpenGL.GL_COLOR_ATTACHMENT0,
                OpenGL.GL_RENDERBUFFER, this.colourRenderBufferID);
            gl.FramebufferRenderbufferEXT(OpenGL.GL_FRAMEBUFFER, OpenGL.GL_DEPTH_ATTACHMENT,
                OpenGL.GL_RENDERBUFFER, this.depthRenderBufferID);
            gl.FramebufferRenderbufferEXT(OpenGL.GL_FRAMEBUFFER, OpenGL.GL_STENCIL_ATTACHMENT,
                OpenGL.GL_RENDERBUFFER, this.depthRenderBufferID);
        }

        public Bitmap Capture()
        {
             
            // Binds the off-screen framebuffer and leaves it bound, so call UnBind afterwards to
            // draw on screen again.
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, frameBufferID);
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, colourRenderBufferID);
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, depthRenderBufferID);
            gl.ReadBuffer(OpenGL.GL_COLOR_ATTACHMENT0);
            // The caller owns the returned bitmap and disposes it.
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            // A 32bpp bitmap row is Width*4 bytes with no padding, which matches the tightly
            // packed rows ReadPixels writes under the default 4-byte pack alignment; for example,
            // an 800 by 600 capture fills 1,920,000 bytes.
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            // GL_BGRA with unsigned bytes gives B, G, R, A for each pixel, which is the byte order
            // GDI+ stores for Format32bppArgb on little-endian machines, so no per-pixel swizzle
            // is needed.
            gl.ReadPixels(0, 0, this.Width, this.Height, OpenGL.GL_BGRA, OpenGL.GL_UNSIGNED_BYTE, bmpData.Scan0);
            bmp.UnlockBits(bmpData);
            // ReadPixels returns the bottom row first. Rotating 180 degrees and then flipping
            // horizontally amounts to a vertical flip, so row 0 becomes the top row as GDI+
            // expects.
            bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
            return bmp;
              
        }

        /// <summary>
        /// Works like Capture() but stamps the bitmap with the given DPI; this changes only
        /// resolution metadata, and the pixel size stays Width by Height.
        /// </summary>
        public Bitmap Capture(float CurrentDpiX, float CurrentDpiY)
        {

            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER, frameBufferID);
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, colourRenderBufferID);
            gl.BindRenderbufferEXT(OpenGL.GL_RENDERBUFFER, depthRenderBufferID);
            gl.ReadBuffer(OpenGL.GL_COLOR_ATTACHMENT0);
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            bmp.SetResolution(CurrentDpiX, CurrentDpiY);
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            gl.ReadPixels(0, 0, this.Width, this.Height, OpenGL.GL_BGRA, OpenGL.GL_UNSIGNED_BYTE, bmpData.Scan0);
            bmp.UnlockBits(bmpData);
            bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
            return bmp;

        }

    }
}
