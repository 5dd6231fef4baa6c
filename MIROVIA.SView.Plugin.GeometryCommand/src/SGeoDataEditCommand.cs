/*
 * Applies one geo data edit chosen by EditeType. Value 2 renames BaseGeoData to Name and refreshes
 * its entry under its parent group in the TeamworkPage pane. Value 3 removes every selected
 * SBaseGeoData or ScanBody from the geometry tree along with its pane entry, and any other value
 * does nothing. OnExecute takes the geometry manager from the viewer first and closes the command
 * afterwards.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    class SGeoDataEditCommand : SAsyncCommand
    {
        private SViewControl sviewControl;
        private GeoPointControl _control;

        private string _parentName;
        private int _editType;
        private string _name;
        private SBaseGeoData _baseData;

        private MIROVIA.SView.Base.GeometryModel.GeometryModelManager geoManager;
        public SBaseGeoData BaseGeoData { get { return _baseData; } set { _baseData = value; } }
        public int EditeType { get { return _editType; } set { _editType = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            geoManager = sviewControl.GetGeometryModelManager();
            GeoDataEdit();
            this.Close();
        }

        private void GeoDataEdit()
        {
            // Any exception, such as a failed group cast, is written to the console and swallowed,
            // so the items after the failing one are skipped but the command still closes.
            try
            {
                if (EditeType == 2)
                {
                    BaseGeoData.SetName(Name);                  
                    _parentName = ((SGeoGroup)(geoManager.GetGeoDataByID(BaseGeoData.GetParentID()))).GetName();
                    EditObjectToPane("TeamworkPage", _parentName, "", BaseGeoData, (int)EditGeoControl.TabType.Edit);
                }
                else if (EditeType == 3)
                {
                    List<SShape> tSelShapes = sviewControl.Selector.GetShapes();
                    // Walking from the last index down keeps the indices still to visit valid if
                    // removal shrinks this selection list.
                    for (int i = tSelShapes.Count - 1; i >= 0; i--)
                    {
                        SShape shape = tSelShapes[i];
                        if (shape != null)
                        {
                            if (shape is SBaseGeoData)
                            {
                                SBaseGeoData baseGeoData = shape as SBaseGeoData;                                
                                // The parent group name is read before removal, while the item is
                                // still in the tree.
                                _parentName = ((SGeoGroup)(geoManager.GetGeoDataByID(baseGeoData.GetParentID()))).GetName();
                                geoManager.RemoveGeoDataTreeRoot(baseGeoData);
                                EditObjectToPane("TeamworkPage", _parentName, "", baseGeoData, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE);
                            }
                            else if (shape is ScanBody)
                            {
                                // Unlike plain geo data, a scan body's pane entry is deleted
                                // before the body leaves the tree.
                                ScanBody scanBody = shape as ScanBody;                               
                                _parentName = ((SGeoGroup)(geoManager.GetGeoDataByID(scanBody.GetParentID()))).GetName();
                                EditObjectToPane("TeamworkPage", _parentName, "", scanBody, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE);
                                geoManager.RemoveGeoDataTreeRoot(scanBody);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }
    }
}
