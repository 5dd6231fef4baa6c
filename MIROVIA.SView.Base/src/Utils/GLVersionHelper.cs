using System.Text;

namespace MIROVIA.SView.Base.Utils
{
    /// <summary>
    /// 显卡与OpenGL版本信息
    /// </summary>
    public static class GLVersionHelper
    {
        /// <summary>
        /// 返回显卡厂商、渲染器和OpenGL版本，每项一行
        /// </summary>
        public static string GetGLInfo(OpenGL gl)
        {
            StringBuilder info = new StringBuilder();
            info.Append("Vendor: ").AppendLine(gl.Vendor);
            info.Append("Renderer: ").AppendLine(gl.Renderer);
            info.Append("Version: ").Append(gl.Version);
            return info.ToString();
        }
    }
}
