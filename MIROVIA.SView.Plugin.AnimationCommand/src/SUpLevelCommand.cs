/*
 * Moves the selection one level up the model tree. Each selected model that has a parent is
 * swapped in the selector for that parent. Shapes that are not models, and root models, stay
 * selected. The command closes at once, even when no view is available.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using SyriNex;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    internal class SUpLevelCommand : SAsyncCommand
    {    
        private SViewControl sviewControl;

        protected override void OnAsyncExecute(string[] args)
        {
            
        }

        public override void OnExecute()
        {
            sviewControl = this.GetManager().GetSView();
            if (sviewControl != null)
            {
                List<SShape> selShapes = sviewControl.Selector.GetShapes();
                for (int i = 0; i < selShapes.Count; i++)
                {
                    // The cast yields null for non-model shapes, which are then left untouched.
                    SModel selModel = selShapes[i] as SModel;
                    if (selModel != null)
                    {
                        if (selModel.GetParent() != null)
                        {
                            SModel parentModel = selModel.GetParent();
                            if (parentModel != null)
                            {
                                // Removing the child before adding the parent leaves only the
                                // parent selected.
                                sviewControl.Selector.RemoveShape(selModel);
                                sviewControl.Selector.AddShape(parentModel);
                            }
                        }
                    }
                }
            }
            Close();
        }       
    }
}
