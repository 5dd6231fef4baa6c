/*
 * Holds one shared item as read from a data contract (typically JSON) and exposes extra read-only
 * values for the screen. Image URLs fall back to packaged images when empty, and the like line and
 * megabyte size are rebuilt from the raw fields on every read. Only likeStr raises a change
 * notification; the other properties don't notify.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace MIROVIA.SViewDesigner.Frame
{
    /// <summary>
    /// Only members marked DataMember are read or written, each under the key given in Name.
    /// </summary>
    [DataContract]
    public class ShareResources : INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// Public fields rather than properties, but DataMember still includes them in
        /// serialization.
        /// </summary>
        [DataMember(Name = "comments")]
        public List<ShareComments> comments;

        [DataMember(Name = "likenames")]
        public List<ShareLikeNames> likenames;

        [DataMember(Name = "share_id")]
        public string share_id { get; set; }

        [DataMember(Name = "sn")]
        public string sn { get; set; }

        [DataMember(Name = "user_id")]
        public string user_id { get; set; }

        [DataMember(Name = "user_img")]
        public string user_img { get; set; }
        /// <summary>
        /// Returns user_img, or the default user icon when it is null, empty or whitespace.
        /// </summary>
        public string iconSafeImgUrl
        {
            get
            {
                string safeImgUrl = user_img;
                if (string.IsNullOrWhiteSpace(safeImgUrl))
                {
                    safeImgUrl = @"pack://application:,,,/SViewDesigner;Component/Image/default_icon_user.png";
                }
                return safeImgUrl;
            }
        }

        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "user_nickname")]
        public string user_nickname { get; set; }

        [DataMember(Name = "image")]
        public string image { get; set; }
        string _likeStr;
        /// <summary>
        /// The getter always rebuilds the text from likenames and overwrites _likeStr, so a value
        /// passed to the setter is replaced on the next read; the setter only serves to raise the
        /// notification.
        /// </summary>
        public string likeStr
        {
            get
            {
                string likeText = "";
                // Expects likenames to be set. An empty list gives "". For names A and B the
                // result is "❤A,B": the heart is added once, before the first name.
                for (int i = 0; i < likenames.Count; i++)
                {
                    var item = likenames[i];
                    if (i == 0)
                    {
                        likeText = string.Format("❤{0}", item.like_user_name);
                    }
                    else
                    {
                        likeText = string.Format("{0},{1}", likeText, item.like_user_name);
                    }
                }
                _likeStr = likeText;
                return _likeStr;
            }
            set { _likeStr = value; OnPropertyChanged("likeStr"); }
        }

        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            // Without this check, raising the event with no subscribers would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public string modelSafeImgUrl
        {
            get
            {
                // Falls back to the loading image when image is blank.
                string safeImgUrl = image;
                if (string.IsNullOrWhiteSpace(safeImgUrl))
                {
                    safeImgUrl = @"pack://application:,,,/SViewDesigner;Component/Image/isloading.jpg";
                }
                return safeImgUrl;
            }
        }

        [DataMember(Name = "size")]
        public string size { get; set; }
        public string sizeStr
        {
            get
            {
                // Reads file_size, not size, using the current culture. For example, "1572864" /
                // 1024 / 1024 = 1.5, which is shown as "1.50M". A null or non-numeric value throws
                // when this is read.
                var sizeInMegabytes = float.Parse(this.file_size) / 1024.0f / 1024.0f;
                return string.Format("{0}M", sizeInMegabytes.ToString("F2"));
            }
        }

        [DataMember(Name = "share_type")]
        public string share_type { get; set; }

        [DataMember(Name = "show_type")]
        public string show_type { get; set; }

        [DataMember(Name = "title")]
        public string title { get; set; }

        [DataMember(Name = "desc")]
        public string desc { get; set; }
        #endregion
        [DataMember(Name = "share_time")]
        public string share_time { get; set; }

        [DataMember(Name = "file_size")]
        public string file_size { get; set; }

        [DataMember(Name = "file_name")]
        public string file_name { get; set; }

        [DataMember(Name = "file_md5")]
        public string file_md5 { get; set; }

        [DataMember(Name = "annotate_count")]
        public string annotate_count { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
