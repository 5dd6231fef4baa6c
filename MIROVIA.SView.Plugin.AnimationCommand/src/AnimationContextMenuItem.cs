/*
 * Pairs a display name with a command name for one context menu entry; the constructor sets both
 * and either can be reassigned later.
 */
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class AnimationContextMenuItem
    {
        public string DisplayName { get; set; }
        public string CommandName { get; set; }
        public AnimationContextMenuItem(string strDisplayName, string strCommandName)
        {
            DisplayName = strDisplayName;
            CommandName = strCommandName;
        }
    }
}
