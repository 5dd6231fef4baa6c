/*
 * Applies one template material, chosen by the MaterialType index, to every model currently
 * selected in the view, then clears the selection. OnExecute fetches the view control, runs
 * SelectMaterial and closes the command in a single pass, so MaterialType has to be set before
 * execution. SelectMaterial loads two template files through the same MaterialTemplate object and
 * picks one material by its position. It passes that material to SetModelMaterial, which walks the
 * selection and calls SetSingleModelColor for each model. That method either overwrites the
 * model's current material with the template's values or, when IsMaterialUsed reports true, writes
 * them into a new GUID-named material, keeping a diffuse color across the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// All work runs synchronously in OnExecute; OnAsyncExecute does nothing.
    /// </summary>
    class MaterialShowTypeCommand : SAsyncCommand
    {
        /// <summary>
        /// Compared with GetMaterialType() results in SetSingleModelColor; a material type matching
        /// neither constant falls through every switch there and leaves the model untouched.
        /// </summary>
        private const int MaterialTypePhong = 1;
        private const int MaterialTypePbr = 2;

        /// <summary>
        /// Index read by SelectMaterial: 0 and 1 pick the first and last glass entries, 2, 3 and 4
        /// the first, second and last metal entries, and 5 or any other value applies nothing.
        /// </summary>
        private int _materialType = 0;

        public int MaterialType
        {
            get { return _materialType; }

            set { _materialType = value; }
        }

        /// <summary>
        /// Set at the start of OnExecute and read by every other method, so none of them may run
        /// before OnExecute.
        /// </summary>
        private SViewControl sviewControl = null;

        protected override void OnAsyncExecute(string[] args)
        {
           
        }
       
        /// <summary>
        ///  执行命令
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            SelectMaterial();
            // The command closes as soon as the material is applied, so it keeps no interaction
            // open afterwards.
            this.Close();
        }

        //更换模型材质材质
        private void SelectMaterial()
        {
            Dictionary<string, SMaterial> pbrMaterials = new Dictionary<string, SMaterial>();

            // Both paths are built from the application base directory, so the template files must
            // sit under data\materialTemplate beside the executable.
            string glassPbrMaterial = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\glass.material";
            //Initialize PBR material    
            sviewControl.ResourceManager.MaterialTemplate.Path = glassPbrMaterial;
            sviewControl.ResourceManager.MaterialTemplate.Load();
            // The glass entries are copied into a dictionary of their own because
            // TemplateMaterials on the same template object is read again after the next Load.
            Dictionary<string, SMaterial> glassPbrMaterials = new Dictionary<string, SMaterial>(sviewControl.ResourceManager.MaterialTemplate.TemplateMaterials);

            string pbrMaterialPath = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\metal.smat";
            sviewControl.ResourceManager.MaterialTemplate.Path = pbrMaterialPath;
            sviewControl.ResourceManager.MaterialTemplate.Load();
            // Not copied, so pbrMaterials refers to the template's current collection and the
            // empty dictionary created above is discarded.
            pbrMaterials = sviewControl.ResourceManager.MaterialTemplate.TemplateMaterials; 

            // Materials are chosen by position in enumeration order, so the mapping depends on the
            // order the template entries come back. For example, MaterialType 3 takes index 1 of
            // the metal entries and throws if that file yields fewer than two, and First or Last
            // throw on an empty set.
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
                    SMaterial goldMaterial = pbrMaterials.Values.First();
                    SetModelMaterial(goldMaterial);
                    break;
                case 3:
                    SMaterial ironMaterial = pbrMaterials.Values.ToArray()[1];
                    SetModelMaterial(ironMaterial);
                    break;
                case 4:
                    SMaterial whiteMaterial = pbrMaterials.Values.Last();
                    SetModelMaterial(whiteMaterial);
                    break;
                // Case 5 applies nothing, but the selection is still cleared below.
                case 5:break;
            }
            // Runs for every MaterialType value, so the selection is emptied even when no material
            // was applied.
            sviewControl.Selector.Clear();
        }

        /// <summary>
        /// 设置模型的材质
        /// </summary>

        private void SetModelMaterial(SMaterial material)
        {
            // With an empty selection no model changes and no Refresh happens.
            List<SModel> selectModels = sviewControl.Selector.GetModels();

            if (selectModels.Count > 0)
            {
                for (int i = 0; i < selectModels.Count; ++i)
                {
                    SModel shape = selectModels[i];
                    SetSingleModelColor(shape, material);
                }

                // One Refresh after all selected models are updated, not one per model.
                sviewControl.Refresh();
            }
        }

        /// <summary>
        /// 设置单个模型的颜色
        /// </summary>
        private void SetSingleModelColor(SModel model, SMaterial useMaterial)
        {
            // Models with no material are skipped entirely.
            SMaterial material = sviewControl.ResourceManager.GetMaterial(model);
            // The model color is the diffuse color kept for a same-type Phong change; the PBR
            // paths replace it with the current material's own diffuse color.
            Color diffuseColor = model.GetColor();

            if (material != null)
            {
                // Same type: the template's values are cloned onto the current material or onto a
                // new one. Different type: only a change to PBR is handled, so applying a Phong
                // template to a PBR model changes nothing.
                if (useMaterial.GetMaterialType().Equals(material.GetMaterialType()))
                {
                    switch (material.GetMaterialType())
                    {
                        case MaterialTypePhong:
                            SPhongMaterial shapePhongMaterial = (material as SPhongMaterial);
                            SPhongMaterial phongMaterial = (useMaterial as SPhongMaterial);
                            SModel topModel = sviewControl.GetTopModel();
                            // When IsMaterialUsed returns true for the top model, the current
                            // material and this model, a new material under a GUID-based name gets
                            // the clone and the current material stays unmodified. When it returns
                            // false, the current material itself is overwritten.
                            if (sviewControl.ResourceManager.IsMaterialUsed(topModel, shapePhongMaterial, model))
                            {
                                SPhongMaterial newPhong = sviewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                                // The kept color is set after clone, so the diffuse color always
                                // ends up as the kept one whatever clone copies.
                                newPhong.clone(phongMaterial);
                                newPhong.SetDiffuseColor(diffuseColor);
                                model.SetMaterial(newPhong);
                            }
                            else
                            {
                                shapePhongMaterial.clone(phongMaterial);
                                shapePhongMaterial.SetDiffuseColor(diffuseColor);
                                model.SetMaterial(shapePhongMaterial);
                            }
                            break;
                        case MaterialTypePbr:
                            SPhysicsMaterial shapePhysicsMaterial = (material as SPhysicsMaterial);
                            SPhysicsMaterial physicsMaterial = (useMaterial as SPhysicsMaterial);
                            SModel topModel1 = sviewControl.GetTopModel();
                            // For PBR the kept color comes from the current material, overriding
                            // the model color read above.
                            diffuseColor = shapePhysicsMaterial.GetDiffuseColor();
                            if (sviewControl.ResourceManager.IsMaterialUsed(topModel1, shapePhysicsMaterial, model))
                            {
                                SPhysicsMaterial newPhysicsMaterial = sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                newPhysicsMaterial.clone(physicsMaterial);
                                newPhysicsMaterial.SetDiffuseColor(diffuseColor);
                                model.SetMaterial(newPhysicsMaterial);
                            }
                            else
                            {
                                shapePhysicsMaterial.clone(physicsMaterial);
                                shapePhysicsMaterial.SetDiffuseColor(diffuseColor);
                                model.SetMaterial(shapePhysicsMaterial);
                            }
                            break;
                    }
                }
                else
                {
                    // A Phong model always gets a new GUID-named PBR material carrying the Phong
                    // diffuse color, and the old Phong material is left unchanged.
                    if (useMaterial.GetMaterialType() == MaterialTypePbr)//将现有的Phong材质转换为Pbr材质
                    {
                        SPhysicsMaterial physicsMaterial = (useMaterial as SPhysicsMaterial);              
                        switch (material.GetMaterialType())
                        {
                            case MaterialTypePhong:
                                diffuseColor = (material as SPhongMaterial).GetDiffuseColor();
                                SPhysicsMaterial convertedMaterial = sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                convertedMaterial.clone(physicsMaterial);
                                convertedMaterial.SetDiffuseColor(diffuseColor);
                                model.SetMaterial(convertedMaterial);                              
                                break;
                            case MaterialTypePbr:
                                SPhysicsMaterial shapePhysicsMaterial = (material as SPhysicsMaterial);
                                diffuseColor = shapePhysicsMaterial.GetDiffuseColor();
                                SModel topModel1 = sviewControl.GetTopModel();
                                if (sviewControl.ResourceManager.IsMaterialUsed(topModel1, shapePhysicsMaterial, model))
                                {
                                    SPhysicsMaterial newPhysicsMaterial = sviewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                                    newPhysicsMaterial.clone(physicsMaterial);
                                    newPhysicsMaterial.SetDiffuseColor(diffuseColor);
                                    model.SetMaterial(newPhysicsMaterial);
                                }
                                else
                                {
                                    shapePhysicsMaterial.clone(physicsMaterial);
                                    shapePhysicsMaterial.SetDiffuseColor(diffuseColor);
                                    model.SetMaterial(shapePhysicsMaterial);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
