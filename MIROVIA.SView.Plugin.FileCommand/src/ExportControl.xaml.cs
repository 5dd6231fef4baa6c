/*
 * A dialog that turns four export checkboxes into file-pattern strings and reports the user's
 * choice through resultEvent: OK fills _strListExt and then signals 0, while Cancel signals 1
 * without touching the list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public partial class ExportControl : UserControl
    {
        private SView.Base.SViewControl _sviewControl;
        public delegate void ExportResultHandler(object sender, int result);
        public event ExportResultHandler resultEvent;
        /// <summary>
        /// Handlers read this after a 0 result, and its entries keep the checkbox order: animation,
        /// annotation, measure, view.
        /// </summary>
        public List<string> _strListExt = new List<string>();
        public ExportControl(SView.Base.SViewControl sviewControl)
        {
            InitializeComponent();

            _sviewControl = sviewControl;

        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (this.cbExportAnimation.IsChecked.Value)
                _strListExt.Add("*.animation");
            if (this.cbExportAnnotation.IsChecked.Value)
                _strListExt.Add("*.annotation");
            if (this.cbExportMeasure.IsChecked.Value)
                _strListExt.Add("*.measure");
            if (this.cbExportView.IsChecked.Value)
                _strListExt.Add("*.view");
            // The list is filled before the event fires, so handlers already see the selection.
            resultEvent.Invoke(sender, 0);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            resultEvent.Invoke(sender, 1);
        }
    }
}
