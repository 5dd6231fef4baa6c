/*
 * Named strings for link action kinds; SLinkOpenViewAction reports OPENVIEW and SLinkOpenAniAction
 * reports PLAYANIMATION as their action type.
 */
namespace MIROVIA.SView.SViewExtension.Link
{
    public class SLinkActionType
    {
        public SLinkActionType()
        {
        }
        public static string OPENFILE = "OpenFile";
        public static string OPENWEB = "OpenWeb";
        public static string OPENFTP = "OpenFtp";
        public static string OPENVIEW = "OpenView";
        public static string SHOWNOTE = "ShowNote";
        public static string PLAYANIMATION = "PlayAnimation";
        public static string HIGHLIGHTPARTS = "HighlightParts";
        public static string SHOWDESCRIPTION = "ShowDescription";
    }
}
