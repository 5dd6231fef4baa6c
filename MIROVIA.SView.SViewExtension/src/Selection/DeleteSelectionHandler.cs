namespace MIROVIA.SView.SViewExtension.Selection
{
    /// <summary>
    /// 属性组删除响应回调
    /// </summary>
    /// <param name="selectionID">属性ID</param>
    public delegate void DeleteSelectionHandler(ulong selectionID);
}
