/*
 * The engine's draw modes as the designer stores them (SViewDesignerParameters.RenderMode, handed to
 * Viewer.SetDrawMode): the values of the option dialog's render mode list.
 */
namespace M3DCLI
{
    public static class M3DRenderMode
    {
        public const int EmNormal = 0;          //实体
        public const int EmTranslucent = 1;     //半透明
        public const int EmFrame = 3;           //线框
        public const int EmBreakLine = 4;       //实体带边线
        public const int EmTriline = 5;         //隐藏线
    }
}
