namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 内存检测：属于一个 SViewControl（内存状态由 SViewControl.GetMemoryRealTimeState 读取）
    /// </summary>
    public class MemoryDetector
    {
        private SViewControl _viewControl;

        public MemoryDetector(SViewControl viewControl)
        {
            _viewControl = viewControl;
        }
    }
}
