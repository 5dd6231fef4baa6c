namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 待插入树中的节点：子模型及其在父节点中的位置（-1表示加在末尾）
    /// </summary>
    class ItemInfo
    {
        public object ChildModel { get; set; }
        public int Index { get; set; }

        public ItemInfo(object childModel, int index)
        {
            ChildModel = childModel;
            Index = index;
        }
    }
}
