/*
 * The state one model view keeps for one instance of the model tree: its id and placement path,
 * visibility, placement matrix and optional color, read from the native instance attribute.
 */
using SyriNex;

namespace M3DCLI
{
    public partial class SInstanceAttribute
    {
        private unsafe M3D.InstanceAttribute* m_native;

        public unsafe SInstanceAttribute(M3D.InstanceAttribute* native)
        {
            m_native = native;
        }

        public unsafe int GetID()
        {
            if (m_native != null)
            {
                return Module1.InstanceAttribute_GetID(m_native);
            }
            return 0;
        }

        /// <summary>
        /// The instance's placement path, as text.
        /// </summary>
        public unsafe string GetPlcPathDec()
        {
            if (m_native != null)
            {
                return NativeText.ToManaged(Module1.InstanceAttribute_GetPlcPath(m_native));
            }
            return null;
        }

        public unsafe bool IsVisible()
        {
            if (m_native != null)
            {
                return Module1.InstanceAttribute_IsVisible(m_native);
            }
            return false;
        }

        public unsafe Matrix4 GetPlaceMatrix()
        {
            if (m_native != null)
            {
                float* data = Module1.InstanceAttribute_GetPlaceMatrix(m_native);
                if (data != null)
                {
                    Matrix4 matrix = new Matrix4();
                    matrix.FillByAddress((ulong)data);
                    return matrix;
                }
            }
            return null;
        }

        public unsafe bool IsHasColor()
        {
            if (m_native != null)
            {
                return Module1.InstanceAttribute_HasColor(m_native);
            }
            return false;
        }

        public unsafe Color GetColor()
        {
            if (m_native != null)
            {
                M3D.Color* c = Module1.InstanceAttribute_GetColor(m_native);
                if (c != null)
                {
                    return new Color(c->m_r, c->m_g, c->m_b, c->m_a);
                }
            }
            return null;
        }
    }
}
