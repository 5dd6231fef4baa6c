namespace MIROVIA.SView.SViewExtension.Group
{
    /// <summary>
    /// 联动链接
    /// </summary>
    public class SLinkEvent
    {
        /// <summary>
        /// 链接ID
        /// </summary>
        public ulong LinkID
        {
            get;
            set;
        }

        /// <summary>
        /// 链接名字
        /// </summary>
        public string LinkName
        {
            get;
            set;
        }

        /// <summary>
        /// 链接类型
        /// </summary>
        public ulong LinkType
        {
            get;
            set;
        }
        
        /// <summary>
        /// 链接值
        /// </summary>
        public string LinkValue
        {
            get;
            set;
        }
    }
}
