/*
 * The product editions. The plugin manager keeps a menu item when the running edition is at
 * least the item's PermissionClass, compared by number, so the editions run from the smallest to
 * the fullest. A licence that reads no edition leaves Phaneroptics (-1); 0 is the basic edition.
 */
namespace MIROVIA.SView.Base
{
    public enum VersionType
    {
        /// <summary>
        /// 未授权
        /// </summary>
        Phaneroptics = -1,
        /// <summary>
        /// 基础版
        /// </summary>
        Inferior = 0,
        /// <summary>
        /// 简版
        /// </summary>
        Simple = 1,
        /// <summary>
        /// 查看器
        /// </summary>
        Viewer = 2,
        SVIEWLITE = 3,
        /// <summary>
        /// 教育版
        /// </summary>
        Edu = 4,
        /// <summary>
        /// 专业版
        /// </summary>
        Professional = 5,
        /// <summary>
        /// 高级版
        /// </summary>
        ADVANCED = 6,
        /// <summary>
        /// 企业版
        /// </summary>
        Enterprise = 7,
        CAT = 8,
        RCPVersion = 9,
        AutoCAD = 10
    }
}
