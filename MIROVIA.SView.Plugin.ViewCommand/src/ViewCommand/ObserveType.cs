namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 模型观察方式（取值同SViewParameters.SetDefaultOrbitMode）
    /// </summary>
    public enum ObserveType
    {
        //自由浏览
        Free = 0,
        //绕目标旋转
        Dynamic = 1,
        //组合（约束）模式
        Constraint = 2,
        //望远镜（场景）模式
        Scene = 3
    }
}
