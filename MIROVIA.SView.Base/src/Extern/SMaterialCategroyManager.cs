/*
 * Keeps a name-keyed table of material category records that is filled from a JSON file, edited in
 * memory and written back in the same shape. Load clears the table, reads the file at Path as
 * UTF-8 and turns each entry of the "materialCategroys" array into a record with its category
 * strings and a list of detail records. Write rebuilds that array from the table and overwrites
 * the file at Path. AddMaterialCategroyData inserts or replaces whole records, while
 * UpdateMaterialCategroyData only swaps the detail category lists of records already present.
 * Setting Path before Load or Write points both at another file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using M3DCLI;
using System;
using System.Linq;

namespace MIROVIA.SView.Base.Extern
{
    public class SMaterialCategroyManager
    {

        /// <summary>
        /// Keyed by record name; a later entry with the same name replaces the earlier one, both
        /// when loading and when adding.
        /// </summary>
        private Dictionary<string, SMaterialCategroyData> m_templateMaterials;

        /// <summary>
        /// Default file under the application base directory; Load and Write both read it through
        /// the Path property, so setting Path changes both.
        /// </summary>
        private String path = System.AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialCategroy.material";


        private SResourceManager resourceManager;

        /// <summary>
        /// Returns the live dictionary, so changes made through it are what Write saves.
        /// </summary>
        public Dictionary<string, SMaterialCategroyData> TemplateMaterials
        {
            get { return m_templateMaterials; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="resmgr"></param>
        public SMaterialCategroyManager(SResourceManager resmgr)
        {
            resourceManager = resmgr;
            m_templateMaterials = new Dictionary<string, SMaterialCategroyData>();
        }

        /// <summary>
        /// 加载材质模板
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {

            // Never reassigned, so Load returns true or throws (missing file, invalid JSON or a
            // missing key).
            Boolean result = true;
            // Clearing first drops records added or updated since the last load; a Load that
            // throws partway leaves only the entries processed so far.
            m_templateMaterials.Clear();

            //配置文件内容
            string configJson = ReadFile(Path);

            JObject jObject = JObject.Parse(configJson);

            // The root must hold a "materialCategroys" array; if the key is absent, the indexer
            // gives null and the foreach throws.
            JArray materials = (JArray)jObject["materialCategroys"];

            foreach (JObject materialObject in materials)
            {
                ProcessMaterial(materialObject);
            }

            return result;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string ReadFile(string path)
        {
            // Reads the whole file as UTF-8 text, the encoding Load expects; the file must exist.
            StreamReader file = new StreamReader(path, System.Text.Encoding.UTF8);
            var txt = file.ReadToEnd();
            file.Close();
            return txt;
        }

        /// <summary>
        /// 处理类别数据
        /// </summary>
        /// <param name="materialObject"></param>
        private void ProcessMaterial(JObject materialObject)
        {
            // Builds one record from an entry shaped as {"name", "displayName", "categroy": [...],
            // "detailMaterial": [...]}, which is the shape Write produces; a missing key yields
            // null and the ToString, ToArray or foreach on it throws.
            SMaterialCategroyData materialCategroy = new SMaterialCategroyData();

            string key = materialObject["name"].ToString();
            materialCategroy.Name = key;

            materialCategroy.DisplayName = materialObject["displayName"].ToString();

            JArray detailMaterials = (JArray)materialObject["detailMaterial"];

            JToken[] categroyList = materialObject["categroy"].ToArray();

            // Each element goes through JToken's explicit string conversion, so the elements must
            // be JSON primitive values; a nested object or array throws.
            foreach (string categroy in categroyList)
            {
                materialCategroy.CategroyList.Add(categroy);
            }

            foreach (JObject detailObject in detailMaterials)
            {
                SMaterialCategroyDeatilData detailData = ProcessCategoryData(detailObject);
                materialCategroy.DetailList.Add(detailData);
            }

            // Index assignment rather than Add, so a duplicate name in the file overwrites the
            // earlier record instead of throwing.
            m_templateMaterials[key] = materialCategroy;
        }

        /// <summary>
        /// 处理类别数据
        /// </summary>
        /// <param name="materialObject"></param>
        private SMaterialCategroyDeatilData ProcessCategoryData(JObject materialObject)
        {
            // Builds one detail record from {"detailName", "displayDetailName", "detailCategroy":
            // [...]}; all three keys must be present.
            SMaterialCategroyDeatilData materialCategroy = new SMaterialCategroyDeatilData();

            string detailName = materialObject["detailName"].ToString();
            materialCategroy.DetailName = detailName;

            materialCategroy.DisplayDetailName = materialObject["displayDetailName"].ToString();

            JToken[] detailCategroyList = materialObject["detailCategroy"].ToArray();

            foreach (string categroy in detailCategroyList)
            {
                materialCategroy.DetailCategroyList.Add(categroy);
            }

            return materialCategroy;
        }


        /// <summary>
        /// 添加类别模板
        /// </summary>
        /// <param name="categroyData"></param>
        /// <returns></returns>
        public bool AddMaterialCategroyData(SMaterialCategroyData categroyData)
        {
            // Never reassigned; the method returns true.
            Boolean result = true;

            string key = categroyData.Name;

            // Inserts or replaces by Name; the Dictionary indexer throws ArgumentNullException if
            // Name is null.
            m_templateMaterials[key] = categroyData;

            return result;
        }

        /// <summary>
        /// 更新类别模板
        /// </summary>
        /// <param name="categroyData"></param>
        /// <returns></returns>
        public void UpdateMaterialCategroyData(SMaterialCategroyData categroyData)
        {
            // Only a stored record with the same Name is touched; an unknown name is ignored, and
            // the stored DisplayName and CategroyList are left unchanged.
            string key = categroyData.Name;

            if (m_templateMaterials.ContainsKey(key))
            {

                SMaterialCategroyData data = m_templateMaterials[key];
                if (data != null)
                {

                    // Walks the stored details, not the incoming ones. Details found only in
                    // categroyData are not added, and stored details with no match keep their
                    // lists. Example: stored A and B, incoming A and C, so only A's list is
                    // replaced.
                    foreach (SMaterialCategroyDeatilData originalDetailData in data.DetailList)
                    {
                        // If several incoming details share a name, the first one is used.
                        SMaterialCategroyDeatilData modifiedData = categroyData.DetailList.FirstOrDefault(p => p.DetailName == originalDetailData.DetailName);
                        if (modifiedData != null)
                            originalDetailData.DetailCategroyList = modifiedData.DetailCategroyList;
                    }
                }
            }
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <returns></returns>
        public Boolean Write()
        {
            // Never reassigned; Write returns true or throws.
            Boolean result = true;

            JObject jObject = new JObject();

            ////写入到文件中
            JArray categroyDatas = new JArray();

            // 遍历类别
            foreach (KeyValuePair<string, SMaterialCategroyData> attr in m_templateMaterials)
            {
                // The dictionary key, not value.Name, is written as "name"; both Load and
                // AddMaterialCategroyData key by name, so they agree.
                string key = attr.Key;
                SMaterialCategroyData value = attr.Value;

                // 创建一个属性表
                var jProperties = new JObject();

                // These property names mirror the ones ProcessMaterial and ProcessCategoryData
                // read, so the written file can be loaded again.
                jProperties.Add("name", key);
                jProperties.Add("displayName", value.DisplayName);

                JArray jArray = new JArray();
                foreach (string categroy in value.CategroyList)
                {
                    jArray.Add(categroy);
                }
                jProperties.Add("categroy", jArray);

                //开始增加细分列表
                jArray = new JArray();

                // 遍历细分类别
                foreach (SMaterialCategroyDeatilData detailCategroy in value.DetailList)
                {
                    JObject jObjectDetail = new JObject();

                    JArray jArrayDetail = new JArray();

                    jObjectDetail.Add("detailName", detailCategroy.DetailName);

                    jObjectDetail.Add("displayDetailName", detailCategroy.DisplayDetailName);

                    foreach (string categroy in detailCategroy.DetailCategroyList)
                    {
                        jArrayDetail.Add(categroy);
                    }

                    jObjectDetail.Add("detailCategroy", jArrayDetail);

                    jArray.Add(jObjectDetail);
                }

                jProperties.Add("detailMaterial", jArray);


                categroyDatas.Add(jProperties);
            }

            jObject.Add("materialCategroys", categroyDatas);

            string baseInfo = jObject.ToString();

            // Replaces any existing file at Path; entries appear in dictionary enumeration order.
            File.WriteAllText(Path, baseInfo);

            return result;
        }

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }
    }
}
