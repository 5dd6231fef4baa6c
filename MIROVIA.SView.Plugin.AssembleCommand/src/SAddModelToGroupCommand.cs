using MIROVIA.SView.Base;
using System;
using System.Windows;
using System.Windows.Forms;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    class SAddModelToGroupCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;
        private AddModelToGroupControl _addModelToGroupControl;


        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
          
            _sviewControl = this.GetManager().GetSView();
            _addModelToGroupControl = new AddModelToGroupControl(_sviewControl);
            _addModelToGroupControl.resultEvent += new ResultHandler(OnResultHandler);
            if (_addModelToGroupControl.Height >= SystemParameters.PrimaryScreenHeight)
            {
                _addModelToGroupControl.Height = SystemParameters.PrimaryScreenHeight - 50;
            }
            System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
            if (p.X + _addModelToGroupControl.Width < SystemParameters.PrimaryScreenWidth)
            {
                _addModelToGroupControl.Left = p.X;
            }
            else
            {
                _addModelToGroupControl.Left = (p.X - _addModelToGroupControl.Width);
            }

            if (p.Y + _addModelToGroupControl.Height < SystemParameters.PrimaryScreenHeight)
            {
                _addModelToGroupControl.Top = p.Y;
            }
            else
            {
                _addModelToGroupControl.Top = p.Y - (p.Y + _addModelToGroupControl.Height - SystemParameters.PrimaryScreenHeight) - 50;
            }
            _addModelToGroupControl.Show();
        }

        private void OnResultHandler(Object sender)
        {
            Close();
        }

        public override void Close()
        {
            if (_addModelToGroupControl != null)
            {
                _addModelToGroupControl.Close();
                _addModelToGroupControl = null;
                base.Close();
            }
        }

    }
}
