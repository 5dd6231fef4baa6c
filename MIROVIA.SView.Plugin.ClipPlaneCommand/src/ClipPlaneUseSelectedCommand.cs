using MIROVIA.SView.Base;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ClipPlaneUseSelectedCommand : SAsyncCommand
    {

        protected override void OnAsyncExecute(string[] arg0)
        {
        }

        SViewControl sviewControl = null;

        M3DCLI.SModel topmodel = null;
        public bool useSelected = false;
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            topmodel = sviewControl.GetTopModel();

            List<M3DCLI.SShape> Sshape = sviewControl.Selector.GetShapes();
            if (Sshape != null && Sshape.Count > 0 && useSelected)
            {
                SetNeedClip(topmodel, false);

                foreach (M3DCLI.SShape s in Sshape)
                {
                    M3DCLI.SModel m = s as M3DCLI.SModel;
                    if (m != null)
                    {
                        m.SetNeedClip(true);
                    }
                }
            }
            else
            {
                SetNeedClip(topmodel, true);
            }

            sviewControl.Refresh();
            this.Close();
        }
        void SetNeedClip(M3DCLI.SModel model, bool value)
        {
            if (model != null)
            {
                System.Collections.ArrayList childs = model.GetChildren();
                if (childs != null && childs.Count > 0)
                {
                    foreach (M3DCLI.SModel child in childs)
                    {
                        SetNeedClip(child, value);
                    }
                }
                else
                {
                    model.SetNeedClip(value);
                }

            }
        }
    }
}
