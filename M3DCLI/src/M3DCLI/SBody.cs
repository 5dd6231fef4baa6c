/*
 * Wraps a native body pointer as a shape. Its faces and edges are wrapped once, on first request,
 * and kept; GetModelId gives the id of the model the body belongs to. The virtual members return
 * fixed values. Name, property,
 * color, children and SVL path come back null, Visible and Clear return true, and the setters,
 * alpha and restore calls do nothing. Dispose runs DestroyBody, which releases nothing, so this
 * class never frees the native body.
 */
using SyriNex;
using std;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public class SBody : SShape, IDisposable
    {
        /// <summary>
        /// The pointer is stored without any check, so a null body is accepted.
        /// </summary>
        public unsafe SBody(M3D.Body* nativeBody)
        {
            this.nativeBody = nativeBody;
        }

        private void DestroyBody()
        {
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

        public virtual global::SyriNex.Color GetColor()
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

        public virtual void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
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
        /// The body's faces (SFace); null without a native body.
        /// </summary>
        public unsafe ArrayList GetFaces()
        {
            M3D.Body* body = this.nativeBody;
            if (body != null && this.faces == null)
            {
                this.faces = new ArrayList();
                int count = Module1.Body_GetFaceCount(body);
                for (int i = 0; i < count; i++)
                {
                    M3D.Face* face = Module1.Body_GetFace(body, i);
                    if (face != null)
                    {
                        this.faces.Add(new SFace(face));
                    }
                }
            }
            return this.faces;
        }

        /// <summary>
        /// The body's edges (SEdge); null without a native body.
        /// </summary>
        public unsafe ArrayList GetEdges()
        {
            M3D.Body* body = this.nativeBody;
            if (body != null && this.edges == null)
            {
                this.edges = new ArrayList();
                int count = Module1.Body_GetEdgeCount(body);
                for (int i = 0; i < count; i++)
                {
                    M3D.Edge* edge = Module1.Body_GetEdge(body, i);
                    if (edge != null)
                    {
                        this.edges.Add(new SEdge(edge));
                    }
                }
            }
            return this.edges;
        }

        public unsafe int GetModelId()
        {
            M3D.Body* body = this.nativeBody;
            if (body != null)
            {
                return Module1.Body_GetModelId(body);
            }
            return -1;
        }

        private unsafe void Init(M3D.Body* nativeBody)
        {
            this.nativeBody = nativeBody;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DestroyBody();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe M3D.Body* nativeBody;

        private ArrayList faces;

        private ArrayList edges;
    }
}
