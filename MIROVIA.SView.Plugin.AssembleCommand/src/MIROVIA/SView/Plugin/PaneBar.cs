using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using M3DCLI;

namespace MIROVIA.SView.Plugin
{
    partial class PaneBar : PluginPaneBar
    {
        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdatePaneBar(sCommand, commandEventArgs.CommandEvent);
        }
        }
}
