/*
 * Wraps a native camera manager for one SView control and keeps a local camera list seeded from
 * the native side at construction. Adding or removing a camera first updates that list and the
 * control's NativeShapeManager cache, then forwards the call to the native manager. Name lookups
 * search only the local list.
 */
using SyriNex;
using System;
using System.Collections;
using M3DCLI;


namespace MIROVIA.SView.Base.Extern
{
	public class SCameraManager
	{
		#region Private Field
        private ArrayList _cameras;

        private SViewControl viewControl;

        private CLICameraManager cliCameraManager;
		#endregion Private Field

        /// <summary>
        /// With a null control nothing is set up: the native manager, the control and the camera
        /// list all stay null, so CreateCamera returns null.
        /// </summary>
        public SCameraManager(SViewControl viewControl)
        {
            if (viewControl != null)
            {
                this.cliCameraManager = new CLICameraManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
                // Seeds the local list with the cameras the native manager already holds.
                this._cameras = this.cliCameraManager.GetAllCamera();
            }
        }

		#region Public Method


		/// <summary>
		/// 创建摄像机
		/// </summary>
		/// <returns></returns>
		public SCamera CreateCamera()
		{
            if(this.cliCameraManager != null)
            {
                return this.cliCameraManager.CreateCamera();
            }
            return null;
		}

		public void RemoveCamera(SCamera camera)
		{
            // The membership check keeps list and cache in step; the native removal below still
            // runs when the camera was not in the list.
            if (this.Cameras.Contains(camera))
            {
                this.viewControl.NativeShapeManager.UnCache(camera);
                this.Cameras.Remove(camera);
            }

            if(this.cliCameraManager != null)
            {
                this.cliCameraManager.RemoveCamera(camera);
            }

		}

		/// <summary>
		/// 增加摄像机
		/// </summary>
		/// <param name="camera"></param>
		public void AddCamera(SCamera camera)
		{
            // Duplicates are skipped locally, but the native AddCamera below is called every time.
            if (!this.Cameras.Contains(camera))
            {
                this.viewControl.NativeShapeManager.Cache(camera, false);
                this.Cameras.Add(camera);
            }

            if(this.cliCameraManager != null)
            {
                this.cliCameraManager.AddCamera(camera);
            }
		}
		public SCamera GetCamera(String name)
		{
			SCamera camera = null;
			if (name == null)
			{
				return camera;
			}
			// Linear search with an exact, case-sensitive match; the first camera whose name
			// equals the argument wins, and cameras with a null name are skipped.
			foreach (SCamera candidate in this._cameras)
			{
                String cameraName = candidate.GetName();
                if ((cameraName != null) && cameraName.Equals(name))
				{
					camera = candidate;
					break;
				}
			}
			return camera;
		}

		/// <summary>
		/// 获取主摄像机
		/// </summary>
		/// <returns></returns>
		public SCamera GetMainCamera()
		{
			// The main camera is identified only by this fixed name; if no camera carries it, null
			// is returned.
			return this.GetCamera("M3D|MAIN|CAMERA");
		
		}
		#endregion Public Method

		#region Public Property
        /// <summary>
        /// 设置和获取SView控件
        /// </summary>
        public SViewControl ViewControl
        {
            get
            {
                return this.viewControl;
            }
            set
            {
                this.viewControl = value;
            }
        }

		/// <summary>
		/// 获取摄像机集合
		/// </summary>
		/// <returns></returns>
		public ArrayList Cameras
		{
			get { return this._cameras; }
			set { this._cameras = value; }
			
		}
		#endregion Public Property
	}
}
