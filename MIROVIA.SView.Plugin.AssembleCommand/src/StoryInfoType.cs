namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 故事在关联面板中的变化方式（EditItemNode 的 OperateType；2 更新、3 删除与各面板相同）
    /// </summary>
    public enum StoryInfoType
    {
        /// <summary>
        /// 修改故事
        /// </summary>
        ModifyStory = 2,
        /// <summary>
        /// 删除故事
        /// </summary>
        DeleteStory = 3,
        /// <summary>
        /// 撤销/重做引起的删除故事
        /// </summary>
        DeleteStoryWithUndoRe = 6
    }
}
