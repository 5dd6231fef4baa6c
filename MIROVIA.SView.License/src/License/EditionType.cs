namespace MIROVIA.SView.License
{
    /// <summary>
    /// 授权码中的工程类型（GetEdition 的返回值）：0 为基础版（简版），其它值见 SView.Base.VersionType
    /// </summary>
    public enum EditionType
    {
        /// <summary>
        /// 基础版
        /// </summary>
        Lite = 0
    }
}
