/*
 * Off-screen rendering into a framebuffer object of a hidden window's context (the package's FBO
 * provider, which also keeps a DIB section that Blit reads the finished frame into). The view
 * controls bind the framebuffer around a frame: BeginFrame makes it the draw target, EndFrame
 * binds it again after the draw callbacks (which may bind their own framebuffers) so that Blit
 * reads this one, and ImageDataPtr is the DIB's pixel memory that Blit filled.
 */
using MIROVIA.SView.Base.Version;

namespace MIROVIA.SView.Base.RenderContextProviders
{
    public class FBORenderContextProvider : SharpGL.RenderContextProviders.FBORenderContextProvider
    {
        public bool Create(OpenGLVersion openGLVersion, OpenGL gl, int width, int height, int bitDepth, object parameter, bool bEnableStereo)
        {
            return base.Create((SharpGL.Version.OpenGLVersion)openGLVersion, gl, width, height, bitDepth, parameter);
        }

        public void BindFrameBuffer()
        {
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER_EXT, frameBufferID);
        }

        public void UnBindFrameBuffer()
        {
            gl.BindFramebufferEXT(OpenGL.GL_FRAMEBUFFER_EXT, 0);
        }

        public void BeginFrame()
        {
            BindFrameBuffer();
        }

        public void EndFrame()
        {
            BindFrameBuffer();
        }

        public System.IntPtr ImageDataPtr
        {
            get { return dibSection.Bits; }
        }
    }
}
