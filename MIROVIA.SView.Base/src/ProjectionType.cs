namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 相机投影方式，与 GetCameraProjectionType() 的返回值比较（取值同 SViewParameters.OrthoMode/PerspectiveMode）
    /// </summary>
    public static class ProjectionType
    {
        /// <summary>
        /// 平行（正交）投影
        /// </summary>
        public const int Parallel = SViewParameters.OrthoMode;
    }
}
