/*
 * Deletes every section plane in the current selection. For each selected shape that is a section
 * plane, it removes the pane entry as a DELETE, removes the plane from the section manager and
 * refreshes the view. It then closes the command. The CurrentSSectionPlane property is not
 * consulted when it runs.
 */
using System.Collections.Generic;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    public class ClipPlaneDeleteCommand : SAsyncCommand
    {
        private M3DCLI.SSectionPlane _currentSSectionPlane = null;
        public M3DCLI.SSectionPlane CurrentSSectionPlane
        {
            get { return _currentSSectionPlane; }
            set { _currentSSectionPlane = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            List<M3DCLI.SShape> selectorSShapeList = sviewControl.Selector.GetShapes();
            int size = selectorSShapeList.Count;
            // Walks the list from last to first, so if entries leave this same list during the
            // loop, no element is skipped.
            for (int i = size-1; i >= 0; i--)
            {
                M3DCLI.SShape selectorSShape = selectorSShapeList[i];
                // Shapes that are not section planes, such as models, are left untouched and stay
                // selected.
                if (selectorSShape != null && selectorSShape is M3DCLI.SSectionPlane)
                {
                    M3DCLI.SSectionPlane sSectionPlane = selectorSShape as M3DCLI.SSectionPlane;
                    EditObjectToPane("TeamworkPage", ControlResource.FindString("Sectioning"), "", sSectionPlane, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                    sviewControl.SectionManager.RemovePlane(sSectionPlane);
                    // The view is refreshed once per deleted plane; nothing is refreshed when the
                    // selection holds no planes.
                    sviewControl.Refresh();
                }
            }
            this.Close();
        }
    }


}
