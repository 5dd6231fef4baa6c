/*
 * Creates one selectable point shape at a caller-set position and adds it as a geometry tree root.
 * It then opens the point in the TeamworkPage editor on the Create tab. Properties are set before
 * running; OnExecute resolves the view, creates the point synchronously, stores success in Result
 * and closes the command.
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
    public class API_CreatePointCommand : SAsyncCommand
    {
        private SViewControl sviewControl;

        public new int Size { get; set; }
        public new string Name { get; set; }
        public Vector3 Position { get; set; }
        public Color Color { get; set; }
        public new int Style { get; set; }
        /// <summary>
        /// Set by OnExecute: false when Position is null, true once the point is added and shown in
        /// the editor.
        /// </summary>
        public new bool Result { get; set; }

        public API_CreatePointCommand()
        {
            Name = "DefaultPoint";
            Style = 0;
            Size = 5;
            Position = null;
            Color = null;
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            Result = CreatePoint();
            Close();
        }

        private bool CreatePoint()
        {
            // A null Position is the only rejected input; Size, Style and a null Color are passed
            // through unchecked.
            if (Position == null)
            {
                return false;
            }

            SPoint point = new SPoint();
            point.SetVisible(true);
            point.SetSize(Size);
            point.SetName(Name);
            point.SetPoint(Position);
            point.SetColor(Color);
            point.SetStyle(Style);
            point.SetSetSelectable(true);
            // The point is added to the tree first and then handed to the editor pane on its
            // Create tab.
            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(point);
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", point, (int)EditGeoControl.TabType.Create);
            return true;
        }
    }
}
