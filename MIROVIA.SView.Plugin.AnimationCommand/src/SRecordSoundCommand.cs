/*
 * Adds a sound to the current animation. The chosen file is copied into the "_sares" folder beside
 * the file the view has loaded, and the sound is then recorded through the animation API by a path
 * relative to that folder. With ReadFilePath "D:\p\outline.xml" and sound "E:\s\beep.wav", the
 * copy goes to "D:\p\outline_sares\beep.wav". The path recorded is "outline_sares\beep.wav". A
 * failed recording is reported to the user.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using AnimationDesignerCLI;
using System.Windows.Forms;
using System.IO;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SRecordSoundCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            SViewControl _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
            {
                // Returns without calling Close when no view is available.
                return;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = ControlResource.FindString("OpenSoundFile");
            openFileDialog.Filter = ControlResource.FindString("SoundFilter");
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strSAPath = _sviewControl.ReadFilePath;//svlx：outline.xml动画:aaa.animation
                //所有的声音文件将复制到"outline_sares"下
                string strDstDir = strSAPath.Substring(0, strSAPath.ToLower().LastIndexOf('.')) + "_sares";
                DirectoryInfo theFolder = new DirectoryInfo(strDstDir);
                if (!theFolder.Exists)
                {
                    //destFolder doesn't exist, create it
                    theFolder.Create();
                }

                //获取选中的声音文件名称
                string strSoundPath = openFileDialog.FileName;
                string strSoundName = strSoundPath.Substring(strSoundPath.LastIndexOf('\\') + 1);

                //新路径（相对路径的）（如果存在即会被覆盖掉）
                string strNewOutpath = strDstDir + "\\" + strSoundName;

                //复制
                FileInfo soundFile = new FileInfo(strSoundPath);
                // Full paths are compared without regard to case, so a sound already inside the
                // resource folder is not copied onto itself. Otherwise an existing file of the
                // same name is overwritten.
                if (!string.Equals(Path.GetFullPath(strSoundPath), Path.GetFullPath(strNewOutpath), StringComparison.OrdinalIgnoreCase))
                {
                    soundFile.CopyTo(strNewOutpath, true);
                }
                string strRelativePath = strDstDir.Substring(strDstDir.LastIndexOf('\\') + 1);
                strRelativePath = strRelativePath + "\\" + strSoundName;
                // The relative path, the bare name and the original full path are all handed to
                // RecSound.
                if (!_sviewControl.AnimationAPI.RecSound(strRelativePath, strSoundName, openFileDialog.FileName))
                {
                    System.Windows.Forms.MessageBox.Show(ControlResource.FindString("InsertVoiceFailed"), "SView Designer");
                }
            }
            Close();
        }
    }
}
