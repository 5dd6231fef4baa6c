/*
 * Lets the user choose the model's default view direction from six toggles and enter a field size,
 * with both preloaded from the designer parameters when the control is built. OK pushes the chosen
 * direction to the view control and writes direction and field size back into the parameters
 * object. OK and Cancel both raise CameraHandle, and Cancel changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.UI;
using MIROVIA.SView.Plugin;

namespace ViewCommand.UI
{
    /// <summary>
    /// CameraStateControl.xaml 的交互逻辑
    /// </summary>
    public partial class CameraStateControl : UserControl
    {
        private SViewControl sviewControl = null;
        public CameraStateControl(SViewControl control)
        {
            sviewControl = control;
            // InitializeComponent must run first because InitWindowInfo sets the named controls
            // that the XAML creates.
            InitializeComponent();
            InitWindowInfo();
        }
        void InitWindowInfo()
        {
            SViewDesignerParameters designParams = sviewControl?.GetDesignerParameters();
            int direction = designParams.DefaultModelDirection;
            // If the stored direction matches none of the six values, no toggle is set here and
            // the XAML's initial state stays.
            if (direction == (int)RenderEvents.Direction.XForward)
            {
                XForward.IsChecked = true;
            }
            else if (direction == (int)RenderEvents.Direction.YForward)
            {
                YForward.IsChecked = true;
            }
            else if (direction == (int)RenderEvents.Direction.ZForward)
            {
                ZForward.IsChecked = true;
            }
            else if (direction == (int)RenderEvents.Direction.XNegative)
            {
                XNegative.IsChecked = true;
            }
            else if (direction == (int)RenderEvents.Direction.YNegative)
            {
                YNegative.IsChecked = true;
            }
            else if (direction == (int)RenderEvents.Direction.ZNegative)
            {
                ZNegative.IsChecked = true;
            }
            // The field size is shown with float.ToString, so its format follows the current
            // culture.
            textBox_Camera_ViewAngles.Text = designParams.FieldSize.ToString();
        }

        public delegate void CameraStateResult();
        /// <summary>
        /// Carries no data, so subscribers read the outcome from the designer parameters.
        /// </summary>
        public event CameraStateResult CameraHandle;
        #region 按钮事件
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            SViewDesignerParameters designParams = sviewControl?.GetDesignerParameters();
            // The first checked toggle in this order wins; if none is checked, the direction is
            // left as it was.
            if (XForward.IsChecked == true)
            {
                sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.XForward);
                // Also stores the direction in the parameters object, which InitWindowInfo reads
                // when a new control opens.
                designParams.DefaultModelDirection = (int)RenderEvents.Direction.XForward;
            }
            else if (YForward.IsChecked == true)
            {
                sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.YForward);
                designParams.DefaultModelDirection = (int)RenderEvents.Direction.YForward;
            }
            else if (ZForward.IsChecked == true)
            {
                sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.ZForward);
                designParams.DefaultModelDirection = (int)RenderEvents.Direction.ZForward;
            }
            else if (XNegative.IsChecked == true)
            {
                sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.XNegative);
                designParams.DefaultModelDirection = (int)RenderEvents.Direction.XNegative;
            }
            else if (YNegative.IsChecked == true)
            {
                sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.YNegative);
                designParams.DefaultModelDirection = (int)RenderEvents.Direction.YNegative;
            }
            else if (ZNegative.IsChecked == true)
            {
                sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.ZNegative);
                designParams.DefaultModelDirection = (int)RenderEvents.Direction.ZNegative;
            }
            float fieldSize;
            // Parsed with the current culture: "45" stores 45f, while empty or non-numeric text
            // leaves FieldSize unchanged without notice.
            if (float.TryParse(textBox_Camera_ViewAngles.Text, out fieldSize))
            {
                designParams.FieldSize = fieldSize;
            }

            CameraHandle?.Invoke();

        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Raises the same event as OK but leaves the parameters untouched.
            CameraHandle?.Invoke();
        }
        #endregion

    }
}
