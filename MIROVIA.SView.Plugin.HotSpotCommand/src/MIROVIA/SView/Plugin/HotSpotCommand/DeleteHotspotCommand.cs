/*
 * Deletes, as one undo step, the hotspots whose marker images are in the current selection. Each
 * selected SImage is matched by reference to a hotspot's image; each match is recorded for undo,
 * and then its image, its hotspot and its property-pane entry are removed. Selected shapes that
 * aren't hotspot markers are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using M3DCLI;
using MIROVIA.SView.SViewUserControl;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.HotSpotCommand
{
    class DeleteHotspotCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            List<SShape> aSelected = sviewControl.Selector.GetShapes();
            // With nothing selected or no hotspots, the command closes at once and no undo record
            // is begun.
            if ((aSelected == null) || (aSelected.Count <= 0))
            {
                this.Close();
                return;
            }
            List<SHotSpot> aHotspot = sviewControl.SHotSpotManager.GetAllHotSpotList();
            if (aHotspot == null || aHotspot.Count <= 0)
            {
                this.Close();
                return;
            }
            CLIUnDoRecorder recorder = sviewControl.GetUnDoRecorder();
            recorder.BeginRecord(ControlResource.FindString("UnDoName_DeleteHotSpot"));
            // Both loops walk array copies, because the deletions below can change the underlying
            // lists.
            foreach (SShape Iter in aSelected.ToArray())
            {
                if (Iter is SImage)
                {
                    foreach (SHotSpot hotspot in aHotspot.ToArray())
                    {
                        if (hotspot.hotspotImage != null && hotspot.hotspotImage == Iter)
                        {
                            // Recording comes before removal, so the recorder sees the hotspot and
                            // its image while both are still present.
                            recorder.DeleteObject(hotspot, sviewControl.SHotSpotManager);
                            recorder.DeleteTempModel(hotspot.hotspotImage, sviewControl.GetNViewer().GetViewPtr());
                            sviewControl.ModelManager.DeleteFromTemp(hotspot.hotspotImage);
                            sviewControl.SHotSpotManager.DeleteHotspot(hotspot);
                            EditObjectToPane("TeamworkPage", ControlResource.FindString("hotspot"), "", hotspot,
                                MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                            // Only the first hotspot that uses this image is deleted.
                            break;
                        }
                    }
                }
            }
            Canvas _currentCanvas = sviewControl.GetCanvas();
            // Removes the first canvas child whose type name equals PropertyInfo's, matching the
            // simple name only; a canvas with a single child is left alone.
            if (_currentCanvas.Children.Count > 1)
            {
                for (int i = 0; i < _currentCanvas.Children.Count; i++)
                {
                    if (_currentCanvas.Children[i].GetType().Name == typeof(PropertyInfo).Name)
                    {
                        _currentCanvas.Children.RemoveAt(i);
                        break;
                    }
                }
            }
            // Ends the group begun above, even when no selected shape matched a hotspot.
            recorder.EndRecord(true);
            this.Close();
        }
    }
}
