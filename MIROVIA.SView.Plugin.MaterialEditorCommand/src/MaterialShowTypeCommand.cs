using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    class MaterialShowTypeCommand : SAsyncCommand
    {
        private const int MaterialTypePhong = 1;
        private const int MaterialTypePbr = 2;

        private int _materialType = 0;

        public int MaterialType
        {
            get { return _materialType; }

            set { _materialType = value; }
        }

        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] arg0)
        {
           
        }
       
        /// <summary>
        ///  执行命令
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            SelectMaterial();
            this.Close();
        }

        //更换模型材质材质
        private void SelectMaterial()
        {
            Dictionary<string, SMaterial> _pbrMaterials = new Dictionary<string, SMaterial>();

            string glassPbrMaterial = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\glass.material";
            //Initialize PBR material    
            sviewControl.ResourceManager.MaterialTemplate.Path = glassPbrMaterial;
            sviewControl.ResourceManager.MaterialTemplate.Load();
            Dictionary<string, SMaterial> glassPbrMaterials = new Dictionary<string, SMaterial>(sviewControl.ResourceManager.MaterialTemplate.TemplateMaterials);

            string pbrMaterialPath = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\metal.smat";
            sviewControl.ResourceManager.MaterialTemplate.Path = pbrMaterialPath;
            sviewControl.ResourceManager.MaterialTemplate.Load();
            _pbrMaterials = sviewControl.ResourceManager.MaterialTemplate.TemplateMaterials; 

            switch (MaterialType)
            {
                case 0:
                    SMaterial physicsMaterial = glassPbrMaterials.Values.First();
                    SetModelMaterial(physicsMaterial);
                    break;
                case 1:
                    SMaterial clearGlassMaterial= glassPbrMaterials.Values.Last();
                    SetModelMaterial(clearGlassMaterial);
                    break;
                case 2:
                    SMaterial goldMaterial = _pbrMaterials.Values.First();
                    SetModelMaterial(goldMaterial);
                    break;
                case 3:
                    SMaterial ironMaterial = _pbrMaterials.Values.ToArray()[1];
                    SetModelMaterial(ironMaterial);
                    break;
                case 4:
                    SMaterial whiteMaterial = _pbrMaterials.Values.Last();
                    SetModelMaterial(whiteMaterial);
                    break;
                case 5:break;
            }
            sviewControl.Selector.Clear();
        }

        /// <summary>
        /// 设置模型的材质
        /// </summary>

        private void SetModelMaterial(SMaterial material)
        {
            List<SModel> selectModels = sviewControl.Selector.GetModels();

            if (selectModels.Count > 0)
            {
                for (int i = 0; i < selectModels.Count; ++i)
                {
                    SModel shape = selectModels[i];
                    SetSingleModelColor(shape, material);
                }

                sviewControl.Refresh();
            }
        }

        /// <summary>
        /// 设置单个模型的颜色
        /// </summary>
        private void SetSingleModelColor(SModel _shape, SMaterial useMaterial)
        {
            SMaterial material = sviewControl.ResourceManager.GetMaterial(_shape);
            Color dif = _shape.GetColor();

            if (material != null)
            {
                if (useMaterial.GetMaterialType().Equals(material.GetMaterialType()))
                {
                    switch (material.GetMaterialType())
                    {
                        case MaterialTypePhong:
                            SPhongMaterial _materialPhong = (material as SPhongMaterial);
                            SPhongMaterial phongMaterial = (useMaterial as SPhongMaterial);
                            SModel topModel = sviewControl.GetTopModel();
                            if (sviewControl.ResourceManager.IsMaterialUsed(topModel, _materialPhong, _shape))
                            {
                                SPhongMaterial newPhong = sviewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                                newPhong.clone(phongMaterial);
                                newPhong.SetDiffuseColor(dif);
                                _shape.SetMaterial(newPhong);
                            }
                            else
                            {
                                _materialPhong.clone(phongMaterial);
                                _materialPhong.SetDiffuseColor(dif);
                                _shape.SetMaterial(_materialPhong);
                            }
                            break;
                        case MaterialTypePbr:
                            SPhysicsMaterial _materialPhysics = (material as SPhysicsMaterial);
                            SPhysicsMaterial physicsMaterial = (useMaterial as SPhysicsMaterial);
                            SModel topModel1 = sviewControl.GetTopModel();
                            dif = _materialPhysics.GetDiffuseColor();
                            if (sviewControl.ResourceManager.IsMaterialUsed(topModel1, _materialPhysics, _shape))
                            {
                                SPhysicsMaterial newPhysicsMaterial = sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                newPhysicsMaterial.clone(physicsMaterial);
                                newPhysicsMaterial.SetDiffuseColor(dif);
                                _shape.SetMaterial(newPhysicsMaterial);
                            }
                            else
                            {
                                _materialPhysics.clone(physicsMaterial);
                                _materialPhysics.SetDiffuseColor(dif);
                                _shape.SetMaterial(_materialPhysics);
                            }
                            break;
                    }
                }
                else
                {
                    if (useMaterial.GetMaterialType() == MaterialTypePbr)//将现有的Phong材质转换为Pbr材质
                    {
                        SPhysicsMaterial physicsMaterial = (useMaterial as SPhysicsMaterial);              
                        switch (material.GetMaterialType())
                        {
                            case MaterialTypePhong:
                                dif = (material as SPhongMaterial).GetDiffuseColor();
                                SPhysicsMaterial matPhy1 = sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                matPhy1.clone(physicsMaterial);
                                matPhy1.SetDiffuseColor(dif);
                                _shape.SetMaterial(matPhy1);                              
                                break;
                            case MaterialTypePbr:
                                SPhysicsMaterial _materialPhysics = (material as SPhysicsMaterial);
                                dif = _materialPhysics.GetDiffuseColor();
                                SModel topModel1 = sviewControl.GetTopModel();
                                if (sviewControl.ResourceManager.IsMaterialUsed(topModel1, _materialPhysics, _shape))
                                {
                                    SPhysicsMaterial newPhysicsMaterial = sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                    newPhysicsMaterial.clone(physicsMaterial);
                                    newPhysicsMaterial.SetDiffuseColor(dif);
                                    _shape.SetMaterial(newPhysicsMaterial);
                                }
                                else
                                {
                                    _materialPhysics.clone(physicsMaterial);
                                    _materialPhysics.SetDiffuseColor(dif);
                                    _shape.SetMaterial(_materialPhysics);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
