using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Forms;
using System.Windows.Controls;
using UnDoCLI;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
	class SModelDeleteCommand : SAsyncCommand
	{
		private MIROVIA.SView.Base.SViewControl sviewControl;
		protected override void OnAsyncExecute(string[] args)
		{
			
		}

		public override void OnExecute()
		{
			sviewControl = GetManager().GetSView();
			StopAnimation();
			ModelDelete();
			Close();
		}

        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager()!=null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        private void ModelDelete()
        {
            if (sviewControl == null || sviewControl.ModelManager == null)
            {
                return;
            }
            Selector selector = sviewControl.Selector;
            if (selector == null || selector.GetModels().Count() <= 0)
            {
                return;
            }
            List<SModel> listModels = selector.GetModels();
            DeleteChildModel(ref listModels);
            //删掉顶层要提示
            for (int i = 0; i < listModels.Count(); i++)
            {
                SModel tempModel = listModels[i];
                if (tempModel != null)
                {
                    if ((tempModel.GetParent() == null))
                    {
                        System.Windows.Forms.MessageBox.Show(MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_TopDeleteInfo"));
                        return;
                    }
                }   
            }

            string cmdName = "";
            if (listModels.Count == 1)
            {
                cmdName = listModels[0].GetName();
            }
            else if (listModels.Count > 1)
            {
                cmdName = listModels[0].GetName() + "...";
            }
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_DeleteModel") + "-" + cmdName);
            for (int i = 0; i < listModels.Count; i++)
            {
                GetUnDoRecorder().DeleteInstance(listModels[i], listModels[i].GetParent());
            } 
            sviewControl.ModelManager.Delete(listModels);
            GetUnDoRecorder().EndRecord(true);
        }

        private void DeleteChildModel(ref List<SModel> listModels)
        {
            if (listModels.Count <= 0)
            {
                return;
            }
            List<SModel> childModels = new List<SModel>();
            for (int i = 0; i < listModels.Count; i++)
            {
                bool isChild = false;
                SModel tempModel = listModels[i];
                SModel parentModel = tempModel.GetParent();
                if (parentModel == null)
                {
                    continue;
                }
                for (int j = 0; j < listModels.Count; j++)
                {
                    if (listModels[j] == parentModel)
                    {
                        isChild = true;
                        break;
                    }
                }
                if (isChild)
                {
                    childModels.Add(tempModel);
                }
            }
            for (int i = 0; i < childModels.Count; i++)
            {
                SModel deleteModel = childModels[i];
                for (int j = 0; j < listModels.Count; j++)
                {
                    if (deleteModel == listModels[j])
                    {
                        listModels.Remove(deleteModel);
                        break;
                    }
                }
            }
        }
	}
}
