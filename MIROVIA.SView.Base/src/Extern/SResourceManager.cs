/*
 * Wraps a CLI resource manager built from the control's viewer and forwards keyed material and
 * texture lookups, creation, removal and clearing to it. The template, category and
 * template-material managers are created on first access, and each receives this instance. On top
 * of the forwarded calls it adds recursive model-tree searches that test each node's material
 * against a color and opacity or against a given material. It also adds scans of all stored
 * materials for a match, and a copy routine that registers a clone under a fresh GUID-based key.
 */
using System;
using System.Collections.Generic;
using SyriNex;
using M3DCLI;

namespace MIROVIA.SView.Base.Extern
{
	/// <summary>
	/// 资源管理器
	/// </summary>
	public class SResourceManager
	{
		/// <summary>
		/// SView控件
		/// </summary>
		private SViewControl viewControl;

		/// <summary>
		/// cli资源管理器
		/// </summary>
		private CLIResourceManager cliResourceManager;

        /// <summary>
        /// 材质模板
        /// </summary>
        private SMaterialTemplate materialTemplate;

        /// <summary>
        /// 材质分类管理器
        /// </summary>
        private SMaterialCategroyManager materialCategroyManager;

        /// <summary>
        /// 材质模板材质管理器
        /// </summary>
        private STemplateMaterialManager templateMaterialManager;

		/// <summary>
		/// 构造函数
		/// </summary>
        /// <param name="viewControl">SView控件</param>
		public SResourceManager(SViewControl viewControl)
		{
            // With a null control neither field is set. Every method that forwards to
            // cliResourceManager therefore depends on a non-null control being passed here.
            if (viewControl != null)
            {
                this.cliResourceManager = new CLIResourceManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
            }
		}

        /// <summary>
        /// 获取或设置SView控件
        /// </summary>
        public SViewControl ViewControl
        {
            get
            {
                return this.viewControl;
            }
            set
            {
                this.viewControl = value;
            }
        }

		/// <summary>
		/// 根据键和材质类型创建或获取材质
		/// </summary>
		/// <param name="key">键</param>
		/// <param name="type">材质类型</param>
		/// <returns></returns>
		public SMaterial GetOrCreateMaterial(string key, int type)
		{
			// Creation and reuse by key happen inside the CLI manager; this class only passes the
			// key and type through.
			return cliResourceManager.GetOrCreateMaterial(key, type);
		}

		/// <summary>
		/// 获取或创建全局材质
		/// </summary>
		/// <returns></returns>
		public SPhongMaterial GetOrCreateGlobMaterial()
		{
			// Fixed key, so once the material exists every call returns that same one. The as-cast
			// yields null if that key already holds a non-Phong material.
			return GetOrCreateMaterial("m3d_globle_material", SMaterial.MaterialType_Phong) as SPhongMaterial;
		}

		/// <summary>
		/// 根据键和材质类型创建或获取贴图
		/// </summary>
		/// <param name="key">键</param>
		/// <param name="type">贴图类型</param>
		/// <returns></returns>
		public STexture GetOrCreateTexture(string key, int type)
		{
			return cliResourceManager.GetOrCreateTexture(key, type);
		}

		/// <summary>
		/// 获取模型引用的材质
		/// </summary>
		/// <param name="model">模型</param>
		/// <returns>返回材质</returns>
		public SMaterial GetMaterial(SModel model)
		{
			return cliResourceManager.GetMaterial(model);
		}

		/// <summary>
		/// 通过键获得材质
		/// </summary>
		/// <param name="key">键</param>
		/// <returns></returns>
		public SMaterial GetMaterial(String key)
		{
			return cliResourceManager.GetMaterial(key);
		}

        /// <summary>
        /// 获取所有的材质
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, SMaterial> GetAllMaterial()
        {
            // The dictionary comes straight from the CLI manager, and both IsMaterialExisted scans
            // enumerate it.
            return cliResourceManager.GetAllMaterials();
        }
		/// <summary>
		/// 清空场景管理中的所有材质信息
		/// </summary>
		public void Clear()
		{
			// Clears what the CLI manager stores. The lazily created managers held in this class
			// are kept.
			cliResourceManager.Clear();
		}

        /// <summary>
        /// 清空移除材质
        /// </summary>
        /// <param name="key">键</param>
        /// <returns></returns>
        public bool RemoveMaterial(String key)
        {
            return cliResourceManager.RemoveMaterial(key);
        }

