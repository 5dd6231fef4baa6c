/*
 * The properties of the selected hotspot (its image in the view): name and description, and
 * the model view it shows. Edits are written to the SHotSpot; the first one records the
 * hotspot's name and description for undo (SHotSpot keeps those two for its undo), inside the
 * record the listener began on selection.
 */
using System.ComponentModel;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewExtension.HotSpot;
using M3DCLI;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 热点属性
    /// </summary>
    public class HotspotProperty : PropertyData
    {
        public SHotSpot _hotspot;
        private bool _bRecorded;

        public HotspotProperty(SViewControl inSViewControl, SHotSpot inHotspot)
            : base(inSViewControl)
        {
            _hotspot = inHotspot;
        }

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Description")]
        [PropertyOrder(2)]
        public string hotspotDescription
        {
            get { return _hotspotDescription; }
            set { _hotspotDescription = value; OnPropertyChanged("hotspotDescription"); }
        }
        private string _hotspotDescription;

        /// <summary>
        /// 热点关联的视图
        /// </summary>
        [Browsable(false)]
        public SModelView curModelView
        {
            get { return _curModelView; }
            set { _curModelView = value; OnPropertyChanged("curModelView"); }
        }
        private SModelView _curModelView;

        protected override void UpdateShape(string propertyName)
        {
            if (_hotspot == null)
            {
                return;
            }
            if (!_bRecorded && _sviewControl != null)
            {
                _sviewControl.GetUnDoRecorder().EditObject(_hotspot);
                _bRecorded = true;
            }

            switch (propertyName)
            {
                case "objectName": _hotspot.name = objectName; break;
                case "hotspotDescription": _hotspot.describe = hotspotDescription; break;
                case "curModelView":
                    if (curModelView != null)
                    {
                        _hotspot.modelViewID = curModelView.GetID();
                        _hotspot.viewName = curModelView.GetName();
                    }
                    break;
                default: break;
            }
        }
    }
}
