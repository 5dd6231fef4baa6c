namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// 几何数据在导航树（TeamworkPage）中的操作类型，即 EditItemNode 的 OperateType
    /// </summary>
    public class EditGeoControl
    {
        public enum TabType
        {
            /// <summary>
            /// 创建：插入节点
            /// </summary>
            Create = 1,
            /// <summary>
            /// 修改：更新节点
            /// </summary>
            Edit = 2
        }
    }
}
