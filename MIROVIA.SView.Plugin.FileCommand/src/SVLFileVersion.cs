namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 文件版本号 0:初始化值 1:.svl 2:.svlx
    /// </summary>
    public enum SVLFileVersion
    {
        svlDefult = 0,
        svlV1 = 1,
        svlV2 = 2,
    }
}
