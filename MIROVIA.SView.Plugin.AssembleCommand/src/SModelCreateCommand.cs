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
    class SModelCreateCommand : SAsyncCommand
    {
        private MIROVIA.SView.Base.SViewControl sviewControl;
        private string m_strModelName = "";

        private InitModel g_initModel;

        private float m_xOffset = 0;

        private float m_yOffset = 0;

        private float m_zOffset = 0;

        private SModel m_parentModel;
        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            StopAnimation();

            List<SModel> listModel = sviewControl.Selector.GetModels();
            if (listModel == null || listModel.Count <= 0)
            {
                return;
            }
            m_parentModel = listModel[0];
            if (m_parentModel == null)
            {
                return;
            }
            LoadInitControl();
        }

        private void LoadInitControl()
        {
            g_initModel = new InitModel();
            g_initModel.resultEvent += new CreateModelPassResultHandler(PassResult);
            AddPageToPane(g_initModel, "WorkshopsPage");
        }

        private void PassResult(object sender, int status, string strModelName, float xOffset, float yOffset, float zOffset)
        {
            switch (status)
            {
                case 0:
                    AddPageToPane(null, "WorkshopsPage"); 
                    break;
                case 1:
                    m_xOffset = xOffset;
                    m_yOffset = yOffset;
                    m_zOffset = zOffset;
                    m_strModelName = strModelName;
                    AddPageToPane(null, "WorkshopsPage"); 
                    CreateModel();
                    break;
                default:  
                    break;
            }
            Close();
        }


        private void StopAnimation()
        {
            if (sviewControl != null && sviewControl.GetAnimationManager()!=null)
            {
                sviewControl.GetAnimationManager().StopAnimation();
            }
        }

        private void CreateModel()
        {
            if (null == m_parentModel)
            {
                return;
            }

            //创建新模型
            SModel model = sviewControl.ModelManager.CreateModel();
            if (null == model)
            {
                return;
            }

            model.SetName(m_strModelName);

            //设置位置坐标
            Matrix3x4 plcMatrix = model.GetPlcMatrix();
            plcMatrix.m_m03 += m_xOffset;
            plcMatrix.m_m13 += m_yOffset;
            plcMatrix.m_m23 += m_zOffset;
            sviewControl.ModelManager.SetTransform(model, plcMatrix, 1);

            model.SetMaterial(sviewControl.ResourceManager.DefaultMaterial as SMaterial);

            //添加相同集合
            sviewControl.ModelManager.AddTo(model, m_parentModel);

            //添加撤销恢复
            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_CreateModel") + "-" + model.GetName());
            GetUnDoRecorder().CreateInstance(model, m_parentModel);
            GetUnDoRecorder().EndRecord(true);

        }

    }
}
