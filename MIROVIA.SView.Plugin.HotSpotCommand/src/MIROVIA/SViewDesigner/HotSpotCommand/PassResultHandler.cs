/*
 * Callback for a hotspot dialog's result; CreateHotSpotCommand treats 0 as cancel and 1 as OK.
 */
using MIROVIA.SView.SViewExtension.HotSpot;

namespace MIROVIA.SViewDesigner.HotSpotCommand
{
    public delegate void PassResultHandler(object sender, int result, SHotSpot hotspotData);
}
