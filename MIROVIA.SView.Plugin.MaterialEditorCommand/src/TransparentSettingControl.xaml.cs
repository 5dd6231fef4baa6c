/*
 * Transparency page of MaterialTransparentCommand: a value 0 to 255 (255 opaque), shown from the
 * last selected model (a selector listener, removed when the command closes) or picked from a model
 * in the view (NeedPickTransparent; the command hands the model's value to
 * SetCaptureModelTransparent), is set on the selected models.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public partial class TransparentSettingControl : UserControl
    {
        private SViewControl _sviewControl;
        private MaterialTransparentCommand _cmd;
        private SelectListener _listener;

        public TransparentSettingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 是否从模型拾取透明度
        /// </summary>
        public bool NeedPickTransparent
        {
            get { return toggleButtonPickTransparent.IsChecked == true; }
            set { toggleButtonPickTransparent.IsChecked = value; }
        }

        public void SetSViewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            if (_listener == null)
            {
                _listener = new SelectListener(this);
                _sviewControl.Selector.AddListener(_listener);
            }
            ShowSelectedTransparent();
        }

        public void SetCommand(MaterialTransparentCommand cmd)
        {
            _cmd = cmd;
        }

        public void RemoveListener()
        {
            if (_listener != null && _sviewControl != null)
            {
                _sviewControl.Selector.RemoveListener(_listener);
            }
            _listener = null;
        }

        /// <summary>
        /// 显示拾取到的模型透明度(0-255)
        /// </summary>
        public void SetCaptureModelTransparent(int value)
        {
            slider.Value = value;
        }

        private void ShowSelectedTransparent()
        {
            List<SModel> models = _sviewControl.Selector.GetModels();
            if (models.Count > 0)
            {
                SetCaptureModelTransparent((int)(models.Last().GetAlpha() * 255));
            }
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            textBox_Transparent.Text = ((int)slider.Value).ToString();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            List<SModel> models = _sviewControl.Selector.GetModels();
            if (models.Count == 0)
            {
                _cmd.ShowWarn(ControlResource.FindString("Transparent_SelectModel"));
                return;
            }
            foreach (SModel model in models)
            {
                model.SetAlpha((float)(slider.Value / 255.0));
            }
            _sviewControl.Refresh();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _cmd.Close();
        }

        private class SelectListener : Selector.Listener
        {
            private TransparentSettingControl _control;

            public SelectListener(TransparentSettingControl control)
            {
                _control = control;
            }

            public override void OnAddShape(Selector selector, SShape shape)
            {
                _control.ShowSelectedTransparent();
            }

            public override void OnAddShapes(Selector selector, SShape[] shapes)
            {
                _control.ShowSelectedTransparent();
            }
        }
    }
}
