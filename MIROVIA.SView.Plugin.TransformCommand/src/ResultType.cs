namespace MIROVIA.SView.Plugin.TransformCommand
{
    /// <summary>
    /// 对话框结果（resultEvent的result参数）
    /// </summary>
    public enum ResultType
    {
        Close = 0
    }
}
