/*
 * Copies the checked state of named ribbon toggle buttons into option fields on clip-plane
 * commands at the moment each command starts. SCommandEventHandler runs the base handling first
 * and then UpdateToolBar. UpdateToolBar picks a branch by the command's exact runtime type and a
 * STARTED event. It finds the matching button in MainRibbonMenu by name and writes its state into
 * the command.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.ClipPlaneCommand;
using System.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace MIROVIA.SView.Plugin
{
    class ToolBar : PluginToolBar
    {
        public ToolBar()
        {
        }

        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            // The base handler runs before the options are copied, so whatever it does on STARTED
            // sees the command's fields as they were before this sync.
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }

        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            // A null command is ignored rather than dereferenced by GetType below.
            if (sCommand == null) return;
            // GetType equality matches only this exact class, so a subclass of any listed command
            // falls through every branch and gets nothing copied. Events other than STARTED are
            // also skipped.
            if (sCommand.GetType() == typeof(ClipPlaneSectionLineCommand) && commandEvent == SCommandEvent.STARTED)
            {
                ClipPlaneSectionLineCommand command = sCommand as ClipPlaneSectionLineCommand;
                // If no element named ClipLine exists, or it is not a RibbonToggleButton, the
                // command keeps its current field value.
                RibbonToggleButton clipLineBtn = MainRibbonMenu.FindName("ClipLine") as RibbonToggleButton;
                if (clipLineBtn != null && command != null)
                {
                    // IsChecked is a nullable bool, so this relies on the button never being in
                    // the indeterminate (null) state.
                    command.clipPlaneReverseOpened = clipLineBtn.IsChecked.Value;
                }
            }
            else if (sCommand.GetType() == typeof(ClipPlaneReverseCommand) && commandEvent == SCommandEvent.STARTED)
            {
                ClipPlaneReverseCommand command = sCommand as ClipPlaneReverseCommand;
                RibbonToggleButton reverseBtn = MainRibbonMenu.FindName("ReverseCut") as RibbonToggleButton;
                if (reverseBtn != null && command != null)
                {
                    command.clipPlaneReverseOpened = reverseBtn.IsChecked.Value;
                }
            }
            else if (sCommand.GetType() == typeof(ClipPlaneUseSelectedCommand) && commandEvent == SCommandEvent.STARTED)
            {
                ClipPlaneUseSelectedCommand command = sCommand as ClipPlaneUseSelectedCommand;
                RibbonToggleButton useSelectedBtn = MainRibbonMenu.FindName("ApplyOption") as RibbonToggleButton;
                if (useSelectedBtn != null && command != null)
                {
                    command.useSelected = useSelectedBtn.IsChecked.Value;
                }
            }
            else if (sCommand.GetType() == typeof(SClipPlaneCommand) && commandEvent == SCommandEvent.STARTED)
            {
                SClipPlaneCommand command = sCommand as SClipPlaneCommand;
                // One CappingPlane button drives ShowCappingPlane for three command types, so they
                // all start with the same capping setting.
                RibbonToggleButton ShowCappingPlaneBtn = MainRibbonMenu.FindName("CappingPlane") as RibbonToggleButton;
                if (ShowCappingPlaneBtn != null && command != null)
                {
                    command.ShowCappingPlane = ShowCappingPlaneBtn.IsChecked.Value;
                }
            }
            else if (sCommand.GetType() == typeof(ClipPlaneCreateByNormal) && commandEvent == SCommandEvent.STARTED)
            {
                ClipPlaneCreateByNormal command = sCommand as ClipPlaneCreateByNormal;
                RibbonToggleButton ShowCappingPlaneBtn = MainRibbonMenu.FindName("CappingPlane") as RibbonToggleButton;
                if (ShowCappingPlaneBtn != null && command != null)
                {
                    command.ShowCappingPlane = ShowCappingPlaneBtn.IsChecked.Value;
                }
            }
            else if (sCommand.GetType() == typeof(ShowCappingPlaneCommand) && commandEvent == SCommandEvent.STARTED)
            {
                ShowCappingPlaneCommand command = sCommand as ShowCappingPlaneCommand;
                RibbonToggleButton ShowCappingPlaneBtn = MainRibbonMenu.FindName("CappingPlane") as RibbonToggleButton;
                if (ShowCappingPlaneBtn != null && command != null)
                {
                    command.ShowCappingPlane = ShowCappingPlaneBtn.IsChecked.Value;
                }
            }
        }
    }
}
