namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 属性显示的语言（属性列表中以枚举名保存）
    /// </summary>
    public enum LanguageOpt
    {
        中文,
        英文,
    }
}
