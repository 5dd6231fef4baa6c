using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using MIROVIA.CalriNex.QuickPass;
using Xunit;

namespace SView.Tests.QuickPass
{
    /// <summary>The upload log grids of the main window and the history window (run under xvfb).</summary>
    public class MainFormTests
    {
        [Theory]
        [InlineData(typeof(MainForm))]
        [InlineData(typeof(UploadList))]
        public void RightClickSelectsTheRowThatDeleteRemoves(System.Type formType)
        {
            using (Form form = (Form)System.Activator.CreateInstance(formType))
            {
                DataGridView grid = (DataGridView)formType.GetField("dgvFileUpdateLog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                List<PassModel> log = new List<PassModel> { new PassModel { Id = "first" }, new PassModel { Id = "second" } };
                grid.DataSource = log;

                typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                    new object[] { new DataGridViewCellMouseEventArgs(1, 1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)) });

                Assert.Equal("second", ((PassModel)grid.SelectedRows[0].DataBoundItem).Id);
            }
        }
    }
}
