/*
 * Lets the user only edit measurements that already exist. Every touch event goes through the
 * shared ProcessEditAndDrag logic, which drags or selects measurement annotations, and hover
 * preselection does nothing. The parameterless constructor prepares a base-type measure. The
 * constructor that takes a view control switches the viewer to selection type 50.
 */
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.MeasureCommand
{
    public class MeasureEditCommand : MIROVIA.SView.Plugin.MeasureCommand.SMeasureCommand    {
        public MeasureEditCommand()
        {
            this.SetCommandType(MeasureCommandType.MEASURE_EDIT);
            Measure = new M3DCLI.SMeasure();
            this.Measure.SetMeasureType(M3DCLI.SMeasure.MEASURE_TYPE_BASE);

        }
        public MeasureEditCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            this.SetCommandType(MeasureCommandType.MEASURE_EDIT);
            this.sviewControl.GetNViewer().SetSelectType(50);
        }

        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // A drag or a click on a measurement gives 1, which marks the event as handled. A
            // non-click gives 2, and a plain click on empty space gives 0; both of these return
            // false.
            int dragResult = ProcessEditAndDrag(sender, e);
            if (dragResult == 1)
            {
                return true;
            }
            if (dragResult == 2)
            {
                return false;
            }
            return false;
        }
    }
}
