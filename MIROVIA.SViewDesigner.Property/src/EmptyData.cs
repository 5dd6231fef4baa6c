namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 无选择时的属性数据：属性面板为空
    /// </summary>
    public class EmptyData
    {
    }
}
