/*
 * Lets the user pick a face in the viewer and hands it, with the hit position, to a
 * DecalSettingControl shown in the workshops pane. Starting switches the viewer's pick mode to 2
 * after saving the old one; Close restores that mode, hides the indicator and passes null to the
 * same pane.
 */
using MIROVIA.SView.Base;
using System.Windows.Controls;
using System.Windows.Input;
using SyriNex;
using System.Windows;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class DecalCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;
        /// <summary>
        /// Holds the pick shape type to restore on Close; the value 4 is used only if Close runs
        /// before InitControl has saved the real one.
        /// </summary>
        private int _originshape = 4;

        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            InitControl();
        }
        public override void Close()
        {
            // Restoring first returns the viewer to the pick mode it had when the command started.
            sviewControl.PickShapeType = _originshape;
            base.Close();
            sviewControl.HideIndicator();
            AddPageToPane(null, "WorkshopsPage");
        }


        public void InitControl()
        {
            // The current mode must be saved before it is overwritten with 2, otherwise Close
            // would restore 2.
            _originshape = sviewControl.PickShapeType;
            sviewControl.PickShapeType = 2;
            // The settings control is created once and reused on later runs of the same command
            // instance, being bound again to the viewer and this command each time.
            if (_decalSettingControl == null)
            {
                _decalSettingControl = new DecalSettingControl();
            }
            _decalSettingControl.SetSViewControl(sviewControl);
            _decalSettingControl.SetCommand(this);
            _decalSettingControl.InitControl();

            AddPageToPane(_decalSettingControl, "WorkshopsPage");
        }

        private DecalSettingControl _decalSettingControl = null;

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool result = false;
            if (sviewControl == null)
            {
                return result;
            }
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        // Only a single-touch press with the left mouse button picks; moves and
                        // releases do nothing, and the handler returns false in every case.
                        if (e.TouchCount == 1 && e.MouseEvent.LeftButton ==
                            System.Windows.Input.MouseButtonState.Pressed)
                        {
                            sviewControl.Refresh();
                            OnSelected(sender, e);
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {

                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    {

                    }
                    break;
            }
            return result;
        }

        protected int OnSelected(object sender, SMotionEvent e)
        {
            Vector3 position = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y), false);
            M3DCLI.SShape shape = null;
            ulong id = sviewControl.GetNViewer().SelectShape(e.X, e.Y, 2, 0);
            // An id of 0 is treated as no hit, so the shape lookup is skipped; a hit that is not
            // an SFace is ignored as well.
            if (id > 0)
            {
                shape = sviewControl.NativeShapeManager.GetShape(id);
            }
            if ((shape != null) && (shape is M3DCLI.SFace))
            {
                sviewControl.ShowIndicator(position);
                _decalSettingControl?.SetDecalInfo(shape as M3DCLI.SFace, position);
            }
            return 0;
        }
    }
}
