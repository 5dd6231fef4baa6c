/*
 * Creates one straight line segment between two caller-set positions and adds it as a geometry
 * tree root. It then opens the line in the TeamworkPage pane's geometry editor on its Create tab.
 * OnExecute resolves the view, creates the line synchronously, records success in Result and
 * closes the command.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using MIROVIA.SView.Base.Utils;
using Point = System.Windows.Point;
using Color = SyriNex.Color;


namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class API_CreateLineCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        public new int Size { get; set; }
        public new string Name { get; set; }
        public new int Style { get; set; }
        public new Color Color { get; set; }
        public Vector3 StartPos { get; set; }
        public Vector3 EndPos { get; set; }
        /// <summary>
        /// Set by OnExecute: false if either end point is null, otherwise true.
        /// </summary>
        public new bool Result { get; set; }

        public API_CreateLineCommand()
        {
            Name = "DefaultPoint";
            Style = 0;
            Size = 5;
            Color = null;
            StartPos = null;
            EndPos = null;
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            Result = CreateLine();
            Close();
        }

        private bool CreateLine()
        {
            // Both ends are required; if either is missing, nothing is created, added or shown.
            if (StartPos == null || EndPos == null)
            {
                return false;
            }

            SLine sline = new SLine();
            sline.SetName(Name);
            sline.SetVisible(true);
            sline.SetStartPoint(StartPos);
            sline.SetEndPoint(EndPos);
            sline.SetColor(Color);
            sline.SetWidth(Size);
            sline.SetStyle(Style);
            sline.SetShowPoint(false);
            // The line is registered with the geometry manager before it is passed to the edit
            // pane, whose title comes from the GeoModel resource string.
            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(sline);
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", sline, (int)EditGeoControl.TabType.Create);
            return true;
        }
    }
}
