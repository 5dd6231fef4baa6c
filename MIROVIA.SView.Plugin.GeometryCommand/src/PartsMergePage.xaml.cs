/*
 * Dialog page for merging parts that proposes a name from the current selection. It collects the
 * body, face, line and exclusion options into a MergeData. Subscribers receive the result through
 * ResultDelegate, with the filled data on Ok and null on Cancel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// PartsMergePage.xaml 的交互逻辑
    /// </summary>
    public partial class PartsMergePage : UserControl
    {
        /// <summary>
        /// A single MergeData instance is reused and overwritten on every OK click.
        /// </summary>
        private MergeData mergeData = new MergeData();
        private SViewControl sviewControl;
        public PartsMergePage(SViewControl viewControl)
        {
            InitializeComponent();
            this.sviewControl = viewControl;
            SetInitName();
        }

        /// <summary>
        /// Counts only the selected shapes whose runtime type is exactly SModel, so derived types
        /// are not counted. With no such shape the name is empty, with one the name is that shape's
        /// name, and with more than one the fixed merged name is used.
        /// </summary>
        private void SetInitName()
        {
            List<SShape> shapeList = this.sviewControl.Selector.GetShapes();
            int partCount = 0;
            SShape shape = null;
            foreach(SShape selectedShape in shapeList)
            {
                if(selectedShape.GetType() == typeof(SModel))
                {
                    partCount += 1;
                    shape = selectedShape;
                }
            }
            if (partCount == 0)
                SetPartName("");
            else if (partCount == 1)
                SetPartName(shape.GetName());
            else
                SetPartsName();
        }

        public void SetPartName(string name)
        {
            this.partsName.Text = name;
        }

        public void SetPartsName()
        {
            partsName.Text = "NewMergedPart";
        }

       //收集界面数据。
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The name is whatever is in the text box at click time, so a name the user edits
            // replaces the proposed one.
            mergeData.Name = partsName.Text;
            mergeData.MergeBody = (bool)MergeBody.IsChecked;
            mergeData.MergeFace = (bool)MergeFace.IsChecked;
            mergeData.MergeLine = (bool)MergeLine.IsChecked;
            mergeData.ExceptRefLine = (bool)DelRefLine.IsChecked;
            mergeData.ExceptLineSet = (bool)DelLineSet.IsChecked;
            mergeData.ExceptBorder = (bool)DelBorderLine.IsChecked;
            if (ResultDelegate != null)
                ResultDelegate((int)ResultSatus.Ok, mergeData);
        }
        
        public delegate void ResultHandle(int status, MergeData data);
        public event ResultHandle ResultDelegate;

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sends null, so handlers must check the status before using the data.
            if (ResultDelegate != null)
                ResultDelegate((int)ResultSatus.Cancel, null);
        }
    }
}
