namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 三维显示模式
    /// </summary>
    public enum DrawMode
    {
        //实面
        Solid = 0,
        //透视
        Transparent = 1,
        //线框
        Wire = 3,
        //轮廓线
        BoundaryLine = 4,
        //半透
        Triline = 5,
        //不透
        Opaque = 6



    }
}
