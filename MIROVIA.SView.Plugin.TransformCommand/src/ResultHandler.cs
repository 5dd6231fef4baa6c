/*
 * Defines a callback type carrying a sender and an integer result.
 */
namespace MIROVIA.SView.Plugin.TransformCommand
{
    public delegate void ResultHandler(object sender, int result);
}
