/*
 * Wraps one OpenGL shader object. Create makes the shader, sets its source, compiles it and checks
 * the compile status, and on failure it throws a ShaderCompilationException that carries the
 * driver's info log. Delete frees the object and zeroes the stored name.
 */
using System;
using System.Text;
using SharpGL.Shaders;

namespace  MIROVIA.SView.Base.Shaders
{
    public class Shader
    {
        public void Create(OpenGL gl, uint shaderType, string source)
        {
            shaderObject = gl.CreateShader(shaderType);
            gl.ShaderSource(shaderObject, source);
            gl.CompileShader(shaderObject);
            // On failure the name stays stored, so Delete can still free it after the exception is
            // caught.
            if (!GetCompileStatus(gl))
            {
                string infos = GetInfoLog(gl);
                throw new ShaderCompilationException(
                  string.Format("Failed to compile shader with ID {0}.", shaderObject), infos);
            }
        }
        public void Delete(OpenGL gl)
        {
            gl.DeleteShader(shaderObject);
            shaderObject = 0;
        }

        public bool GetCompileStatus(OpenGL gl)
        {
            int[] compilationStatus = new int[1];
            gl.GetShader(shaderObject, OpenGL.GL_COMPILE_STATUS, compilationStatus);
            return compilationStatus[0] == OpenGL.GL_TRUE;
        }
        public string GetInfoLog(OpenGL gl)
        {
            int[] logLength = new int[1];
            gl.GetShader(ShaderObject, OpenGL.GL_INFO_LOG_LENGTH, logLength);
            // The reported length includes the terminating null, so it gives enough capacity for
            // the whole log; it is 0 when there is no log.
            int logLengthInt = (int)logLength[0];
            StringBuilder stringBuilderInfo=new StringBuilder(logLengthInt);
            gl.GetShaderInfoLog(shaderObject, logLengthInt, IntPtr.Zero, stringBuilderInfo);
            return stringBuilderInfo.ToString();
        }
        public UInt32 ShaderObject { get { return shaderObject; } }
        UInt32 shaderObject;

    }
}
