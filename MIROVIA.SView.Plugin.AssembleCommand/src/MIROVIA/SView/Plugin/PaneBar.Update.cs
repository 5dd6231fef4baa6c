using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.Plugin.AssembleCommand;

namespace MIROVIA.SView.Plugin
{
    partial class PaneBar
    {
        /// <summary>
        /// 更新PaneBar：带界面的命令开始时显示其面板，结束时隐藏
        /// </summary>
        private void UpdatePaneBar(SCommand sCommand, SCommandEvent commandEvent)
        {
            if (sCommand == null)
            {
                return;
            }

            //新建模型、粘贴（偏移量）的界面放在WorkshopsPage中
            if (sCommand.GetType() == typeof(SModelCreateCommand)
                || sCommand.GetType() == typeof(SModelPasteCommand))
            {
                if (commandEvent == SCommandEvent.STARTED)
                {
                    ClearListenerList();
                    SModelPasteCommand pasteCommand = sCommand as SModelPasteCommand;
                    if (pasteCommand != null)
                    {
                        pasteCommand.SetPaneVisiblityHandle(SetPaneVisibly);
                    }
                    SetPaneVisibly("WorkshopsPage", true);
                }
                else
                {
                    ClearListenerList();
                    SetPaneVisibly("WorkshopsPage", false);
                }
            }
            //关联面板
            else if (sCommand.GetType() == typeof(SShowLinkModelsCommand))
            {
                if (commandEvent == SCommandEvent.STARTED)
                {
                    ClearListenerList();
                    AddListener("LinkModelsPage");
                    SetPaneVisibly("LinkModelsPage", true);
                }
                else
                {
                    ClearListenerList();
                    SetPaneVisibly("LinkModelsPage", false);
                }
            }
        }
    }
}
