namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 权限类型：SViewControl.PermissionType 只保存并返回它，尚无调用者读取具体的取值
    /// </summary>
    public enum PermissionType
    {
    }
}
