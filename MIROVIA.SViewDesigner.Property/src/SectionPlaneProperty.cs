/*
 * Wraps one SSectionPlane and its SViewControl as property-grid fields whose setters store the new
 * value and, once bIsNeedUpdate is true, push it to the viewer. Every setter goes through
 * OnPropertyChanged, which hands the property name to UpdateShape. UpdateShape switches on that
 * name to choose which plane or viewer setting to change. The constructor leaves bIsNeedUpdate
 * false, so callers can fill the fields first without touching the viewer and then switch updates
 * on.
 */
using System.ComponentModel;
using System.Windows;

using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SViewDesigner.Property
{
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    /// <summary>
    /// Puts the Category_General group first in the grid, and each property's PropertyOrder of 1 to
    /// 5 fixes its row inside that group.
    /// </summary>
    [GlobalizedCategoryOrder("Category_General", 0)]
    public class SectionPlaneProperty : INotifyPropertyChanged
    {
        public SSectionPlane _sectionPlane;
        /// <summary>
        /// Stays false after construction, and while it is false the setters only store values and
        /// nothing reaches the plane or the viewer.
        /// </summary>
        public bool bIsNeedUpdate;
        public SViewControl _sviewControl;

        public SectionPlaneProperty(SViewControl inSViewControl, SSectionPlane inSectionPlane)
        {
            _sviewControl = inSViewControl;
            _sectionPlane = inSectionPlane;
            bIsNeedUpdate = false;
        }

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Name")]
        [PropertyOrder(1)]
        public string sectionPlaneName
        {
            get { return _sectionPlaneName; }
            set { _sectionPlaneName = value; OnPropertyChanged("sectionPlaneName"); }
        }
        private string _sectionPlaneName;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_EnableCut")]
        [PropertyOrder(2)]
        public bool enableCut
        {
            get { return _enableCut; }
            set { _enableCut = value; OnPropertyChanged("enableCut"); }
        }
        private bool _enableCut;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_ClipLine")]
        [PropertyOrder(3)]
        public bool enableClipLine
        {
            get { return _enableClipLine; }
            set { _enableClipLine = value; OnPropertyChanged("enableClipLine"); }
        }
        private bool _enableClipLine;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_Reverse")]
        [PropertyOrder(4)]
        public bool reverseSectionPlane
        {
            get { return _reverseSectionPlane; }
            set { _reverseSectionPlane = value; OnPropertyChanged("reverseSectionPlane"); }
        }
        private bool _reverseSectionPlane;

        [GlobalizedCategory("Category_General")]
        [GlobalizedDisplayName("DisplayName_ClipPlane")]
        [PropertyOrder(5)]
        public bool showClipPlane
        {
            get { return _showClipPlane; }
            set { _showClipPlane = value; OnPropertyChanged("showClipPlane"); }
        }
        private bool _showClipPlane;
      

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Every setter passes its own name here, and that string must match a case label in
            // UpdateShape exactly or the change is dropped there.
            if (bIsNeedUpdate)
            {
                UpdateShape(propertyName);
            }
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


        #region function

        private void UpdateShape(string propertyName)
        {
            // If either reference is missing, the new value stays only in this object.
            if (_sviewControl == null ||_sectionPlane == null)
            {
                return;
            }

            switch (propertyName)
            {
                // Renaming is the only case that does not call Refresh, while every other case
                // redraws after its change.
                case "sectionPlaneName": _sectionPlane.SetName(sectionPlaneName); break;
                case "enableCut": _sectionPlane.SetVisible(enableCut); 
                    _sviewControl.Refresh(); break;
                // The cut-line and reverse settings are written to the viewer's designer
                // parameters and section manager, not to this plane.
                case "enableClipLine":_sviewControl.GetDesignerParameters().IsShowCutLine = enableClipLine; 
                    _sviewControl.Refresh(); break;
                case "reverseSectionPlane":_sviewControl.SectionManager.ReverseClipPlane = reverseSectionPlane;
                    _sviewControl.Refresh(); break;
                case "showClipPlane": if (_sectionPlane != null)
                    {
                        _sectionPlane.SetShowClipPlane(showClipPlane);
                    }
                    _sviewControl.Refresh(); break;
                    // Any name without a matching case ends here and changes nothing.
                    default: break;
            }
        }

        #endregion
    }
}
