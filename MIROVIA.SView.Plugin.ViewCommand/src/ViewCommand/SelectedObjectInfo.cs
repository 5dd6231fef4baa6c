using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 查找结果列表中的一项：对象（视图为null）、名称、类型和ID
    /// </summary>
    public class SelectedObjectInfo
    {
        public SShape shape;

        public SelectedObjectInfo(SShape shape, string objectName, string objectType, int objectID)
        {
            this.shape = shape;
            ObjectName = objectName;
            ObjectType = objectType;
            ObjectID = objectID;
        }

        public string ObjectName { get; set; }

        public string ObjectType { get; set; }

        public int ObjectID { get; set; }
    }
}
