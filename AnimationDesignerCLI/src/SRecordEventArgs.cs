using System;

namespace AnimationDesignerCLI
{
    //录制状态改变事件参数
    public class SRecordEventArgs : EventArgs
    {
    }

    public delegate void SRecordEventHandler(SRecordEventArgs e);
}
