using System;

namespace AnimationDesignerCLI
{
    //当前播放点改变事件参数
    public class SCurrentTickChangedEventArgs : EventArgs
    {
    }

    public delegate void SCurrentTickChangedEventHandler(SCurrentTickChangedEventArgs args);
}
