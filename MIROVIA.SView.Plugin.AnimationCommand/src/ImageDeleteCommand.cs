/*
 * Deletes the images in the current selection as one undoable step. An image that backs a hotspot
 * is removed together with that hotspot and its temporary model, and the team pane is told about
 * the change. Any other image is only taken off the screen UI layer. Afterwards the box dragger is
 * unbound, the view is redrawn and the command closes.
 */
using System.Collections.Generic;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewExtension.HotSpot;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Runs all of its work synchronously in OnExecute; the async hook is left empty.
    /// </summary>
    class ImageDeleteCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            SViewControl sviewControl = GetManager().GetSView();
            if (sviewControl == null)
            {
                // Returning here skips Close, so the command is not closed when no view is
                // available.
                return;
            }

            CLIUnDoRecorder unDoRecorder = sviewControl.GetUnDoRecorder();
            // Every deletion in the loop is grouped under this single undo record, which EndRecord
            // closes after the loop.
            unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_DeleteHotSpot"));
            List<SShape> shapes = sviewControl.Selector.GetShapes();
            // Walks the selected shapes from last to first and acts only on those that are SImage
            // instances.
            for (int i = shapes.Count - 1; i >= 0; i--)
            {
                SImage image = shapes[i] as SImage;
                if (image != null)
                {
                    SHotSpot hotSpot = sviewControl.SHotSpotManager.GetHotspot(image);
                    if (hotSpot != null)
                    {
                        //删除热点及其图片
                        unDoRecorder.DeleteObject(hotSpot, sviewControl.SHotSpotManager);
                        unDoRecorder.DeleteTempModel(hotSpot.hotspotImage, sviewControl.GetNViewer().GetViewPtr());
                        sviewControl.ModelManager.DeleteFromTemp(hotSpot.hotspotImage);
                        sviewControl.SHotSpotManager.DeleteHotspot(hotSpot);
                        // Passes the deleted hotspot to the TeamworkPage pane with edit code 3.
                        EditObjectToPane("TeamworkPage", ControlResource.FindString("hotspot"), "", hotSpot, 3, true);
                    }
                    else
                    {
                        // An image with no hotspot is a plain screen overlay, so it only needs
                        // removing from the UI layer.
                        sviewControl.ScreenUILayerManager.RemoveHud(image);
                    }
                }
            }
            unDoRecorder.EndRecord(true);
            sviewControl.ScreenUILayerManager.UnBindBoxDragger();
            sviewControl.Refresh();
            Close();
        }
    }
}
