/*
 * Builds a NURBS curve through a caller-supplied list of points and adds it as a root of the
 * geometry model tree. Callers set the properties first. OnExecute then fetches the view, builds
 * the curve synchronously, stores the outcome in Result and closes the command.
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
    //曲线
    class API_CreateCurveCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        public new int Size { get; set; }
        public new string Name { get; set; }
        public new int Style { get; set; }
        public new Color Color { get; set; }
        public ArrayList Points { get; set; }
        /// <summary>
        /// Set by OnExecute: false when Points is null, true once the curve has been added to the
        /// tree.
        /// </summary>
        public new bool Result { get; set; }

        public API_CreateCurveCommand()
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
            Result = CreateCurve();
            Close();
        }

        private bool CreateCurve()
        {
            // Only a null list is rejected; an empty list still creates a curve with no points.
            if (Points == null)
            {
                return false;
            }

            SCurve sCurve = new SCurve(ShapeType.CURVE_NURBSCURVE);
            sCurve.SetName(Name);
            sCurve.SetVisible(true);
            sCurve.SetWidth(Size);
            sCurve.SetLineStyle(Style);
            sCurve.SetColor(Color);
            sCurve.SetShowPoint(false);
            // The foreach casts every ArrayList entry to Vector3, so an entry of any other type
            // throws InvalidCastException partway through building.
            foreach (Vector3 point in Points)
            {
                sCurve.AddPoint(point);
            }
            // Called only after every point has been added, so it works on the full point set.
            sCurve.MakeCurveLine();
            sCurve.SetShowPoint(false);

            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(sCurve);
            return true;
        }

    }
}
