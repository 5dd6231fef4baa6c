/*
 * Base recorder whose six virtual hooks do nothing. They cover preselection, selection, clearing,
 * shape transforms and camera state. A subclass overrides the hooks it needs; calls to the rest
 * have no effect.
 */
using System.Windows;

namespace MIROVIA.SView.Base.Extern
{
    public class MacroRecorder
    {
        public virtual void RecordPreSelectShape(SViewControl viewControl, M3DCLI.SShape preSlectedShape) { }

        public virtual void RecordSelectShape(SViewControl viewControl, M3DCLI.SShape slectedShape) { }

        public virtual void RecordClearSelect(SViewControl viewControl) { }

        public virtual void RecordSetShapeTransform(SViewControl viewControl, M3DCLI.SShape shape) { }

        public virtual void RecordCameraState(SViewControl viewControl) { }

        public virtual void RecordSelectShapeTransform(SViewControl viewControl, Selector selector) { }
    }
}
