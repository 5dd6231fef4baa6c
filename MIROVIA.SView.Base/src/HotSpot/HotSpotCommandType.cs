namespace MIROVIA.SView.Base.HotSpot
{
    /// <summary>
    /// 热点编辑命令类型
    /// </summary>
    public enum HotSpotCommandType
    {
        /// <summary>
        /// 无
        /// </summary>
        NOTE_NONE = 0,
        /// <summary>
        /// 添加热点
        /// </summary>
        NOTE_ADD = 1
    }
}
