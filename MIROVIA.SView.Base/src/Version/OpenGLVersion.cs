/*
 * The OpenGL versions a render context can be asked for, each tagged with its major and minor
 * number; the render-context providers read the tag to decide whether a versioned context has
 * to be created.
 */
namespace MIROVIA.SView.Base.Version
{
    public enum OpenGLVersion
    {
        [Version(1, 1)] OpenGL1_1,
        [Version(1, 2)] OpenGL1_2,
        [Version(1, 3)] OpenGL1_3,
        [Version(1, 4)] OpenGL1_4,
        [Version(1, 5)] OpenGL1_5,
        [Version(2, 0)] OpenGL2_0,
        [Version(2, 1)] OpenGL2_1,
        [Version(3, 0)] OpenGL3_0,
        [Version(3, 1)] OpenGL3_1,
        [Version(3, 2)] OpenGL3_2,
        [Version(3, 3)] OpenGL3_3,
        [Version(4, 0)] OpenGL4_0,
        [Version(4, 1)] OpenGL4_1,
        [Version(4, 2)] OpenGL4_2,
        [Version(4, 3)] OpenGL4_3,
        [Version(4, 4)] OpenGL4_4
    }
}
