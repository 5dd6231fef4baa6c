/*
 * Gathers the current selection, creates a new group under the geometry root and moves each
 * selected item whose parent resolves to a group into it, mirroring every move in the TeamworkPage
 * pane. OnExecute copies the selection into listDatas before MargeGeoData runs, because the
 * selection is cleared at the end, and then closes the command straight away.
 */
using System;
using System.Collections.Generic;

using MIROVIA.SView.Base;
using MIROVIA.SView.Base.GeometryModel;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class MargeGeoDataCommand : SAsyncCommand
    {
        protected SViewControl sviewControl;
        /// <summary>
        /// Copy of the selected shapes; stays empty when nothing is selected, in which case only
        /// the empty group is created.
        /// </summary>
        private List<Object> listDatas;

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            listDatas = new List<object>();
            var selectShapes = sviewControl.Selector.GetShapes();
            if (selectShapes != null && selectShapes.Count > 0)
            {
                foreach (var shape in selectShapes)
                {
                    listDatas.Add(shape);
                }
            }
            MargeGeoData();
            this.Close();
        }

        private void MargeGeoData()
        {

            SGeoGroup parent = sviewControl.GetGeometryModelManager().GetRoot();
            SGeoGroup sGeoGroup = new SGeoGroup();
            // The name is a fixed prefix followed by the number of groups under the root, and the
            // ID is the current DateTime tick count.
            sGeoGroup.SetName("合并分组_" + sviewControl.GetGeometryModelManager().getGroupCount(parent));
            sGeoGroup.SetID(Convert.ToUInt64(DateTime.Now.Ticks));
            sGeoGroup.Mark = "BaseGeoGroup";
            EditObjectToPane("TeamworkPage", parent.GetName(), "", sGeoGroup, (int)EditGeoControl.TabType.Create);

            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(sGeoGroup);
            foreach (var geoData in listDatas)
            {
                // Items that are neither ScanBody nor SBaseGeoData keep parent ID 0 for the lookup
                // below.
                ulong parentId = 0;
                if (geoData is ScanBody)
                {
                    parentId = (geoData as ScanBody).GetParentID();
                }
                else if (geoData is SBaseGeoData)
                {
                    parentId = (geoData as SBaseGeoData).GetParentID();
                }
                SGeoGroup geoParent = (SGeoGroup)sviewControl.GetGeometryModelManager().GetGeoDataByID(parentId);
                if (geoParent != null)
                {
                    sviewControl.GetGeometryModelManager().MoveTo(sGeoGroup.GetID(), geoData);
                    EditObjectToPane("TeamworkPage", geoParent.GetName(), "", geoData, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE);
                    EditObjectToPane("TeamworkPage", sGeoGroup.GetName(), "", geoData, (int)EditGeoControl.TabType.Create);
                }
            }
            sviewControl.Selector.Clear();
        }
    }
}
