/*
 * Builds one light from the JSON set through LightJson. It applies the name, intensity, flags,
 * position, color and rotation, turns the light on, adds it to the light manager, exposes its ID
 * through LightId, and lists it on the TeamworkPage pane. OnExecute fetches the control, runs
 * CreateLight, and then closes.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using System.Windows;
using UnDoCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 创建灯光
    /// </summary>
    public class API_SLightCreateCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;

        /// <summary>
        /// Starts empty, which JObject.Parse rejects by throwing, so LightJson must be set before
        /// execution.
        /// </summary>
        private string strJson = "";
        /// <summary>
        /// Stays empty until a light has been added.
        /// </summary>
        private string lightId = "";
        #endregion

        #region Interface Parameter
        public string LightJson
        {
            set { strJson = value; }
        }

        public string LightId
        {
            get { return lightId; }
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
            CreateLight();
            Close();
        }

        /// <summary>
        /// 创建灯光
        /// </summary>
        private void CreateLight()
        {
            // Expected keys are type, name, Intensity, lightColor (4 numbers), lightPosition (3),
            // lightRotation (4), castShadow, showSimpleSign, showAllSign and visible. A missing
            // numeric or boolean key makes its explicit cast throw, and a missing array fails on
            // indexing, so every key except name is required.
            JObject lightNode = JObject.Parse(strJson);
            if (lightNode == null)
            {
                return;
            }
            JArray lightColor = null;
            SLightManager lightManager = sviewControl.LightManager;
            int nLightType = (int)(lightNode["type"]);
            string lightName = (string)lightNode["name"];
            float lightIntensity = (float)(lightNode["Intensity"]);
            lightColor = (JArray)lightNode["lightColor"];
            JArray lightPosition = (JArray)lightNode["lightPosition"];
            JArray lightRotation = (JArray)lightNode["lightRotation"];
            bool castShadow = (bool)(lightNode["castShadow"]);
            bool showSimpleSign = (bool)(lightNode["showSimpleSign"]);
            bool showAllSign = (bool)(lightNode["showAllSign"]);
            bool visible = (bool)(lightNode["visible"]);

            // The light is created from its numeric type code and fully configured before AddLight
            // hands it to the manager.
            SLight createLight = lightManager.CreateLight(nLightType);
            // Without a name, the light keeps whatever name CreateLight gave it.
            if (lightName != null)
            {
                createLight.SetName(lightName);
            }
            createLight.SetIntensity(lightIntensity);
            createLight.SetVisible(visible);
            createLight.SetShowAllSign(showAllSign);
            createLight.SetShowSimpleSign(showSimpleSign);
            createLight.SetCastShadow(castShadow);

            createLight.SetWorldPosition((float)lightPosition[0], (float)lightPosition[1], (float)lightPosition[2]);
            // Color takes four components and rotation four quaternion components, each read as
            // float in array order.
            Color tempColor = new Color((float)lightColor[0], (float)lightColor[1], (float)lightColor[2], (float)lightColor[3]);
            createLight.SetLightColor(tempColor);
            Quaternion tempRotation = new Quaternion((float)lightRotation[0], (float)lightRotation[1], (float)lightRotation[2], (float)lightRotation[3]);
            createLight.SetWorldRotation(tempRotation);
            createLight.IsTurnOn(true);

            lightManager.AddLight(createLight);
            // The ID is stored as text so the caller can read it through LightId after the command
            // returns.
            lightId = createLight.GetID().ToString();

            EditObjectToPane("TeamworkPage", MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_Light"), "", createLight, (int)SPaneEditType.ADD, true);
        }
    }
}
