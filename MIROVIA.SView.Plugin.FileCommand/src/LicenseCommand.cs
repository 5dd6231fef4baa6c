/*
 * Handles the license command. When no license file exists at License.licPath, a three-way prompt
 * offers an online request page (Yes), importing a .lic file (No) or cancelling. An imported file
 * is copied over licPath and checked with InitCheckLicense and CheckLicense. On success, the
 * handler registered through AddEditProcessHandle receives a localized success message. When the
 * file exists, a modal license info window owned by the view's window is shown instead. Every
 * branch except the online request ends with Close.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Security.Cryptography;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using System.Windows.Controls.Primitives;
using MIROVIA.SView.SViewUserControl;

namespace MIROVIA.SView.Plugin.FileCommand
{
    public class LicenseCommand : SAsyncCommand
    {
        #region 任务变量

        private SViewControl sviewControl;
        public delegate void EditProcessHandle(string title);//定义委托 
        private event EditProcessHandle EditProcessDelegate;
        #endregion
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assignment replaces any earlier handler instead of adding one, so only the last
            // registered handler receives ShowWarn messages.
            this.EditProcessDelegate = eventHandler;
        }
        protected override void OnAsyncExecute(string[] arg0)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            

            if (!File.Exists(License.licPath))//1.本地不存在.lic,提示联网，联网申请文件
            {
                var title = ControlResource.FindString("Application_Text");
                System.Windows.Forms.DialogResult flag = SViewMessageBox.Show("许可文件不存在,请申请文件或者导入文件!", "提示", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation, true);
                if (flag == System.Windows.Forms.DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start("https://service.example/web/licence");
                    return;
                }
                else if (flag == System.Windows.Forms.DialogResult.No)
                {
                    System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                    dlg.Filter = "Lic文件(*.lic)|*.lic";
                    dlg.Multiselect = false;
                    dlg.RestoreDirectory = true;
                    dlg.FilterIndex = 1;
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Only the first chosen file is used, and it overwrites any file already
                        // at licPath.
                        File.Copy(dlg.FileNames.First(), License.licPath,true);
                        // The success message goes out only when InitCheckLicense reports Success
                        // and CheckLicense returns true; any other outcome closes the command.
                        if (License.InitCheckLicense(sviewControl).Equals(License.ImportState.Success))
                        {
                            if (!License.CheckLicense(sviewControl))
                            {
                                Close();
                            }
                            else
                            {
                                ShowWarn(ControlResource.FindString("Lic_File_Imp_Success"));
                            }
                        }
                        else
                        { 
                            Close();
                        }
                    }
                }
                Close();
                return;
            }

            LicenseInfoWindow window = new LicenseInfoWindow(sviewControl);
            window.Owner = Window.GetWindow(sviewControl);
            window.ShowDialog();
            Close();
        }
        public void ShowWarn(string value)
        {
            // With no handler registered, the message is dropped.
            EditProcessDelegate?.Invoke(value);
        }
        #region 内部命令函数
        private void SetLicense()
        {
        }
        private void SetSingleLicense()
        {
        }
        /// <summary>
        /// Starts LicManInfo.exe from the running executable's folder with three arguments: a
        /// quoted name, a version number and a trailing number.
        /// </summary>
        private void SetFloatingLicense()
        {
            string fullPath = System.Windows.Forms.Application.ExecutablePath;
            int end = fullPath.LastIndexOf('\\');
            string sourceDir = fullPath.Substring(0, end + 1) + "LicManInfo.exe";
            string appendStr = "\"" + "SView Designer" + "\"" + " 6.0 " + "2";
            System.Diagnostics.Process proc = System.Diagnostics.Process.Start(sourceDir, appendStr);
        }
        #endregion
    }
}
