namespace MIROVIA.SView.Base.MeasureCommand
{
    /// <summary>
    /// 测量命令类型（取值与测量插件的 MeasureCommandType 相同）
    /// </summary>
    public enum MeasureCommandType
    {
        /// <summary>
        /// 无
        /// </summary>
        MEASURE_NONE = 0,
        /// <summary>
        /// 距离
        /// </summary>
        MEASURE_DISTANCE = 5,
        /// <summary>
        /// 属性
        /// </summary>
        MEASURE_PROPERTY = 7,
        /// <summary>
        /// 文字注释
        /// </summary>
        MEASURE_TEXT_NOTE = 9,
        /// <summary>
        /// 语音注释
        /// </summary>
        MEASURE_VOICE_NOTE = 10,
        /// <summary>
        /// 编辑测量
        /// </summary>
        MEASURE_EDIT = 11,
        /// <summary>
        /// 序号
        /// </summary>
        MEASURE_SEQUENCE_NUM = 13
    }
}
