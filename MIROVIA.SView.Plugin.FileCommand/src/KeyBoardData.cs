namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 快捷键列表中的一行：菜单显示名称、快捷键、菜单对应的命令
    /// </summary>
    public class KeyBoardData
    {
        public string CommandName { get; set; }
        public string KeyBoardName { get; set; }
        public string LabelCommand { get; set; }
    }
}
