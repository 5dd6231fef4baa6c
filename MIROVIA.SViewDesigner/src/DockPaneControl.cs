/*
 * Saves the designer frame's DockManager layout to an XML file in the user's Personal folder and
 * restores it from there. The constructor makes sure the folder exists and fixes the file path.
 * SaveLayout writes the current layout, and LoadLayout reads it back unless the default-layout
 * parameter is set.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using System;
using System.IO;
using System.Xml.Serialization;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout.Serialization;

namespace MIROVIA.SViewDesigner
{
    /// <summary>
    /// DockPane布局控制，保存、初始化布局文件。
    /// </summary>
    public class DockPaneControl
    {
        SViewDesignerFrame _frame;
        string environmentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        string documentPath = "";

        public DockPaneControl(SViewDesignerFrame frame)
        {
            _frame = frame;

            InitFileDirectoryPath();
        }

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        private void InitFileDirectoryPath()
        {
            string configDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"TalraTo\SView Designer\DockPane\");
            if (!FileHelper.IsExistDirectory(configDirectoryPath))
            {
                FileHelper.CreateDir(configDirectoryPath);
            }

            // configDirectoryPath is already absolute, so Path.Combine discards environmentPath
            // and the result is that directory plus the file name.
            documentPath = Path.Combine(environmentPath, configDirectoryPath + "AvalonDock_Layout.config");
        }
        /// <summary>
        /// 保存DockPane布局
        /// </summary>
        public void SaveLayout()
        {
            XmlLayoutSerializer serializer = new XmlLayoutSerializer(_frame.DockManager);
            // StreamWriter truncates any existing file, so each save replaces the previous layout.
            using (var stream = new StreamWriter(documentPath))
            {
                serializer.Serialize(stream);
            }
        }
        /// <summary>
        /// 载入DockPane布局
        /// </summary>
        public void LoadLayout()
        {
            // Skipped when the default layout is requested or nothing has been saved yet, which
            // leaves the DockManager as it was built.
            if (!SViewDesignerParameters.Defaultlayout && FileHelper.IsExistFile(documentPath))
            {
                XmlLayoutSerializer serializer = new XmlLayoutSerializer(_frame.DockManager);
                using (var stream = new StreamReader(documentPath))
                {
                    serializer.Deserialize(stream);
                }
            }
        }
    }
}