		/// <summary>
		/// 默认材质
		/// </summary>
		public SPhongMaterial DefaultMaterial
		{
			// Resolved again on every read through the same get-or-create path. It gives the same
			// null result if the key holds another material type.
			get { return GetOrCreateMaterial("m3d_default_material", SMaterial.MaterialType_Phong) as SPhongMaterial; }
		}


        /// <summary>
        /// 获取或设置模板管理器
        /// </summary>
        public SMaterialTemplate MaterialTemplate
        {
            get
            {
                // Created on first read with this manager as its owner, then reused. There is no
                // setter, so it cannot be replaced; the two managers below follow the same
                // pattern.
                if(this.materialTemplate == null)
                {
                    this.materialTemplate = new SMaterialTemplate(this);
                }

                return this.materialTemplate;
            }
        }

        /// <summary>
        /// 材质分类管理器
        /// </summary>
        public SMaterialCategroyManager MaterialCategroyManager
        {
            get
            {
                if(this.materialCategroyManager == null)
                {
                    this.materialCategroyManager = new SMaterialCategroyManager(this);
                }
                return this.materialCategroyManager;
            }
        }

        /// <summary>
        /// 材质模板材质管理器
        /// </summary>
        public STemplateMaterialManager TemplateMaterialManager
        {
            get
            {
                if (this.templateMaterialManager == null)
                {
                    this.templateMaterialManager = new STemplateMaterialManager(this);
                }

                return this.templateMaterialManager;
            }
        }

        /// <summary>
        /// 判断模型上是否已经创建过材质
        /// </summary>
        /// <param name="smodel">模型</param>
        /// <param name="color">颜色</param>
        /// <param name="alpha">透明度</param>
        /// <returns></returns>
        public bool IsMaterialUsed(SModel smodel,Color color,float alpha)
        {
            // Depth-first search: the node's own material is tested first, and children are
            // visited only if it does not match.
            bool used = false;
            SMaterial material = this.GetMaterial(smodel);
            if (null != material)
            {
                int type = material.GetMaterialType();
                switch (type)
                {
                    case SMaterial.MaterialType_Phong:
                    {
                        SPhongMaterial matPhong = material as SPhongMaterial;
                        Color diffuse = matPhong.GetDiffuseColor();
                        float opacity = matPhong.GetOpacity();
                        // Both parts must match. Opacity uses exact float equality, so 0.5f
                        // matches 0.5f but not 0.4999f.
                        if(diffuse.Equals(color) && alpha == opacity)
                        {
                            used = true;
                        }

                        break;
                    }
                    case SMaterial.MaterialType_Pbr:
                    {
                        SPhysicsMaterial matPbr = material as SPhysicsMaterial;
                        Color diffuse = matPbr.GetDiffuseColor();
                        float opacity = matPbr.GetOpacity();
                        if(diffuse.Equals(color) && alpha == opacity)
                        {
                            used = true;
                        }
                        break;
                    }
                  
                    case SMaterial.MaterialType_MatCap:
                    {
                        SMatCapMaterial matMatcap = material as SMatCapMaterial;
                        Color diffuse = matMatcap.GetDiffuseColor();
                        float opacity = matMatcap.GetOpacity();
                        if(diffuse.Equals(color) && alpha == opacity)
                        {
                            used = true;
                        }
                        break;
                    }
                  
                    // Other material types count as no match at this node, but the search still
                    // continues into its children.
                    default:
                        break;
                }
            }

            if(used)
            {
                return true;
            }
            else
            {
                //遍历模型树
                System.Collections.ArrayList children = smodel.GetChildren();
                if (children != null)
                {
                    // Stops at the first child subtree that reports a match. For example, a root
                    // whose Phong material does not match but whose grandchild's does returns true
                    // after descending two levels.
                    for (int i = 0; i < children.Count; i++)
                    {
                        SModel child = children[i] as SModel;
                        used = this.IsMaterialUsed(child, color, alpha);
                        if (used)
                        {
                            break;
                        }
                    }
                }
            }

            return used;
        }


