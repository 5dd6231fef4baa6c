namespace MIROVIA.SView.Base.NoteCommand
{
    /// <summary>
    /// 批注命令类型
    /// </summary>
    public enum NoteCommandType
    {
        /// <summary>
        /// 无
        /// </summary>
        NOTE_NONE = 0,
        /// <summary>
        /// 添加批注
        /// </summary>
        NOTE_ADD = 1,
        /// <summary>
        /// 编辑批注
        /// </summary>
        NOTE_EDIT = 2
    }
}
