/*
 * Edits the motion settings for a tool chosen on the library page and reports each user action to
 * a single handler as a ToolSettingCommandType code. The constructor takes the view control, tool
 * folder, chosen model type and type list, then presets the controls from the folder's
 * ToolSetting.cfg and fills the model-type and speed combo boxes. The handler reads the state back
 * through _modelType, _bSecondPick and GetToolSettingStruct, which checks the angle and copies
 * every input into the caller's struct. Focusing an X or Y direction box sets the view control's
 * pick type and records in _bSecondPick which box the next pick should fill through
 * SetDirectionText. Changing playback speed rescales the animation's auto key frame count against
 * the count first read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Windows.Input;
using System.ComponentModel;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public partial class ToolSettingPage : Window
    {
        // SView主控件指针
        private SViewControl _sviewControl = null;
        // 工具模型类型
        public string _modelType = "";
        // 工具类型列表
        private List<string> _strTypeList = null;
        // 二次获取坐标状态标识
        public bool _bSecondPick = false;
        // 工具模型路径
        private string _selectToolPath = "";

        // 默认生成帧数
        private int _nAutoKeyFrameLength = -1;

        // 结果响应
        public event PassResultHandler _resultHandler;

        public ToolSettingPage(SViewControl sviewControl, string selectToolPath, string modelType,
                               List<string> strTypeList)
        {
            InitializeComponent();

            _sviewControl = sviewControl;
            _selectToolPath = selectToolPath;
            _modelType = modelType;
            _strTypeList = strTypeList;
            // The fields must be set before this call, because it reads the tool folder and the
            // type list.
            InitDlgValue();
        }

        /// <summary>
        /// 初始化对话框数值及状态
        /// </summary>
        private void InitDlgValue()
        {
            // 从文件中读数值
            ReadToolConfigFile();

            // 填充工具模型类型
            this.ToolType.Items.Clear();
            // _strTypeList must not be null here; the combo box gets exactly the types passed in,
            // in that order.
            for (int i = 0; i < _strTypeList.Count; i++)
            {
                this.ToolType.Items.Add(_strTypeList[i]);
            }
            if (this.ToolType.Items.Count > 0)
            {
                // This selects an entry only if the list contains _modelType; no handler is
                // subscribed yet, so ToolType_SelectionChanged returns without notifying.
                this.ToolType.SelectedItem = _modelType;
            }

            // 填充回放速度
            this.PlaySpeed.Items.Add("0.5x");
            this.PlaySpeed.Items.Add("1x");
            this.PlaySpeed.Items.Add("2x");
            this.PlaySpeed.Items.Add("4x");
            // Index 1 is "1x", the speed at which the key frame count is left unscaled.
            this.PlaySpeed.SelectedIndex = 1;
        }

        /// <summary>
        /// 读取工具默认配置值
        /// </summary>
        /// <returns></returns>
        private bool ReadToolConfigFile()
        {
            bool blResult = false;
            // Each tool folder may carry its own ToolSetting.cfg; without it the controls keep
            // their designer defaults.
            string strFile = _selectToolPath + "\\ToolSetting.cfg";
            if (!File.Exists(strFile))
            {
                return blResult;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(strFile);
                XmlElement xmlRoot = doc.DocumentElement;
                if (null == xmlRoot)
                {
                    return blResult;
                }
                // Same layout as Tool.cfg: entries are the children of the document element's
                // first child.
                XmlNode settingsNode = xmlRoot.FirstChild;
                if (null == settingsNode)
                {
                    return blResult;
                }
                XmlNode settingNode = settingsNode.FirstChild;

                while (null != settingNode)
                {
                    // Non-element nodes have no attributes, so comments and whitespace are skipped
                    // here, as are entries lacking Name or Value.
                    if (settingNode.Attributes == null || settingNode.Attributes["Name"] == null || settingNode.Attributes["Value"] == null)
                    {
                        settingNode = settingNode.NextSibling;
                        continue;
                    }
                    string strName = settingNode.Attributes["Name"].Value;                    
                    string strValue = settingNode.Attributes["Value"].Value;                    
                    if (strName == null || strValue == null)
                    {
                        return blResult;
                    }

                    // Only "0" means reciprocating; any other value switches to screw mode and its
                    // inputs.
                    if (strName == "MotionMode")
                    {
                        // 往复运动模式"0"，螺旋运动模式"1"
                        if (strValue == "0")
                        {
                            SetCircleModeEnabled(false);
                        }
                        else
                        {
                            SetCircleModeEnabled(true);
                        }
                    }
                    else if (strName == "EnterDirection")
                    {
                        // 径向进入方式"0"，轴向进入方式"1"
                        if (strValue == "0")
                        {
                            this.Radial.IsChecked = true;
                            this.Axial.IsChecked = false;
                        }
                        else
                        {
                            this.Radial.IsChecked = false;
                            this.Axial.IsChecked = true;
                        }
                    }
                    else if (strName == "ReciprocatingAngle")
                    {
                        // 往复模式
                        this.ReciAngleInput.Text = strValue;
                    }
                    else if (strName == "ReciprocatingFrequency")
                    {
                        // 频率
                        this.ReciCountInput.Text = strValue;
                    }
                    else if (strName == "ReciprocatingDistance")
                    {
                        // 单次移动距离
                        this.DisInput.Text = strValue;
                    }
                    else if (strName == "CircleNumber")
                    {
                        // 螺旋运动模式
                        this.CircleNumInput.Text = strValue;
                    }
                    else if (strName == "Pitch")
                    {
                        // 螺距
                        this.PitchInput.Text = strValue;
                    }
                    else if (strName == "ScrewDistance")
                    {
                        // 单个行程移动距离
                        this.CircleDisInput.Text = strValue;
                    }
                    // Unknown setting names are passed over, but still count toward the true
                    // result below.
                    settingNode = settingNode.NextSibling;
                    blResult = true;
                }
            }
            catch
            {
                // On any parse error the controls keep whatever values were already applied.
                return blResult;
            }

            return blResult;
        }
        

        /// <summary>
        /// 设置运动方式
        /// </summary>
        /// <param name="bEnabled">true-螺旋运动模式，false-往复运动模式 </param>
        private void SetCircleModeEnabled(bool bEnabled)
        {
            // Switches modes by checking the active mode's radio button and enabling only its
            // inputs; the inactive mode's radio button is disabled too.
            if (bEnabled)
            {
                Reciprocating.IsChecked = false;
                ScrewMotion.IsChecked = true;
            }
            else
            {
                Reciprocating.IsChecked = true;
                ScrewMotion.IsChecked = false;
            }
            Reciprocating.IsEnabled = !bEnabled;
            ReciAngleInput.IsEnabled = !bEnabled;
            ReciCountInput.IsEnabled = !bEnabled;
            DisInput.IsEnabled = !bEnabled;
            ScrewMotion.IsEnabled = bEnabled;
            CircleNumInput.IsEnabled = bEnabled;
            PitchInput.IsEnabled = bEnabled;
            CircleDisInput.IsEnabled = bEnabled;
        }

        // 设置选取控件的方向
        public void SetDirectionText(string strText, bool bYDir)
        {
            // Callers pass _bSecondPick as bYDir, so a pick started from the Y box fills Y and one
            // started from the X box fills X.
            if (bYDir)
            {
                this.YDirInput.Text = strText;
            }
            else
            {
                this.XDirInput.Text = strText;
            }
        }

        /// <summary>
        /// 响应X方向选取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XDirInput_GotFocus(object sender, RoutedEventArgs e)
        {
            // Sets the view control's pick type to 2 and marks this as the first pick, so the
            // result goes to the X box.
            _sviewControl.PickShapeType = 2;
            _bSecondPick = false;
        }

        /// <summary>
        /// 响应Y方向选取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YDirInput_GotFocus(object sender, RoutedEventArgs e)
        {
            // Same pick type as the X box, but _bSecondPick set to true routes the picked
            // direction to the Y box.
            _sviewControl.PickShapeType = 2;
            _bSecondPick = true;
        }

        /// <summary>
        /// 单击OK按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // OK does not close the window or validate; the handler decides, usually through
            // GetToolSettingStruct.
            _resultHandler(this, ToolSettingCommandType.TOOLCMD_ADD);
        }

        /// <summary>
        /// 单击取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sends no code here; it only closes the window.
            Close();
        }

        /// <summary>
        /// 反向X方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XReverse_Click(object sender, RoutedEventArgs e)
        {
            _resultHandler(this, ToolSettingCommandType.TOOLCMD_REVERSEXDIR);
        }

        /// <summary>
        /// 反向Y方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YReverse_Click(object sender, RoutedEventArgs e)
        {
            _resultHandler(this, ToolSettingCommandType.TOOLCMD_REVERSEYDIR);
        }

        /// <summary>
        /// 工具选择选中状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_resultHandler == null)
            {
                return;
            }
            // Stores the new type before notifying, so the handler reads the current choice from
            // _modelType.
            _modelType = this.ToolType.SelectedItem.ToString();
            _resultHandler(this, ToolSettingCommandType.TOOLCMD_MODELCHANGED);
        }

        /// <summary>
        /// 回放选取的按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            _resultHandler(this, ToolSettingCommandType.TOOLCMD_PREVIEW);
        }

        /// <summary>
        /// 获取用户设置的参数
        /// </summary>
        /// <param name="toolSettingStruct"></param>
        /// <returns></returns>
        public bool GetToolSettingStruct(ref ToolSettingStruct toolSettingStruct)
        {
            bool blRetValue = false;

            // 往复角度不能超过180
            float fValue;
            // The angle must parse and lie strictly between -180 and 180: "179.9" passes, "180"
            // shows the message, leaves the struct untouched and returns false. No other field is
            // checked.
            if (!float.TryParse(ReciAngleInput.Text, out fValue) || fValue >= 180 || fValue <= -180)
            {
                MessageBox.Show(ControlResource.FindString("AngleMsg"));
                return blRetValue;
            }

            // 运动方式
            int nMotionMode = 0;
            if (ScrewMotion.IsChecked == true)
            {
                // Encoded as in ToolSetting.cfg: 0 reciprocating, 1 screw.
                nMotionMode = 1;
            }

            // 进入方式
            int nEnterDirection = 0;
            if (Axial.IsChecked == true)
            {
                // Encoded as in ToolSetting.cfg: 0 radial, 1 axial.
                nEnterDirection = 1;
            }
            string strReciAngle = ReciAngleInput.Text;
            string strReciFrequency = ReciCountInput.Text;
            string strReciDistance = DisInput.Text;
            string strCircleNumber = CircleNumInput.Text;
            string strPitch = PitchInput.Text;
            // The fields of both modes are copied as raw text whichever mode is active.
            string strScrewDistance = CircleDisInput.Text;

            // The caller's struct is written only after the angle check passes.
            toolSettingStruct.nMotionMode = nMotionMode;
            toolSettingStruct.nEnterDirection = nEnterDirection;
            toolSettingStruct.strReciprocatingAngle = strReciAngle;
            toolSettingStruct.strReciprocatingFrequency = strReciFrequency;
            toolSettingStruct.strReciprocatingDistance = strReciDistance;
            toolSettingStruct.strCircleNumber = strCircleNumber;
            toolSettingStruct.strPitch = strPitch;
            toolSettingStruct.strScrewDistance = strScrewDistance;
            blRetValue = true;

            return blRetValue;
        }

        // 对话框关闭通知
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Every close, including from the Cancel button, reports TOOLCMD_CANCLE to the
            // handler.
            _resultHandler(this, ToolSettingCommandType.TOOLCMD_CANCLE);
        }

        /// <summary>
        /// 修改播放速度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlaySpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_sviewControl == null || _sviewControl.AnimationAPI == null)
            {
                return;
            }
            if (_nAutoKeyFrameLength == -1)
            {
                // The baseline is read only once, so later speed changes scale from the first
                // count rather than from the last value set.
                _nAutoKeyFrameLength = _sviewControl.AnimationAPI.GetAutoKeyFrameNum();
            }
            switch (this.PlaySpeed.SelectedIndex)
            {
                // 0.5x
                case 0:
                    // Half speed doubles the frame count: baseline 100 gives 200; the division is
                    // done in double and truncated.
                    _sviewControl.AnimationAPI.SetAutoKeyFrameNum((int)(_nAutoKeyFrameLength / 0.5));
                    break;
                case 1:
                    // At 1x the baseline itself is restored, undoing any earlier scaling.
                    _sviewControl.AnimationAPI.SetAutoKeyFrameNum(_nAutoKeyFrameLength);
                    break;
                case 2:
                    // Integer division: baseline 101 gives 50 frames at 2x and 25 at 4x.
                    _sviewControl.AnimationAPI.SetAutoKeyFrameNum((int)(_nAutoKeyFrameLength / 2));
                    break;
                case 3:
                    _sviewControl.AnimationAPI.SetAutoKeyFrameNum((int)(_nAutoKeyFrameLength / 4));
                    break;
                default:
                    break;
            }            
        }

        private void ReciAngleInput_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ReciCountInput_KeyDown(object sender, KeyEventArgs e)
        {
      
        }

        /// <summary>
        /// 整数输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void intValueInput_KeyDown(object sender, KeyEventArgs e)
        {
            bool bAllowedKey = false;
            // Top-row and numeric-pad digits are the only keys accepted as text.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                bAllowedKey = true;
            }
            if (!bAllowedKey)
            {
                // Every other key except Return is marked handled and never reaches the box,
                // including Backspace, Delete, arrows and minus.
                if ((!(e.Key == Key.Return)))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// 浮点数输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void floatValueInput_KeyDown(object sender, KeyEventArgs e)
        {
            bool bAllowedKey = false;
            // Like the integer filter, but the main and numeric-pad period keys are also allowed;
            // minus is not among the accepted keys.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                bAllowedKey = true;
            }
            if (!bAllowedKey)
            {
                if ((!(e.Key == Key.Return)))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// 阻止默认的前后向上下左右按键等响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Value_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key as handled, so the box to which this is attached takes no keyboard
            // input at all.
            e.Handled = true;
        }
    }
}
