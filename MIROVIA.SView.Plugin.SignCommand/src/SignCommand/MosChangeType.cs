namespace MIROVIA.SView.Plugin.SignCommand
{
    /// <summary>
    /// 面板节点的变化类型（EditObjectToPane的type，即面板EditItemNode的OperateType）
    /// </summary>
    public static class MosChangeType
    {
        //添加
        public const int MREO_ADD = 1;
        //修改
        public const int MREO_MODIFY = 2;
        //删除
        public const int MREO_REMOVE = 3;
    }
}
