/*
 * Static helpers: the licence ones hand the licence code and MAC addresses to the native software
 * model and ask it whether authorization was obtained, and the others switch navigation modes. Each navigation helper fetches the viewer's native touch handler
 * anew and forwards the mode and speed values to it. A null viewer makes them do nothing.
 */
using SyriNex;

namespace M3DCLI
{
    public class SLicenseManager
    {
        unsafe public static bool GetObtainAuthorization()
        {
            // The software model is fetched and queried on every call; no result is cached.
            return M3DHelpMethod.sLicenseManager_getObtainAuthorization(M3DHelpMethod.sSoftware_getModel());
        }

        unsafe public static void SetLicense(string license)
        {
            using (NativeText nativeLicense = new NativeText(license))
            {
                M3DHelpMethod.sLicenseManager_setLicense(M3DHelpMethod.sSoftware_getModel(), nativeLicense.Ptr);
            }
        }

        unsafe public static void SetMacs(string[] macs)
        {
            if (macs == null)
            {
                return;
            }
            NativeText[] texts = new NativeText[macs.Length];
            sbyte** natives = stackalloc sbyte*[macs.Length + 1];
            try
            {
                for (int i = 0; i < macs.Length; i++)
                {
                    texts[i] = new NativeText(macs[i]);
                    natives[i] = texts[i].Ptr;
                }
                M3DHelpMethod.sLicenseManager_setMacs(M3DHelpMethod.sSoftware_getModel(), natives, macs.Length);
            }
            finally
            {
                foreach (NativeText text in texts)
                {
                    if (text != null)
                    {
                        text.Dispose();
                    }
                }
            }
        }
    }

    public class SWalkthroughHandler
    {
        unsafe public static void SetDefaultViewType(Viewer viewer, int defaultViewType)
        {
            // Does nothing when the viewer or its touch handler is null.
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                if (native != null)
                    M3DHelpMethod.sTouchHandler_setDefaultViewType(native, defaultViewType);
            }
        }

        /// <summary>
        /// The speed is passed to the touch handler unchanged.
        /// </summary>
        unsafe public static void SetFirstPersionSpeed(Viewer viewer, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                M3DHelpMethod.sTouchHandler_setFirstPersionViewSpeed(native, speed);
            }
        }

        unsafe public static void SetBirdEye(
            Viewer viewer, bool open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                // The target shape and speed are set before the mode is switched on, so it starts
                // with them; switching off ignores both values.
                if (open == true)
                {
                    M3DHelpMethod.sTouchHandler_birdEyeView_setObject(native, fristShapeId, speed);
                    M3DHelpMethod.sTouchHandler_birdEyeView_on(native);
                }
                else
                {
                    M3DHelpMethod.sTouchHandler_birdEyeView_off(native);
                }
            }
        }

        unsafe public static void SetUpDirection(Viewer viewer, int upDirection)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                M3DHelpMethod.sTouchHandler_setUpDirection(native, upDirection);
            }
        }

        unsafe public static float GetCameraFov(Viewer viewer)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                return M3DHelpMethod.sTouchHandler_getCameraFov(native);
            }
            return 0;
        }

        unsafe public static void SetCameraFov(Viewer viewer, float fov)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                M3DHelpMethod.sTouchHandler_setCameraFov(native, fov);
            }
        }

        /// <summary>
        /// Walks the first-person camera by the given distance: forward/back, sideways, up/down.
        /// </summary>
        unsafe public static void MoveStraight(Viewer viewer, float distance)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                M3DHelpMethod.sTouchHandler_moveStraight(native, distance);
            }
        }

        unsafe public static void MoveSideways(Viewer viewer, float distance)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                M3DHelpMethod.sTouchHandler_moveSideways(native, distance);
            }
        }

        unsafe public static void MoveUpAndDown(Viewer viewer, float distance)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                M3DHelpMethod.sTouchHandler_moveUpAndDown(native, distance);
            }
        }

        unsafe public static void SetFixedPointRotate(
            Viewer viewer, bool open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                // Sets the fixed item, then switches on through the same birdEyeView_on call
                // SetBirdEye uses, and off through birdEyeView_off as well.
                if (open == true)
                {
                    M3DHelpMethod.sTouchHandler_fixedPointRoate_setFixedItem(native, fristShapeId, speed);
                    M3DHelpMethod.sTouchHandler_birdEyeView_on(native);
                }
                else
                {
                    M3DHelpMethod.sTouchHandler_birdEyeView_off(native);
                }
            }
        }

        unsafe public static void SetModelFixedPointRotate(
            Viewer viewer, bool open, int fristShapeId, float speed)
        {
            if (viewer != null)
            {
                SVIEW.TouchHandler* native = M3DHelpMethod.viewer_getTouchHandler(viewer.GetView());
                // Only the speed reaches the native handler here; the mode is toggled through the
                // virtual model rotate on and off calls.
                if (open == true)
                {
                    M3DHelpMethod.sTouchHandler_virtualModelRotate_setSpeed(native, speed);
                    M3DHelpMethod.sTouchHandler_virtualModelRotate_on(native);
                }
                else
                {
                    M3DHelpMethod.sTouchHandler_virtualModelRotate_off(native);
                }
            }
        }
    }

}
