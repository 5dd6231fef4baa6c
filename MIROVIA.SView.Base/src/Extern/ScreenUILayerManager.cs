/*
 * Keeps a managed list of HUD models, the 2D screen-layer items, in step with a native
 * CLIScreenUILayerManager built from the control's viewer. AddHud caches a model in the control's
 * NativeShapeManager and records it once, then forwards it to the native layer. RemoveHud undoes
 * both steps, and RemoveAllHuds empties the list from the end before clearing the native layer.
 * When the manager is built with a null control, the native manager stays null and every
 * forwarding call is skipped.
 */
using System;
using System.Windows.Interop;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 2D图层管理类
    /// </summary>
    public class ScreenUILayerManager
    {
        private SViewControl viewControl;
        private CLIScreenUILayerManager cliScreenUILayerManager;
        /// <summary>
        /// The managed HUD list that SImageWriter walks when saving images. Entries are added only
        /// through AddHud, which prevents duplicates.
        /// </summary>
        private List<SModel> hudmodels = new List<SModel>();
        /// <summary>
        /// 初始化图层管理器
        /// </summary>
        /// <param name="viewControl">当前控件</param>
        public ScreenUILayerManager(SViewControl viewControl)
        {
            if (viewControl != null)
            {
                cliScreenUILayerManager = new CLIScreenUILayerManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
            }
        }

        #region Hud相关信息
        /// <summary>
        /// 删除所有的hud
        /// </summary>
        public void RemoveAllHuds()
        {
            // count caps the loop at the starting size, so it still ends if a removal does not
            // shrink the list. Removing from the end avoids shifting, so 3 models are removed at
            // indexes 2, 1 and 0.
            int count = HudModels.Count;
            while (HudModels.Count > 0 && count-- > 0)
            {
                RemoveHud(HudModels[HudModels.Count - 1]);
            }
            if (cliScreenUILayerManager != null)
            {
                // After the per-model removals, the native layer is cleared as a whole, including
                // anything it holds that was not in the list.
                cliScreenUILayerManager.RemoveAllHud();
            }
        }

        /// <summary>
        /// 删除某个Hud
        /// </summary>
        /// <param name="hudModel">hud模型</param>
        public void RemoveHud(SModel hudModel)
        {
            // Only a model in the list is uncached and removed; the native RemoveHud is called
            // either way.
            if (HudModels.Contains(hudModel)) {
                viewControl.NativeShapeManager.UnCache(hudModel);
                HudModels.Remove(hudModel);
            }
            if (cliScreenUILayerManager != null)
            {
                cliScreenUILayerManager.RemoveHud(hudModel);
            }
        }

        public void BindBoxDragger(M3DCLI.SModel model, int boxDraggerType)
        {
            if (cliScreenUILayerManager != null)
            {
                cliScreenUILayerManager.BindBoxDragger(model, boxDraggerType);
            }
        }

        public void UnBindBoxDragger()
        {
            if (cliScreenUILayerManager != null)
            {
                cliScreenUILayerManager.UnBindBoxDragger();
            }
        }


        /// <summary>
        /// 将一个hud添加到2D图层上
        /// </summary>
        /// <param name="hudModel">hud模型</param>
        public void AddHud(SModel hudModel)
        {
            // A model already in the list is not cached or added again, but it is still forwarded
            // to the native AddHud.
            if (!HudModels.Contains(hudModel))
            {
                viewControl.NativeShapeManager.Cache(hudModel, false);
                HudModels.Add(hudModel);
            }
            if (cliScreenUILayerManager != null)
            {
                cliScreenUILayerManager.AddHud(hudModel);
            }
        }
        #endregion



        #region 属性

        /// <summary>
        /// 当前控件
        /// </summary>
        public SViewControl ViewControl {
            get {
                return this.viewControl;
            }
            set{
                viewControl = value;
            }
        }

        public List<SModel> HudModels {
            get {
                return this.hudmodels;
            }
            // Replacing the list does not uncache or remove the models it held.
            set {
                hudmodels=value;
            }
        }

        #endregion
    }
}
