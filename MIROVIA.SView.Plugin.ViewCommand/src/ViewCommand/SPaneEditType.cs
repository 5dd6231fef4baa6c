namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 面板节点的编辑方式（EditObjectToPane的type，即面板EditItemNode的OperateType）
    /// </summary>
    public enum SPaneEditType
    {
        ADD = 1,
        UPDATE = 2,
        REMOVE = 3
    }
}
