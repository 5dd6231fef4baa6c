/*
 * Closes the open model, first offering to save when the last executed command was not a save,
 * open or sample load. OnExecute either cancels, closes at once, or runs menu_Save through the
 * PluginManager and closes only when SCommandEventHandler sees that save complete. ExecuteClose
 * clears undo and command history, the rotation centre, geometry, animation and user-defined
 * attributes. CloseFile then clears selection and groups, and Close resets the read path and
 * designer parameters. Separate helpers add or remove an SViewProgress overlay on the view canvas.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.ModelView;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using MIROVIA.SView.SViewUserControl;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class CloseCommand : SAsyncCommand
    {
        /// <summary>
        /// Fetched at the start of OnExecute; every later method relies on it being set.
        /// </summary>
        private SViewControl _sviewControl;
        /// <summary>
        /// Progress overlay currently on the canvas, or null when none is shown.
        /// </summary>
        private SViewProgress _progress;

        public CloseCommand()
        {

        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            // Without a view there is nothing to close, so the command is cancelled.
            if (_sviewControl == null)
            {
                Cancel();
                return;
            }
            // Starts as Cancel so that, when no prompt is shown, the check after the prompt still
            // falls through to an immediate close.
            MessageBoxResult messageBoxResult = MessageBoxResult.Cancel;
            if (_sviewControl != null && _sviewControl.GetTopModel() != null)
            {
                List<string> histories = _sviewControl.GetCommandManager().GetHistories();
                if (histories.Count > 0)
                {
                    string lastCommand = histories[histories.Count - 1];
                    // No prompt appears when the last history entry is a save, save-as, open or
                    // sample command; e.g. histories ending in menu_Save close straight away.
                    if (lastCommand != "menu_Save" && lastCommand != "menu_SaveAs" && lastCommand != "menu_FileOpen" && lastCommand != "menu_Sample")
                    {
                        messageBoxResult = MessageBox.Show(ControlResource.FindString(ControlResource.FindString("CloseFile_Confirm")) + _sviewControl.ReadFilePath, ControlResource.FindString("MessageBoxCaption"), System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
                        // Cancel aborts without closing or refreshing.
                        if (messageBoxResult == MessageBoxResult.Cancel)
                        {
                            Cancel();
                            return;
                        }
                        else if (messageBoxResult == MessageBoxResult.Yes)
                        {
                            PluginManager pluginManager = PluginManager.GetInstance();
                            // Other commands may run alongside this one, and menu_Save is
                            // whitelisted for the call; the value EnableDoOther returns is passed
                            // back to it afterwards.
                            bool doOther = pluginManager.EnableDoOther(GetName(), true);

                            List<string> whiteList = new List<string>();
                            whiteList.Add("menu_Save");
                            pluginManager.AddWhiteList(GetName(), ref whiteList);
                            // The close is deferred: SCommandEventHandler runs ExecuteClose when
                            // this save reports COMPLETED, so the model stays open until then.
                            pluginManager.ExecuteCmd("menu_Save", SCommandEventHandler);
                            pluginManager.RemoveWhiteList(GetName(), whiteList);
                            pluginManager.EnableDoOther(GetName(), doOther);
                        }
                    }
                }
            }
            // No, and the case with no prompt, both close here; Yes has already handed the close
            // to the save callback.
            if (messageBoxResult != MessageBoxResult.Yes)
            {
                ExecuteClose();
            }
            _sviewControl.Refresh();
        }
        public void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // Only completion of menu_Save triggers the close; other commands and events are
            // ignored.
            if (sCommand.GetName() == "menu_Save")
            {
                if (commandEventArgs.CommandEvent == SCommandEvent.COMPLETED)
                {
                    ExecuteClose();
                }
            }
        }
        /// <summary>
        /// 删除操作
        /// </summary>
        public void ExecuteClose()
        {
            //撤销重做
            _sviewControl.UnDoManager.Clear();
            //旋转中心
            _sviewControl.RemoveRotationCenter();
            _sviewControl.GetGeometryModelManager().Close();
            //命令管理器
            _sviewControl.GetCommandManager().ClearHistories();

            // Animation and user-defined attributes are cleared before CloseFileThread, which
            // closes the file last and also ends this command.
            CloseAnimation();
            CloseUserDefinedAttribute();
            CloseFileThread();
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void CloseFileThread()
        {
            CloseFile();
            // Calls the overridden Close, so the read path and designer parameters are reset after
            // the file is closed.
            Close();
        }

        #region //显示进度条
        /// <summary>
        /// Creates the overlay only when none exists, so repeated calls add a single control.
        /// </summary>
        private void ShowSViewProgress()
        {
            if (_progress == null)
            {
                CreateSViewProgress();
            }
        }
        private void CreateSViewProgress()
        {
            Canvas canvas = _sviewControl.GetCanvas();
            _progress = new SViewProgress();
            canvas.Children.Add(_progress);
            // Offsets the overlay from the right and bottom edges by half the canvas size, placing
            // its lower-right corner at the canvas centre.
            _progress.SetValue(Canvas.RightProperty, canvas.ActualWidth / 2);
            _progress.SetValue(Canvas.BottomProperty, canvas.ActualHeight / 2);
            SetBlock();
        }
        private void HideSViewProgress()
        {
            if (_progress != null)
            {
                DestroySViewProgress();
            }
        }
        private void DestroySViewProgress()
        {
            Canvas canvas = _sviewControl.GetCanvas();
            // Searches by reference and clears _progress only when it is found; with one child or
            // none, nothing is removed and the field stays set.
            if (canvas.Children.Count > 1) //第一个元素是canvas
            {
                for (int i = 0; i < canvas.Children.Count; ++i)
                {
                    if (canvas.Children[i] == _progress)
                    {
                        canvas.Children.RemoveAt(i);
                        _progress = null;
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 关闭动画
        /// </summary>
        public void CloseAnimation()
        {
            MIROVIA.SView.Base.AnimationManager animationManager = _sviewControl.GetAnimationManager();
            if (animationManager != null)
            {
                // Playback is stopped before the animation data is cleared.
                animationManager.StopAnimation();
                animationManager.ClearData();
            }
        }
        /// <summary>
        /// 关闭热点
        /// </summary>
        private void CloseHotspot()
        {
            if (_sviewControl.SHotSpotManager != null)
            {
                // Hotspot data is keyed by the loaded file path, so it needs ReadFilePath still
                // set.
                _sviewControl.SHotSpotManager.ClearData(_sviewControl.ReadFilePath);
            }
        }

        /// <summary>
        /// 关闭用户数据
        /// </summary>
        private void CloseUserDefinedAttribute()
        {
            // The attribute manager comes from a static accessor rather than from the view, and is
            // cleared only when one exists.
            SUserDefinedAttributeManager manager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (manager != null)
            {
                manager.Clear();
            }
        }
        /// <summary>
        /// 关闭文件
        /// </summary>
        public void CloseFile()
        {
            // Selection and groups are emptied before the view closes the file.
            _sviewControl.Selector.Clear();
            _sviewControl.GroupManager.ClearGroupArray();
            _sviewControl.CloseFile();
        }
        /// <summary>
        /// 删除操作
        /// </summary>
        public override void Close()
        {
            string path = _sviewControl.GetSViewDesignerTempPath();
            // Clearing ReadFilePath marks that no file is loaded; the designer parameters are then
            // reloaded before the base command closes.
            _sviewControl.ReadFilePath = null;
            _sviewControl.GetDesignerParameters().Load();
            base.Close();
        }
    }
}
