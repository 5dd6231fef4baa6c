/*
 * Shared declarations for the animation commands: a settings record for a motion tool, the result
 * codes that command pages report back, and the delegate signatures those pages use to pass their
 * results to the commands.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Motion mode and entry direction are integers, while the reciprocating, circle, pitch and
    /// screw parameters are all kept as strings.
    /// </summary>
    public struct ToolSettingStruct
    {
        public int nMotionMode;
        public int nEnterDirection;
        public string strReciprocatingAngle;
        public string strReciprocatingFrequency;
        public string strReciprocatingDistance;
        public string strCircleNumber;
        public string strPitch;
        public string strScrewDistance;
    }; 
    
    /// <summary>
    /// 命令对话框（在WorkshopsPage中）通过PassResultHandler返回的结果
    /// </summary>
    public enum ReturnCode
    {
        /// <summary>
        /// Handlers receive these as plain int values, so commands compare them with a cast, as in
        /// (int)ReturnCode.Cancel.
        /// </summary>
        OK = 0,
        Cancel = 1
    }

    public delegate void PassResultHandler(object sender, int result);
    public delegate void ResultHandler(object sender, int result);
    public delegate void SReferenceAnimationControlShowWarn(string strWarn);

    public delegate void SCopyAnimationCommandShowWarn(string strWarn);
    public delegate void SetRefAnimationHandler();
    public delegate void PassCreateStepResultHandler(string strName, bool bRecCamState, bool bRecInsState, bool bRecOnlySelInsState, int result);
    public delegate void AnimationPropertyPassResultHandler(object sender, int result, string strAniName, string strDesc);

    public delegate void AnimationSelectedEventHandler(object sender, AnimationSelectedEventArgs args);
    public delegate void PlayRangePassResultHandler(object sender, int iResult, bool bSetRange, float fBeginTick, float fEndTick);
}
