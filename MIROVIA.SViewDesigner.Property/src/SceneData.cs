namespace MIROVIA.SViewDesigner.Property
{
    /// <summary>
    /// 场景属性数据（PropertyPage.SetSceneData）
    /// </summary>
    public class SceneData
    {
    }
}
