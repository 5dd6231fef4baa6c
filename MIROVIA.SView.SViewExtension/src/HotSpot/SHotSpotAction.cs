/*
 * Defines the actions a hotspot can carry. The base class holds an integer id and a free-form type
 * string, and each subclass adds the data for one kind of action: a URL with a byte array, part
 * names to highlight, animation play mode and IDs, a view ID, or description text. Subclass
 * constructors assign id and type themselves because the base declares no constructor.
 * SHotSpotActionType collects string names for action kinds.
 */
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.SViewExtension.HotSpot
{
    /// <summary>
    /// 热点动作类，用于触发热点
    /// </summary>
    public class SHotSpotAction
    {
        public int id {get; set;}
        

        /// <summary>
        /// Nothing here ties this value to the names in SHotSpotActionType, so any string is
        /// accepted.
        /// </summary>
        public string type { get; set; }

        public int GetId() { return id; }
        public string GetActionType() { return type; }


    }



    /// <summary>
    /// 打开网页
    /// </summary>
    public class SHotSpotOpenUrlAction : SHotSpotAction
    {
        private string url;
      
        private byte[] bytes;

        public string GetUrl() { return url; }

        /// <summary>
        /// Stores url and bytes as given, and GetUrl and GetByte hand back the same references.
        /// </summary>
        public SHotSpotOpenUrlAction(int id, string type, string url,byte[] bytes)
        {
            this.id = id;
            this.type = type;
            this.url = url;
            this.bytes = bytes;
        }
        public byte[] GetByte()
        {
            return bytes;
        }

    }

    /// <summary>
    /// 高亮部件
    /// </summary>
    public class SHotSpotHighLightPartAction : SHotSpotAction
    {
        /// <summary>
        /// The constructor replaces this initial empty list with its argument, so getParts returns
        /// the caller's own list, which may be null.
        /// </summary>
        private List<string> parts = new List<string>();

        public List<string> getParts() { return parts; }

        public SHotSpotHighLightPartAction(int id, string type, List<string> parts)
        {
            this.id = id;
            this.type = type;
            this.parts = parts;

        }

    }



    /// <summary>
    /// 打开动画
    /// </summary>
    public class SHotSpotOpenAniAction : SHotSpotAction
    {
        /// <summary>
        /// Process and step IDs are kept as strings here, while SHotSpot stores its animation
        /// process and step IDs as int.
        /// </summary>
        private String playMode;
        private string processID;
        private string stepID;

        public String GetStepID() { return stepID; }

        public String GetPlayMode() { return playMode; }
        public String GetProcessID() { return processID; }
        public SHotSpotOpenAniAction(int id, string type, String playMode, string processID,string stepID)
        {
            this.id = id;
            this.type = type;
            this.playMode = playMode;
            this.processID = processID;
            this.stepID = stepID;
            
        }
        
    }


    /// <summary>
    /// 切换视图类
    /// </summary>
    public class SHotSpotOpenViewAction : SHotSpotAction
    {
        int viewID;

        /// <summary>
        /// 获得视图ID
        /// </summary>
        /// <returns></returns>
        public int getViewID() { return viewID; }

        public SHotSpotOpenViewAction(int id, string type, int viewID)
        {
            this.id = id;
            this.type = type;
            this.viewID = viewID;
        }

    }

    /// <summary>
    /// 显示描述
    /// </summary>
    public class SHotSpotDescriptionAction : SHotSpotAction
    {
        string descriptionStr;

        public string getDescriptionStr() { return descriptionStr; }

        public SHotSpotDescriptionAction(int id, string type, string descriptionStr)
        {
            this.id = id;
            this.type = type;
            this.descriptionStr = descriptionStr;
        }
    }

    /// <summary>
    /// 动作类型
    /// </summary>
    public class SHotSpotActionType
    {
        public SHotSpotActionType()
        {
        }

        /// <summary>
        /// These are static but neither const nor readonly, so an assignment anywhere changes the
        /// value every later reader sees.
        /// </summary>
        public static string OPENFILE = "OpenFile";//打开本地文件
        public static string OPENWEB = "OpenWeb";//打开网页
        public static string OPENFTP = "OpenFtp";//打开FTP资源
        public static string OPENVIEW = "OpenView";//打开视图
        public static string SHOWNOTE = "ShowNote";//批注显示
        public static string PLAYANIMATION = "PlayAnimation";//动画播放
        public static string HIGHLIGHTPARTS = "HighlightParts";//部件高亮

        public static string SHOWDESCRIPTION = "ShowDescription";//描述显示
    }



}
