/*
 * Switches section planes off or on depending on clipPlaneOpened. When the flag is false,
 * executing closes every section plane through the section manager; when it is true, executing
 * calls OpenClipPlane. The command does not close itself after either branch.
 */
using MIROVIA.SView.Base;
using SyriNex;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    public class ClipPlaneCreateCommand : SAsyncCommand
    {
        Vector3 pn1;
        Vector3 pn2;
        Vector3 pn3;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        SViewControl sviewControl = null;
        public bool clipPlaneOpened = false;
        private int stepCount = 0;

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (clipPlaneOpened)
            {
                OpenClipPlane();
            }
            else
            {
                CloseClipPlane();
            }
        }

        private void OpenClipPlane()
        {

        }

        /// <summary>
        /// Acts on all section planes in the view, not only selected ones.
        /// </summary>
        private void CloseClipPlane()
        {
            sviewControl.SectionManager.CloseAllSectionPlanes();
        }
    }
}
