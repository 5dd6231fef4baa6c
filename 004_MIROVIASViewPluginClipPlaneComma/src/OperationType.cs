namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    /// <summary>
    /// 剖面节点在面板中的编辑方式（EditObjectToPane 的 type，与各面板 EditItemNode 的 OperateType 相同：1 添加，3 删除）
    /// </summary>
    public static class OperationType
    {
        public const int Insert = 1;
        public const int Remove = 3;
    }
}
