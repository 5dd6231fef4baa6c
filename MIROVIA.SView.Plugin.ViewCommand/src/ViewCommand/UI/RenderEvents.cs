namespace MIROVIA.SView.Base.UI
{
    /// <summary>
    /// 渲染相关的取值
    /// </summary>
    public class RenderEvents
    {
        /// <summary>
        /// 模型默认朝上方向（SViewControl.SetDefaultModelDirection、SViewDesignerParameters.DefaultModelDirection）
        /// </summary>
        public enum Direction
        {
            XForward = 0,
            XNegative = 1,
            YForward = 2,
            YNegative = 3,
            ZForward = 4,
            ZNegative = 5
        }
    }
}
