/*
 * Plugin toolbar that, on every command event, runs the base handling and then caches the
 * SViewControl from the first command that has a manager.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Plugin.GeometryCommand;
using MIROVIA.SView.PluginBase;


namespace MIROVIA.SView.Plugin
{
    public class ToolBar : PluginToolBar
    {
        private SViewControl sviewControl = null;

        public override void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
            base.SCommandEventHandler(sCommand, commandEventArgs);
            UpdateToolBar(sCommand, commandEventArgs.CommandEvent);
        }

        /// <summary>
        /// 更新ToolBar ,当command 执行完成，更新ToolBar 界面
        /// </summary>
        private void UpdateToolBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand == null) return;

            // The view is looked up only while none is cached. After that, the method makes no
            // further changes.
            if (sCommand.GetManager() != null && sviewControl == null)
            {
                sviewControl = sCommand.GetManager().GetSView();
            }

            if (sviewControl == null) return;
        }
    }


}
