/*
 * Creates a child animation for the most recently selected model. Any playing animation is stopped
 * first. The model's path is converted into the animation system's PLC form so an existing child
 * animation at that path can be looked up. If one exists, the user must confirm replacing it, and
 * declining aborts. A new child animation is then created, its current process's step targets are
 * refreshed, and the Animation page is selected.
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
    class SCreateChildAnimationCommand : SAsyncCommand
    {
        public string strInsertedPath = "";
        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            // The view is cached in the field because StopAnimation and CreateAnimation both read
            // it.
            sviewControl = GetManager().GetSView();
            StopAnimation();
            CreateAnimation();
            Close();
        }

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager() != null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        //创建子动画
        void CreateAnimation()
        {
            if (sviewControl == null)
            {
                return;
            }

            List<SModel> models = sviewControl.Selector.GetModels();
            if (models.Count < 1)
            {
                return;
            }

            // The last entry in the selection list is the model used; earlier selections are
            // ignored.
            SModel pModel = models[models.Count - 1];
            string strName = pModel.GetName();
            string strPath = pModel.GetPath();

			//DCID到SAPLC的转换
			strPath = sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(strPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);

			// Drops the first six characters, the length of "PLCID:". For example "PLCID:abc"
			// becomes "abc". Paths of six characters or fewer are kept as they are.
			if (strPath.Length > 6 && strPath.Contains("PLCID:"))
			{
				//去掉"PLCID:"
				strPath = strPath.Substring(6);
			}

            CCLIProcessManager pManger = sviewControl.SAManager.GetAnimationStepManager().GetChildAnimationByPlcPath(strPath);
            if (pManger != null)
            {
                // Yes deletes the existing child animation and refreshes the CLI object so
                // creation can follow; No leaves everything unchanged.
                if (System.Windows.Forms.MessageBox.Show(ControlResource.FindString("ExistChildAnimation"), "SViewDesigner", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    sviewControl.SAManager.GetAnimationStepManager().DeleteProcessManager(pManger, true);
                    sviewControl.SAManager.UpdataCLIObject();
                }
                else
                {
                    return;
                }
            }

            CCLIChildAnimation pChildAni = sviewControl.AnimationAPI.CreateChildAnimation(strName, strPath);
            // The step target list is refreshed only when creation produced a current process.
            if (pChildAni != null && pChildAni.GetCurrentProcess() != null)
            {
                sviewControl.GetAnimationManager().UpdateStepTargetList(pChildAni.GetCurrentProcess(), true, true, true);
            }
            LayoutManager.GetInstance().SetSelected("AnimationPage", true);
        }
    }
}
