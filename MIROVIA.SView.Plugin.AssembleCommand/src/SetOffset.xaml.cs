/*
 * Code-behind for the offset panel: it fills the three text boxes with "0.0", and OK checks X, Y
 * and Z in that order before converting them and raising resultEvent with result 1. Reset raises
 * resultEvent with result 0 and zero offsets. When a box fails to parse, OK shows a message and does
 * not raise the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    public delegate void PassResultHandler(object sender, int result, float xOffset, float yOffset, float zOffset);
    public delegate void CreateModelPassResultHandler(object sender, int result, string strModelName, float xOffset, float yOffset, float zOffset);
    public delegate void ResultHandler(object sender);
    /// <summary>
    /// 设置偏移量控件
    /// </summary>
    public partial class SetOffset : UserControl
    {
        /// <summary>
        /// Subscribers get 1 with the entered offsets from OK and 0 with zeros from Reset; a
        /// handler must be attached before either button is clicked.
        /// </summary>
        public event PassResultHandler resultEvent;

        public SetOffset()
        {
            InitializeComponent();

            InitControl();
        }
        private void InitControl()
        {
            textBoxXOffset.Text = "0.0";
            textBoxYOffset.Text = "0.0";
            textBoxZOffset.Text = "0.0";
        }

        /// <summary>
        /// 确定按钮动作
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!IsValidFormat())
            {
                MessageBox.Show(ControlResource.FindString("InvalidPara"));//提示参数不合法
                return;
            }

            // These use the same conversion that IsValidFormat just accepted, so they do not throw
            // here; each value is narrowed to float when passed, e.g. "2.5" gives 2.5f.
            double x = Convert.ToDouble(textBoxXOffset.Text);
            double y = Convert.ToDouble(textBoxYOffset.Text);
            double z = Convert.ToDouble(textBoxZOffset.Text);

            resultEvent(this, 1, (float)x, (float)y, (float)z);
        }
        /// <summary>
        /// 验证输入数据的合法性
        /// </summary>
        private bool IsValidFormat()
        {    
            bool bRes = true;
            string strRe ="";
            try
            {
                strRe = textBoxXOffset.Text;
                Convert.ToDouble(strRe);
            }
            catch
            {
                bRes = false;
                textBoxXOffset.Text = "0.0";
            }
            // Returning early leaves later boxes untouched: with X as "abc", only X is reset to
            // "0.0" and Y and Z are not checked.
            if (!bRes)
                return bRes;

            try
            {
                strRe = textBoxYOffset.Text;
                Convert.ToDouble(strRe);
            }
            catch
            {
                textBoxYOffset.Text = "0.0";
                bRes = false;
            }
            if (!bRes)
                return bRes;

            try
            {
                strRe = textBoxZOffset.Text;
                Convert.ToDouble(strRe);
            }
            catch
            {
                textBoxZOffset.Text = "0.0";
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// 重置按钮动作
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            resultEvent(this, 0, 0, 0, 0);
        }
    }
}
