using System.Collections.Generic;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 布局配置：左、右、下三组面板，未配置的一侧为null
    /// </summary>
    public class PaneData
    {
        public PaneGroup LeftPane { get; set; }
        public PaneGroup RightPane { get; set; }
        public PaneGroup BottomPane { get; set; }
    }

    /// <summary>
    /// 停靠在一侧的一组面板
    /// </summary>
    public class PaneGroup
    {
        public double DockWidth { get; set; }
        public double DockMinWidth { get; set; }
        public double DockHeight { get; set; }
        public double DockMinHeight { get; set; }

        private List<Pane> _panes = new List<Pane>();
        public List<Pane> Panes
        {
            get { return _panes; }
        }
    }

    /// <summary>
    /// 一个面板，含若干页（Anchor）
    /// </summary>
    public class Pane
    {
        private List<Anchor> _anchors = new List<Anchor>();
        public List<Anchor> Anchors
        {
            get { return _anchors; }
        }
    }

    /// <summary>
    /// 面板中的一页，Id即页面名（LayoutAnchorable的ContentId）
    /// </summary>
    public class Anchor
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public double AutoHideMinWidth { get; set; }
        public double AutoHideMinHeight { get; set; }
        public bool CanHide { get; set; }
        public bool IsVisible { get; set; }
    }
}
