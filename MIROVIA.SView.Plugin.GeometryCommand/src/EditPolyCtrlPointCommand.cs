/*
 * Removes or inserts a control point on the first selected curve, chosen by EditPointType, then
 * closes.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class EditPolyCtrlPointCommand: SAsyncCommand
    {
        private SViewControl sviewControl;
        int _editType;
        public int EditPointType
        {
            get { return _editType; }
            set { _editType = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            SShape shape = null;
            // A null or empty selection leaves shape null, failing the SCurve test so nothing is
            // edited.
            List<SShape> sel = sviewControl.Selector.GetShapes();
            if (sel != null && sel.Count > 0)
                shape = sel[0];
            if(shape is SCurve)
            {
                SCurve s = (SCurve)shape;
                // Type 1 needs a selected index of zero or more; type 2 inserts regardless; other
                // values do nothing.
                if(s.GetSelectIndex() >= 0 && _editType == 1)
                    s.RemoveControlPoint();
                if(_editType == 2)
                    s.InsertControlPoint();
            }
            // Reached on every path, ending the command even when nothing changed.
            Close();
        }
        public override void Close()
        {
            base.Close();
        }
    }
}
