/*
 * Drives walkthrough mode in the viewer. WalkthroughOpen switches the viewer into walkthrough mode
 * and applies the speed, field-of-view and up-direction combos, and any later change to a combo
 * reapplies that setting and refreshes the view. Two toggle buttons start the surround and
 * fixed-point modes through the plugin manager's "WalkThrough" command, and turning either one on
 * first closes the other. Turning a toggle off closes its mode and sends WALKING_NONE.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using MIROVIA.SView.Base.UI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// ToolWalkthrough.xaml 的交互逻辑
    /// </summary>
    public partial class ToolWalkthrough : UserControl
    {
        SViewControl sviewControl;
        /// <summary>
        /// Taken from the viewer once in the constructor and reused by every speed and close call.
        /// </summary>
        WalkThroughManager walkThroughManager;

        //模型内部固有方向
        public int DefaultModelDirection = (int)RenderEvents.Direction.ZForward;


        public ToolWalkthrough(SViewControl viewControl)
        {
            sviewControl = viewControl;

            // Fetched before InitializeComponent, so it is already set if a combo's
            // SelectionChanged handler runs while the XAML loads.
            this.walkThroughManager = sviewControl?.GetWalkThroughManager();
            InitializeComponent();

            //关闭小窗口
            walkThroughManager.CloseBirdeye();
        }

        /// <summary>
        /// The mode is switched before the combo values are applied, so all three settings reflect
        /// the panel's current selections each time it opens.
        /// </summary>
        public void WalkthroughOpen()
        {
            DefaultModelDirection = sviewControl.GetParameters().DefaultModelDirection;

            sviewControl?.SetWalkThrough(WalkThroughCommand.WALKTHROUGH);

            SetWalkthroughSpeed();
            SetWalkthroughAngle();
            SetWalkthroughUpward();
        }

        /// <summary>
        /// Indices 0 to 6 map to 0.25, 0.5, 0.75, 1, 2, 4 and 6, and the bird's-eye view gets the
        /// same factor. No selection (-1) or an unlisted index falls back to 1.0.
        /// </summary>
        private void SetWalkthroughSpeed()
        {
            switch (comboboxWalkthroughSpeed.SelectedIndex)
            {
                case 0:
                   walkThroughManager.SetWalkThroughSpeed(0.25f);
                   walkThroughManager.SetBrideyeSpeed(0.25f);
                   break;
                case 1:
                   walkThroughManager.SetWalkThroughSpeed(0.5f);
                   walkThroughManager.SetBrideyeSpeed(0.5f);
                   break;
                case 2:
                   walkThroughManager.SetWalkThroughSpeed(0.75f);
                   walkThroughManager.SetBrideyeSpeed(0.75f);
                   break;
                case 3:
                   walkThroughManager.SetWalkThroughSpeed(1.0f);
                   walkThroughManager.SetBrideyeSpeed(1.0f);
                   break;
                case 4:
                   walkThroughManager.SetWalkThroughSpeed(2.0f);
                   walkThroughManager.SetBrideyeSpeed(2.0f);
                   break;
                case 5:
                   walkThroughManager.SetWalkThroughSpeed(4.0f);
                   walkThroughManager.SetBrideyeSpeed(4.0f);
                   break;
                case 6:
                   walkThroughManager.SetWalkThroughSpeed(6.0f);
                   walkThroughManager.SetBrideyeSpeed(6.0f);
                   break;
                default:
                   walkThroughManager.SetWalkThroughSpeed(1.0f);
                   walkThroughManager.SetBrideyeSpeed(1.0f);
                   break;
            }
        }

        /// <summary>
        /// Index i from 0 to 13 maps to 20 + 10·i, so index 5 gives 70. Any other index also gives
        /// 70.
        /// </summary>
        private void SetWalkthroughAngle()
        {
            switch (comboboxWalkthroughAngle.SelectedIndex)
            {
                case 0:
                    sviewControl?.SetCameraFov(20.0f);
                    break;
                case 1:
                    sviewControl?.SetCameraFov(30.0f);
                    break;
                case 2:
                    sviewControl?.SetCameraFov(40.0f);
                    break;
                case 3:
                    sviewControl?.SetCameraFov(50.0f);
                    break;
                case 4:
                    sviewControl?.SetCameraFov(60.0f);
                    break;
                case 5:
                    sviewControl?.SetCameraFov(70.0f);
                    break;
                case 6:
                    sviewControl?.SetCameraFov(80.0f);
                    break;
                case 7:
                    sviewControl?.SetCameraFov(90.0f);
                    break;
                case 8:
                    sviewControl?.SetCameraFov(100.0f);
                    break;
                case 9:
                    sviewControl?.SetCameraFov(110.0f);
                    break;
                case 10:
                    sviewControl?.SetCameraFov(120.0f);
                    break;
                case 11:
                    sviewControl?.SetCameraFov(130.0f);
                    break;
                case 12:
                    sviewControl?.SetCameraFov(140.0f);
                    break;
                case 13:
                    sviewControl?.SetCameraFov(150.0f);
                    break;
                default:
                    sviewControl?.SetCameraFov(70.0f);
                    break;
            }
        }

        /// <summary>
        /// Indices 0 to 5 map to X-, X+, Y-, Y+, Z- and Z+. Any other index uses Z forward, the
        /// same as index 5.
        /// </summary>
        private void SetWalkthroughUpward()
        {
            switch (comboboxWalkthroughUpward.SelectedIndex)
            {
                case 0:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.XNegative);
                    break;
                case 1:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.XForward);
                     break;
                case 2:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.YNegative);
                     break;
                case 3:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.YForward);
                     break;
                case 4:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.ZNegative);
                    break;
                case 5:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.ZForward);
                    break;
                default:
                    sviewControl?.SetDefaultModelDirection((int)RenderEvents.Direction.ZForward);
                    break;
            }
        }

        private void comboboxWalkthroughSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWalkthroughSpeed();
            // Refreshing right after the change makes the new setting visible without waiting for
            // further input.
            sviewControl?.Refresh();
        }

        private void comboboxWalkthroughUpward_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWalkthroughUpward();
            sviewControl?.Refresh();
        }

        private void comboboxWalkthroughAngle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWalkthroughAngle();
            sviewControl?.Refresh();
        }

        private PluginManager GetPluginManager()
        {
            return PluginManager.GetInstance();
        }

        /// <summary>
        /// The surround and fixed-point toggles exclude each other. Checking surround while fixed
        /// point is on first closes the fixed-point rotation, sends WALKING_NONE and unchecks fixed
        /// point, and only then starts surround.
        /// </summary>
        private void buttonSurround_Click(object sender, RoutedEventArgs e)
        {
            if (sviewControl == null || GetPluginManager() == null)
            {
                return;
            }

            if ((bool)buttonSurround.IsChecked)
            {
                if ((bool)buttonFixedPoint.IsChecked)
                {
                    walkThroughManager.CloseFixedPointRotate();
                    SetWalkThroughClose();
                    buttonFixedPoint.IsChecked = false;
                }
                Dictionary<string, Object> parameter = new Dictionary<string, object>();
                parameter.Add("WalkthroughType", WalkThroughCommand.WALKING_SURROUND);
                GetPluginManager().ExecuteCmd("WalkThrough", parameter);
            }
            else
            {
                // Unchecking closes the bird's-eye view before walkthrough is reset to none.
                walkThroughManager.CloseBirdeye();
                SetWalkThroughClose();
            }
        }

        /// <summary>
        /// Mirror of buttonSurround_Click: checking fixed point while surround is on first closes
        /// the bird's-eye view, resets the mode and unchecks surround, and only then starts
        /// fixed-point rotation.
        /// </summary>
        private void buttonFixedPoint_Click(object sender, RoutedEventArgs e)
        {
            if (sviewControl == null || GetPluginManager() == null)
            {
                return;
            }

            if ((bool)buttonFixedPoint.IsChecked)
            {
                if ((bool)buttonSurround.IsChecked)
                {                   
                    walkThroughManager.CloseBirdeye();
                    SetWalkThroughClose();
                    buttonSurround.IsChecked = false;
                }
                Dictionary<string, Object> parameter = new Dictionary<string, object>();
                parameter.Add("WalkthroughType", WalkThroughCommand.WALKING_FIXEDPOINT);
                GetPluginManager().ExecuteCmd("WalkThrough", parameter);
            }
            else
            {
                walkThroughManager.CloseFixedPointRotate();
                SetWalkThroughClose();
            }
        }

        /// <summary>
        /// Only unchecks the toggles. Setting IsChecked from code does not raise Click, so no close
        /// command is sent here.
        /// </summary>
        public void CloseButton()
        {
            if ((bool)buttonFixedPoint.IsChecked)
            {
                buttonFixedPoint.IsChecked = false;
            }
            if ((bool)buttonSurround.IsChecked)
            {
                buttonSurround.IsChecked = false;
            }
        }

        /// <summary>
        /// Sends WALKING_NONE through the plugin manager. There is no null check here, so callers
        /// check the plugin manager first.
        /// </summary>
        public void SetWalkThroughClose()
        {
            Dictionary<string, Object> parameter = new Dictionary<string, object>();
            parameter.Add("WalkthroughType", WalkThroughCommand.WALKING_NONE);
            GetPluginManager().ExecuteCmd("WalkThrough", parameter);
        }
    }
}
