/*
 * Base of this assembly's render-context providers: the package's provider base, with the Create
 * that takes this assembly's OpenGLVersion and OpenGL and the stereo flag. The base records the
 * size, bit depth and requested version. Stereo needs a quad-buffered window pixel format; the
 * providers here draw off screen (active stereo draws through ActiveStereoFrm), so the flag is
 * accepted and not used.
 */
using MIROVIA.SView.Base.Version;

namespace MIROVIA.SView.Base.RenderContextProviders
{
    public abstract class RenderContextProvider : SharpGL.RenderContextProviders.RenderContextProvider
    {
        public virtual bool Create(OpenGLVersion openGLVersion, OpenGL gl, int width, int height, int bitDepth, object parameter, bool bEnableStereo)
        {
            return base.Create((SharpGL.Version.OpenGLVersion)openGLVersion, gl, width, height, bitDepth, parameter);
        }
    }
}
