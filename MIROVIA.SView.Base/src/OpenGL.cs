/*
 * The OpenGL object of the view controls: every GL function and constant comes from the SharpGL
 * package's OpenGL class, and this class adds the stereo type the native viewer renders with and
 * its own render context. Create picks the render-context provider for the context type (the
 * DIB-section and FBO providers of this assembly, the window providers of the package), keeps it,
 * and MakeCurrent, SetDimensions and Blit go to that provider.
 */
using MIROVIA.SView.Base.Version;
using SharpGL;
using SharpGL.RenderContextProviders;

namespace MIROVIA.SView.Base
{
    public class OpenGL : SharpGL.OpenGL
    {
        /// <summary>
        /// 立体显示方式，取值与 Viewer.IsUseStereoMode 的模式相同
        /// </summary>
        public enum StereoTypeEM
        {
            /// <summary>
            /// 不使用立体显示
            /// </summary>
            ST_NONE = 0,
            /// <summary>
            /// 主动立体（四缓冲）
            /// </summary>
            ST_ACTIVE = 2
        }

        // The OpenGL 3.0 names of the framebuffer-object constants, which have the EXT values.
        public const uint GL_FRAMEBUFFER = GL_FRAMEBUFFER_EXT;
        public const uint GL_RENDERBUFFER = GL_RENDERBUFFER_EXT;
        public const uint GL_FRAMEBUFFER_BINDING = GL_FRAMEBUFFER_BINDING_EXT;
        public const uint GL_COLOR_ATTACHMENT0 = GL_COLOR_ATTACHMENT0_EXT;
        public const uint GL_DEPTH_ATTACHMENT = GL_DEPTH_ATTACHMENT_EXT;
        public const uint GL_STENCIL_ATTACHMENT = GL_STENCIL_ATTACHMENT_EXT;

        private IRenderContextProvider renderContextProvider;

        public StereoTypeEM StereoType { get; private set; }

        public new IRenderContextProvider RenderContextProvider
        {
            get { return renderContextProvider; }
        }

        public bool Create(OpenGLVersion openGLVersion, RenderContextType renderContextType, int width, int height, int bitDepth, object parameter, StereoTypeEM stereoType)
        {
            if (renderContextProvider != null)
            {
                renderContextProvider.Destroy();
                renderContextProvider = null;
            }
            StereoType = stereoType;
            bool enableStereo = stereoType != StereoTypeEM.ST_NONE;

            switch (renderContextType)
            {
                case RenderContextType.FBO:
                    RenderContextProviders.FBORenderContextProvider fbo = new RenderContextProviders.FBORenderContextProvider();
                    renderContextProvider = fbo;
                    return fbo.Create(openGLVersion, this, width, height, bitDepth, parameter, enableStereo);
                case RenderContextType.DIBSection:
                    RenderContextProviders.DIBSectionRenderContextProvider dib = new RenderContextProviders.DIBSectionRenderContextProvider();
                    renderContextProvider = dib;
                    return dib.Create(openGLVersion, this, width, height, bitDepth, parameter, enableStereo);
                case RenderContextType.NativeWindow:
                    renderContextProvider = new NativeWindowRenderContextProvider();
                    break;
                default:
                    renderContextProvider = new HiddenWindowRenderContextProvider();
                    break;
            }
            return renderContextProvider.Create((SharpGL.Version.OpenGLVersion)openGLVersion, this, width, height, bitDepth, parameter);
        }

        public override void MakeCurrent()
        {
            if (renderContextProvider != null)
            {
                renderContextProvider.MakeCurrent();
            }
        }

        public override void SetDimensions(int width, int height)
        {
            if (renderContextProvider != null)
            {
                renderContextProvider.SetDimensions(width, height);
            }
        }

        public override void Blit(System.IntPtr deviceContextHandle)
        {
            if (renderContextProvider != null)
            {
                renderContextProvider.Blit(deviceContextHandle);
            }
        }
    }
}
