/*
 * Saves the model shown in the current SView control back to the control's ReadFilePath. OnExecute
 * gets the control from the manager, calls SaveFile, which passes the control and that path to a
 * FileWriter, and then closes the command. SaveThread does the same save but posts Close and the
 * overlay removal to the control's dispatcher.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using MIROVIA.SView.SViewUserControl;
using System;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class SaveCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        private SViewProgress _aniStepDesc = null;


        #region 命令操作

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView() as SViewControl;
            SaveFile();
            // Close runs even when SaveFile returns -1.
            Close();
        }
        #endregion

        #region 界面显示

        private void ShowSViewProgress()
        {
            if (_aniStepDesc == null)
            {
                CreateSViewProgress();
            }
        }

        private void CreateSViewProgress()
        {
            Canvas container = _sviewControl.GetCanvas();
            _aniStepDesc = new SViewProgress();       //创建进度条
            container.Children.Add(_aniStepDesc);
            _aniStepDesc.SetValue(Canvas.RightProperty, container.ActualWidth / 2);
            _aniStepDesc.SetValue(Canvas.BottomProperty, container.ActualHeight / 2);
            SetBlock();
        }

        private void HideSViewProgress()
        {
            if (_aniStepDesc != null)
            {
                DestroySViewProgress();
            }
        }

        private void DestroySViewProgress()
        {
            Canvas cvRoot = _sviewControl.GetCanvas();
            if (cvRoot.Children.Count > 1)
            {
                for (int i = 0; i < cvRoot.Children.Count; ++i)
                {
                    if (cvRoot.Children[i] == _aniStepDesc)
                    {
                        cvRoot.Children.RemoveAt(i);

                        _aniStepDesc = null;
                        break;
                    }
                }
            }
        }
        #endregion

        private void SaveThread()
        {
            SaveFile();
            //在主线程中执行界面操作
            _sviewControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                // Close and hiding the overlay are queued with BeginInvoke to run on the control's
                // UI thread, and SaveThread returns without waiting for them.
                Close();
                //界面操作：隐藏进度条
                HideSViewProgress();
            }));
        }

        public int SaveFile()
        {
            // Returns -1 when the control has no read path and 0 once the writer has run; these
            // are the only codes.
            if (_sviewControl.ReadFilePath == null)
            {
                return -1;
            }
            // Writes to the same ReadFilePath that the control reports.
            FileWriter fileWriter = new FileWriter(_sviewControl, _sviewControl.ReadFilePath, 0);
            fileWriter.Writer();
            return 0;

        }
    }
}
