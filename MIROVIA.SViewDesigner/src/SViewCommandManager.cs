/*
 * Routes commands from the designer frame's UI to the plugin layer by command name. The
 * constructor installs a string-based menu command on the frame. Control commands carrying
 * ControlData first handle a few frame-level names (full screen, pane visibility, quit) and then,
 * like menu strings and value changes, are forwarded to the PluginManager singleton. Slider
 * commands also pass their percentage as an argument. Each forward first gives the singleton the
 * view control's current command manager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MIROVIA.SView.ControlData;
using MIROVIA.SView.PluginBase;
using M3DCLI;

namespace MIROVIA.SViewDesigner
{
    class SViewCommandManager
    {
        /// <summary>
        /// Every forwarding call dereferences _frame.viewControl, so the frame must not be null.
        /// </summary>
        SViewDesignerFrame _frame = null;

        public SViewCommandManager(SViewDesignerFrame sviewFrame)
        {
            _frame = sviewFrame;
            // The menu command is set during construction, so the frame's menu bindings work as
            // soon as this manager exists.
            _frame.MenuCommand = SetMenuCommand();
        }

        public ICommand GetControlCommander(string sCommand)
        {
            // Each call builds a new command whose parameter is the ControlData supplied by the
            // bound control.
            ICommand iCommand = new DelegateCommand<ControlData>
               (
                    (data) =>
                    {
                        ExcuteCmd(data);
                    }                  
               );

            return iCommand;
        }

        public void ExcuteCmd(ControlData data)
        {
            if (data == null)
                return;

            // CommandName must be non-null because Equals is called on it.
            if (data.CommandName.Equals("FullScreen"))
            {
                _frame.SetFullScreen(true);
            }
            else if (data.CommandName.Equals("ShowOrHidePane"))
            {
                _frame.SetLayoutPaneVisiblity(data);
            }	
			else if (data.CommandName.Equals("menu_Quit"))
            {
                _frame.windowsQuit();
            }
            // Forwarding also happens after local handling, so "FullScreen", for example, both
            // switches the frame and reaches the plugins.
            CmdExcuting(data.CommandName);
        }

        public void ExecuteSliderCmd(ControlData data, double percent)
        {
            if (data == null)
                return;       

            // For example, a percent of 0.5 is sent as the argument "Percent" = 0.5 together with
            // the command name.
            CmdSliderExcuting(data.CommandName, percent);
        }

        public ICommand ExecuteColorCmd(ControlData data)
        {
            ICommand iCommand = new DelegateCommand<Brush>
              (
                   (color) =>
                   {
                       ExcuteCmd(color);
                   }
              );

            return iCommand;
        }

        public void ExcuteCmd(Brush data)
        {
            if (data.Equals(""))
                return;
        }

       

        /// <summary>
        /// This takes the same forwarding path as ExcuteCmd but skips the frame-level handling.
        /// </summary>
        public void ChangeValueCmd(ControlData data)
        {
            if (data == null)
                return;            

            CmdExcuting(data.CommandName);;
        }

        private ICommand SetMenuCommand()
        {
            ICommand iCommand = new DelegateCommand<string>
                (
                     (data) =>
                     {
                         ExcuteCmd(data);
                     }
                );

            return iCommand;
        }
        public void ExcuteCmd(string data)
        {
            // An empty name is ignored; the string must not be null because Equals is called on
            // it.
            if (data.Equals(""))
                return;

            CmdExcuting(data);
        }
       

        private void CmdExcuting(string cmdName)
        {
            PluginManager pluginManager = PluginManager.GetInstance();
            // This is reassigned on every call so that the singleton targets this frame's viewer
            // rather than an earlier one.
            pluginManager.sCommandManager = _frame.viewControl.GetCommandManager();            
            pluginManager.ExecuteCmd(cmdName);
        }

        public void CmdSliderExcuting(string cmdName, double fPercent)
        {
            PluginManager pluginManager = PluginManager.GetInstance();
            pluginManager.sCommandManager = _frame.viewControl.GetCommandManager();
            Dictionary<string, Object> args = new Dictionary<string, Object>();
            args.Add("Percent", fPercent);
            pluginManager.ExecuteCmd(cmdName, args);
        }
    }
}
