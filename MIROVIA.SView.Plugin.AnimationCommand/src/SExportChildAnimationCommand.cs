/*
 * Exports the child animation attached to the first selected model to a file chosen by the user.
 * Any playing animation is stopped first. The save dialog opens in the directory of
 * _strInsertedPath, and the model's name is offered as the default file name. The model's path is
 * converted to the PLC form used to find its child animation. If one exists it is saved to the
 * chosen file; otherwise nothing is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MIROVIA.SView.Base;
using AnimationDesignerCLI;
using System.Windows.Forms;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls;
using MIROVIA.SView.PluginBase;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SExportChildAnimationCommand : SAsyncCommand
    {
        /// <summary>
        /// Only its directory part is used, as the dialog's starting folder.
        /// </summary>
        public string _strInsertedPath = "";
        private SViewControl _sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            StopAnimation();
            ExportAnimation();
            Close();
        }

        private void StopAnimation()
        {
            if (_sviewControl != null && _sviewControl.GetAnimationManager() != null)
            {
                _sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        //导出
        void ExportAnimation()
        {
            if (_sviewControl == null)
            {
                return;
            }

            List<SModel> models = _sviewControl.Selector.GetModels();
            if (models.Count < 1)
            {
                return;
            }

            // Unlike the create and import commands, export uses the first selected model rather
            // than the last.
            SModel pModel = models[0];
            string strFilter = "";
            strFilter = ControlResource.FindString("ExportAnimation_Filter");

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            string strTemp = ControlResource.FindString("ExportAnimation");
            // Keeps everything up to and including the last backslash: "D:\a\b.animation" gives
            // "D:\a\". With an empty field LastIndexOf returns -1, so the length is 0 and the
            // result is an empty directory.
            string strDefaultPath = _strInsertedPath.Substring(0, _strInsertedPath.LastIndexOf('\\') + 1);
            saveFileDialog.Title = strTemp;
            saveFileDialog.InitialDirectory = strDefaultPath;
            saveFileDialog.Filter = strFilter;
            // 是否还原当前目录
            saveFileDialog.RestoreDirectory = false;
            // 过滤器索引
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.FileName = pModel.GetName();
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strFileName = saveFileDialog.FileName;
                string path = pModel.GetPath();

				//DCID到SAPLC的转换
				path = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(path, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);

				// Strips the leading "PLCID:" in the same way the create and import commands do,
				// so all three look up the same child animation.
				if (path.Length > 6 && path.Contains("PLCID:"))
				{
					//去掉"PLCID:"
					path = path.Substring(6);
				}

                CCLIProcessManager pManger = _sviewControl.SAManager.GetAnimationStepManager().GetChildAnimationByPlcPath(path);

                //导出         
                if (pManger != null)
                {
                    // When no child animation matches the path, the dialog closes without writing
                    // anything or giving any message.
                    pManger.SaveAs(strFileName);
                }
            }
            saveFileDialog.Dispose();
        }
    }
}
