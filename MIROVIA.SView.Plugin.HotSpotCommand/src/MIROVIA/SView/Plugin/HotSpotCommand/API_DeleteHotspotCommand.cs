/*
 * Deletes the hotspot whose ID was set through HotspotID, synchronously inside OnExecute. A single
 * undo record covers the steps: the hotspot's image is removed from the temporary models, the
 * hotspot is removed from its manager, and the TeamworkPage pane gets a DELETE merge. Result
 * becomes true only when every step finishes; a non-numeric ID, an unknown ID or any exception
 * leaves it false.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewExtension.HotSpot;
using UnDoCLI;
using M3DCLI;

namespace MIROVIA.SView.Plugin.HotSpotCommand
{
    class API_DeleteHotspotCommand : SAsyncCommand
    {
        #region 成员变量

        private SViewControl sviewControl = null;
        private string hotspotID = "";
        private bool bResult = false;
        #endregion

        #region 属性
        public string HotspotID
        {
            set
            {
                hotspotID = value;
            }
        }

        public bool Result
        {
            get
            {
                return bResult;
            }
        }
        #endregion

        #region 公开函数

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            DeleteHotspot();
            Close();
        }
        #endregion

        #region 私有函数

        /// <summary>
        /// 删除热点
        /// </summary>
        private void DeleteHotspot()
        {
            try
            {
                // Convert.ToInt32 throws on empty or non-numeric text, and the catch below ends
                // the command with Result false.
                int id = Convert.ToInt32(hotspotID);
                SHotSpot pSHotspot = sviewControl.SHotSpotManager.GetHotspot(id);
                // An ID the manager does not know ends the command with no changes and no undo
                // record.
                if (pSHotspot == null)
                {
                    return;
                }

                // The undo calls come before the actual removals, so the recorder is handed the
                // hotspot and its image while they are still held by their managers.
                CLIUnDoRecorder unDoRecorder = sviewControl.GetUnDoRecorder();
                unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_DeleteHotSpot"));
                unDoRecorder.DeleteObject(pSHotspot, sviewControl.SHotSpotManager);
                unDoRecorder.DeleteTempModel(pSHotspot.hotspotImage, sviewControl.GetNViewer().GetViewPtr());
                sviewControl.ModelManager.DeleteFromTemp(pSHotspot.hotspotImage);
                sviewControl.SHotSpotManager.DeleteHotspot(pSHotspot);
                // Closes the record opened by BeginRecord above, grouping the hotspot and image
                // deletions as one undo step.
                unDoRecorder.EndRecord(true);
 
                EditObjectToPane("TeamworkPage", ControlResource.FindString("hotspot"), "",
                    pSHotspot, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.DELETE, true);
                bResult = true;
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
