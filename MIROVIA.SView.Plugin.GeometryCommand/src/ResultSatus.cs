namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// 页面返回结果（ResultDelegate 的 status）
    /// </summary>
    public enum ResultSatus
    {
        Cancel = 0,
        Ok = 1
    }
}
