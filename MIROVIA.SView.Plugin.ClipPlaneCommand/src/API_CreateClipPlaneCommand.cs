/*
 * Creates one section plane from caller-set properties in a single execution. OnExecute runs the
 * base setup, which fetches the view control into sviewControl, then builds and registers the
 * plane, stores the outcome in Result and closes the command. Callers must set Direction and
 * Position before executing; if either is null, no plane is added and Result is false.
 */
using MIROVIA.SView.Base;
using SyriNex;
using MIROVIA.SView.Base.Utils;


namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    public class API_CreateClipPlaneCommand : SClipPlaneCommand
    {
        public string Name { get; set; }
        public Vector3 Direction { get; set; }
        public Vector3 Position { get; set; }
        public bool ShowClipPlane { get; set; }
        public bool ShowCutPlane { get; set; }
        public bool Result { get; set; }

        /// <summary>
        /// Both visibility flags default to true, and an empty Name is later replaced by
        /// "defaultName", so only Direction and Position must be supplied.
        /// </summary>
        public API_CreateClipPlaneCommand()
        {
            Name = "";
            Direction = null;
            Position = null;
            ShowClipPlane = true;
            ShowCutPlane = true;
        }

        public override void OnExecute()
        {
            base.OnExecute();
            Result = CreateClipPlane();
            this.Close();
        }

        private bool CreateClipPlane()
        {
            if (Direction == null || Position == null)
                return false;
            M3DCLI.SSectionPlane sSectionPlane = new M3DCLI.SSectionPlane(Direction, Position);
            // The plane is added to the section manager first, and its clip-plane and capping
            // visibility and its name are set on the added instance afterwards.
            sviewControl.SectionManager.AddPlane(sSectionPlane);
            sSectionPlane.SetShowClipPlane(ShowClipPlane);
            sSectionPlane.SetShowCappingPlane(ShowCutPlane);
            if (Name == "")
                Name = "defaultName";
            sSectionPlane.SetName(Name);
            // Registers the new plane in the "TeamworkPage" pane under the localized "Sectioning"
            // group as an ADD entry.
            base.EditObjectToPane("TeamworkPage", ControlResource.FindString("Sectioning"), "", sSectionPlane, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            return true;
        }
    }
}
