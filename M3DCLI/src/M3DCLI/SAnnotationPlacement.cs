/*
 * Making and placing an annotation. Create has the engine build the annotation from the anchors,
 * shape and text set on the wrapper (after which the frame, fill and flag values set before are
 * handed to it); CreateObject makes an empty native annotation that a reader fills through the
 * setters and then hands to the view with ModifyObject. The positions (the annotation's point,
 * the text board's center and its fixed screen position) and the fill color live on the native
 * annotation; without one, the colors are kept here and the positions read as null.
 */
using SyriNex;

namespace M3DCLI
{
    public partial class SAnnotation
    {
        public virtual unsafe bool Create()
        {
            Viewer viewer = this.m_viewer;
            if (viewer == null || viewer.GetView() == null)
            {
                return false;
            }
            M3D.Annotation* annotation;
            using (NativeText nativeText = new NativeText(this.m_noteText))
            {
                annotation = Module1.Annotation_Create(Module1.View_GetModelHandle(viewer.GetView()), (int)this.m_firstShape,
                    this.m_firstAnchorX, this.m_firsteAnchorY, this.m_secondAnchorX, this.m_secondAnchorY,
                    this.m_thirdAnchorX, this.m_thirdAnchorY, nativeText.Ptr, this.m_annotationType);
            }
            if (annotation == null)
            {
                return false;
            }
            this.m_annotationObj = annotation;
            this.m_nativeNote = annotation;
            ApplyToNative();
            return true;
        }

        /// <summary>
        /// Makes an empty native annotation for the setters to fill (reading from a file).
        /// </summary>
        public unsafe void CreateObject()
        {
            M3D.Annotation* annotation = (M3D.Annotation*)Module1.@new((uint)sizeof(M3D.Annotation));
            if (annotation != null)
            {
                annotation = Module1.Annotation_Construct(annotation);
            }
            this.m_annotationObj = annotation;
            this.m_nativeNote = annotation;
            ApplyToNative();
        }

        /// <summary>
        /// Hands the filled annotation to the view; false when the view does not take it.
        /// </summary>
        public unsafe bool ModifyObject()
        {
            Viewer viewer = this.m_viewer;
            M3D.Annotation* annotation = this.m_annotationObj;
            if (viewer != null && viewer.GetView() != null && annotation != null)
            {
                using (NativeText nativeText = new NativeText(this.m_noteText))
                {
                    return Module1.Viewer_ModifyAnnotation(viewer.GetView(), annotation, nativeText.Ptr);
                }
            }
            return false;
        }

        /// <summary>
        /// Places a temporary point at the second anchor (screen position), next to the first
        /// shape; ClearTmpPoint removes it again.
        /// </summary>
        public unsafe void CreateSecondPoint()
        {
            if (this.m_viewer != null && this.m_viewer.GetView() != null)
            {
                M3D.Vector2 pos;
                pos.m_x = this.m_secondAnchorX;
                pos.m_y = this.m_secondAnchorY;
                this.m_secondAnChorShape = CreatePoint(&pos, this.m_firstShape);
            }
        }

        /// <summary>
        /// Places a temporary point at the first anchor (screen position) on the view plane, when
        /// no shape was picked there; ClearTmpPoint removes it again.
        /// </summary>
        public unsafe void CreateFirstPoint()
        {
            if (this.m_viewer != null && this.m_viewer.GetView() != null)
            {
                M3D.Vector2 pos;
                pos.m_x = this.m_firstAnchorX;
                pos.m_y = this.m_firsteAnchorY;
                this.m_fristAnChorShape = CreatePoint(&pos, 0u);
            }
        }

        /// <summary>
        /// Hands the changed text and colors of an annotation the view shows to the view; false
        /// when the view does not take them.
        /// </summary>
        public unsafe bool ModifyInfo()
        {
            Viewer viewer = this.m_viewer;
            M3D.Annotation* annotation = this.m_annotationObj;
            if (viewer != null && viewer.GetView() != null && annotation != null)
            {
                using (NativeText nativeText = new NativeText(this.m_noteText))
                {
                    return Module1.Viewer_ModifyAnnotationInfo(viewer.GetView(), annotation, nativeText.Ptr);
                }
            }
            return false;
        }

        private unsafe void ApplyToNative()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation == null)
            {
                return;
            }
            Module1.Annotation_SetHaveLeaderLine(annotation, this.m_bLenderLine);
            Module1.Annotation_SetHaveEnvelope(annotation, this.m_bEnvelope);
            Module1.Annotation_SetHaveStub(annotation, this.m_bStub);
            Module1.Annotation_SetFixed(annotation, this.m_bFixed);
            Module1.Annotation_SetType(annotation, this.m_annotationType);
            if (this.m_frameColor != null)
            {
                Module1.Annotation_SetFrameColor(annotation, this.m_frameColor.Address());
            }
            if (this.m_fillColor != null)
            {
                Module1.Annotation_SetFillColor(annotation, this.m_fillColor.Address());
            }
        }

        public unsafe void SetFrameColor(Color color)
        {
            this.m_frameColor = color;
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null && color != null)
            {
                Module1.Annotation_SetFrameColor(annotation, color.Address());
            }
        }

        public unsafe Color GetFillColor()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                M3D.Color* c = Module1.Annotation_GetFillColor(annotation);
                this.m_fillColor = new Color(c->m_r, c->m_g, c->m_b, c->m_a);
            }
            return this.m_fillColor;
        }

        public unsafe void SetFillColor(Color color)
        {
            this.m_fillColor = color;
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null && color != null)
            {
                Module1.Annotation_SetFillColor(annotation, color.Address());
            }
        }

        /// <summary>
        /// The 3D point the annotation points at.
        /// </summary>
        public unsafe Vector3 GetAnnotationPos()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                M3D.Vector3* v = Module1.Annotation_GetAnnotationPos(annotation);
                return new Vector3(v->m_x, v->m_y, v->m_z);
            }
            return null;
        }

        public unsafe void SetAnnotationPos(Vector3 pos)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null && pos != null)
            {
                Module1.Annotation_SetAnnotationPos(annotation, pos.Address());
            }
        }

        /// <summary>
        /// The 3D center of the text board.
        /// </summary>
        public unsafe Vector3 GetCenterPos()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                M3D.Vector3* v = Module1.Annotation_GetCenterPos(annotation);
                return new Vector3(v->m_x, v->m_y, v->m_z);
            }
            return null;
        }

        public unsafe void SetCenterPos(Vector3 pos)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null && pos != null)
            {
                Module1.Annotation_SetCenterPos(annotation, pos.Address());
            }
        }

        /// <summary>
        /// The screen position of a fixed text board.
        /// </summary>
        public unsafe Vector2 GetBroadPos()
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null)
            {
                M3D.Vector2* v = Module1.Annotation_GetBroadPos(annotation);
                return new Vector2(v->m_x, v->m_y);
            }
            return null;
        }

        public unsafe void SetBroadPos(Vector2 pos)
        {
            M3D.Annotation* annotation = this.m_annotationObj;
            if (annotation != null && pos != null)
            {
                Module1.Annotation_SetBroadPos(annotation, pos.Address());
            }
        }
    }
}
