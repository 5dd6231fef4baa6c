using System;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// OpenGL绘制事件的参数：事件所用的OpenGL对象
    /// </summary>
    public class OpenGLEventArgs : EventArgs
    {
        public OpenGLEventArgs(OpenGL gl)
        {
            OpenGL = gl;
        }

        public OpenGL OpenGL { get; private set; }
    }

    public delegate void OpenGLEventHandler(object sender, OpenGLEventArgs args);
}
