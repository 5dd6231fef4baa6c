/*
 * One entry of the material editors' lists: a material of the main view (model material) or a
 * template material (system material), edited through a working material on the editor's preview
 * control. A material that lives in another control is copied into a working material of the
 * preview control first, so edits show on the preview sphere and reach the main material only
 * through UpdateMaterialToMain. Choosing another type in the editor makes a working material of that
 * type (keeping the diffuse colour and opacity); MaterialType is set only when the change is
 * accepted. Apply (CloneCurrentMaterialData) keeps the edited values, CloneLastMaterialData goes back
 * to the last kept ones.
 */
using System;
using System.Collections.Generic;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class MaterialModelData
    {
        /// <summary>
        /// 材质类别：模型材质，模板(内建)材质
        /// </summary>
        public enum MaterialKind
        {
            ModelMaterial,
            SystemMaterial
        }

        /// <summary>
        /// 材质类型，与类型下拉框的序号相同
        /// </summary>
        public enum MaterialTypes
        {
            Phong = 0,
            Physical = 1,
            MatCap = 2
        }

        private SViewControl _viewControl;
        private SMaterial _mainMaterial;
        private Dictionary<string, object> _lastValues;

        public MaterialModelData(SMaterial material, SViewControl viewControl)
        {
            _viewControl = viewControl;
            Kind = MaterialKind.ModelMaterial;
            SMaterial working = GetWorkingMaterial(material);
            MaterialType = ToMaterialType(working.GetMaterialType());
            SetWorkingMaterial(working);
            _lastValues = GetCurrentMaterialData().Snapshot();
        }

        public MaterialKind Kind { get; set; }

        public MaterialTypes MaterialType { get; set; }

        public PhongMaterialData PhongData { get; private set; }

        public PhysicalMaterialData PhysicalData { get; private set; }

        public MatCapMaterialData MatCapData { get; private set; }

        /// <summary>
        /// 材质名称（主材质的名称，模板分类按此名称引用材质）
        /// </summary>
        public string Name
        {
            get { return _mainMaterial != null ? _mainMaterial.GetName() : CurrentMaterial.GetName(); }
        }

        public string DisplayName
        {
            get { return CurrentMaterial.GetDisplayName(); }
        }

        /// <summary>
        /// 列表分组显示的类别名
        /// </summary>
        public string MaterailKindShow
        {
            get { return ControlResource.FindString(Kind == MaterialKind.SystemMaterial ? "TempletMaterial" : "ModleMaterial"); }
        }

        private SMaterial CurrentMaterial
        {
            get { return GetMaterial(MaterialType); }
        }

        private SMaterial GetMaterial(MaterialTypes type)
        {
            switch (type)
            {
                case MaterialTypes.Phong:
                    return PhongData != null ? PhongData._phongMaterial : null;
                case MaterialTypes.Physical:
                    return PhysicalData != null ? PhysicalData._physicalMaterial : null;
                default:
                    return MatCapData != null ? MatCapData._matCapMaterial : null;
            }
        }

        private static MaterialTypes ToMaterialType(int materialType)
        {
            if (materialType == SMaterial.MaterialType_Pbr)
            {
                return MaterialTypes.Physical;
            }
            if (materialType == SMaterial.MaterialType_MatCap)
            {
                return MaterialTypes.MatCap;
            }
            return MaterialTypes.Phong;
        }

        private static int ToNativeType(MaterialTypes type)
        {
            switch (type)
            {
                case MaterialTypes.Physical:
                    return SMaterial.MaterialType_Pbr;
                case MaterialTypes.MatCap:
                    return SMaterial.MaterialType_MatCap;
                default:
                    return SMaterial.MaterialType_Phong;
            }
        }

        /// <summary>
        /// 材质不在预览控件中时，在预览控件中复制一个材质用于编辑
        /// </summary>
        private SMaterial GetWorkingMaterial(SMaterial material)
        {
            if (_viewControl == null || _viewControl.ResourceManager.GetMaterial(material.GetName()) == material)
            {
                return material;
            }
            SMaterial working = CreateMaterial(material.GetMaterialType());
            if (working == null)
            {
                return material;
            }
            working.clone(material);
            working.SetDisplayName(material.GetDisplayName());
            return working;
        }

        private SMaterial CreateMaterial(int materialType)
        {
            string prefix = materialType == SMaterial.MaterialType_Pbr ? "material_pbr_" : (materialType == SMaterial.MaterialType_MatCap ? "material_matCap_" : "material_phong_");
            return _viewControl.ResourceManager.GetOrCreateMaterial(prefix + Guid.NewGuid().ToString(), materialType);
        }

        private MaterialPropertyData SetWorkingMaterial(SMaterial material)
        {
            if (material is SPhysicsMaterial)
            {
                PhysicalData = new PhysicalMaterialData(material as SPhysicsMaterial, _viewControl);
                return PhysicalData;
            }
            if (material is SMatCapMaterial)
            {
                MatCapData = new MatCapMaterialData(material as SMatCapMaterial, _viewControl);
                return MatCapData;
            }
            PhongData = new PhongMaterialData(material as SPhongMaterial, _viewControl);
            return PhongData;
        }

        public void SetMainMaterial(SMaterial material)
        {
            _mainMaterial = material;
        }

        public string GetMainMaterialName()
        {
            return _mainMaterial != null ? _mainMaterial.GetName() : null;
        }

        /// <summary>
        /// 属性视图显示的当前类型材质数据
        /// </summary>
        public MaterialPropertyData GetCurrentMaterialData()
        {
            return GetMaterialData(MaterialType);
        }

        private MaterialPropertyData GetMaterialData(MaterialTypes type)
        {
            switch (type)
            {
                case MaterialTypes.Phong:
                    return PhongData;
                case MaterialTypes.Physical:
                    return PhysicalData;
                default:
                    return MatCapData;
            }
        }

        /// <summary>
        /// 预览模型显示当前材质
        /// </summary>
        public void RefreshModelMaterial()
        {
            ShowOnPreview(CurrentMaterial);
        }

        private void ShowOnPreview(SMaterial material)
        {
            SModel model = _viewControl != null ? _viewControl.GetTopModel() : null;
            if (model != null && material != null)
            {
                model.SetMaterial(material);
                _viewControl.Refresh();
            }
        }

        /// <summary>
        /// 类型下拉框选择的类型与材质类型是否不同
        /// </summary>
        public bool IsMaterialTypeChanged(int typeIndex)
        {
            return typeIndex != (int)MaterialType;
        }

        /// <summary>
        /// 材质数据是否在上次应用后被修改
        /// </summary>
        public bool IsMaterialDataChanged()
        {
            MaterialPropertyData data = GetCurrentMaterialData();
            return data != null && data.IsChanged(_lastValues);
        }

        /// <summary>
        /// 应用：保留当前编辑的数据
        /// </summary>
        public void CloneCurrentMaterialData()
        {
            MaterialPropertyData data = GetCurrentMaterialData();
            if (data != null)
            {
                _lastValues = data.Snapshot();
            }
        }

        /// <summary>
        /// 放弃修改：恢复上次应用的数据
        /// </summary>
        public void CloneLastMaterialData()
        {
            MaterialPropertyData data = GetCurrentMaterialData();
            if (data != null)
            {
                data.Restore(_lastValues);
                RefreshModelMaterial();
            }
        }

        /// <summary>
        /// 切换到另一类型：没有该类型的编辑材质时新建一个（保留漫反射颜色和不透明度），返回其数据
        /// </summary>
        public MaterialPropertyData ChangeMaterialType(int typeIndex)
        {
            MaterialTypes type = (MaterialTypes)typeIndex;
            SMaterial material = GetMaterial(type);
            MaterialPropertyData data;
            if (material == null)
            {
                material = CreateMaterial(ToNativeType(type));
                if (material == null)
                {
                    return GetCurrentMaterialData();
                }
                SMaterial current = CurrentMaterial;
                material.SetDisplayName(current.GetDisplayName());
                SyriNex.Color diffuseColor = GetDiffuseColor(current);
                float opacity = GetOpacity(current);
                if (material is SPhongMaterial)
                {
                    (material as SPhongMaterial).SetDiffuseColor(diffuseColor);
                    (material as SPhongMaterial).SetOpacity(opacity);
                }
                else if (material is SPhysicsMaterial)
                {
                    (material as SPhysicsMaterial).SetDiffuseColor(diffuseColor);
                    (material as SPhysicsMaterial).SetOpacity(opacity);
                }
                else if (material is SMatCapMaterial)
                {
                    (material as SMatCapMaterial).SetDiffuseColor(diffuseColor);
                    (material as SMatCapMaterial).SetOpacity(opacity);
                }
                data = SetWorkingMaterial(material);
            }
            else
            {
                data = GetMaterialData(type);
            }
            ShowOnPreview(material);
            return data;
        }

        private static SyriNex.Color GetDiffuseColor(SMaterial material)
        {
            if (material is SPhysicsMaterial)
            {
                return (material as SPhysicsMaterial).GetDiffuseColor();
            }
            if (material is SMatCapMaterial)
            {
                return (material as SMatCapMaterial).GetDiffuseColor();
            }
            return (material as SPhongMaterial).GetDiffuseColor();
        }

        private static float GetOpacity(SMaterial material)
        {
            if (material is SPhysicsMaterial)
            {
                return (material as SPhysicsMaterial).GetOpacity();
            }
            if (material is SMatCapMaterial)
            {
                return (material as SMatCapMaterial).GetOpacity();
            }
            return (material as SPhongMaterial).GetOpacity();
        }

        /// <summary>
        /// 把编辑的材质更新到主界面：主界面没有该类型的材质时按编辑材质的名称新建
        /// </summary>
        public void UpdateMaterialToMain(SViewControl mainControl)
        {
            SMaterial working = CurrentMaterial;
            if (mainControl == null || working == null)
            {
                return;
            }
            if (_mainMaterial == null || _mainMaterial.GetMaterialType() != working.GetMaterialType())
            {
                SMaterial mainMaterial = mainControl.ResourceManager.GetOrCreateMaterial(working.GetName(), working.GetMaterialType());
                if (mainMaterial == null)
                {
                    return;
                }
                _mainMaterial = mainMaterial;
            }
            CloneWorkingTo(_mainMaterial, working, mainControl);
        }

        /// <summary>
        /// 把编辑材质的数据拷贝到target（贴图在control的资源管理器中重新生成）
        /// </summary>
        private void CloneWorkingTo(SMaterial target, SMaterial working, SViewControl control)
        {
            switch (MaterialType)
            {
                case MaterialTypes.Phong:
                    PhongData.ClonePhongData(target as SPhongMaterial, working as SPhongMaterial, control);
                    break;
                case MaterialTypes.Physical:
                    PhysicalData.ClonePhysicalData(target as SPhysicsMaterial, working as SPhysicsMaterial, control);
                    break;
                case MaterialTypes.MatCap:
                    MatCapData.CloneMatCapData(target as SMatCapMaterial, working as SMatCapMaterial, control);
                    break;
            }
        }

        /// <summary>
        /// 把编辑的材质更新到模板材质
        /// </summary>
        public void UpdateTempletMaterial(SViewControl viewControl)
        {
            SMaterial working = CurrentMaterial;
            if (viewControl == null || working == null)
            {
                return;
            }
            if (_mainMaterial != null && _mainMaterial != working && _mainMaterial.GetMaterialType() == working.GetMaterialType())
            {
                CloneWorkingTo(_mainMaterial, working, viewControl);
            }
            viewControl.ResourceManager.MaterialTemplate.AddMaterialTemplate(_mainMaterial != null ? _mainMaterial : working);
        }

        public void AddSystemMateail(SViewControl viewControl)
        {
            if (viewControl != null && CurrentMaterial != null)
            {
                viewControl.ResourceManager.MaterialTemplate.AddMaterialTemplate(CurrentMaterial);
            }
        }

        public void RemoveSystemMateail(SViewControl viewControl)
        {
            if (viewControl == null)
            {
                return;
            }
            viewControl.ResourceManager.MaterialTemplate.RemoveMaterialTemplate(_mainMaterial != null ? _mainMaterial : CurrentMaterial);
        }
    }
}
