namespace MIROVIA.SView.SViewExtension.HotSpot
{
    /// <summary>
    /// 热点删除响应回调
    /// </summary>
    /// <param name="hotspotName">热点名</param>
    public delegate void DeleteHotspotHandler(string hotspotName);
}
