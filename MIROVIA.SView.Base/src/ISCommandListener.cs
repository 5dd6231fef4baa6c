namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 命令监听接口
    /// </summary>
    public interface ISCommandListener
    {
        void SCommandEventHandler(SCommand cmd, SCommandEventArgs commandEventArgs);
    }
}
