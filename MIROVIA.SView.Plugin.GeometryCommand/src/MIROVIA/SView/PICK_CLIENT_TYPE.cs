namespace MIROVIA.SView
{
    /// <summary>
    /// 预选处理结果（OnPreSelected 的返回值，与 SViewControl.DragMask.ValueChanged 相同：事件已处理）
    /// </summary>
    public enum PICK_CLIENT_TYPE
    {
        OK = 1
    }
}
