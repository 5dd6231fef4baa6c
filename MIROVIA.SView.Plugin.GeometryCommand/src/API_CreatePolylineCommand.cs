/*
 * Builds a polyline through a caller-supplied list of points, adds it as a geometry tree root and
 * opens it in the TeamworkPage editor on the Create tab. Callers set the properties first.
 * OnExecute resolves the view, builds the polyline synchronously, stores success in Result and
 * closes the command.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows;
using System.Windows.Forms;
using System.Collections;
using System.Windows.Threading;
using MIROVIA.SView.Base.Utils;
using Point = System.Windows.Point;
using Color = SyriNex.Color;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class API_CreatePolylineCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        public new int Size { get; set; }
        public new string Name { get; set; }
        public new int Style { get; set; }
        public new Color Color { get; set; }
        public ArrayList Points { get; set; }
        public new bool Result { get; set; }

        public API_CreatePolylineCommand()
        {
            Name = "DefaultPoint";
            Style = 0;
            Size = 5;
            Color = null;
            Points = null;
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            Result = CreatePolyline();
            Close();
        }

        private bool CreatePolyline()
        {
            // Only a null list is rejected; an empty list still creates an empty polyline, and the
            // method returns true.
            if (Points == null)
            {
                return false;
            }

            // Uses shape type CURVE_POLYLINE where the curve command uses CURVE_NURBSCURVE. Unlike
            // the curve command, no MakeCurveLine call follows the points.
            SCurve sCurve = new SCurve(ShapeType.CURVE_POLYLINE);
            sCurve.SetName(Name);
            sCurve.SetVisible(true);
            sCurve.SetWidth(Size);
            sCurve.SetLineStyle(Style);
            sCurve.SetColor(Color);
            sCurve.SetShowPoint(false);
            // Each entry is cast to Vector3 and added to the shape in list order; an entry of any
            // other type throws InvalidCastException.
            foreach (Vector3 point in Points)
            {
                sCurve.AddPoint(point);
            }

            sCurve.SetShowPoint(false);

            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(sCurve);
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", sCurve, (int)EditGeoControl.TabType.Create);
            return true;
        }

    }
}
