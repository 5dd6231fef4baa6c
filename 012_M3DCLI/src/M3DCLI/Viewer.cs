/*
 * Wraps the native view: the shapes, measures and annotations of one viewer are updated through
 * it, and the other managers fetch their native parts from the view it holds.
 */
using System;

namespace M3DCLI
{
    public partial class Viewer
    {
        protected unsafe SVIEW.View* m_view;

        protected SModel m_topModel;

        public unsafe SVIEW.View* GetView()
        {
            return m_view;
        }

        public SModel GetTopModel()
        {
            return m_topModel;
        }

        public unsafe void RemoveShape(uint shapeId)
        {
            if (m_view != null)
            {
                Module1.Viewer_RemoveShape(m_view, (int)shapeId);
            }
        }

        public unsafe void UpdateMeasureImagePos(SMeasure measure, float x, float y)
        {
            if (m_view != null && measure != null)
            {
                Module1.Viewer_UpdateMeasurePos(m_view, measure.GetMeasureObj(), x, y);
            }
        }

        public unsafe void UpdateAnnotationImagePos(SAnnotation annotation, float x, float y)
        {
            if (m_view != null && annotation != null)
            {
                Module1.Viewer_UpdateAnnotationPos(m_view, (M3D.Annotation*)((IntPtr)annotation.GetAnnotationPtr()).ToPointer(), x, y);
            }
        }

        public unsafe void UpdateAnnotationTagType(SAnnotation annotation)
        {
            if (m_view != null && annotation != null)
            {
                Module1.Viewer_UpdateAnnotationTagType(m_view, (M3D.Annotation*)((IntPtr)annotation.GetAnnotationPtr()).ToPointer());
            }
        }

        public unsafe string GetMeasureDistanceXmlValue(int id)
        {
            string result = null;
            if (m_view != null)
            {
                sbyte* xml = Module1.Viewer_GetMeasureXmlValue(m_view, id);
                if (xml != null)
                {
                    result = new string(xml);
                }
            }
            return result;
        }
    }
}
