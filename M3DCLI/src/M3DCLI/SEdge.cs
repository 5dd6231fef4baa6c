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
            M3D.Edge* edge = this.nativeEdge;
            if (edge != null)
            {
                return Module1.Edge_GetBodyId(edge);
            }
            return -1;
        }

        /// <summary>
        /// The edge's discrete points (Vector3), in order; empty without a native edge.
        /// </summary>
        public unsafe ArrayList GetNativePoints()
        {
            ArrayList points = new ArrayList();
            M3D.Edge* edge = this.nativeEdge;
            if (edge != null)
            {
                int count = Module1.Edge_GetPointCount(edge);
                for (int i = 0; i < count; i++)
                {
                    M3D.Vector3* v = Module1.Edge_GetPoint(edge, i);
                    if (v != null)
                    {
                        points.Add(new SyriNex.Vector3(v->m_x, v->m_y, v->m_z));
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Start point of a straight edge; null when the edge is not a line.
        /// </summary>
        public unsafe SyriNex.Vector3 GetLineStart()
        {
            M3D.Vector3 start;
            M3D.Vector3 end;
            if (this.nativeEdge != null && Module1.Edge_GetLineStartEnd(this.nativeEdge, &start, &end))
            {
                return new SyriNex.Vector3(start.m_x, start.m_y, start.m_z);
            }
            return null;
        }

        /// <summary>
        /// End point of a straight edge; null when the edge is not a line.
        /// </summary>
        public unsafe SyriNex.Vector3 GetLineEnd()
        {
            M3D.Vector3 start;
            M3D.Vector3 end;
            if (this.nativeEdge != null && Module1.Edge_GetLineStartEnd(this.nativeEdge, &start, &end))
            {
                return new SyriNex.Vector3(end.m_x, end.m_y, end.m_z);
            }
            return null;
        }

        /// <summary>
        /// Centre of an arc edge; null when the edge is not an arc.
        /// </summary>
        public unsafe SyriNex.Vector3 GetArcCenter()
        {
            M3D.Vector3 center;
            if (this.nativeEdge != null && Module1.Edge_GetArcCenter(this.nativeEdge, &center))
            {
                return new SyriNex.Vector3(center.m_x, center.m_y, center.m_z);
            }
            return null;
        }

        /// <summary>
        /// Fills start and end with the end points of a straight edge; false (both left as they are)
        /// when the edge is not a line.
        /// </summary>
        public unsafe bool GetLineStartEndPnt(SyriNex.Vector3 start, SyriNex.Vector3 end)
        {
            M3D.Vector3 nativeStart;
            M3D.Vector3 nativeEnd;
            if (this.nativeEdge == null || start == null || end == null
                || !Module1.Edge_GetLineStartEnd(this.nativeEdge, &nativeStart, &nativeEnd))
            {
                return false;
            }
            start.m_x = nativeStart.m_x; start.m_y = nativeStart.m_y; start.m_z = nativeStart.m_z;
            end.m_x = nativeEnd.m_x; end.m_y = nativeEnd.m_y; end.m_z = nativeEnd.m_z;
            return true;
        }

        /// <summary>
        /// Fills direction with the unit vector from start to end of a straight edge; false when the
        /// edge is not a line.
        /// </summary>
        public bool GetDirection(SyriNex.Vector3 direction)
        {
            SyriNex.Vector3 start = new SyriNex.Vector3();
            SyriNex.Vector3 end = new SyriNex.Vector3();
            if (direction == null || !GetLineStartEndPnt(start, end))
            {
                return false;
            }
            SyriNex.Vector3 dir = end.Sub(start).Normalized();
            direction.m_x = dir.m_x; direction.m_y = dir.m_y; direction.m_z = dir.m_z;
            return true;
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
