/*
 * Describes one model source, either a local file path or a remote URL with request options, and
 * also serves as its identity. ToJson serializes the instance once and caches the text, which
 * Commucator uses as its dictionary key. ToJson1 builds the request payload sent when a shared
 * server address is configured.
 */
using MIROVIA.SView.Base.Utils;
using Log4N;
using M3DCLI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace MIROVIA.SView.Base.Loader
{
    public class PlatformInfo
    {
        public  const int NativeFile=0;
        public const int RemoteFile=1;
    
        /// <summary>
        /// A new instance counts as remote unless Type is changed.
        /// </summary>
        private int _type = RemoteFile;



        [DataMemberAttribute]
        public string userName = "";

        [DataMemberAttribute]
        public string projectCode = "";

        [DataMemberAttribute]
        public string fileName = "";

        [DataMemberAttribute]
        public string assebmlyName = "";

        [DataMemberAttribute]
        public string parameters = "";

        [DataMemberAttribute]
        public string urlPath = "";

        /// <summary>
        /// Cache for ToJson. Once filled, later field changes no longer change the text or the key
        /// derived from it.
        /// </summary>
        private string jsonKey = null;

        [DataMemberAttribute]
        public bool bGet;

         public Dictionary<string, string> dicString;

        public int Type 
        {
            get { return _type; }
            set{_type=value;}
        }

        public string ToJson()
        {
            if (this.jsonKey == null) 
            {
                jsonKey = JSONHelper.GetJson<PlatformInfo>(this);
            }
            return jsonKey;
        }
        /// <summary>
        /// Returns fileName, assebmlyName, every dicString entry, and the encoded domain and login
        /// names. A failure while copying dicString, including a null dictionary, is only logged,
        /// and the remaining fields are still added.
        /// </summary>
        public string ToJson1()
        {
            JObject jo = JObject.FromObject(new { fileName = this.fileName, assebmlyName = this.assebmlyName });
            try
            {
                foreach (KeyValuePair<string, string> kv in dicString)
                {
                    jo.Add(kv.Key, new JValue(kv.Value));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("传入参数，Other参数出错。。");
            }

             String domain = SystemInfoHelper.UserDomainName();
             byte[] bytes = Encoding.UTF8.GetBytes(domain);
             domain = Encoding.UTF8.GetString(bytes);  
            // Each name is wrapped as "H" + Base64 + "T", Base64-encoded again, and any '='
            // padding is turned into '-'.
            domain = "H" + Base64Helper.StringToBase64(domain) + "T";
            domain = Base64Helper.StringToBase64(domain);
            domain=Regex.Replace(domain, "=", "-", System.Text.RegularExpressions.RegexOptions.None);
            jo.Add("UserDomainName", new JValue(domain));

            string name = SystemInfoHelper.UserName();
            byte[] bytes2 = Encoding.UTF8.GetBytes(name);
            name = Encoding.UTF8.GetString(bytes2);  
            name = "H" + Base64Helper.StringToBase64(name)+"T";
            name = Base64Helper.StringToBase64(name);
            name=Regex.Replace(name, "=", "-", System.Text.RegularExpressions.RegexOptions.None);
            jo.Add("LoginUserName", new JValue(name));
            return jo.ToString();
        }
    }

}
