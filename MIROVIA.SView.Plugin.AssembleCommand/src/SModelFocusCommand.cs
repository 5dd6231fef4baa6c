/*
 * Focuses the view on the current selection: one selected shape is focused only if it is a model,
 * several shapes go together to FocusModels, and no selection changes nothing; the view is then
 * refreshed.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.IO;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows.Forms;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// 模型聚焦处理
    /// </summary>
    class SModelFocusCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            SetSelectedModelCenter();
            this.Close();
        }

        private void SetSelectedModelCenter()
        {
            List<SShape> listShapes = sviewControl.Selector.GetShapes();
            // A single selected shape that is not a model is not focused.
            if (listShapes.Count == 1)
            {
                SModel model = listShapes[0] as SModel;
                if (model != null)
                {
                    sviewControl.FocusModel(model);
                }

            }
            else if (listShapes.Count > 1)
            {
                sviewControl.FocusModels(listShapes);
            }
            sviewControl.Refresh();

        }
    }
}
