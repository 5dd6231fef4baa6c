/*
 * Declares a delegate that reports a full-screen change with its new state.
 */
namespace MIROVIA.SViewDesigner
{
    public delegate void FullScreenDelegate(object sender, bool bFullScreen);
}
