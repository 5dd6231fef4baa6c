/*
 * Contract for panes: load their data, edit a named tree node, expose a PanelListener.
 */
using System.Windows.Controls;
namespace MIROVIA.SView.PluginBase
{
    public interface IPane
    {
        void InitData();
        void EditItemNode(string parent, string node, object addnode, int OperateType);
        PanelListener GetListener();
    }
}
