/*
 * Removes lights by ID. LightIDs holds semicolon-separated IDs, and each matching light is removed
 * from the light manager and from the TeamworkPage pane. Result reports whether at least one light
 * was removed, and OnExecute runs the deletion once and closes.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using System;
using System.Text.RegularExpressions;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 删除灯光
    /// </summary>
    public class API_SLightDeleteCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;

        private string lightIDs = "";
        private bool bRet = false;
        #endregion

        #region Interface Parameter
        public string LightIDs
        {
            set { lightIDs = value; }
        }

        public bool Result
        {
            get { return bRet; }
        }
        #endregion

        /// <summary>
        /// 命令的异步执行方法
        /// </summary>
        /// <param name="args">参数</param> ;
        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            DeleteLights();
            Close();
        }

        /// <summary>
        /// 删除灯光
        /// </summary>
        private void DeleteLights()
        {
            // Splitting on ';' yields empty parts for doubled or trailing separators: "3;;7;"
            // gives 3, empty, 7, empty, and the empty parts are skipped. IgnoreCase has no effect
            // on a semicolon.
            string[] strLightIdList = Regex.Split(lightIDs, ";", RegexOptions.IgnoreCase);
            foreach (string strLightId in strLightIdList)
            {
                if (string.IsNullOrEmpty(strLightId))
                {
                    continue;
                }
                // IDs are compared as text, so each ID must equal the light's ID text exactly. IDs
                // that match no light are passed over without notice.
                SLight light = sviewControl.LightManager.Lights.Find(l => l.GetID().ToString() == strLightId);
                if (light != null)
                {
                    sviewControl.LightManager.RemoveLight(light);
                    EditObjectToPane("TeamworkPage", MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_Light"), "", light, (int)SPaneEditType.REMOVE, true);
                    // Set on any success and never reset, so one match among several misses still
                    // reports true.
                    bRet = true;
                }
            }
        }
    }
}
