/*
 * Holds a name-keyed table of material templates of three kinds (Phong, physically based and
 * MatCap) that is loaded from a JSON file, edited in memory and saved back. Load clears the table
 * and reads the file at Path as UTF-8. It hands each entry of the "materials" array to
 * ProcessMaterial, which asks the resource manager for a material of the matching kind under the
 * entry's name, fills it from the JSON fields and stores it. IsContainsMaterial,
 * AddMaterialTemplate, RemoveMaterialTemplate and UpdateMaterial all key on the material's GetName
 * value. Write serialises the table back to the same JSON shape, and bHasLoadded records whether a
 * Load has finished.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using M3DCLI;
using System;
using System.Linq;
using Color = SyriNex.Color;

namespace MIROVIA.SView.Base.Extern
{
    public class SMaterialTemplate
    {
        // 材质类型值
        private const int MaterialTypePhong = 1;
        /// <summary>
        /// These codes are matched against the "type" field of each file entry and against
        /// GetMaterialType() in UpdateMaterial; Write saves GetMaterialType() as "type", so the two
        /// must agree for a saved file to load back.
        /// </summary>
        private const int MaterialTypePbr = 2;
        private const int MaterialTypeMatCap = 4;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="resmgr"></param>
        public SMaterialTemplate(SResourceManager resmgr)
        {
            // Starts unloaded; among the shown methods, only a Load that finishes sets the flag to
            // true.
            bHasLoadded = false;
            resourceManager = resmgr;
            // Empty until Load or AddMaterialTemplate fills it.
            m_templateMaterials = new Dictionary<string, SMaterial>();
        }
        #endregion

        #region 公共属性

        /// <summary>
        /// Returns the live dictionary, so changes made through it are what Write saves.
        /// </summary>
        public Dictionary<string, SMaterial> TemplateMaterials
        {
            get { return m_templateMaterials; }
        }

        private Dictionary<string, SMaterial> m_templateMaterials;
        private SResourceManager resourceManager;

        /// <summary>
        /// The public setter lets callers reset the flag; Load is the only shown method that sets
        /// it.
        /// </summary>
        public bool bHasLoadded { get => _bHasLoadded; set => _bHasLoadded = value; }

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
        private bool _bHasLoadded;
        /// <summary>
        /// Default file under the application base directory; Load and Write both go through Path.
        /// </summary>
        private string path = System.AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialTemplate.material";


        #endregion

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string ReadFile(string path)
        {
            // Reads the whole file as UTF-8 text; the file must exist.
            StreamReader file = new StreamReader(path, System.Text.Encoding.UTF8);
            var txt = file.ReadToEnd();
            file.Close();
            return txt;
        }

        /// <summary>
        /// 加载材质模板
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {

            Boolean result = true;
            // Clearing first drops templates added in memory since the last save; a Load that
            // throws leaves a partial table.
            m_templateMaterials.Clear();

            //配置文件内容
            string configJson = ReadFile(Path);

            JObject jObject = JObject.Parse(configJson);

            // The root must hold a "materials" array; if the key is absent, the foreach over the
            // null result throws.
            JArray materials = (JArray)jObject["materials"];

            foreach (JObject materialObject in materials)
            {
                ProcessMaterial(materialObject);
            }
            // Reached only after every entry is processed, so a Load that throws does not set the
            // flag.
            bHasLoadded = true;
            return result;
        }

        /// <summary>
        /// 是否包含材质模板
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public bool IsContainsMaterial(SMaterial material)
        {

            // Never reassigned, so Load returns true or throws.
            Boolean result = false;

            // Matching is by name only, so a stored template of another kind with the same name
            // still counts.
            if (m_templateMaterials.ContainsKey(material.GetName()))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 添加材质模板
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public bool AddMaterialTemplate(SMaterial material)
        {
            Boolean result = true;

            string key = material.GetName();

            // Inserts or replaces by name; the stored reference is the one passed in.
            m_templateMaterials[key] = material;

            return result;
        }

        /// <summary>
        /// 移除材质模板
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public bool RemoveMaterialTemplate(SMaterial material)
        {
            // Returns false when no template has that name.
            return m_templateMaterials.Remove(material.GetName());
        }

        /// <summary>
        /// 更新材质模板
        /// </summary>
        /// <param name="material"></param>
        public void UpdateMaterial(SMaterial material)
        {
            // An unknown name is ignored; UpdateMaterial never adds a template.
            string key = material.GetName();

            if (m_templateMaterials.ContainsKey(key))
            {

                SMaterial data = m_templateMaterials[key];
                if (data != null)
                {
                    // The branch follows the stored template's kind. The incoming material must be
                    // the same class, because the as cast otherwise gives null and the
                    // GetDisplayName call on it throws.
                    int materialType = data.GetMaterialType();

                    switch (materialType)
                    {
                        case MaterialTypePhong:
                            {
                                SPhongMaterial sPhongMaterial = data as SPhongMaterial;
                                SPhongMaterial presentSMaterial = material as SPhongMaterial;
                                // The stored instance stays in the dictionary; clone is called on
                                // it with the incoming material, and the display name is then
                                // copied separately.
                                sPhongMaterial.clone(presentSMaterial);
                                sPhongMaterial.SetDisplayName(presentSMaterial.GetDisplayName());
                            }
                            break;
                        case MaterialTypePbr:
                            {
                                SPhysicsMaterial sPhysicsMaterial = data as SPhysicsMaterial;
                                SPhysicsMaterial presentSPhysicsMaterial = material as SPhysicsMaterial;
                                sPhysicsMaterial.clone(presentSPhysicsMaterial);
                                sPhysicsMaterial.SetDisplayName(presentSPhysicsMaterial.GetDisplayName());
                            }
                            break;
                        case MaterialTypeMatCap:
                            {
                                SMatCapMaterial sMatCapMaterial = data as SMatCapMaterial;
                                SMatCapMaterial presentSMatCapMaterial = material as SMatCapMaterial;
                                sMatCapMaterial.clone(presentSMatCapMaterial);
                                sMatCapMaterial.SetDisplayName(presentSMatCapMaterial.GetDisplayName());
                            }
                            break;
                        // Other kind codes leave the stored template untouched.
                        default:
                            break;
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
            Boolean result = true;

            JObject jObject = new JObject();

            ////写入到文件中
            JArray materials = new JArray();

            // 遍历材质
            foreach (KeyValuePair<string, SMaterial> attr in m_templateMaterials)
            {
                string key = attr.Key;
                SMaterial value = attr.Value;

                // 创建一个属性表

                var jProperties = new JObject();
                // "type" is what ProcessMaterial switches on when the file is read back.
                jProperties.Add("type", new JValue(value.GetMaterialType()));
                // The dictionary key is written as "name"; Load uses it both as the key and as the
                // material's name.
                jProperties.Add("name", key);

                if (value is SPhongMaterial)
                {
                    SPhongMaterial sPhongMaterial = value as SPhongMaterial;
                    // Opacity is saved under "transparency", the key ProcessMaterial passes to
                    // SetOpacity.
                    jProperties.Add("transparency", new JValue(sPhongMaterial.GetOpacity()));

                    JArray jDiffuseColorArray = new JArray();
                    // Colors are written as four-element [r, g, b, a] arrays, but ProcessMaterial
                    // reads back only the first three elements.
                    jDiffuseColorArray.Add(sPhongMaterial.GetDiffuseColor().m_r);
                    jDiffuseColorArray.Add(sPhongMaterial.GetDiffuseColor().m_g);
                    jDiffuseColorArray.Add(sPhongMaterial.GetDiffuseColor().m_b);
                    jDiffuseColorArray.Add(sPhongMaterial.GetDiffuseColor().m_a);

                    jProperties.Add("diffuseColor", jDiffuseColorArray);

                    jDiffuseColorArray = new JArray();
                    jDiffuseColorArray.Add(sPhongMaterial.GetAmbientColor().m_r);
                    jDiffuseColorArray.Add(sPhongMaterial.GetAmbientColor().m_g);
                    jDiffuseColorArray.Add(sPhongMaterial.GetAmbientColor().m_b);
                    jDiffuseColorArray.Add(sPhongMaterial.GetAmbientColor().m_a);

                    jProperties.Add("ambientColor", jDiffuseColorArray);

                    jDiffuseColorArray = new JArray();
                    jDiffuseColorArray.Add(sPhongMaterial.GetEmissiveColor().m_r);
                    jDiffuseColorArray.Add(sPhongMaterial.GetEmissiveColor().m_g);
                    jDiffuseColorArray.Add(sPhongMaterial.GetEmissiveColor().m_b);
                    jDiffuseColorArray.Add(sPhongMaterial.GetEmissiveColor().m_a);

                    jProperties.Add("emissiveColor", jDiffuseColorArray);

                    jDiffuseColorArray = new JArray();
                    jDiffuseColorArray.Add(sPhongMaterial.GetSpecularColor().m_r);
                    jDiffuseColorArray.Add(sPhongMaterial.GetSpecularColor().m_g);
                    jDiffuseColorArray.Add(sPhongMaterial.GetSpecularColor().m_b);
                    jDiffuseColorArray.Add(sPhongMaterial.GetSpecularColor().m_a);

                    jProperties.Add("specularColor", jDiffuseColorArray);

                    // Shininess and the display name finish the Phong fields that the Phong branch
                    // of ProcessMaterial reads.
                    jProperties.Add("shininess", new JValue(sPhongMaterial.GetShininess()));

                    jProperties.Add("displayName", new JValue(sPhongMaterial.GetDisplayName()));
                }
                else if (value is SPhysicsMaterial)
                {
                    SPhysicsMaterial sPhysicsMaterial = value as SPhysicsMaterial;
                    // PBR entries carry transparency, diffuse and emissive colors, metalness and
                    // roughness, but no ambient or specular color, matching what the PBR branch of
                    // ProcessMaterial reads.
                    jProperties.Add("transparency", new JValue(sPhysicsMaterial.GetOpacity()));

                    JArray jDiffuseColorArray = new JArray();
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetDiffuseColor().m_r);
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetDiffuseColor().m_g);
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetDiffuseColor().m_b);
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetDiffuseColor().m_a);

                    jProperties.Add("diffuseColor", jDiffuseColorArray);

                    jDiffuseColorArray = new JArray();
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetEmissiveColor().m_r);
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetEmissiveColor().m_g);
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetEmissiveColor().m_b);
                    jDiffuseColorArray.Add(sPhysicsMaterial.GetEmissiveColor().m_a);

                    jProperties.Add("emissiveColor", jDiffuseColorArray);

                    jProperties.Add("metalnessFactor", new JValue(sPhysicsMaterial.GetMetalnessFactor()));
                    // Read back through SetRougthnessFactor under the same "roughnessFactor" key.
                    jProperties.Add("roughnessFactor", new JValue(sPhysicsMaterial.GetRougthnessFactor()));

                    jProperties.Add("displayName", new JValue(sPhysicsMaterial.GetDisplayName()));
                }
                else if (value is SMatCapMaterial)
                {
                    SMatCapMaterial matCapMaterial = value as SMatCapMaterial;
                    // MatCap entries hold only transparency, diffuse color and display name; the
                    // MatCap branch of ProcessMaterial treats the first two as optional.
                    jProperties.Add("transparency", new JValue(matCapMaterial.GetOpacity()));

                    JArray jDiffuseColorArray = new JArray();
                    jDiffuseColorArray.Add(matCapMaterial.GetDiffuseColor().m_r);
                    jDiffuseColorArray.Add(matCapMaterial.GetDiffuseColor().m_g);
                    jDiffuseColorArray.Add(matCapMaterial.GetDiffuseColor().m_b);
                    jDiffuseColorArray.Add(matCapMaterial.GetDiffuseColor().m_a);

                    jProperties.Add("diffuseColor", jDiffuseColorArray);

                    jProperties.Add("displayName", new JValue(matCapMaterial.GetDisplayName()));
                }
                // A material of none of the three classes is still written, with only "type" and
                // "name".
                materials.Add(jProperties);
            }

            jObject.Add("materials", materials);

            string baseInfo = jObject.ToString();

            // Replaces any existing file at Path; entries appear in dictionary enumeration order.
            File.WriteAllText(Path, baseInfo);

            return result;
        }

        /// <summary>
        /// 处理材质数据
        /// </summary>
        /// <param name="materialObject"></param>
        private void ProcessMaterial(JObject materialObject)
        {

            // Stays null unless a branch gets a material of the expected class; only then is the
            // entry stored.
            SMaterial data = null;

            // 数据类型
            string originalName = materialObject["name"].ToString();

            string key = originalName;

            // The type is parsed from its text. For example, JSON 2 gives "2", which becomes 2 and
            // selects the PBR branch. A non-numeric or negative value makes Convert.ToUInt16
            // throw.
            ushort type = Convert.ToUInt16(materialObject["type"].ToString());
            switch (type)
            {
                // MaterialType_Base falls through to the Phong branch, so base-typed entries are
                // built as Phong materials. Case labels must be distinct constants, so its value
                // differs from 1, 2 and 4.
                case SMaterial.MaterialType_Base:
                case MaterialTypePhong:
                    {
                        // The resource manager supplies the instance for this name; if it returns
                        // something that is not an SPhongMaterial, the as cast gives null and the
                        // entry is skipped.
                        SPhongMaterial material = resourceManager.GetOrCreateMaterial(key, SMaterial.MaterialType_Phong) as SPhongMaterial;
                        data = material;
                        if (material != null)
                        {
                            // Phong entries must have transparency, shininess and all four color
                            // arrays; a missing key yields null and the ToString or ToArray call
                            // throws, which aborts Load.
                            float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                            material.SetOpacity(transparent);

                            float shininess = Convert.ToSingle(materialObject["shininess"].ToString());
                            material.SetShininess(shininess);

                            // Without "displayName", the entry's name is also used as its display
                            // name.
                            if (materialObject["displayName"] == null)
                            {
                                material.SetDisplayName(materialObject["name"].ToString());
                            }
                            else
                            {
                                material.SetDisplayName(materialObject["displayName"].ToString());
                            }

                            // The name is set from the file so that GetName matches the dictionary
                            // key used when storing.
                            material.SetName(originalName);

                            JToken[] colorValues = materialObject["diffuseColor"].ToArray();
                            // Example: [0.8, 0.2, 0.2, 1.0] gives Color(0.8, 0.2, 0.2). Elements
                            // after the third are ignored, and an array with fewer than three
                            // elements throws IndexOutOfRangeException.
                            Color color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                            material.SetDiffuseColor(color);

                            colorValues = materialObject["ambientColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                            material.SetAmbientColor(color);

                            colorValues = materialObject["emissiveColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                            material.SetEmissiveColor(color);

                            colorValues = materialObject["specularColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                            material.SetSpecularColor(color);
                        }
                    }
                    break;
                case MaterialTypePbr:
                    {
                        // Same class check as the Phong branch: a material of another class from
                        // the resource manager leaves data null, so nothing is stored.
                        SPhysicsMaterial material = resourceManager.GetOrCreateMaterial(key, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                        data = material;
                        if (material != null)
                        {

                            if (materialObject["displayName"] == null)
                            {
                                material.SetDisplayName(materialObject["name"].ToString());
                            }
                            else
                            {
                                material.SetDisplayName(materialObject["displayName"].ToString());
                            }

                            material.SetName(originalName);

                            // PBR entries must have transparency, metalnessFactor,
                            // roughnessFactor, diffuseColor and emissiveColor.
                            float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                            material.SetOpacity(transparent);

                            float metalness = Convert.ToSingle(materialObject["metalnessFactor"].ToString());
                            material.SetMetalnessFactor(metalness);

                            float roughness = Convert.ToSingle(materialObject["roughnessFactor"].ToString());
                            material.SetRougthnessFactor(roughness);

                            JToken[] colorValues = materialObject["diffuseColor"].ToArray();
                            Color color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                            material.SetDiffuseColor(color);

                            colorValues = materialObject["emissiveColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                            material.SetEmissiveColor(color);

                        }
                    }
                    break;
                case MaterialTypeMatCap:
                    {
                        SMatCapMaterial material = resourceManager.GetOrCreateMaterial(key, SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                        data = material;
                        if (material != null)
                        {
                            if (materialObject["displayName"] == null)
                            {
                                material.SetDisplayName(materialObject["name"].ToString());
                            }
                            else
                            {
                                material.SetDisplayName(materialObject["displayName"].ToString());
                            }

                            material.SetName(originalName);

                            // Unlike the other branches, transparency and diffuseColor are
                            // optional here; when absent, the material keeps whatever values
                            // GetOrCreateMaterial gave it.
                            if (materialObject["transparency"] != null)
                            {
                                float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                                material.SetOpacity(transparent);
                            }

                            if (materialObject["diffuseColor"] != null)
                            {
                                JToken[] colorValues = materialObject["diffuseColor"].ToArray();
                                Color color = new Color(Convert.ToSingle(colorValues[0].ToString()), Convert.ToSingle(colorValues[1].ToString()), Convert.ToSingle(colorValues[2].ToString()));
                                material.SetDiffuseColor(color);
                            }
                        }
                    }
                    break;
                default:
                    // Unknown type codes are skipped without error, and the entry is not stored.
                    break;
            }
            if (data != null)
            {
                // Index assignment, so a later entry with the same name in the file replaces the
                // earlier one.
                m_templateMaterials[key] = data;
            }
        }
    }
}
