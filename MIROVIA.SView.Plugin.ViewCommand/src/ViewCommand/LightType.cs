using M3DCLI;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    /// <summary>
    /// 灯光类型（取值同SLight的灯光类型常量）
    /// </summary>
    public enum LightType
    {
        //场景（环境）光
        Scene = SLight.AMBIENT_LIGHT,
        //方向光
        Derectional = SLight.DIRECTION_LIGHT,
        //点光源
        Positional = SLight.POINT_LIGHT,
        //聚光灯
        Spot = SLight.SPOT_LIGHT
    }
}
