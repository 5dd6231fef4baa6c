/*
 * The rest of the view wrapper that the animation plugin calls: the scene box and orthographic
 * camera size its camera recording reads, and the tool models of its tool library (read from a
 * model file and added to or removed from the view under a tag).
 */
using System;

namespace M3DCLI
{
    public partial class Viewer
    {
        /// <summary>
        /// Bounding box of the whole scene; null without a view or box.
        /// </summary>
        public unsafe SyriNex.BoundingBox GetSceneBox()
        {
            if (m_view != null)
            {
                M3D.BoundingBox* box = Module1.Viewer_GetSceneBox(m_view);
                if (box != null)
                {
                    SyriNex.BoundingBox result = new SyriNex.BoundingBox();
                    result.FillByAddress((ulong)box);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Width and height of the orthographic camera's view; null without a view.
        /// </summary>
        public unsafe SyriNex.Vector2 GetCameraOrthoSize()
        {
            if (m_view != null)
            {
                float width;
                float height;
                Module1.Viewer_GetCameraOrthoSize(m_view, &width, &height);
                return new SyriNex.Vector2(width, height);
            }
            return null;
        }

        /// <summary>
        /// Reads one model file (a tool of the tool library) without adding it to the scene; null when
        /// nothing was read.
        /// </summary>
        public unsafe SModel ReadSingleModel(string filePath)
        {
            if (m_view != null)
            {
                using (NativeText nativeFilePath = new NativeText(filePath))
                {
                    M3D.Model* native = Module1.Viewer_ReadSingleModel(m_view, nativeFilePath.Ptr);
                    if (native != null)
                    {
                        return new SModel(native);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a tool model to the view under the tag (its "PLCID:" id).
        /// </summary>
        public unsafe bool AddSVLTool(SModel toolModel, string tag)
        {
            if (m_view != null && toolModel != null)
            {
                using (NativeText nativeTag = new NativeText(tag))
                {
                    return Module1.Viewer_AddSVLTool(m_view, toolModel.GetModel(), nativeTag.Ptr);
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the tool model added under the tag.
        /// </summary>
        public unsafe void RemoveSVLTool(string tag)
        {
            if (m_view != null)
            {
                using (NativeText nativeTag = new NativeText(tag))
                {
                    Module1.Viewer_RemoveSVLTool(m_view, nativeTag.Ptr);
                }
            }
        }
    }
}
