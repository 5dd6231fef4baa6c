/*
 * Applies a standard explosion of the kind held in ExpType. An explosion dragger is bound to the
 * leaf models of the current selection as soon as the command runs. A nested selector listener
 * rebinds it whenever shapes are added or the selection is cleared. The dragger callback opens an
 * undo record on nType 1, capturing the selection or all models, and commits it on nType 3. Close
 * commits any open record and unbinds the dragger and the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using SyriNex;
using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class ExplosionStandardCommand : SAsyncCommand
    {
        /// <summary>
        /// These are the ExpType values passed to BindExplosionDragger. ExpType must be set before
        /// OnExecute, because the first bind happens there.
        /// </summary>
        public static int STD_LINE = 1;
        public static int STD_SPHERE = 0;
        public static int STD_CYLINDE = 2;

        private SViewControl sviewControl;
        public UInt64 m_Dragger = 0;
        private CLIDRAGGERCB draggerCB;
        private ExplosionSelectorListener _listener;

        /// <summary>
        /// Filled by getChildModel and cleared at the start of each selection-based bind, so it
        /// always reflects the latest selection.
        /// </summary>
        protected List<SModel> selectedLeafModels;

        private int _setExpType;
        public int ExpType
        {
            get { return _setExpType; }
            set { _setExpType = value; }
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            selectedLeafModels = new List<SModel>();
            _listener = new ExplosionSelectorListener(this);
            sviewControl.Selector.AddListener(_listener);
            // Binds immediately, so the dragger appears for whatever is already selected.
            bindDragger(false);
        }

        public override void Close()
        {
            // Commits any open undo record before the dragger and listener are torn down.
            GetUnDoRecorder().EndRecord(true);
            base.Close(); 
            
            unBindDragger();
            if (null != _listener)
                sviewControl.Selector.RemoveListener(_listener);
        }

        /// <summary>
        /// isClearAll means backToOriginal or Not
        /// this method can also use to getSelectorlist...
        /// </summary>
        /// <param name="isClearAll"></param>
        protected void bindDragger(bool isClearAll)
        {
            if (m_Dragger > 0)
            {
                unBindDragger();
            }
            selectedLeafModels.Clear();
            SModel[] models = sviewControl.Selector.GetModels().ToArray();
            if (isClearAll)
                Array.Clear(models, 0, models.Length);
            getChildModel(models);
            // World coordinates are switched on before binding so the new dragger uses them.
            sviewControl.DraggerManager.setUseWorldCoordinate(true);
            m_Dragger = sviewControl.DraggerManager.BindExplosionDragger(selectedLeafModels.ToArray(), (int)_setExpType);

            draggerCB = new CLIDRAGGERCB(DraggerCBFunction);
            GC.KeepAlive(draggerCB);
            sviewControl.DraggerManager.SetDraggerCB(draggerCB);
        }

        public void bindDragger(Vector3 vector)
        {
            if (m_Dragger > 0)
            {
                unBindDragger();

            }
            // Binds to the selected models as they are, not their leaves, along the given vector.
            // selectedLeafModels is left untouched.
            SModel[] models = sviewControl.Selector.GetModels().ToArray();
            m_Dragger = sviewControl.DraggerManager.BindExplosionDragger(models, (int)_setExpType, vector);

            draggerCB = new CLIDRAGGERCB(DraggerCBFunction);
            GC.KeepAlive(draggerCB);
            sviewControl.DraggerManager.SetDraggerCB(draggerCB);
        }

        /// <summary>
        /// clerk his m_Dragger.
        /// </summary>
        protected void unBindDragger()
        {
            // Calls UnBindDragger whatever the handle holds. Close reaches this path without
            // checking for 0, while the bind methods check first.
            sviewControl.DraggerManager.UnBindDragger(m_Dragger);
            m_Dragger = 0;
        }

        /// <summary>
        /// when drag the dragger. it will called backStep
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strDraggerName"></param>
        private void DraggerCBFunction(ref int nType, ref string strDraggerName)
        {
            if (draggerCB != null)
            {
                // nType 1 opens a single undo record and registers the selected models, or every
                // model when nothing is selected.
                if (nType == 1)
                {
                    if (IsEnableUndo)
                    {
                        // The IsRecording check keeps repeated type-1 callbacks from opening a
                        // second record.
                        if (!GetUnDoRecorder().IsRecording())
                        {
                            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Explosion"));
                            SModel[] models = sviewControl.Selector.GetModels().ToArray();
                            if (models.GetLength(0) > 0)
                            {
                                for (int i = 0; i < models.GetLength(0); i++)
                                {
                                    SModel model = models[i];
                                    if (null != model)
                                        GetUnDoRecorder().EditInstance(model);
                                }
                            }
                            else
                            {
                                List<SModel> allModels = sviewControl.ModelManager.GetAllModels();
                                if (allModels != null)
                                {
                                    foreach (SModel model in allModels)
                                    {
                                        if (null != model)
                                            GetUnDoRecorder().EditInstance(model);
                                    }
                                }
                            }
                        }
                    }
                }

                // nType 3 commits the record opened above.
                if (nType == 3)
                {
                    GetUnDoRecorder().EndRecord(true, true);
                }
            }
        }

        /// <summary>
        /// Walks the tree depth-first and appends only models without children, skipping null
        /// entries. For example, with A containing B and C, and C containing D and E, selecting A
        /// yields B, D, E. The method appends to the list rather than resetting it, so callers
        /// clear it first.
        /// </summary>
        protected void getChildModel(SModel[] models)
        {
            for (int i = 0; i < models.Length;i++ )
            {
                SModel model = models[i];
                if (null != model)
                {
                    if (model.GetChildren() != null && model.GetChildren().ToArray().Length != 0)
                    {
                        SModel[] allModels = (SModel[])model.GetChildren().ToArray(typeof(SModel));
                        getChildModel(allModels);
                    }
                    else
                        selectedLeafModels.Add(model);
                }
            }
        }

        /// <summary>
        /// Rebinds on each added shape or batch of shapes. Clearing binds with an empty leaf list,
        /// and shape removal is ignored.
        /// </summary>
        public class ExplosionSelectorListener : MIROVIA.SView.Base.Selector.Listener
        {
            private ExplosionStandardCommand command;

            public ExplosionSelectorListener(ExplosionStandardCommand cmd)
            {
                this.command = cmd;
            }

            public override void OnAddShape(Base.Selector selector, SShape shape)
            {
                command.bindDragger(false);
            }

            public override void OnAddShapes(Base.Selector selector, SShape[] shapes)
            {
                command.bindDragger(false);
            }

            public override void OnClear(Base.Selector selector)
            {
                command.bindDragger(true);
            }

            public override void OnRemoveShape(Base.Selector selector, SShape shape)
            {
            }
        }
    }
}
