namespace MIROVIA.SView.Plugin.TransformCommand
{
    /// <summary>
    /// 渲染模式（SViewDesignerParameters.RenderMode）
    /// </summary>
    public enum ModeType
    {
        //轮廓线：显示边，便于拾取边、面、线
        RenderMode_ELEMENT2D = 4
    }
}
