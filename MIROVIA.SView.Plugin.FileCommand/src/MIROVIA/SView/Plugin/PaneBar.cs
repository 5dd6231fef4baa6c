/*
 * Adjusts which pages listen for events, and whether the WorkshopsPage pane is visible, while file
 * commands run. After the base handler has seen the event, UpdatePaneBar matches the command
 * either by its exact runtime type or by its name. On STARTED it rebuilds the listener list from
 * scratch for that command. On any other event it clears the list. Open and import commands also
 * tell the current view control that reading has ended.
 */
namespace MIROVIA.SView.Plugin
{
    public class PaneBar : PluginBase.PluginPaneBar
    {
        /// <summary>
        /// The base class handles the event first, and only then are listeners and panes changed
        /// for the command that raised it.
        /// </summary>
        public override void SCommandEventHandler(Base.SCommand sCommand, Base.SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }

        void UpdatePaneBar(Base.SCommand sCommand, Base.SCommandEvent commandEvent)
        {
            // A null command is ignored. The three blocks below are separate ifs, so every command
            // is checked against all of them.
            if (sCommand != null)
            {
                #region 		-------------------type[{ 打开模型 }]---------------------
                // Runtime types are compared for equality, so a subclass of these commands does
                // not match.
                if (sCommand.GetType() == typeof(FileCommand.OpenCommand)
                    || sCommand.GetType() == typeof(FileCommand.ImportCommand)
                    || sCommand.GetType() == typeof(FileCommand.API_ImportCommand))
                {
                    if (commandEvent == Base.SCommandEvent.STARTED)
                    {
                        base.ClearListenerList();
                        base.AddListener("ModelPage");
                        base.AddListener("AnimationPage");
                        base.AddListener("KeyFrameEditPage");
                        base.AddListener("ViewPage");
                        base.AddListener("TeamworkPage");
                        base.AddListener("ModelLayerPage");
                        base.AddListener("GroupPage");
                        // Only a plain open adds the property page; the two import commands do
                        // not.
                        if (sCommand.GetType() == typeof(FileCommand.OpenCommand))
                            base.AddListener("PropertyPage");
                    }
                    else
                    {
                        // Any event other than STARTED, whether completion, error or another kind,
                        // ends the read: the view control is notified, then the listeners are
                        // dropped.
                        base.layoutManager.currentSViewControl.FireReadEndEvent();
                        base.ClearListenerList();
                    }
                }
                #endregion

                #region 		----------------------[{ 关闭 }]---------------------------
                // The close command is matched by its name rather than by its type.
                if (sCommand.GetName() == "menu_Close")
                {
                    if (commandEvent == Base.SCommandEvent.STARTED)
                    {
                        base.ClearListenerList();
                        base.AddListener("ModelPage");
                        base.AddListener("AnimationPage");
                        base.AddListener("KeyFrameEditPage");
                        // WorkshopsPage is put into the pane through the command and then hidden
                        // at once, so it stays present but not visible.
                        sCommand.AddPageToPane(null, "WorkshopsPage");
                        SetPaneVisibly("WorkshopsPage",false);
                        base.AddListener("ViewPage");
                        base.AddListener("TeamworkPage");
                        base.AddListener("ModelLayerPage");
                        base.AddListener("GroupPage");
                    }
                    else
                    {
                        base.ClearListenerList();
                    }
                }
                #endregion
                #region 		---------------type[{ 导出模型 }]---------------------
                // While an export runs, no pages listen and WorkshopsPage is shown. Any later
                // event clears the listeners again and hides the pane.
                if (sCommand.GetType() == typeof(FileCommand.ExportCommand))
                {
                    if (commandEvent == Base.SCommandEvent.STARTED)
                    {
                        base.ClearListenerList();
                        SetPaneVisibly("WorkshopsPage", true);
                    }
                    else
                    {
                        base.ClearListenerList();
                        SetPaneVisibly("WorkshopsPage", false);
                    }
                }
                #endregion
            }
        }
    }
}
