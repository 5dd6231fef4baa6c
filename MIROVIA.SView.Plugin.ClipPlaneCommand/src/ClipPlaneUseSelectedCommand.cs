/*
 * Decides which models section planes clip. When useSelected is true and the selection is not
 * empty, every leaf under the top model has its clip flag cleared, then each selected shape that
 * is a model is flagged. Otherwise every leaf under the top model is flagged. The view is redrawn
 * and the command closes.
 */
using MIROVIA.SView.Base;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ClipPlaneUseSelectedCommand : SAsyncCommand
    {

        protected override void OnAsyncExecute(string[] args)
        {
        }

        SViewControl sviewControl = null;

        M3DCLI.SModel topmodel = null;
        public bool useSelected = false;
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            topmodel = sviewControl.GetTopModel();

            List<M3DCLI.SShape> selectedShapes = sviewControl.Selector.GetShapes();
            // An empty or null selection falls through to the else branch even when useSelected is
            // true, so all leaves are clipped.
            if (selectedShapes != null && selectedShapes.Count > 0 && useSelected)
            {
                SetNeedClip(topmodel, false);

                foreach (M3DCLI.SShape shape in selectedShapes)
                {
                    M3DCLI.SModel model = shape as M3DCLI.SModel;
                    if (model != null)
                    {
                        // The flag is set directly on the selected model, not through the
                        // leaf-only helper below. Selected shapes that are not models are ignored.
                        model.SetNeedClip(true);
                    }
                }
            }
            else
            {
                SetNeedClip(topmodel, true);
            }

            sviewControl.Refresh();
            this.Close();
        }
        /// <summary>
        /// Recursively sets the flag on leaves only: models with children are walked but never set
        /// themselves. A null model does nothing.
        /// </summary>
        void SetNeedClip(M3DCLI.SModel model, bool value)
        {
            if (model != null)
            {
                System.Collections.ArrayList childs = model.GetChildren();
                if (childs != null && childs.Count > 0)
                {
                    foreach (M3DCLI.SModel child in childs)
                    {
                        SetNeedClip(child, value);
                    }
                }
                else
                {
                    model.SetNeedClip(value);
                }

            }
        }
    }
}
