/*
 * The rest of the model wrapper that the animation plugin calls: the placement id its tool library
 * tags tool models with, the bounding box of the model with its children, and restoring a model
 * together with its children.
 */
using System;

namespace M3DCLI
{
    public partial class SModel
    {
        /// <summary>
        /// The model's placement id; 0 without a native model.
        /// </summary>
        public unsafe int GetPlcId()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                return Module1.Model_GetPlcId(model);
            }
            return 0;
        }

        /// <summary>
        /// Bounding box of the model and all its children; null without a native model or box.
        /// </summary>
        public unsafe SyriNex.BoundingBox GetTotalBoundingBox()
        {
            M3D.Model* model = this.nativeModel;
            if (model != null)
            {
                M3D.BoundingBox* box = Module1.Model_GetTotalBoundingBox(model);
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
        /// Restores the model and, when bChildren is set, every model below it.
        /// </summary>
        public void Restore(bool bChildren)
        {
            Restore();
            if (bChildren)
            {
                System.Collections.ArrayList children = GetChildren();
                if (children != null)
                {
                    foreach (object child in children)
                    {
                        SModel childModel = child as SModel;
                        if (childModel != null)
                        {
                            childModel.Restore(true);
                        }
                    }
                }
            }
        }
    }
}
