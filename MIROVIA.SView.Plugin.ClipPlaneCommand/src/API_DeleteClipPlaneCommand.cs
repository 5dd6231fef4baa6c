/*
 * Deletes section planes by their creation ids. OnExecute fetches the view control, runs the
 * deletion, stores the outcome in Result and closes the command. Callers fill ClipIDList
 * beforehand; a null list or a missing section manager makes Result false without touching the
 * view.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Collections;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class API_DeleteClipPlaneCommand : SAsyncCommand
    {
        public ArrayList ClipIDList { get; set; }
        public bool Result { get; set; }

        SViewControl sviewControl = null;

        public API_DeleteClipPlaneCommand()
        {
            ClipIDList = null;
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            Result = DeleteClipPlane();
            this.Close();
        }

        private bool DeleteClipPlane()
        {
            if (sviewControl == null || sviewControl.SectionManager == null || ClipIDList == null)
                return false;
            bool bDeleted = false;
            // Each element of the ArrayList must be a boxed int, because foreach casts it to int;
            // the value is then converted to ulong for the lookup. Ids with no matching plane are
            // skipped.
            foreach (int id in ClipIDList)
            {
                M3DCLI.SSectionPlane sSectionPlane = sviewControl.SectionManager.GetPlaneByCreateID((ulong)id);
                if (sSectionPlane == null)
                    continue;
                // The pane entry is removed as a DELETE before the plane itself is removed from
                // the section manager.
                EditObjectToPane("TeamworkPage", ControlResource.FindString("Sectioning"), "", sSectionPlane, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                sviewControl.SectionManager.RemovePlane(sSectionPlane);
                bDeleted = true;
            }
            // The view is refreshed even when no id matched. The method returns true if at least
            // one plane was removed.
            sviewControl.Refresh();
            return bDeleted;
        }
    }
}
