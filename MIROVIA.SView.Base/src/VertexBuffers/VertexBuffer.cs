/*
 * Wraps one OpenGL array buffer that carries a single float vertex attribute. Create makes the
 * name, Bind makes it current, and SetData uploads the floats and points the attribute at them, so
 * Bind must come before SetData.
 */
using System;

namespace  MIROVIA.SView.Base.VertexBuffers
{
    public class VertexBuffer
    {
        private UInt32 vertexBufferObject;

        public void Create(OpenGL gl)
        {
            uint[] bufferIndices = new uint[1];
            gl.GenBuffers(1, bufferIndices);
            this.vertexBufferObject = bufferIndices[0];
        }
        public void SetData(OpenGL gl, UInt32 attributeIndex, float[] rawData, bool isNormalised,int stride)
        {

                gl.BufferData(OpenGL.GL_ARRAY_BUFFER, rawData, OpenGL.GL_STATIC_DRAW);
                // The stride argument is passed as the number of components per vertex (3 for x,
                // y, z), while OpenGL's own stride is 0, meaning tightly packed; the attribute
                // reads from the buffer bound at this moment.
                gl.VertexAttribPointer(attributeIndex, stride, OpenGL.GL_FLOAT, isNormalised, 0,IntPtr.Zero);
                gl.EnableVertexAttribArray(attributeIndex);
        }
        



        //    //绑定
        public void Bind(OpenGL gl)
        {
            gl.BindBuffer(OpenGL.GL_ARRAY_BUFFER, vertexBufferObject);
        }

        //    //解绑
        public void Unbind(OpenGL gl)
        {
            gl.BindBuffer(OpenGL.GL_ARRAY_BUFFER, 0);
        }

        //    //是否创建
        public bool IsCreated()
        {
            return vertexBufferObject != 0;
        }
        public UInt32 VertexBufferObject { get { return vertexBufferObject; } }
    }
}
