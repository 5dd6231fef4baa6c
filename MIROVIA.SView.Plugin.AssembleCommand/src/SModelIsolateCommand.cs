/*
 * Isolates the current selection. It hides every model under the top model, shows the selected
 * models, hides all PMIs, annotations and measures, and then shows those of them that are
 * selected. It also hides geometry data and scan bodies and refreshes the view. Each show step
 * comes after its hide step, so the selected items end up as the only visible ones of their kind.
 * When nothing is selected, nothing changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows.Forms;
using MIROVIA.SView.SViewExtension.UserDefinedAttribute;
using AnimationDesignerCLI;
using Ionic.Zip;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 模型隔离处理
    /// </summary>
    class SModelIsolateCommand: SAsyncCommand
    {
        private SViewControl sviewControl;

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            IsolateModel();
            this.Close();
        }
        private void IsolateModel()
        {
            if (sviewControl == null || sviewControl.Selector == null)
            {
                return;
            }
            // An empty or null shape list returns before anything is hidden.
            List<SShape> listShapes = sviewControl.Selector.GetShapes();
            if (listShapes == null || listShapes.Count <= 0)
            {
                return;
            }
            //1首先隐藏所有模型

            HideAllModels();
            //2显示选定的模型
            ShowSelectedModel();
            //3隐藏所有的PMI
            HideAllPMIs();
            //4隐藏所有的annotation
            HideAllAnnotations();
            //5隐藏所有的测量
            HideAllMeasures();
            //6 显示选定的标注
            ShowSelected();
            //8隐藏GeoData
            sviewControl.GetGeometryModelManager().SetGeoDataVisible(false);
            //9隐藏扫描数据
            sviewControl.GetGeometryModelManager().SetScanbodyVisiBle(false);

            // The view is refreshed once, after all visibility changes.
            sviewControl.Refresh();
        }

        
        private void HideAllAnnotations()
        {
            if (sviewControl.AnnotationManager == null || sviewControl.AnnotationManager.Annotations == null || sviewControl.AnnotationManager.Annotations.Count <= 0)
            {
                return;
            }
            List<SAnnotation> listAnnotations = sviewControl?.AnnotationManager.Annotations;
            if (listAnnotations != null)
            {
                foreach (SAnnotation annotation in listAnnotations)
                {
                    if (annotation != null)
                    {                        
                        annotation.SetVisible(false);
                    }
                }
            }
        }

        private void HideAllMeasures()
        {
            if (sviewControl.GetMeasureManager() == null || sviewControl.GetMeasureManager().GetMeasures() == null || sviewControl.GetMeasureManager().GetMeasures().Count <= 0)
            {
                return;
            }
            List<SMeasure> listMeasures = sviewControl.GetMeasureManager().GetMeasures();
            if (listMeasures != null)
            {
                foreach (SMeasure measure in listMeasures)
                {
                    if (measure != null)
                    {
                        measure.SetVisible(false);
                    }
                }
            }
        }
        /// <summary>
        /// 显示当前选定的标注，目前测量&&PMI&&annotation
        /// </summary>
        private void ShowSelected()
        {
            // GetShape serves only as a check that something is selected; all shapes are then
            // walked. Each shape is tested as a PMI, then a measure, then an annotation, and any
            // other shape, such as a model, is left alone.
            if (sviewControl.Selector == null || sviewControl.Selector.GetShape() == null)
            {
                return;
            }
            List<SShape> listShapes = sviewControl.Selector.GetShapes();
            if (listShapes.Count <= 0)
            {
                return;
            }
            // Iterates over an array copy of the selection list rather than the list itself.
            foreach (SShape shape in listShapes.ToArray())
            {
                SPMIData pmi = shape as SPMIData;
                if (pmi != null)
                {
                    pmi.SetVisible(true);
                }
                else
                {
                    SMeasure measure = shape as SMeasure;
                    if (measure != null)
                    {
                        measure.SetVisible(true);
                        continue;
                    }
                    else
                    {
                        SAnnotation annotation = shape as SAnnotation;
                        if (annotation != null)
                        {
                            annotation.SetVisible(true);
                        }
                    }
                }
            }
        }

        private void HideAllPMIs()
        {
            if (sviewControl.PMIManager == null||sviewControl.PMIManager.Pmis==null||sviewControl.PMIManager.Pmis.Count<=0)
            {
                return;
            }
            List<SPMIData> listPMIs= sviewControl?.PMIManager.Pmis;
            if (listPMIs != null)
            {
                foreach (SPMIData pmi in listPMIs)
                {
                    if (pmi != null)
                    {
                        pmi.SetVisible(false);
                    }
                }
            }
        }

        private void ShowSelectedModel()
        {
            Selector selector = sviewControl.Selector;
            // Each selected model is made visible again after HideAllModels has hidden the whole
            // tree.
            List<SModel> listSModels = selector.GetModels();
            for (int i = 0; i < listSModels.Count; i++)
            {
                SModel model = listSModels[i];
                if (model != null)
                {
                    ShowModel(model);
                }
            }
        }
        private void ShowModel(SModel model)
        {
            if (model == null)
            {
                return;
            }
            model.SetVisible(true);
        }
        /// <summary>
        /// Without a top model, no model is hidden.
        /// </summary>
        private void HideAllModels()
        {
            SModel topModel = sviewControl.GetTopModel();
            if (topModel == null)
            {
                return;
            }
            HideChildModels(topModel);
        }

        /// <summary>
        /// Hides depth-first: the model itself, then each child returned by GetChildren,
        /// recursively. A null child list ends that branch.
        /// </summary>
        private void HideChildModels(SModel model)
        {
            if (model == null)
            {
                return;
            }
            model.SetVisible(false);
            ArrayList models = model.GetChildren();
            if (models == null)
            {
                return;
            }
            for (int i = 0; i < models.Count; i++)
            {
                SModel child = (SModel)models[i];
                if (child != null)
                {
                    HideChildModels(child);
                }
            }
        }
    }
}
