using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 视图选中状态变化
    /// </summary>
    public delegate void SelectedModelViewHandler(SModelView view, bool bSelected);
}
