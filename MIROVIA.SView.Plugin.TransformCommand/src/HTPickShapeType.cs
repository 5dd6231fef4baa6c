namespace MIROVIA.SView.Plugin.TransformCommand
{
    /// <summary>
    /// 拾取类型（SViewControl.PickShapeType，传给Viewer.SelectShape的pickShapeType）
    /// </summary>
    public static class HTPickShapeType
    {
        //最小的三角面片（选面）
        public const int PickShape_Geom_Node = 0;
        //点（拾取三维点）
        public const int PickShape_3DPoint = 1;
        //线（独立的线和裸构造线）
        public const int PickShape_Geom_All = 2;
        //有效形状（非构造形状）
        public const int PickShape_Geom_Polygon = 3;
        //末级三角面片（选构件，视图默认的拾取类型）
        public const int PickShape_Shape = 4;
    }
}
