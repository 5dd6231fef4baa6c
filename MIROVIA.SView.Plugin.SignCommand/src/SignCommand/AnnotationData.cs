/*
 * Holds an annotation's text, its leader line, envelope, stub and fixed flags, and its frame and
 * fill colors as WPF colors.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;
using System.Windows.Media;

namespace MIROVIA.SView.Plugin.SignCommand
{
    /// <summary>
    /// 批注CS端往C#段传数据的类
    /// </summary>
    public class AnnotationData
    {
        public string Text;
        public bool HaveLenderLine;
        public bool HaveEnvelope;
        public bool HaveStub;
        public bool Fixed;
        public System.Windows.Media.Color FrameColor;
        public System.Windows.Media.Color FillColor;
    }
}
