/*
 * Builds an in-memory list of context menus from an XML file in the application's Config folder.
 * LoadContextMenu reads the file and takes its Root element. Each ContextMenu child becomes a
 * MenuRecord, and each MenuItem child of it becomes an ItemRecord holding a display name and a
 * command string. The records accumulate in the public ContextMenus list, which callers read after
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SViewDesigner
{
    public class ContextMenu
    {
        /// <summary>
        /// Built from the application base directory, so the file is found next to the executable
        /// rather than in the current working directory.
        /// </summary>
        private string CommandConfigPath = AppDomain.CurrentDomain.BaseDirectory + @"Config\ContextMenu.xml";

        // 菜单的集合
        public List<MenuRecord> ContextMenus = new List<MenuRecord>();

        public ContextMenu()
        {

        }

        public void LoadContextMenu()
        {
            LoadContextMenuConfig(CommandConfigPath);
        }

        // 读取指标文件
        private bool LoadContextMenuConfig(string configName)
        {
            bool ret = false;

            // A missing file is not an error; the list simply stays as it was.
            if (!File.Exists(configName))
                return ret;

            XmlDocument doc = new XmlDocument();
            XmlReaderSettings readerSetting = new XmlReaderSettings();
            readerSetting.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(configName, readerSetting))
            {
                doc.Load(reader);
            }
            // With no top-level Root element, SelectSingleNode yields null and ReadMenuItems adds
            // nothing.
            XmlNode root = doc.SelectSingleNode("Root");
            ReadMenuItems(root);

            return ret;
        }
        // 读取每个菜单的菜单项
        private void ReadMenuItems(XmlNode node)
        {
            if (node != null)
            {
                foreach (XmlNode nodeContextMenus in node.SelectNodes("ContextMenu"))
                {
                    XmlElement contextMenu = (XmlElement)nodeContextMenus;
                    MenuRecord menu = new MenuRecord();
                    menu.Type = contextMenu.GetAttribute("Type");

                    XmlNodeList nodeMenuItems = contextMenu.SelectNodes("MenuItem");
                    if (nodeMenuItems != null)
                    {
                        foreach (XmlNode nodeMenuItem in nodeMenuItems)
                        {
                            ItemRecord item = new ItemRecord();
                            XmlElement itemElement = nodeMenuItem as XmlElement;
                            if (itemElement != null)
                            {
                                String strLable = itemElement.GetAttribute("Label");
                                // Label is a resource key. If it is absent, or its lookup gives
                                // null or empty, the Name attribute is used as the literal text,
                                // e.g. an unresolved Label with Name="Copy" gives "Copy".
                                if (!string.IsNullOrEmpty(strLable))
                                {
                                    item.MenuName = ControlResource.FindString(strLable);
                                }
                                if (string.IsNullOrEmpty(item.MenuName))
                                {
                                    item.MenuName = itemElement.GetAttribute("Name");
                                }
                                item.Command = itemElement.GetAttribute("Command");

                                menu.ItemRecords.Add(item);
                            }
                        }

                        ContextMenus.Add(menu);
                    }
                }
            }
        }
    }
}
