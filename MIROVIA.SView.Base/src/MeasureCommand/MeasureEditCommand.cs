/*
 * Selects existing measures so their annotations can be dragged without creating new ones.
 * Preselection does nothing, and each touch only goes through ProcessEditAndDrag.
 */
namespace MIROVIA.SView.Base.MeasureCommand
{
    /// <summary>
    /// 测量编辑指令类
    /// 选中已有测量，拖动移动测量注释。
    /// </summary>
    public class MeasureEditCommand : SMeasureCommand
    {
        /// <summary>
        /// 编辑指令构造函数
        /// </summary>
        /// <param name="sviewControl">指令对应的Sview控件</param>
        public MeasureEditCommand(SViewControl sviewControl)
            : base(sviewControl)
        {
            SetCommandType(MeasureCommandType.MEASURE_EDIT);
            // Sets the viewer's select type to 50 as soon as the command is built, before any
            // touch arrives.
            sviewControl.GetNViewer().SetSelectType(50);
        }
        /// <summary>
        /// 预选操作
        /// </summary>
        /// <param name="sender">事件发送对象</param>
        /// <param name="e">鼠标端口位置</param>
        /// <returns>返回1</returns>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }
        /// <summary>
        /// 触控事件处理：激活测量，拖动移动注释
        /// </summary>
        /// <param name="sender">消息发送对象</param>
        /// <param name="e">鼠标动作参数</param>
        /// <returns>是否已处理</returns>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {

            bool rbool = false;
            // A changed value reports the event as handled, while dragging and any other result
            // report false.
            int editOrDrag = ProcessEditAndDrag(sender, e);
            if (editOrDrag == (int)SViewControl.DragMask.ValueChanged)
            {
                return true;
            }
            if (editOrDrag == (int)SViewControl.DragMask.Dragging)
            {
                return false;
            }
            return rbool;
        }

    }
}
