using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 组面板树的固定节点：根节点下一个“组”节点（Mark为"Group"），其子节点由组管理器中的组生成
    /// </summary>
    public class GroupInitData : ModelInitData
    {
        public GroupInitData()
            : base("模型", false)
        {
            IsExpanded = true;
            SetIcon("/Images/icon_asm.png");
            ModelInitData groupData = new ModelInitData(ControlResource.FindString("Model_Group"), false);
            groupData.SetIcon("/Images/icon_asm.png");
            groupData.Mark = "Group";
            groupData.IsExpanded = true;
            Add(groupData);
        }
    }
}
