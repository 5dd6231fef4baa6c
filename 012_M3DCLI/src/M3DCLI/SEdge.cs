/*
 * Wraps a native edge pointer as a shape, like SFace does for faces: GetBodyId gives the id of
 * the body the edge belongs to, and the other virtual members return fixed values (name, property,
 * color, children and path null, Visible and Clear true, setters doing nothing).
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public partial class SEdge : SShape, IDisposable
    {
        public unsafe SEdge(M3D.Edge* nativeEdge)
        {
            this.nativeEdge = nativeEdge;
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
        public virtual bool Visible()
        {
            return true;
        }

        public virtual void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
        }

        public virtual SyriNex.Color GetColor()
        {
            return null;
        }

        public virtual void SetColor(SyriNex.Color color)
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

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Clear()
        {
            return true;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual ulong GetID()
        {
            return 0UL;
        }

        public virtual int GetSVLId()
        {
            return -1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSelected()
        {
            return false;
        }

        public virtual void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected)
        {
        }

        /// <summary>
        /// Id of the body the edge belongs to; -1 without a native edge.
        /// </summary>
        public unsafe int GetBodyId()
        {
            M3D.Edge* ptr = this.nativeEdge;
            if (ptr != null)
            {
                return Module1.Edge_GetBodyId(ptr);
            }
            return -1;
        }

        public unsafe M3D.Edge* GetNative()
        {
            return this.nativeEdge;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        private unsafe M3D.Edge* nativeEdge;
    }
}
