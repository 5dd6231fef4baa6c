/*
 * Wraps one PMI item (product manufacturing information: dimension, tolerance, note) of a model.
 * It answers the shape members from its native PMI object; without one they give nothing, false
 * or null.
 */
using System.Collections;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
    public partial class SPMIData : SShape
    {
        protected unsafe M3D.PMIData* m_nativePMI;

        public unsafe SPMIData(M3D.PMIData* nativePMI)
        {
            m_nativePMI = nativePMI;
        }

        public unsafe M3D.PMIData* GetNative()
        {
            return m_nativePMI;
        }

        public virtual unsafe ulong GetID()
        {
            if (m_nativePMI != null)
            {
                return Module1.Shape_GetID((M3D.Shape*)m_nativePMI);
            }
            return 0uL;
        }

        public virtual string GetName()
        {
            return null;
        }

        public virtual void SetName(string name)
        {
        }

        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Visible()
        {
            if (m_nativePMI != null)
            {
                return Module1.Shape_IsVisible((M3D.Shape*)m_nativePMI);
            }
            return false;
        }

        public virtual unsafe void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            if (m_nativePMI != null)
            {
                Module1.Shape_SetVisible((M3D.Shape*)m_nativePMI, visible);
            }
        }

        public virtual Color GetColor()
        {
            return null;
        }

        public virtual void SetColor(Color color)
        {
        }

        public virtual void SetAlpha(float alpha)
        {
        }

        public virtual void ResetAlpha()
        {
        }

        public virtual void RestoreColor()
        {
        }

        public virtual void RestoreAlpha()
        {
        }

        public virtual void Restore()
        {
        }

        public virtual unsafe void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected)
        {
            if (m_nativePMI != null)
            {
                Module1.Shape_SetSelected((M3D.Shape*)m_nativePMI, selected);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsSelected()
        {
            if (m_nativePMI != null)
            {
                return Module1.Shape_IsSelected((M3D.Shape*)m_nativePMI);
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Clear()
        {
            return false;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual int GetSVLId()
        {
            return -1;
        }
    }
}
