/*
 * Moves the geo data items in SourceModels into TargetModel when the target is a virtual group,
 * recording each move in the TeamworkPage pane as a delete under the old group and a create under
 * the target; any other target leaves everything in place. Callers set both properties before
 * execution, and OnExecute closes the command as soon as the moves finish.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.GeometryModel;
using M3DCLI;
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class SGeoDataDragCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private List<Object> listDragDatas;
        private SBaseGeoData _targetData;

        public List<object> SourceModels { get { return listDragDatas; } set { listDragDatas = value; } }

        public SBaseGeoData TargetModel { get { return _targetData; } set { _targetData = value; } }

        public SGeoDataDragCommand():base()
        {
            listDragDatas = new List<object>();
        }
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            ModelDrag();
            this.Close();
        }

        private void ModelDrag()
        {
            DeleteChildModel(ref listDragDatas);
        }

        private void DeleteChildModel(ref List<object> listDatas)
        {
            if (listDatas.Count <= 0)
            {
                return;
            }
            else
            {
                foreach (var geoData in listDatas)
                {
                    // The target check sits inside the loop, so a non-group target still walks the
                    // list but moves nothing.
                    if (_targetData != null && _targetData.GetType() == ShapeType.VIRTUAL_GROUP)
                    {
                        // Items of neither type keep parent ID 0.
                        ulong parentId = 0;
                        if (geoData is ScanBody)
                        {
                            parentId = (geoData as ScanBody).GetParentID();
                        }
                        else if (geoData is SBaseGeoData)
                        {
                            parentId = (geoData as SBaseGeoData).GetParentID();
                        }
                        // The old parent is looked up before MoveTo, so the delete entry names the
                        // group the item was in.
                        SGeoGroup geoParent = (SGeoGroup)sviewControl.GetGeometryModelManager().GetGeoDataByID(parentId);

                        sviewControl.GetGeometryModelManager().MoveTo(_targetData.GetID(), geoData);
                        EditObjectToPane("TeamworkPage", geoParent.GetName(), "", geoData, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE);
                        EditObjectToPane("TeamworkPage", _targetData.GetName(), "", geoData, (int)EditGeoControl.TabType.Create);
                    }
                }
            }
        }
    }
}
