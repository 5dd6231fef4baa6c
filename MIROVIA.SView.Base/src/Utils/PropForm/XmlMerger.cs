namespace MIROVIA.SView.Base.Utils.PropForm
{
    /// <summary>
    /// 面板节点的编辑方式（SCommand.EditObjectToPane 的 type，与各面板 EditItemNode 的 OperateType 相同：1 添加，2 更新，3 删除）
    /// </summary>
    public static class XmlMerger
    {
        public const int ADD = 1;
        public const int DELETE = 3;
    }
}
