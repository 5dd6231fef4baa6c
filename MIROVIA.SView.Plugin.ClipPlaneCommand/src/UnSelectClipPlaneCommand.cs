/*
 * Removes every section plane from the current selection without deleting it, then closes the
 * command. Other selected shapes stay selected.
 */
using MIROVIA.SView.Base;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    public class UnSelectClipPlaneCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            List<M3DCLI.SShape> selectorSShapeList = sviewControl.Selector.GetShapes();
            int size = selectorSShapeList.Count;
            // Walks backward from the last index, so if entries leave this same list as planes are
            // deselected, no element is skipped. The view is redrawn once per deselected plane.
            for (int i = size - 1; i >= 0; i--)
            {
                M3DCLI.SShape selectorSShape = selectorSShapeList[i];
                if (selectorSShape != null && selectorSShape is M3DCLI.SSectionPlane)
                {
                    M3DCLI.SSectionPlane sSectionPlane = selectorSShape as M3DCLI.SSectionPlane;
                    sviewControl.Selector.RemoveShape(sSectionPlane);
                    sviewControl.Refresh();
                }
            }
            this.Close();
        }
    }


}
