/*
 * Wraps a native face pointer as a shape and classifies its surface geometry. GetFaceType fetches
 * the face's geometry attribute with Face_GetGeometryAttribute and maps the code from
 * GeometryAttribute_GetType to FaceTypeEnum. The other virtual members return fixed values. Name, property, color, children and path come back null,
 * Visible and Clear return true, and the setters and restore calls do nothing.
 */
using SyriNex;
using std;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    public class SFace : SShape, IDisposable
    {
        public unsafe SFace(M3D.Face* nativeFace)
        {
            this.nativeFace = nativeFace;
        }

        private void DestroyFace()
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

        public virtual void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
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

        public unsafe FaceTypeEnum GetFaceType()
        {
            // UNKNOWN is the result for a null face, a face without a geometry attribute, and any
            // code outside 1 to 4.
            FaceTypeEnum result = FaceTypeEnum.M3D_FACE_TYPE_UNKNOWN;
            M3D.Face* face = this.nativeFace;
            if (face != null)
            {
                M3D.GeometryAttribute* geometryAttribute = Module1.Face_GetGeometryAttribute(face);
                if (geometryAttribute == null)
                {
                    return FaceTypeEnum.M3D_FACE_TYPE_UNKNOWN;
                }
                // Worked case: code 3 gives M3D_FACE_TYPE_CYLINDER, while 0 or 5 match no case and
                // leave UNKNOWN.
                switch (Module1.GeometryAttribute_GetType(geometryAttribute))
                {
                    case 1:
                        result = FaceTypeEnum.M3D_FACE_TYPE_PLANE;
                        break;
                    case 2:
                        result = FaceTypeEnum.M3D_FACE_TYPE_REVOLUTION;
                        break;
                    case 3:
                        result = FaceTypeEnum.M3D_FACE_TYPE_CYLINDER;
                        break;
                    case 4:
                        result = FaceTypeEnum.M3D_FACE_TYPE_CONICAL;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Id of the body the face belongs to; -1 without a native face.
        /// </summary>
        public unsafe int GetBodyId()
        {
            M3D.Face* face = this.nativeFace;
            if (face != null)
            {
                return Module1.Face_GetBodyId(face);
            }
            return -1;
        }

        /// <summary>
        /// Fills origin and normal with a point on a plane face and its normal; false when the face
        /// is not a plane.
        /// </summary>
        public unsafe bool GetOriginNormal(Vector3 origin, Vector3 normal)
        {
            M3D.Vector3 nativeOrigin;
            M3D.Vector3 nativeNormal;
            if (this.nativeFace == null || origin == null || normal == null
                || !Module1.Face_GetOriginNormal(this.nativeFace, &nativeOrigin, &nativeNormal))
            {
                return false;
            }
            origin.m_x = nativeOrigin.m_x; origin.m_y = nativeOrigin.m_y; origin.m_z = nativeOrigin.m_z;
            normal.m_x = nativeNormal.m_x; normal.m_y = nativeNormal.m_y; normal.m_z = nativeNormal.m_z;
            return true;
        }

        public unsafe M3D.Face* GetNative()
        {
            // Returns the wrapped pointer unchecked; it may be null, and this class never frees
            // it.
            return this.nativeFace;
        }

        private unsafe void Init(M3D.Face* nativeFace)
        {
            this.nativeFace = nativeFace;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DestroyFace();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// May be null; GetFaceType checks it before use, and Dispose releases nothing native.
        /// </summary>
        private unsafe M3D.Face* nativeFace;
    }
}
