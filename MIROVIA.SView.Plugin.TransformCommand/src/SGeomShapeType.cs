namespace MIROVIA.SView.Plugin.TransformCommand
{
    /// <summary>
    /// 拾取的几何类型（SViewControl.PickGeoType）
    /// </summary>
    public enum SGeomShapeType
    {
        GeoType_UnKnown = 0,
        GeoType_LinearRing = 1
    }
}
