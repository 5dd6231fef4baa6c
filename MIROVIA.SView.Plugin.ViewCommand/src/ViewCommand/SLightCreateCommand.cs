using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 创建灯光（LightType取LightType的值）
    /// </summary>
    public class SLightCreateCommand : SAsyncCommand
    {
        #region private parameter
        private SViewControl sviewControl = null;
        private int lightType = (int)ViewCommand.LightType.Derectional;
        #endregion

        #region interface parameter
        /// <summary>
        /// 灯光类型
        /// </summary>
        public int LightType
        {
            set { lightType = value; }
            get { return lightType; }
        }
        #endregion

        protected override void OnAsyncExecute(string[] args)
        {
        }

        /// <summary>
        /// 命令开始的执行方法
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            SLightManager lightManager = sviewControl?.LightManager;
            SLight light = lightManager?.CreateLight(lightType);
            if (light != null)
            {
                light.IsTurnOn(true);
                lightManager.AddLight(light);
                sviewControl.Refresh();
                EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Light"), "", light, (int)SPaneEditType.ADD, true);
            }
            Close();
        }
    }
}
