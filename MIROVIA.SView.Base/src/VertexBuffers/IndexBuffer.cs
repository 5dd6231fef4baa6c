/*
 * Wraps one OpenGL element-array buffer that holds 16-bit vertex indices. Create makes the name,
 * Bind makes it the current element buffer, SetData uploads the indices and Unbind clears the
 * binding.
 */
using System;

namespace  MIROVIA.SView.Base.VertexBuffers
{
    public class IndexBuffer
    {
        public void Create(OpenGL gl)
        {
            uint[] bufferIndices = new uint[1];
            gl.GenBuffers(1, bufferIndices);
            bufferObject = bufferIndices[0];
        }
        public void SetData(OpenGL gl, ushort[] rawData)
        {
            // Uploads to whatever element buffer is bound, so Bind must come first; ushort indices
            // limit vertex indices to 65535.
            gl.BufferData(OpenGL.GL_ELEMENT_ARRAY_BUFFER, rawData, OpenGL.GL_STATIC_DRAW);

        }
        public void Bind(OpenGL gl)
        {
            gl.BindBuffer(OpenGL.GL_ELEMENT_ARRAY_BUFFER, bufferObject);
        }
        public void Unbind(OpenGL gl)
        {
            gl.BindBuffer(OpenGL.GL_ELEMENT_ARRAY_BUFFER, 0);
        }
        public bool IsCreated()
        {
            return bufferObject != 0;
        }
        private UInt32 bufferObject;
        public uint IndexBufferObject { get { return bufferObject; } }
    }
}
