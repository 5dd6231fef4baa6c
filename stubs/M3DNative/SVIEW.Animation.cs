/*
 * Stands in for the native view and model functions that the animation plugin (001) reaches through
 * M3DCLI: the scene's bounding box, the orthographic camera size, the tool models of the tool
 * library (read from a file and tagged in the view) and a model's placement id and total bounding
 * box. Like SVIEW.cs: nothing is read or computed, so no model, box or size is given back (null or
 * zero) and adding a tool model fails.
 */
public abstract unsafe partial class NativeModule
{
    public static M3D.BoundingBox* Viewer_GetSceneBox(SVIEW.View* self) { return null; }
    public static void Viewer_GetCameraOrthoSize(SVIEW.View* self, float* width, float* height) { *width = 0.0f; *height = 0.0f; }
    public static M3D.Model* Viewer_ReadSingleModel(SVIEW.View* self, sbyte* filePath) { return null; }
    public static bool Viewer_AddSVLTool(SVIEW.View* self, M3D.Model* model, sbyte* tag) { return false; }
    public static void Viewer_RemoveSVLTool(SVIEW.View* self, sbyte* tag) { }

    public static int Model_GetPlcId(M3D.Model* self) { return 0; }
    public static M3D.BoundingBox* Model_GetTotalBoundingBox(M3D.Model* self) { return null; }
}
