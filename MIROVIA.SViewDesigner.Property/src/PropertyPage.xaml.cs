/*
 * Hosts the property panel as a pane that shows whatever data object the listener passes in as its
 * DataContext. Building it wires a PropertyListener to the current view's selector and undo
 * restore events. After the first completed command it also subscribes to hotspot deletion, which
 * stops any hotspot voice and removes the deleted hotspot's image from the temporary models.
 */
using System;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewUserControl;
using System.Windows;
using MIROVIA.SView.SViewExtension.HotSpot;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// PropertyPage.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyPage : UserControl, IPane
    {
        private PropertyPageListener _pageListener;//属性监听器
        private PropertyListener _listner;
        /// <summary>
        /// Taken from the layout manager's current view when the page is built; the listeners reach
        /// the view through this field.
        /// </summary>
        public SViewControl _viewControl;
        /// <summary>
        /// Set once the hotspot delete handler is subscribed, so it is added only once and removed
        /// in the finalizer only if it was added.
        /// </summary>
        private bool bDeleteHotspot;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PropertyPage()
        {
            InitializeComponent();
            _pageListener = new PropertyPageListener(this);
            if (_listner == null)
            {
                _listner = new PropertyListener(this);
            }
            _viewControl = LayoutManager.GetInstance().currentSViewControl;
            _viewControl.Selector.AddListener(_listner);
            _viewControl.UnDoManager.RestoreEvent += _listner.UndoRestoreEventHandler;
        }

        /// <summary>
        /// Unsubscribes from the undo manager and, if subscribed, from hotspot deletion when the
        /// page is finalized.
        /// </summary>
        ~PropertyPage()
        {
            _viewControl.UnDoManager.RestoreEvent -= _listner.UndoRestoreEventHandler;
            if (bDeleteHotspot)
            {
                _viewControl.SHotSpotManager.deleteEvent -= DeleteHotspotHandler;
            }
        }

        public void InitData()
        {
        }

        public void EditItemNode(string parent, string node, Object addnode, int OperateType)
        {
        }

        public void UpdatePanelData(SViewControl viewControl)
        {
            if (!bDeleteHotspot) 
            {
                _viewControl.SHotSpotManager.deleteEvent += DeleteHotspotHandler;
                bDeleteHotspot = true;
            }
        }

        /// <summary>
        /// Audio is stopped before the hotspot's image is removed.
        /// </summary>
        public void DeleteHotspotHandler(string hotspotName)
        {
            if (_listner != null)
            {
                _listner.StopVoice();
            }
            SHotSpot hotspot = _viewControl.SHotSpotManager.GetHotspot(hotspotName);
            if (hotspot != null)
            {
                _viewControl.ModelManager.DeleteFromTemp((SModel)(hotspot.hotspotImage));
            }
        }

        public PanelListener GetListener()
        {
            return _pageListener;
        }

        /// <summary>
        /// Each Set method just swaps the DataContext, so the bindings follow whichever data object
        /// was set last.
        /// </summary>
        public void SetPropertyData(PropertyData property)
        {
            this.DataContext = property;
        }

        public void SetSceneData(SceneData property)
        {
            this.DataContext = property;
        }

        public void SetLightData(LightProperty property)
        {
            this.DataContext = property;
        }

        public void SetMeasureData(MeasureProperty property)
        {
            this.DataContext = property;
        }

        public void SetSectionPlaneData(SectionPlaneProperty property)
        {
            this.DataContext = property;
        }

        public void SetEmptyData(EmptyData property)
        {
            this.DataContext = property;
        }
    }
}
