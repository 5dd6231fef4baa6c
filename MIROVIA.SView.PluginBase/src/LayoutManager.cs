/*
 * Keeps one shared registry of plugin panes keyed by name and places each pane's control into the
 * AvalonDock anchorable whose ContentId matches that name. Callers set DockLayoutRoot and
 * currentSViewControl, call InsertPane to create the panes from their assemblies, then call
 * InitPaneData to initialise them and dock them. Later, EditObjectToPane and SetSelected find
 * panes by the same name. AddListener collects the listeners of chosen panes, and ExcuteListener
 * broadcasts each command to all of them in the order they were added.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using Microsoft.Win32;
using Xceed.Wpf.AvalonDock.Layout;
using System.Windows.Threading;

#endregion

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    ///     Layout管理左边和中间用的
    /// </summary>
    public class LayoutManager
    {
        /// <summary>
        /// Created on the first call to GetInstance and reused afterwards, so every caller shares
        /// one registry and one listener list.
        /// </summary>
        private static LayoutManager _instance;

        /// <summary>
        ///     根Panel
        /// </summary>
        private LayoutRoot _layoutRoot;

        /// <summary>
        ///     Pane的数据存储
        /// </summary>
        private readonly Dictionary<string, IPane> mapName2Pane = new Dictionary<string, IPane>();

        /// <summary>
        ///     Pane数据改变监听者
        /// </summary>
        private readonly List<PanelListener> listListener = new List<PanelListener>();

        /// <summary>
        ///     当前Page
        /// </summary>
        private SViewControl _currentSViewControl;

        /// <summary>
        ///     获取数据实例
        /// </summary>
        /// <returns></returns>
        public static LayoutManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new LayoutManager();
            }
            return _instance;
        }

        #region  property ..................................

        /// <summary>
        ///     根Panel
        /// </summary>
        public LayoutRoot DockLayoutRoot
        {
            get { return _layoutRoot; }
            set { _layoutRoot = value; }
        }

        /// <summary>
        ///     当前页
        /// </summary>
        public SViewControl currentSViewControl
        {
            get { return _currentSViewControl; }
            set { _currentSViewControl = value; }
        }

        #endregion  property ..................................        

        /// <summary>
        ///     插入Pane
        /// </summary>
        public void InsertPane(List<InitPane> PaneList)
        {
            if (PaneList == null)
            {
                return;
            }
            foreach (var initPane in PaneList)
            {
                if (initPane != null)
                {
                    var assembly = initPane.GetAssembly();

                    if (assembly != null)
                    {
                        // currentSViewControl must already be set, or this line throws; for the
                        // AutoCAD version the KeyFrameEditPage pane is never created.
                        if ((currentSViewControl.VersionType == VersionType.AutoCAD) && initPane.Name == "KeyFrameEditPage")
                        {
                            continue;
                        }
                        // The type named by FullName must implement IPane, and InitPaneData later
                        // also requires it to be a UserControl.
                        var pane = (IPane)Activator.CreateInstance(assembly.GetType(initPane.FullName));
                        if (pane != null)
                        {
                            // Names are unique keys, so when a later entry repeats a name, the
                            // pane created first is kept and the new instance is dropped.
                            if (!mapName2Pane.ContainsKey(initPane.Name))
                            {
                                mapName2Pane.Add(initPane.Name, pane);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     获取Pane
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IPane GetPane(string name)
        {
            // The indexer throws KeyNotFoundException when no pane was inserted under this name.
            return mapName2Pane[name];
        }

        public void InitPaneData()
        {
            var enumerator = mapName2Pane.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // InitData runs before the pane is docked, so its data is ready when the control
                // first enters the layout.
                enumerator.Current.Value.InitData();
                SetPanelSource(enumerator.Current.Key, enumerator.Current.Value);
            }
        }

        /// <summary>
        ///     设置界面资源
        /// </summary>
        /// <param name="name"></param>
        /// <param name="panel"></param>
        public void SetPanelSource(string name, IPane panel)
        {
            // The cast throws if the pane is not a UserControl.
            this.AddPageToPane((UserControl)panel, name);
        }

        /// <summary>
        ///     添加监听
        /// </summary>
        /// <param name="name"></param>
        public void AddListener(string name)
        {
            var enumerator = mapName2Pane.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Keys are unique, so at most one pane matches, and the Contains check keeps a
                // listener from being added twice.
                if (enumerator.Current.Key.Equals(name))
                {
                    var listener = enumerator.Current.Value.GetListener();
                    if (!listListener.Contains(listener))
                    {
                        listListener.Add(listener);
                    }
                }
            }
        }

        /// <summary>
        ///     清除监听列表
        /// </summary>
        public void ClearListenerList()
        {
            listListener.Clear();
        }

        /// <summary>
        ///     执行监听命令
        /// </summary>
        /// <param name="command"></param>
        /// <param name="commandEventArgs"></param>
        public void ExcuteListener(SCommand command, SCommandEventArgs commandEventArgs)
        {
            // Listeners are called in the order they were added; null entries returned by
            // GetListener are skipped.
            for (var i = 0; i < listListener.Count; i++)
            {
                var listener = listListener[i];
                if (listener != null)
                {
                    listener.SCommandEventHandler(command, commandEventArgs);
                }
            }
        }

        /// <summary>
        ///     添加页面至Pane
        /// </summary>
        /// <param name="page"></param>
        /// <param name="paneName"></param>
        public void AddPageToPane(UserControl page, string paneName)
        {
            var bSetInfo = false;
            // Visible anchorables are searched first, and only the first one with a matching
            // ContentId receives the page.
            foreach (var item in _layoutRoot.Descendents())
            {
                if (item is LayoutAnchorable)
                {
                    var panel = item as LayoutAnchorable;
                    if (panel != null && panel.ContentId == paneName)
                    {
                        SetPaneInfo(panel, page);
                        bSetInfo = true;
                        break;
                    }
                }
            }

            if (!bSetInfo)
            {
                // Hidden anchorables are searched only when no visible one matched, and every
                // matching one receives the page; the loop runs over an array copy so changes to
                // Hidden don't break it.
                var hiddenArray = _layoutRoot.Hidden.ToArray();
                foreach (var item in hiddenArray)
                {
                    if (item != null)
                    {
                        if (item.ContentId == paneName)
                        {
                            SetPaneInfo(item, page);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up from the anchorable: it sets the anchorable's content, moves to its parent
        /// pane, then to that pane's group, where the page's MinWidth becomes the dock minimum. For
        /// example, a page with MinWidth 250 in anchorable → LayoutAnchorablePane →
        /// LayoutAnchorablePaneGroup gives the group DockMinWidth 250. Types are compared exactly,
        /// so a parent of any other type ends the walk.
        /// </summary>
        private void SetPaneInfo(object item, UserControl page)
        {
            if (item == null)
            {
                return;
            }
            if (item.GetType() == typeof(LayoutAnchorable))
            {
                var anchorable = item as LayoutAnchorable;
                if (anchorable != null) anchorable.Content = page;
                if (page != null)
                {
                    SetPaneInfo(anchorable.Parent, page);
                }
            }
            else if (item.GetType() == typeof(LayoutAnchorablePane))
            {
                var pane = item as LayoutAnchorablePane;
                if (pane != null)
                {
                    SetPaneInfo(pane.Parent, page);
                }
            }
            else if (item.GetType() == typeof(LayoutAnchorablePaneGroup))
            {
                var group = item as LayoutAnchorablePaneGroup;
                // A MinWidth of 0 leaves the group's existing DockMinWidth unchanged.
                if (page.MinWidth != 0d && group != null)
                {
                    group.DockMinWidth = page.MinWidth;
                }
            }
        }

        /// <summary>
        ///     编辑对象到Pane
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="parent"></param>
        /// <param name="node"></param>
        /// <param name="addnode"></param>
        /// <param name="type"></param>
        /// <param name="bSetActive"></param>
        public void EditObjectToPane(string pageName, string parent, string node, object addnode, int type,bool bSetActive)
        {
            // Single throws unless exactly one anchorable has this ContentId; if _layoutRoot is
            // null, item is null and the else branch edits the pane directly.
            var item = _layoutRoot?.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == pageName);
           
            if (item != null && !item.IsSelected)
            {
                if(bSetActive)
                item.IsSelected = true;
                // Invoke blocks until the delegate has run at Render priority, so queued
                // dispatcher work of higher priority runs before the edit; this path is used even
                // when bSetActive is false.
                item.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() =>
                {
                    var pane = GetPane(pageName);
                    if (pane != null)
                    {
                        pane.EditItemNode(parent, node, addnode, type);                        
                    }
                }));
            }
            else
            {
                // This branch is taken when the anchorable is already selected or no layout root
                // is set, and it edits immediately.
                var pane = GetPane(pageName);
                if (pane != null)
                {
                    pane.EditItemNode(parent, node, addnode, type);                    
                }
            }
        }

        /// <summary>
        ///     设置是否选中
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetSelected(string name, bool value)
        {
            var bSelected = false;
            // Only the first visible anchorable with a matching ContentId is changed.
            foreach (var item in _layoutRoot.Descendents())
            {
                if (item is LayoutAnchorable)
                {
                    var panel = item as LayoutAnchorable;
                    if (panel != null && panel.ContentId == name)
                    {
                        panel.IsSelected = value;
                        bSelected = true;
                        break;
                    }
                }
            }

            if (!bSelected)
            {
                var hiddenArray = _layoutRoot.Hidden.ToArray();
                foreach (var item in hiddenArray)
                {
                    if (item != null)
                    {
                        if (item.ContentId == name)
                        {
                            // Every hidden anchorable with this ContentId gets the same selection
                            // value.
                            item.IsSelected = value;
                        }
                    }
                }
            }
        }
    }
}
