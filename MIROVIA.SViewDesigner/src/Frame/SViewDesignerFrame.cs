/*
 * Declares the delegate type for a download-finished callback taking a sender.
 */
namespace MIROVIA.SViewDesigner.Frame
{
    using MIROVIA.SView.Base.Utils;
    using Xceed.Wpf.AvalonDock.Layout;

    public delegate void SViewDesigner_DownloadFinish(object sender);
}
