/*
 * Reads the viewer's walk-through (first-person) settings from the native view.
 */
namespace M3DCLI
{
    public partial class WalkThroughManager
    {
        private Viewer m_viewer;

        public WalkThroughManager(Viewer viewer)
        {
            m_viewer = viewer;
        }

        /// <summary>
        /// The walking speed, in model units per frame step; 0 without a viewer.
        /// </summary>
        public unsafe float GetWalkThroughSpeed()
        {
            if (m_viewer != null && m_viewer.GetView() != null)
            {
                return Module1.Viewer_GetWalkThroughSpeed(m_viewer.GetView());
            }
            return 0;
        }
    }
}
