/*
 * A plain holder for five text values describing a hotspot: its name, its description and the
 * names of an attached view, animation and voice.
 */
namespace MIROVIA.SViewDesigner.HotSpotCommand
{
    public class HotspotData
    {
        /// <summary>
        /// Every value starts as "" rather than null.
        /// </summary>
        public HotspotData()
        {
            hotspotName = "";
            hotspotDescription = "";
            viewName = "";
            animationName = "";
            voiceName = "";
        }

        //ID
        public string hotspotName { get; set; }
        //描述
        public string hotspotDescription { get; set; }
        //场景中挂载相机名称
        public string viewName { get; set; }
        //场景中挂载动画名称
        public string animationName { get; set; }
        //场景中挂载语音名称
        public string voiceName { get; set; }
    }
}
