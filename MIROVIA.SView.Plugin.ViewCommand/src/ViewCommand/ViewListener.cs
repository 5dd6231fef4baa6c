/*
 * Selection listener for the view page. When a model, PMI, annotation or measure is added to the
 * selection while button2 on mViewPage is enabled, it enables button3. Clearing, removal, handle
 * messages and batch additions change nothing.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    class ViewListener : Selector.Listener
    {
        private ViewPage _ViewPage;
        /// <summary>
        /// OnAddShape reads the buttons through this property, not through the page given to the
        /// constructor, so it must be set before shapes are selected.
        /// </summary>
        public ViewPage mViewPage { get; set; }

        public ViewListener()
        {

        }
        public ViewListener(ViewPage viewPage)
        {
            _ViewPage = viewPage;
            var param = _ViewPage._viewControl?.GetDesignerParameters();
        }

        public override void OnAddShape(Selector selector, SShape shape)
        {
            if (shape is SModel || shape is SPMIData || shape is SAnnotation || shape is SMeasure)
            {
                // button3 is only ever enabled here, never disabled.
                if (mViewPage.button2.IsEnabled)
                {
                    mViewPage.button3.IsEnabled = true;
                }
            }
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
            if (shapes.Length > 1000)
            {
                return;
            }
        }

        #region OnClear
        public override void OnClear(Selector selector)
        {
        }
        #endregion

        #region OnHandle
        public override void OnHandle(object sender, int msg)
        {
        }
        #endregion

        #region OnRemoveShape
        public override void OnRemoveShape(Selector selector, SShape shape)
        {
        }
        #endregion
    }
}
