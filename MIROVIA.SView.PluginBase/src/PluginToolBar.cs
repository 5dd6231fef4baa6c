/*
 * Base for plugin toolbars, with overridable command-event and slider hooks. All toolbars share
 * the static MainRibbonMenu. Recent, inserted and replaced document paths are delegated to the
 * PluginManager singleton, so every toolbar sees the same values. The Undo and Redo buttons are
 * enabled from an undo manager's counts on the ribbon's UI thread.
 */
using System;
using System.Windows;
using MIROVIA.SView.Base;
using UnDoCLI;

namespace MIROVIA.SView.PluginBase
{
    /// <summary>
    /// 插件工具栏基类：插件程序集中的MIROVIA.SView.Plugin.ToolBar继承它，接收命令事件并更新Ribbon菜单
    /// </summary>
    public class PluginToolBar
    {
        /// <summary>
        /// 主窗口的Ribbon菜单，由主框架创建菜单后设置
        /// </summary>
        public static MainRibbon MainRibbonMenu { get; set; }

        /// <summary>
        /// 命令事件处理
        /// </summary>
        public virtual void SCommandEventHandler(SCommand sCommand, SCommandEventArgs commandEventArgs)
        {
        }

        /// <summary>
        /// 把工具栏上的Slider中的值改成命令中的值
        /// </summary>
        public virtual void SCommandChangSliderValue()
        {
        }

        #region 最近文档、插入和替换的文档

        /// <summary>
        /// 把打开的文件加到应用程序菜单的最近文档列表首位，并保存
        /// </summary>
        public void SetRecentDocument(string path)
        {
            // Does nothing until the host has set the ribbon and it has an application menu.
            if (MainRibbonMenu == null || MainRibbonMenu.ApplicationMenu == null)
                return;

            // The old list is null when the menu's auxiliary content is not a RecentDocuments.
            // PluginManager fills the new list from the old one and the path, and the new list
            // then replaces the old content.
            RecentDocuments oldDocument = MainRibbonMenu.ApplicationMenu.AuxiliaryPaneContent as RecentDocuments;
            RecentDocuments newDocument = new RecentDocuments();
            PluginManager.GetInstance().AddRecentDocument(oldDocument, newDocument, path);
            MainRibbonMenu.ApplicationMenu.AuxiliaryPaneContent = newDocument;
        }

        /// <summary>
        /// Reads the value stored by SetInsertedDocument in the shared PluginManager instance.
        /// </summary>
        public string GetInsertedDocument()
        {
            return PluginManager.GetInstance().GetInsertedDocument();
        }

        public void SetInsertedDocument(string strInsertedPath)
        {
            PluginManager.GetInstance().SetInsertedDocument(strInsertedPath);
        }

        public string GetReplacedDocument()
        {
            return PluginManager.GetInstance().GetReplacedDocument();
        }

        public void SetReplacedDocument(string strReplacedPath)
        {
            PluginManager.GetInstance().SetReplacedDocument(strReplacedPath);
        }

        #endregion

        /// <summary>
        /// 按撤销管理器中可撤销、可重做的步数设置Undo、Redo按钮是否可用
        /// </summary>
        public void UpDataUndoButton(CLIUnDoManager unDoManager)
        {
            if (MainRibbonMenu == null || unDoManager == null)
                return;

            // Runs synchronously on the ribbon's dispatcher. The buttons are looked up by the
            // names "Undo" and "Redo", and a missing one is left alone.
            MainRibbonMenu.Dispatcher.Invoke(new Action(() =>
            {
                UIElement undoButton = MainRibbonMenu.FindName("Undo") as UIElement;
                // Enabled when the count is above zero: with 0 undo steps and 2 redo steps, Undo
                // is disabled and Redo enabled.
                if (undoButton != null)
                    undoButton.IsEnabled = unDoManager.GetUndoCount() > 0;

                UIElement redoButton = MainRibbonMenu.FindName("Redo") as UIElement;
                if (redoButton != null)
                    redoButton.IsEnabled = unDoManager.GetRedoCount() > 0;
            }));
        }
    }
}
