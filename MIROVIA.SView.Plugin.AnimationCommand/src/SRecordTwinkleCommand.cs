/*
 * Shows a TwinklePage in the workshop pane for recording a twinkle effect and closes once the page
 * reports a result. The page's messages go through ShowWarn to the single handler set by
 * AddEditProcessHandle. On a result the command ends the view's current undo record and then
 * closes, which clears the warning and removes the page from the pane.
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
    class SRecordTwinkleCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        private TwinklePage m_twinklePage = null;

        public delegate void EditProcessHandle(String title);
        private event EditProcessHandle EditProcessDelegate;

        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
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
            // The warning is cleared before the view is checked, so it is cleared even when the
            // command then returns.
            ShowWarn("");
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
                return;


            m_twinklePage = new TwinklePage(_sviewControl);
            m_twinklePage.resultEvent += new PassResultHandler(OnResultHandle);
            m_twinklePage.showMessageEvent += new TwinklePage.EditProcessHandle(ShowWarn);
            AddPageToPane(m_twinklePage, "WorkshopsPage");
		}

        public override void Close()
        {
            ShowWarn("");
            m_twinklePage = null;
            AddPageToPane(null, "WorkshopsPage");
            base.Close();
        }

        private void OnResultHandle(object sender, int result)
        {
            if (_sviewControl != null)
            {
                // The undo record is ended before Close removes the page from the pane.
                _sviewControl.GetUnDoRecorder().EndRecord(true); 
            }
            Close();
        }
    }
}
