/*
 * Opens the page for moving the camera along tracks, with the view switched into the pick and
 * projection modes that page uses. OnExecute saves the current pick shape type, pick geometry type
 * and camera projection, then overrides them. Close puts all three back and clears the workshop
 * pane, whether it is reached from the page's result or from elsewhere. Messages raised by the
 * page go through ShowWarn to a single external handler.
 */
using SyriNex;
using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SMoveCameraAlongTracksCommand : SAsyncCommand
    {
        private MoveCameraAlongTracksPage  _moveCameraAlongTracksPage;
        private SViewControl _sviewControl;
        /// <summary>
        /// Holds the view's previous settings so Close can restore them.
        /// </summary>
        int _pickShapeType = 4;
        int _pickGeoType;
        int _cameraProjectionType;

        public delegate void EditProcessHandle(string title);
        private event EditProcessHandle EditProcessDelegate;
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assignment, not +=: each call replaces the previous handler.
            this.EditProcessDelegate = eventHandler;
        }
        
        public void ShowWarn(string value)
        {
            if (this.EditProcessDelegate != null)
                this.EditProcessDelegate(value);
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
            {
                Close();
                return;
            }
            _pickShapeType = _sviewControl.PickShapeType;
            _pickGeoType = _sviewControl.PickGeoType;
            // The view stays in this pick mode until Close restores the saved values.
            _sviewControl.PickShapeType = 14;
            _sviewControl.PickGeoType = 0;
            ShowWarn("");
            _moveCameraAlongTracksPage = new MoveCameraAlongTracksPage(_sviewControl);
            _moveCameraAlongTracksPage.resultEvent += new PassResultHandler(OnResultHandle);
            _moveCameraAlongTracksPage.showMessageEvent += new MoveCameraAlongTracksPage.EditProcessHandle(ShowWarn);
            AddPageToPane(_moveCameraAlongTracksPage, "WorkshopsPage");  
            // The projection is saved after the page is opened and set to 1 for as long as the
            // command runs.
            _cameraProjectionType = _sviewControl.GetCameraProjectionType();
            _sviewControl.SetCameraProjectionType(1);
        }

        /// <summary>
        ///处理结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="result"></param>
        private void OnResultHandle(object sender, int result)
        {
            // Close also clears the pane, so clearing it here does no harm.
            AddPageToPane(null, "WorkshopsPage");
            Close();
        }

        public override void Close()
        {
            // The view is checked for null because Close can be reached through the early exit in
            // OnExecute.
            if (_sviewControl != null)
            {
                _sviewControl.PickShapeType = _pickShapeType;
                _sviewControl.PickGeoType = _pickGeoType;
            }
            AddPageToPane(null, "WorkshopsPage");
            if (_sviewControl != null)
            {
                _sviewControl.SetCameraProjectionType(_cameraProjectionType);
            }
            base.Close();
        }
    }
}
