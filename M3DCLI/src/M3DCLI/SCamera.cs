/*
 * Camera wrapper over a native camera model held by SModel. Each method fetches the pointer
 * through GetModel and casts it to the native sign model or camera node it needs. When there is no
 * native model, it skips the call or returns a fixed default.
 */
namespace M3DCLI
{
    public class SCamera : SModel
    {
        unsafe public SCamera(M3D.Model* nativeModel)
            : base(nativeModel)
        {

        }

        override unsafe protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        unsafe public bool GetShowSimpleSign()
        {
            M3D.Model* native = GetModel();
            // Both sign flags read as false when no native camera is attached.
            bool showSimpleSign = false;
            if (native != null)
                showSimpleSign = M3DHelpMethod.cameraManager_getShowSimpleSign((M3D.SignModel*)native);
            return showSimpleSign;
        }

        unsafe public bool GetShowAllSign()
        {
            M3D.Model* native = GetModel();
            bool showAllSign = false;
            if (native != null)
                showAllSign = M3DHelpMethod.cameraManager_getShowAllSign((M3D.SignModel*)native);
            return showAllSign;
        }
        unsafe public void SetShowAllSign(bool val)
        {
            M3D.Model* native = GetModel();
            if (native != null)
                M3DHelpMethod.cameraManager_setShowAllSign((M3D.SignModel*)native, val);
        }

        unsafe public float GetHalfViewSize()
        {
            M3D.Model* native = GetModel();
            // Defaults to 1 when no native camera is attached, the same fallback value GetZoom
            // uses.
            float halfViewSize = 1.0f;
            if (native != null)
                halfViewSize = M3DHelpMethod.camera_halfViewSize((M3D.CameraNode*)native);
            return halfViewSize;
        }

        unsafe public float GetZoom()
        {
            M3D.Model* native = GetModel();
            if (native != null)
                return M3DHelpMethod.camera_getZoom((M3D.CameraNode*)native);
            // 1 is the zoom value returned when no native camera is attached.
            return 1.0f;
        }

        unsafe public void SetZoom(float zoom)
        {
            M3D.Model* native = GetModel();
            if (native != null)
                M3DHelpMethod.camera_setZoom((M3D.CameraNode*)native, zoom);
        }

        /// <summary>
        /// The value goes to the native camera unchanged; no range check is made here.
        /// </summary>
        unsafe public void SetFov(float fov)
        {
            M3D.Model* native = GetModel();
            if (native != null)
                M3DHelpMethod.camera_setFov((M3D.CameraNode*)native, fov);
        }
    }
}
