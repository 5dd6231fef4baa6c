/*
 * Closes the open document, first saving it through the "menu_Save" command unless SaveFile is
 * false. OnExecute fetches the SView control into a field and then drives everything
 * synchronously; OnAsyncExecute does nothing. Save runs the save command under a temporary
 * plugin-manager permission. Clear then stops animation data, clears user-defined attributes,
 * clears the selection, closes the file, closes this command and removes all HUDs from the screen
 * UI layer.
 */
using System.Collections.Generic;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using MIROVIA.SView.Base;
using System.Windows.Threading;
using MIROVIA.SView.PluginBase;
using System.Windows;
using System.IO;
using MIROVIA.SView.SViewExtension;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;

namespace MIROVIA.SView.Plugin.FileCommand
{
    class API_CloseCommand : SAsyncCommand
    {
        /// <summary>
        /// Set only in OnExecute, so CloseFile and CloseAnimation depend on OnExecute having run
        /// first.
        /// </summary>
        private SViewControl sviewControl;
        /// <summary>
        /// Defaults to true, so closing saves first unless a caller sets SaveFile to false.
        /// </summary>
        private bool bSaveFile = true;
        public bool SaveFile
        {
            get { return bSaveFile; }
            set { bSaveFile = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();

            if (bSaveFile)
            {
                Save();
            }

            Clear();
        }

        private void Clear()
        {
            // Animation and attribute data are released before the file itself is closed.
            this.CloseAnimation();
            this.CloseUserDefinedAttribute();
            this.CloseFile();

            Close();

            string srcPath = sviewControl.GetSViewDesignerTempPath();
            sviewControl.ScreenUILayerManager.RemoveAllHuds();
        }

        /// <summary>
        /// Deletes every file and subdirectory inside srcPath, with subdirectories removed
        /// recursively, but leaves srcPath itself in place.
        /// </summary>
        private void DelectDir(string srcPath)
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] entries = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
            foreach (FileSystemInfo entry in entries)
            {
                if (entry is FileInfo)            //判断是否文件
                {
                    File.Delete(entry.FullName);      //删除指定文件
                }
                else                            //删除子目录
                {
                    DirectoryInfo subdir = new DirectoryInfo(entry.FullName);
                    subdir.Delete(true);          //删除子目录和文件
                }
            }
        }

        public void CloseFile()
        {
            // The selection is emptied before the file closes.
            sviewControl.Selector.Clear();
            sviewControl.CloseFile();
        }

        public void CloseAnimation()
        {
            AnimationManager mgr = sviewControl.GetAnimationManager();
            // A null manager is skipped.
            if (mgr != null)
            {
                mgr.StopAnimation();
                mgr.ClearData();
            }
        }

        private void CloseUserDefinedAttribute()
        {
            SUserDefinedAttributeManager mgr = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
            if (mgr != null)
            {
                mgr.Clear();
            }
        }

        private void Save()
        {
            //回调 关闭
            PluginManager pluginManager = PluginManager.GetInstance();
            // Returns the earlier setting so it can be restored after the save.
            bool previousDoOther = pluginManager.EnableDoOther(this.GetName(), true);
            List<string> lstWhite = new List<string>();
            lstWhite.Add("menu_Save");
            // Whitelists "menu_Save" for this command's name so the save command can be run while
            // this command is executing.
            pluginManager.AddWhiteList(this.GetName(), ref lstWhite);
            pluginManager.ExecuteCmd("menu_Save");
            // Whitelist and doOther setting are undone in reverse order, restoring the state that
            // existed before Save.
            pluginManager.RemoveWhiteList(this.GetName(), lstWhite);
            pluginManager.EnableDoOther(this.GetName(), previousDoOther);
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
