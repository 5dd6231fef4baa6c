using System.Windows.Input;

namespace MIROVIA.SView.ControlData
{
    /// <summary>
    /// 最近文档列表中的一项：Label为文件路径，Index为序号，Command打开该文件
    /// </summary>
    public class RecentDocumentData : ControlData
    {
        public int Index { get; set; }

        public ICommand Command { get; set; }
    }
}
