/*
 * Replaces the material of models given by path with a material found by display name. The caller
 * sets ModelPaths and MaterialName, then runs the command: OnExecute loads the template file,
 * takes the first material whose display name matches, prefixes the paths, collects matching
 * models from the top model down and applies the material to each. The view is refreshed and the
 * command closes itself on every path through OnExecute. Result is set only after a material was
 * found, and tells whether any model matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// 模型材质替换
    /// </summary>
    internal class SSetModelMaterialCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;

        /// <summary>
        /// 默认材质新对话框文件路径
        /// </summary>
        string strTemplateMaterialFile = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialTemplate.material";

        /// <summary>
        /// 模型路径
        /// </summary>
        private List<string> modelPaths;
        /// <summary>
        /// 材质名称
        /// </summary>
        private string materialName;
        /// <summary>
        /// 处理结果
        /// </summary>
        private bool bResult;
        /// <summary>
        /// 模型路径
        /// </summary>
        public List<string> ModelPaths
        {
            get
            {
                return modelPaths;
            }
            set
            {
                modelPaths = value;
            }
        }

        /// <summary>
        /// 材质名称
        /// </summary>
        public string MaterialName
        {
            get
            {
                return materialName;
            }
            set
            {
                materialName = value;
            }
        }

        /// <summary>
        /// 处理结果
        /// </summary>
        public bool Result
        {
            get
            {
                return bResult;
            }
            set
            {
                bResult = value;
            }
        }

        /// <summary>
        /// 异步处理函数
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {

        }

        /// <summary>
        /// 单击事件执行函数
        /// </summary>
        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            // With no paths or no material name nothing changes and Result keeps its previous
            // value.
            if (null == modelPaths || modelPaths.Count <= 0 || null == materialName)
            {
                this.Close(); return;
            }

            // 查询材质
            SMaterial tMaterial = GetModelMaterial();
            // A display name with no matching material also ends the command without touching any
            // model.
            if (null == tMaterial)
            {
                this.Close(); return;
            }

            SetModelMaterial(tMaterial);
            _sviewControl.Refresh();
            this.Close();
        }

        /// <summary>
        /// 设置模型材质
        /// </summary>
        /// <param name="material">材质对象</param>
        private void SetModelMaterial(SMaterial material)
        {
            // Paths are rewritten in place to start with the 9-character "M3D|MAIN|" prefix, e.g.
            // "PATH|0|2" becomes "M3D|MAIN|PATH|0|2"; ModelPaths hands out this same list, so the
            // caller sees the rewrite.
            for (int i = 0; i < modelPaths.Count; i++)
            {
                if (modelPaths[i].Length <= 9 || modelPaths[i].Substring(0, 9) != "M3D|MAIN|")
                {
                    modelPaths[i] = "M3D|MAIN|" + modelPaths[i];
                }
            }

            List<SModel> listModels = new List<SModel>();
            GetModels(_sviewControl.GetTopModel(), ref modelPaths, ref listModels);
            foreach (var model in listModels.ToArray())
                _sviewControl.ModelManager.SetMaterial(model, material);

            // True when at least one model was found, even if some paths matched nothing.
            bResult = listModels.Count > 0;
        }

        /// <summary>
        /// 获取指定模型列表对象
        /// </summary>
        /// <param name="model">父模型对象</param>
        /// <param name="modelPaths">要获取的模型路径</param>
        /// <param name="listModels">指定模型列表</param>
        private void GetModels(SModel model, ref List<string> modelPaths, ref List<SModel> listModels)
        {
            if (null == model || null == modelPaths || modelPaths.Count <= 0)
            {
                return;
            }

            // A model without a children list ends the search down that branch.
            if (model.GetChildren() == null)
            {
                return;
            }

            if (null == listModels)
            {
                listModels = new List<SModel>();
            }

            // When the top model itself is requested, it alone is taken and the whole path list is
            // cleared, so no other path is searched.
            if ((model.GetPath() == "M3D|MAIN|PATH|0") && modelPaths.IndexOf("M3D|MAIN|PATH|0") != -1)
            {
                listModels.Add(model);
                modelPaths.Clear();
                return;
            }

            // Direct children are checked before any recursion; each found path is removed, so the
            // list shrinks to what is still missing and the search stops as soon as it is empty.
            foreach (SModel tmodel in model.GetChildren())
            {
                if (modelPaths.IndexOf(tmodel.GetPath()) != -1)
                {
                    listModels.Add(tmodel);
                    modelPaths.Remove(tmodel.GetPath());

                    if (modelPaths.Count <= 0)
                        return;
                }
            }

            // Then each child's subtree is searched depth-first with the same shared list.
            foreach (SModel tmodel in model.GetChildren())
            {
                GetModels(tmodel, ref modelPaths, ref listModels);

                if (modelPaths.Count <= 0)
                    return;
            }
        }

        /// <summary>
        /// 查询材质
        /// </summary>
        private SMaterial GetModelMaterial()
        {
            SMaterial tMaterial = null;
            Dictionary<string, SMaterial> dicMaterial = new Dictionary<string, SMaterial>();
            _sviewControl.ResourceManager.MaterialTemplate.Path = strTemplateMaterialFile;
            _sviewControl.ResourceManager.MaterialTemplate.Load();

            dicMaterial = _sviewControl.ResourceManager.GetAllMaterial();
            foreach (string tmpKey in dicMaterial.Keys)
            {
                // Matching is on display name, not on the dictionary key; the first match in
                // enumeration order wins, and null is returned when none matches.
                if (dicMaterial[tmpKey].GetDisplayName() == materialName)
                {
                    tMaterial = dicMaterial[tmpKey];
                    break;
                }
            }
            return tMaterial;
        }
    }
}
