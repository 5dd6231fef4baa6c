namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// 沿轨迹运动页面的拾取对象
    /// </summary>
    public enum enumPickType
    {
        selectModel = 0,
        selectTrackLine = 1
    }

    /// <summary>
    /// 引用动画页面返回的结果：确定、关闭、删除（重设引用模型）
    /// </summary>
    public enum EReferenceAnimationResult
    {
        Ok = 0,
        Close = 1,
        Delete = 2
    }

    /// <summary>
    /// 工具设置页面返回给工具库命令的操作（0、1为工具库页面的选择工具、退出）
    /// </summary>
    public static class ToolSettingCommandType
    {
        public const int TOOLCMD_ADD = 2;
        public const int TOOLCMD_CANCLE = 3;
        public const int TOOLCMD_REVERSEXDIR = 4;
        public const int TOOLCMD_REVERSEYDIR = 5;
        public const int TOOLCMD_MODELCHANGED = 6;
        public const int TOOLCMD_PREVIEW = 7;
    }

    /// <summary>
    /// 临时行为动作的类型（移动、拧螺丝等临时动画与之相同）
    /// </summary>
    public enum Enum_BehaviorAction
    {
        BEHAVIORACTION_INIT = 10
    }

    /// <summary>
    /// 鼠标事件处理结果：继续交给视图、已处理、停止
    /// </summary>
    public class SXButtonEvents
    {
        public enum ButtonEvent
        {
            SX_CONTINUE = 0,
            SX_HANDLED = 1,
            SX_STOP = 2
        }
    }
}
