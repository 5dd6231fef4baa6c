/*
 * The events a command reports to its listeners. SCommand fires STARTED from Execute, COMPLETED
 * from Close and CANCLED from Cancel; ERROR reports a failed command, and SHORT_CUT_CMD is what
 * the plugin manager hands to the current command's OnOtherExecute when a shortcut command runs.
 */
namespace MIROVIA.SView.Base
{
    public enum SCommandEvent
    {
        /// <summary>
        /// 命令开始执行
        /// </summary>
        STARTED,
        /// <summary>
        /// 命令执行完成
        /// </summary>
        COMPLETED,
        /// <summary>
        /// 命令被取消
        /// </summary>
        CANCLED,
        /// <summary>
        /// 命令执行出错
        /// </summary>
        ERROR,
        /// <summary>
        /// 快捷键命令
        /// </summary>
        SHORT_CUT_CMD
    }

    /// <summary>
    /// 命令事件观察者
    /// </summary>
    public delegate void SCommandEventHandlerDelegate(SCommand sender, SCommandEventArgs commandEventArgs);
}
