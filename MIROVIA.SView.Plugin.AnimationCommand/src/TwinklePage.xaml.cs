/*
 * Dialog page that records a colour-flash behaviour for the selected models into the current
 * animation action. OK_Click reads the chosen colour, flash count and duration and checks the
 * count against what the action's tick rate allows. For each selected SModel it opens undo entries
 * and keeps only the paths the animation can take, together with each model's current colour. It
 * then passes three lists that stay aligned by index to RecColorWink. Each count and duration
 * TextBox is kept in step with a ScrollBar. Every exit reports back through resultEvent, and
 * problems are shown through showMessageEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls.Primitives;
using AnimationDesignerCLI;
using M3DCLI;
using MIROVIA.SView.PluginBase;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// TwinklePage.xaml 的交互逻辑
    /// </summary>
    public partial class TwinklePage : UserControl
    {
        /// <summary>
        /// Carries a message for the host to show, such as the count limit or models that could not
        /// be recorded.
        /// </summary>
        public delegate void EditProcessHandle(string title);
        public event EditProcessHandle showMessageEvent;

        /// <summary>
        /// Raised with OK or Cancel as an int; it is invoked without a null check, so the host must
        /// subscribe before either button can be clicked.
        /// </summary>
        public event PassResultHandler resultEvent;

        private Base.SViewControl _sviewControl;

        /// <summary>
        /// This constructor leaves the control reference null, so OK_Click can only work on an
        /// instance built with the constructor that takes the control.
        /// </summary>
        public TwinklePage()
        {
            InitializeComponent();
        }

        public TwinklePage(Base.SViewControl sviewControl)
            : this()
        {
            _sviewControl = sviewControl;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            SModel topModel = _sviewControl.GetTopModel();
            // A top model without children ends the dialog as OK without recording anything; a
            // null top model continues.
            if (topModel != null && topModel.GetChildren() == null)
            {
                resultEvent(this, (int)ReturnCode.OK);
                return;
            }

            List<SShape> list = _sviewControl.Selector.GetShapes();
            int shapeCount = list.Count();
            if (shapeCount <= 0)
            {
                resultEvent(this, (int)ReturnCode.OK);
                return;
            }

            // The undo entry is named from a resource string and the first selected shape's name.
            _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Twinkle") + "-" + list[0].GetName());

            //获取当前动作行为
            CLISBehaviorAction curBehAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
            if (null == curBehAction)
            {
                resultEvent(this, (int)ReturnCode.OK);
                return;
            }
            _sviewControl.GetUnDoRecorder().EditBehaviorAction(curBehAction);
            CLIAniPoint highlightColor = new CLIAniPoint();
            //覆盖颜色
            Color selectedColor = HighlightColor.SelectedColor.Value;
            // Colour channels go from 0–255 into the 0–1 range of the point's X, Y and Z, e.g. R =
            // 255 gives 1.0 and R = 128 gives about 0.502.
            highlightColor.X = (float)selectedColor.R / 255;
            highlightColor.Y = (float)selectedColor.G / 255;
            highlightColor.Z = (float)selectedColor.B / 255;
            //闪烁次数
            Int16 twinkleCount;
            if (!Int16.TryParse(CountText.Text, out twinkleCount))
            {
                _sviewControl.GetUnDoRecorder().EndRecord(true, true);
                return;
            }
            //时长
            float duration;
            if (!float.TryParse(DurationText.Text, out duration))
            {
                _sviewControl.GetUnDoRecorder().EndRecord(true, true);
                return;
            }

            // The tick rate limits how many flashes fit: each flash needs at least two ticks, and
            // one tick is reserved.
            int ticksPS = curBehAction.GetTicksPerSecond();

            // The cast applies to the whole product minus one, then integer division halves it.
            // For example, 2 s at 30 ticks per second gives (60 − 1) = 59, then 59 / 2 = 29
            // flashes at most.
            int maxTwinkle = (int)(duration * ticksPS - 1) / 2;
            if (twinkleCount > maxTwinkle)
            {
                string errorTip = ControlResource.FindString("TwinkleCountError");
                errorTip += maxTwinkle.ToString();
                showMessageEvent(errorTip);
                _sviewControl.GetUnDoRecorder().EndRecord(true, true);
                return;
            }

            // recordObjPaths, instanceNames and originalColors are appended together for
            // recordable models only, so index i in each list refers to the same model.
            ArrayList recordObjPaths = new ArrayList();
            ArrayList recordObjPathInstanceNames = new ArrayList();
            ArrayList instanceNames = new ArrayList();
            ArrayList originalColors = new ArrayList();
            for (int i = 0; i < shapeCount; i++)
            {
                // Shapes that are not SModel are skipped without any message.
                SModel model = list[i] as SModel;
                if (model != null)
                {
                    //克隆instance的材质
                    SMaterial material = _sviewControl.ResourceManager.GetMaterial(model);
                    // When the resource manager reports the material as used under the top model,
                    // the model is given the material returned by CopyMaterial.
                    if (material != null && _sviewControl.ResourceManager.IsMaterialUsed(topModel, material, model))
                    {
                        SMaterial newMaterial = _sviewControl.ResourceManager.CopyMaterial(material);
                        model.SetMaterial(newMaterial);
                    }

                    _sviewControl.GetUnDoRecorder().EditInstance(model);
                    string strPath = model.GetPath();
                    // The path is converted for a visibility target before the current animation
                    // is asked whether it can record it.
                    string clipPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(strPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                    if (!_sviewControl.AnimationAPI.IsInsCanRecToCurAni(clipPath))
                    {
                        recordObjPathInstanceNames.Add(model.GetName());
                        continue;
                    }
                    recordObjPaths.Add(clipPath);
                    string instanceName = model.GetName();
                    instanceNames.Add(instanceName);
                    CLIAniPoint point = new CLIAniPoint();
                    point.X = model.GetColor().m_r;
                    point.Y = model.GetColor().m_g;
                    point.Z = model.GetColor().m_b;
                    originalColors.Add(point);
                }
            }
            // Names of models that could not be recorded are joined with commas and placed in
            // front of the resource text, e.g. "a,b" followed by the message.
            if (recordObjPathInstanceNames.Count > 0)
            {
                string tips = ControlResource.FindString("CannotRecordToChildAnimation");
                string insName = "";
                for (int idx = 0; idx < recordObjPathInstanceNames.Count; idx++)
                {
                    if (insName == "")
                        insName = recordObjPathInstanceNames[idx] as string;
                    else
                        insName += "," + recordObjPathInstanceNames[idx];
                }
                tips = insName + tips;
                if (tips != "")
                {
                    showMessageEvent(tips);
                }
            }
            // If no selected model was recordable, the dialog still ends as OK, and no colour
            // behaviour is added.
            if (recordObjPaths.Count <= 0)
            {
                resultEvent(this, (int)ReturnCode.OK);
                return;
            }

            //添加颜色闪烁行为
            _sviewControl.AnimationAPI.RecColorWink(recordObjPaths, instanceNames, originalColors, highlightColor, twinkleCount, duration);

            _sviewControl.GetUnDoRecorder().EndRecord(true,true);

            resultEvent(this, (int)ReturnCode.OK);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            resultEvent(this, (int)ReturnCode.Cancel);
        }

        /// <summary>
        /// The scroll bar is limited to 1–100, so its value always writes a whole number from that
        /// range into the TextBox.
        /// </summary>
        private void CountScroll_Scroll(object sender, ScrollEventArgs e)
        {
            CountText.Text = Math.Round(e.NewValue).ToString();
        }

        private void DurationScroll_Scroll(object sender, ScrollEventArgs e)
        {
            DurationText.Text = e.NewValue.ToString();
        }

        private void CountText_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Text that cannot be converted leaves the scroll bar unchanged. A value outside
                // 1–100 is clamped by the scroll bar's range, and the text keeps what was typed.
                CountScroll.Value = Convert.ToSingle(CountText.Text);
            }
            catch (Exception)
            {
            }
        }

        private void DurationText_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                DurationScroll.Value = Convert.ToSingle(DurationText.Text);
            }
            catch (Exception)
            {
            }
        }

        private void CountText_KeyDown(object sender, KeyEventArgs e)
        {
            // The top-row digits and the numpad digits are let through; all other keys except
            // Enter are marked as handled.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0) && e.Key <= Key.NumPad9)
            {
                return;
            }
            else
            {
                if (e.Key != Key.Enter)
                {
                    e.Handled = true; 
                }
            }
        }

        private void DurationText_KeyDown(object sender, KeyEventArgs e)
        {
            // Same filter as the count box, but a period from either keyboard is also let through
            // so the duration can have a fraction.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0) && e.Key <= Key.NumPad9 || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                return;
            }
            else
            {
                if (e.Key != Key.Enter)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
