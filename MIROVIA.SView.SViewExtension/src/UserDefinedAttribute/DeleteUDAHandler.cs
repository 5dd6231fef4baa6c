namespace MIROVIA.SView.SViewExtension.UserDefinedAttribute
{
    /// <summary>
    /// 删除自定义属性
    /// </summary>
    /// <param name="iInstanceID">实例ID</param>
    public delegate void DeleteUserDefinedAttributeHandler(int iInstanceID);

    /// <summary>
    /// 添加新的自定义属性
    /// </summary>
    /// <param name="iInstanceID">uda的id</param>
    public delegate void AddUserDefinedAttributeHandler(int iInstanceID);
}