        /// <summary>
        /// Reports whether any node in the subtree other than smodelExcept has a material that
        /// Compare reports equal to smaterial. The excluded node's children are still searched, and
        /// the first hit returns at once.
        /// </summary>
        public bool IsMaterialUsed(SModel smodel, SMaterial smaterial, SModel smodelExcept)
        {
            /*未被其他模型节点使用*/
            SMaterial material = this.GetMaterial(smodel);
            if (null != material && material.Compare(smaterial) && !smodel.Equals(smodelExcept))
            {
                return true;
            }
            //遍历模型树
            System.Collections.ArrayList children = smodel.GetChildren();
            if (children != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    SModel child = children[i] as SModel;
                    if (this.IsMaterialUsed(child, smaterial, smodelExcept))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true on the first stored material that Compare reports equal to smaterial under
        /// a key other than excepKey, and places it in refMat. refMat is untouched when nothing
        /// matches, and which match wins depends on the dictionary's enumeration order.
        /// </summary>
        public bool IsMaterialExisted(ref SMaterial refMat, SMaterial smaterial, string excepKey)
        {
            Dictionary<string, SMaterial> matDictionary = new Dictionary<string, SMaterial>(); 
            matDictionary = this.GetAllMaterial();
            foreach (KeyValuePair<string, SMaterial> kv in matDictionary)
            {
                string key = kv.Key;
                SMaterial mat = kv.Value;
                if (mat.Compare(smaterial) && (key != excepKey))
                {
                    refMat = mat;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same first-match scan, but by diffuse color and exact opacity across Phong, physically
        /// based and MatCap materials. Other types are skipped, and refMaterial keeps its value on
        /// a miss.
        /// </summary>
        public bool IsMaterialExisted(ref SMaterial refMaterial, Color color, float alpha)
        {
            Dictionary<string, SMaterial> matDictionary = new Dictionary<string, SMaterial>();
            matDictionary = this.GetAllMaterial();
            Color diffuse = null;
            float opacity = 0f;
            foreach (SMaterial mat in matDictionary.Values)
            {
                int type = mat.GetMaterialType();
                switch (type)
                {
                    case SMaterial.MaterialType_Phong:
                    {
                        SPhongMaterial matPhong = mat as SPhongMaterial;
                        diffuse = matPhong.GetDiffuseColor();
                        opacity = matPhong.GetOpacity();
                        if (diffuse.Equals(color) && opacity == alpha)
                        {
                            refMaterial = mat;
                            return true;
                        }
                        break;
                    }
                    case SMaterial.MaterialType_Pbr:
                    {
                        SPhysicsMaterial matPhysics = mat as SPhysicsMaterial;
                        diffuse = matPhysics.GetDiffuseColor();
                        opacity = matPhysics.GetOpacity();
                        if (diffuse.Equals(color) && opacity == alpha)
                        {
                            refMaterial = mat;
                            return true;
                        }
                        break;
                    }
                    case SMaterial.MaterialType_MatCap:
                    {
                        SMatCapMaterial matMatcap = mat as SMatCapMaterial;
                        diffuse = matMatcap.GetDiffuseColor();
                        opacity = matMatcap.GetOpacity();
                        if (diffuse.Equals(color) && opacity == alpha)
                        {
                            refMaterial = mat;
                            return true;
                        }
                        break;
                    }
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Registers a new material of the same type under a GUID-based key, so get-or-create makes
        /// a fresh entry instead of returning an existing one. It then copies the source into that
        /// entry with clone.
        /// </summary>
        public SMaterial CopyMaterial(SMaterial material)
        {
            SMaterial copyMaterial = null;
            int type = material.GetMaterialType();
            switch (type)
            {
                case SMaterial.MaterialType_Phong:
                {
                    SPhongMaterial matPhong = material as SPhongMaterial;
                    // Example key: "material_phong_" followed by the 36-character GUID string.
                    SPhongMaterial newMatPhong = this.GetOrCreateMaterial("material_phong_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Phong) as SPhongMaterial;
                    newMatPhong.clone(matPhong);
                    copyMaterial = newMatPhong;
                    break;
                }
                case SMaterial.MaterialType_Pbr:
                {
                    SPhysicsMaterial matPhysics = material as SPhysicsMaterial;
                    SPhysicsMaterial newMatPhysics = this.GetOrCreateMaterial("material_pbr_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                    newMatPhysics.clone(matPhysics);
                    copyMaterial = newMatPhysics;
                    break;
                }
                case SMaterial.MaterialType_MatCap:
                {
                    SMatCapMaterial matMatcap = material as SMatCapMaterial;
                    SMatCapMaterial newMatMatcap = this.GetOrCreateMaterial("material_matcap_" + Guid.NewGuid().ToString(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                    newMatMatcap.clone(matMatcap);
                    copyMaterial = newMatMatcap;
                    break;
                }
                // An unsupported type creates nothing and returns null.
                default:
                    break;
            }
            return copyMaterial;
        }
	}
}
