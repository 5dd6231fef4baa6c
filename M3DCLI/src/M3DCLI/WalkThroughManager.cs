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

        public unsafe void SetWalkThroughSpeed(float speed)
        {
            if (m_viewer != null && m_viewer.GetView() != null)
            {
                Module1.Viewer_SetWalkThroughSpeed(m_viewer.GetView(), speed);
            }
        }

        /// <summary>
        /// The speed of the bird's-eye flight.
        /// </summary>
        public unsafe void SetBrideyeSpeed(float speed)
        {
            if (m_viewer != null && m_viewer.GetView() != null)
            {
                Module1.Viewer_SetBirdEyeSpeed(m_viewer.GetView(), speed);
            }
        }

        public unsafe float GetBrideyeSpeed()
        {
            if (m_viewer != null && m_viewer.GetView() != null)
            {
                return Module1.Viewer_GetBirdEyeSpeed(m_viewer.GetView());
            }
            return 0;
        }

        /// <summary>
        /// Switches the bird's-eye flight around the shape on or off (the touch handler's bird's-eye view).
        /// </summary>
        public void SetBridEye(bool open, int shapeId, float speed)
        {
            SWalkthroughHandler.SetBirdEye(m_viewer, open, shapeId, speed);
        }

        public void CloseBirdeye()
        {
            SWalkthroughHandler.SetBirdEye(m_viewer, false, 0, 0);
        }

        /// <summary>
        /// Switches the rotation about the fixed shape on or off.
        /// </summary>
        public void SetFixedPointRotate(bool open, int shapeId, float speed)
        {
            SWalkthroughHandler.SetFixedPointRotate(m_viewer, open, shapeId, speed);
        }

        public void CloseFixedPointRotate()
        {
            SWalkthroughHandler.SetFixedPointRotate(m_viewer, false, 0, 0);
        }
    }
}
