/*
 * Drives a progress bar and its status text for file commands. When an open command starts, it is
 * stored and the bar is shown. GetNeedData later reads visibility and progress from that stored
 * command. When the open completes or fails, the bar is hidden with a result message. Save
 * commands show and hide the bar the same way but are never stored. A license command instead gets
 * the bar's Show method registered as its progress handler.
 */
namespace MIROVIA.SView.Plugin
{
    class ProcessBar : MIROVIA.SView.PluginBase.PluginProcessBar
    {
        #region 		--------------------变量------------------------------
        /// <summary>
        /// 记录当前命令
        /// </summary>
        Base.SCommand _command;
        #endregion

        #region 		------------续承基类的方法--------------
        /// <summary>
        /// Only the command and its event kind are passed on; nothing else from the arguments is
        /// used.
        /// </summary>
        public override void SCommandEventHandler(Base.SCommand sCommand, Base.SCommandEventArgs commandEventArgs)
        {
            UpdateProcessBar(sCommand, commandEventArgs.CommandEvent);
        }

        void UpdateProcessBar(Base.SCommand sCommand, Base.SCommandEvent commandEvent)
        {
            if (sCommand != null)
            {
                #region 	--------------type[{    打开 }]------------------
                // Exact type equality is used, so subclasses of the open command are not handled
                // here.
                if (sCommand.GetType() == typeof(FileCommand.OpenCommand))
                {
                    if (commandEvent == Base.SCommandEvent.STARTED)
                    {
                        // The command is kept so that GetNeedData can poll it. Nothing in this
                        // class clears it when the command completes or fails.
                        this._command = sCommand;
                        this.Description = MIROVIA.SView.Base.Utils.ControlResource.FindString("OpenFile");
                        this.Show();
                    }
                    else if (commandEvent == Base.SCommandEvent.COMPLETED || commandEvent == Base.SCommandEvent.ERROR)
                    {
                        var command = sCommand as FileCommand.OpenCommand;
                        this.Description = "";
                        // The description is reset first. It then gets the end text or the failure
                        // text depending only on whether readPaths is null, whichever of COMPLETED
                        // or ERROR arrived.
                        if (command.readPaths != null)
                            this.Description = MIROVIA.SView.Base.Utils.ControlResource.FindString("OpenFileEnd");
                        else
                            this.Description = MIROVIA.SView.Base.Utils.ControlResource.FindString("OpenFileFailure");
                        this.Hide();
                    }
                }
                #endregion
                #region 	--------------type[{    关闭 }]------------------
                else if (sCommand.GetType() == typeof(FileCommand.CloseCommand) && commandEvent == Base.SCommandEvent.COMPLETED)
                {
                }
                #endregion
                #region 	--------------type[{    保存 }]------------------
                else if (sCommand.GetType() == typeof(FileCommand.SaveCommand))
                {
                    if (commandEvent == Base.SCommandEvent.STARTED)
                    {
                        string description = MIROVIA.SView.Base.Utils.ControlResource.FindString("SaveFile");
                        this.Description = description;
                        // Unlike open, the text is also passed to Show. The save command is not
                        // stored, so GetNeedData supplies no progress for it.
                        this.Show(description);
                    }
                    else if (commandEvent == Base.SCommandEvent.COMPLETED || commandEvent == Base.SCommandEvent.ERROR)
                    {
                        // An error leaves the description empty; only completion shows the end
                        // text.
                        string description = commandEvent == Base.SCommandEvent.COMPLETED ? MIROVIA.SView.Base.Utils.ControlResource.FindString("SaveFileEnd") : "";
                        this.Description = description;
                        this.Hide();
                    }
                }
			    #endregion

                #region      ----type[{    加载License }]-------------------
                // This is a separate if rather than an else-if, so it runs on every event a
                // LicenseCommand raises and registers Show again each time.
                if (sCommand.GetType() == typeof(FileCommand.LicenseCommand))
                {
                    var command = sCommand as FileCommand.LicenseCommand;
                    if (command != null)
                        command.AddEditProcessHandle(this.Show);
                }
                #endregion

            }
        }

        /// <summary>
        /// Copies visibility and progress value from the stored open command. It changes nothing if
        /// no open command has started yet.
        /// </summary>
        public override void GetNeedData()
        {
            if (this._command != null && this._command.GetType() == typeof(FileCommand.OpenCommand))
            {
                var command = this._command as FileCommand.OpenCommand;
                if (command != null)
                {
                    this.IsShowing = command.GetProcessShow();
                    this.ProcessValue = command.getProcessData();
                }
            }
        }
        #endregion
    }
}
