/*
 * The shape kinds the native viewer's SelectTempShape picks, and its pre-select modes. The
 * values are the viewer's shape-type numbers (the same literals the measure plugin passes).
 */
namespace MIROVIA.SView.Base.Interaction
{
    public enum INTERACTIVE_SELECT_TYPE
    {
        /// <summary>
        /// 特征点
        /// </summary>
        INTERACTIVE_SELECT_FEATURE = -2,
        /// <summary>
        /// 点（坐标）
        /// </summary>
        INTERACTIVE_SELECT_DESIGNER_POINT = -1,
        /// <summary>
        /// 不选择
        /// </summary>
        INTERACTIVE_SELECT_NONE = 0,
        /// <summary>
        /// 线（边）
        /// </summary>
        INTERACTIVE_SELECT_DESIGNER_LINE = 1,
        /// <summary>
        /// 面
        /// </summary>
        INTERACTIVE_SELECT_DESIGNER_ENTITY = 2,
        /// <summary>
        /// 模型
        /// </summary>
        INTERACTIVE_SELECT_MODEL = 4
    }

    public enum SELECT_TYPE_PRE_SELECT
    {
        /// <summary>
        /// 不预选
        /// </summary>
        PRESELECT_TYPE_NONE = 0
    }
}
