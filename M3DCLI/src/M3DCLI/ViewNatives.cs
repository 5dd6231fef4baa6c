/*
 * Switches the viewer's navigation modes (constraint, free view, orbit, look-round); each call
 * forwards the flag to the native view and does nothing without a viewer.
 */
namespace M3DCLI
{
    public class ViewNatives
    {
        public static unsafe void SetConstraintMode(Viewer viewer, bool on)
        {
            if (viewer != null && viewer.GetView() != null)
            {
                Module1.Viewer_SetConstraintMode(viewer.GetView(), on);
            }
        }

        public static unsafe void SetFreeViewMode(Viewer viewer, bool on)
        {
            if (viewer != null && viewer.GetView() != null)
            {
                Module1.Viewer_SetFreeViewMode(viewer.GetView(), on);
            }
        }

        public static unsafe void SetOribitMode(Viewer viewer, bool on)
        {
            if (viewer != null && viewer.GetView() != null)
            {
                Module1.Viewer_SetOribitMode(viewer.GetView(), on);
            }
        }

        public static unsafe void SetLookRoundMode(Viewer viewer, bool on)
        {
            if (viewer != null && viewer.GetView() != null)
            {
                Module1.Viewer_SetLookRoundMode(viewer.GetView(), on);
            }
        }
    }
}
