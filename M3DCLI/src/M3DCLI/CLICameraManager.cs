/*
 * Keeps a managed ArrayList of camera wrappers next to the native camera manager taken from the
 * viewer's scene manager. The constructor calls InitNativeDefaultCamera right after fetching that
 * manager, so that call can use m_cameraManager. AddCamera keeps the list and the native manager
 * in step.
 */
using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    public partial class CLICameraManager : IDisposable
    {

        Viewer m_view;
        ArrayList _cameras;
        unsafe M3D.CameraManager* m_cameraManager;

        unsafe public CLICameraManager(Viewer view)
        {
            m_cameraManager = M3DHelpMethod.sceneManager_getCameraManager(M3DHelpMethod.viewer_getSceneManager(view.GetView()));
            InitNativeDefaultCamera();
        }
        /// <summary>
        /// Starts the camera list with the native manager's default camera, when there is one.
        /// </summary>
        private unsafe void InitNativeDefaultCamera()
        {
            _cameras = new ArrayList();
            M3D.CameraManager* manager = m_cameraManager;
            if (manager != null)
            {
                M3D.CameraNode* node = M3DHelpMethod.cameraManager_getDefaultCamera(manager);
                if (node != null)
                {
                    _cameras.Add(new SCamera((M3D.Model*)node));
                }
            }
        }

        public unsafe void AddCamera(SCamera camera)
        {
            // ArrayList.Contains compares with Equals, so adding the same camera again returns
            // before it reaches the native manager a second time.
            if (_cameras.Contains(camera)) return;

            // The camera is listed before its native node is checked, so GetAllCamera can include
            // cameras the native manager never received.
            _cameras.Add(camera);
            M3D.CameraNode* node = (M3D.CameraNode*)camera.GetModel();
            if (node != null)
            {
                M3D.CameraManager* manager = m_cameraManager;
                if (manager != null)
                {
                    M3DHelpMethod.cameraManager_addCamera(manager, node);
                }
            }
        }

        /// <summary>
        /// Has the native manager make a camera and wraps it; the camera is not listed until
        /// AddCamera. Null when no camera was made.
        /// </summary>
        public unsafe SCamera CreateCamera()
        {
            M3D.CameraManager* manager = m_cameraManager;
            if (manager != null)
            {
                M3D.CameraNode* node = M3DHelpMethod.cameraManager_createCamera(manager);
                if (node != null)
                {
                    return new SCamera((M3D.Model*)node);
                }
            }
            return null;
        }

        public unsafe void RemoveCamera(SCamera camera)
        {
            if (camera == null) return;
            _cameras.Remove(camera);
            M3D.CameraNode* node = (M3D.CameraNode*)camera.GetModel();
            M3D.CameraManager* manager = m_cameraManager;
            if (node != null && manager != null)
            {
                M3DHelpMethod.cameraManager_removeCamera(manager, node);
            }
        }

        public ArrayList GetAllCamera()
        {
            // Returns the live list, not a copy; callers that change it change the manager's own
            // list.
            return _cameras;
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #region IDisposable member
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
