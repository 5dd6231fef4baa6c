namespace MIROVIA.SView.License
{
    /// <summary>
    /// 剩余天数（GetSpareDate 的返回值）中的特殊值；大于0为临时授权的剩余天数，其余为错误
    /// </summary>
    public enum eTryTime
    {
        /// <summary>
        /// 临时授权已过期
        /// </summary>
        NotTry = -2,
        /// <summary>
        /// 永久授权
        /// </summary>
        NeverOvertime = -1
    }
}
