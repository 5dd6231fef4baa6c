/*
 * Shows a MoveAlongTracksPage in the workshop pane and keeps the command open until the page
 * reports a result. OnExecute saves the view's PickShapeType before the page is created, and Close
 * writes it back. The page's result removes the page from the pane and closes the command, and the
 * page's messages go through ShowWarn to the single handler set by AddEditProcessHandle.
 */
using System;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Forms;


using SyriNex;

using MessageBox = System.Windows.MessageBox;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls.Primitives;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows.Ink;



namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SMoveAlongTracksCommand : SAsyncCommand
    {
        private MoveAlongTracksPage _moveAlongTracksPage = null;
        private SViewControl _sviewControl = null;
        private int _pickShapeType = 4;

        public delegate void EditProcessHandle(String title);
        private event EditProcessHandle EditProcessDelegate;

        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assignment replaces any handler added earlier instead of adding to it.
            this.EditProcessDelegate = eventHandler;
        }

        public void ShowWarn(String value)
        {
            EditProcessDelegate?.Invoke(value);
        }

        protected override void OnAsyncExecute(String[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
                return;

            // Clears any earlier warning before the page is shown.
            ShowWarn("");
            _pickShapeType = _sviewControl.PickShapeType;

            _moveAlongTracksPage = new MoveAlongTracksPage(_sviewControl);
            _moveAlongTracksPage.resultEvent += new PassResultHandler(OnResultHandle);
            _moveAlongTracksPage.showMessageEvent += new MoveAlongTracksPage.EditProcessHandle(ShowWarn);
            AddPageToPane(_moveAlongTracksPage, "WorkshopsPage");
        }

        private void OnResultHandle(object sender, int result)
        {
            AddPageToPane(null, "WorkshopsPage");
            Close();
        }

        /// <summary>
        /// Restores the pick mode saved in OnExecute before the base close runs.
        /// </summary>
        public override void Close()
        {
            if (_sviewControl != null)
                _sviewControl.PickShapeType = _pickShapeType;
            base.Close();
        }

    }
}
