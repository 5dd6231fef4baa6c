namespace MIROVIA.SView.SViewExtension.Link
{
    /// <summary>
    /// 关联事件接口
    /// </summary>
    public interface SLinkAction
    {
        /// <summary>
        /// 获取接口类型
        /// </summary>
        /// <returns>接口类型</returns>
        string GetActionType();

        /// <summary>
        /// 接口执行方法
        /// </summary>
        void Execute();
    }
}
