/*
 * Empty argument type for AnimationSelector's selection-changed event; it carries no data.
 */
using System;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class AnimationSelectedEventArgs : EventArgs
    {
    }
}
