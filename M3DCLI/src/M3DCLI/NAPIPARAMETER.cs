/*
 * Numbered engine parameters, read and written through SViewParameters.Get/SetIntParameter(int, ...).
 */
namespace M3DCLI
{
    public enum NAPIPARAMETER
    {
        /// <summary>
        /// 最后读取的文件类型：1 其他格式，2 stl/ply，3 svl/svlx/svp，4 更新加载，6 ransac
        /// </summary>
        R_LAST_READ_FILE_TYPE = 0,
    }
}
