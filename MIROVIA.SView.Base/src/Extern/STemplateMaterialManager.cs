namespace MIROVIA.SView.Base.Extern
{
    using M3DCLI;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Color = SyriNex.Color;

    public class STemplateMaterialManager
    {
        private bool bHasLoadded_;
        private Dictionary<string, SMaterialData> templateMaterialDataMap;
        private SResourceManager resourceManager;

        public STemplateMaterialManager(SResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            this.templateMaterialDataMap = new Dictionary<string, SMaterialData>();
        }

        public bool AddMaterialTemplate(SMaterial material)
        {
            bool flag = true;
            string displayName = material.GetDisplayName();
            SMaterialData materialData = this.GetMaterialData(material);
            if (materialData == null)
            {
                flag = false;
                return flag;
            }
            this.templateMaterialDataMap[displayName] = materialData;
            return flag;
        }

        public SMaterial GenerateMaterial(string materialDataName, string newMaterialKey)
        {
            SMaterial material = null;
            SMaterialData data = null;
            this.templateMaterialDataMap.TryGetValue(materialDataName, out data);
            if (data != null)
            {
                material = this.GenerateMaterial(data, newMaterialKey);
            }
            return material;
        }

        public SMaterial GenerateMaterial(SMaterialData materialData, string newMaterialKey)
        {
            SMaterial material = null;
            switch (materialData.DataType)
            {
                case 0:
                case 1:
                    {
                        material = this.resourceManager.GetOrCreateMaterial(newMaterialKey, 1);
                        SPhongMaterial material2 = material as SPhongMaterial;
                        SPhongMaterialData data = materialData as SPhongMaterialData;
                        material2.SetAmbientColor(data.AmbientColor);
                        material2.SetDiffuseColor(data.DiffuseColor);
                        material2.SetSpecularColor(data.SpecularColor);
                        material2.SetEmissiveColor(data.EmissiveColor);
                        material2.SetShininess(data.Shininess);
                        material2.SetOpacity(data.Transparent);
                        break;
                    }
                case 2:
                    {
                        material = this.resourceManager.GetOrCreateMaterial(newMaterialKey, 1);
                        SPhysicsMaterial material3 = material as SPhysicsMaterial;
                        SPhysicsMaterialData data2 = materialData as SPhysicsMaterialData;
                        material3.SetDiffuseColor(data2.DiffuseColor);
                        material3.SetEmissiveColor(data2.EmissiveColor);
                        material3.SetOpacity(data2.Transparent);
                        material3.SetMetalnessFactor(data2.Metalness);
                        material3.SetRougthnessFactor(data2.Roughness);
                        break;
                    }
                case 4:
                    {
                        material = this.resourceManager.GetOrCreateMaterial(newMaterialKey, 1);
                        SMatCapMaterial material4 = material as SMatCapMaterial;
                        SMatCapMaterialData data3 = materialData as SMatCapMaterialData;
                        material4.SetDiffuseColor(data3.DiffuseColor);
                        material4.SetOpacity(data3.Transparent);
                        break;
                    }
            }
            return material;
        }

        public SMaterialData GetMaterialData(SMaterial material)
        {
            SMaterialData data = null;
            if (material == null)
            {
                return data;
            }
            if (material is SPhongMaterial)
            {
                return new SPhongMaterialData(material as SPhongMaterial);
            }
            if (material is SPhysicsMaterial)
            {
                data = new SPhysicsMaterialData(material as SPhysicsMaterial);
            }
            return data;
        }

        public SMaterialData GetTemplateMaterialData(string materialDataName)
        {
            return this.templateMaterialDataMap[materialDataName];
        }

        public bool Load(string path)
        {
            bool flag = true;
            this.templateMaterialDataMap.Clear();
            string json = this.ReadFile(path);
            if (json == "")
            {
                flag = false;
                return flag;
            }
            JObject obj2 = JObject.Parse(json);
            foreach (JObject obj3 in (JArray)obj2["materials"])
            {
                this.ProcessMaterial(obj3);
            }
            return flag;
        }

        private void ProcessMaterial(JObject materialObject)
        {
            SMaterialData data = null;
            string str = materialObject["name"].ToString();
            string name = str;
            switch (Convert.ToUInt16(materialObject["type"].ToString()))
            {
                case 0:
                case 1:
                    {
                        SPhongMaterialData data2 = new SPhongMaterialData();
                        data = data2;
                        if (data2 != null)
                        {
                            float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                            data2.Transparent = transparent;
                            float shininess = Convert.ToSingle(materialObject["shininess"].ToString());
                            data2.Shininess = shininess;
                            if (materialObject["displayName"] == null)
                            {
                                data2.DisplayName = str;
                            }
                            else
                            {
                                data2.DisplayName = materialObject["displayName"].ToString();
                            }
                            data2.Name = name;
                            JToken[] takenArray = ((IEnumerable<JToken>)materialObject["diffuseColor"]).ToArray<JToken>();
                            Color diffuseColor = new Color(Convert.ToSingle(takenArray[0].ToString()), Convert.ToSingle(takenArray[1].ToString()), Convert.ToSingle(takenArray[2].ToString()));
                            data2.DiffuseColor = diffuseColor;
                            takenArray = ((IEnumerable<JToken>)materialObject["ambientColor"]).ToArray<JToken>();
                            diffuseColor = new Color(Convert.ToSingle(takenArray[0].ToString()), Convert.ToSingle(takenArray[1].ToString()), Convert.ToSingle(takenArray[2].ToString()));
                            data2.AmbientColor = diffuseColor;
                            takenArray = ((IEnumerable<JToken>)materialObject["emissiveColor"]).ToArray<JToken>();
                            diffuseColor = new Color(Convert.ToSingle(takenArray[0].ToString()), Convert.ToSingle(takenArray[1].ToString()), Convert.ToSingle(takenArray[2].ToString()));
                            data2.EmissiveColor = diffuseColor;
                            takenArray = ((IEnumerable<JToken>)materialObject["specularColor"]).ToArray<JToken>();
                            diffuseColor = new Color(Convert.ToSingle(takenArray[0].ToString()), Convert.ToSingle(takenArray[1].ToString()), Convert.ToSingle(takenArray[2].ToString()));
                            data2.SpecularColor = diffuseColor;
                            data2.DataType = 1;
                            if (materialObject["diffuseMapImage"] != null)
                            {
                                data2.ImagePath = materialObject["diffuseMapImage"].ToString();
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        SPhysicsMaterialData data3 = new SPhysicsMaterialData();
                        data = data3;
                        if (data3 != null)
                        {
                            if (materialObject["displayName"] == null)
                            {
                                data3.DisplayName = str;
                            }
                            else
                            {
                                data3.DisplayName = materialObject["displayName"].ToString();
                            }
                            data3.Name = name;
                            float num3 = Convert.ToSingle(materialObject["transparency"].ToString());
                            data3.Transparent = num3;
                            float metalness = Convert.ToSingle(materialObject["metalnessFactor"].ToString());
                            data3.Metalness = metalness;
                            float roughness = Convert.ToSingle(materialObject["roughnessFactor"].ToString());
                            data3.Roughness = roughness;
                            JToken[] diffuseColorArray = ((IEnumerable<JToken>)materialObject["diffuseColor"]).ToArray<JToken>();
                            Color color2 = new Color(Convert.ToSingle(diffuseColorArray[0].ToString()), Convert.ToSingle(diffuseColorArray[1].ToString()), Convert.ToSingle(diffuseColorArray[2].ToString()));
                            data3.DiffuseColor = color2;
                            diffuseColorArray = ((IEnumerable<JToken>)materialObject["emissiveColor"]).ToArray<JToken>();
                            color2 = new Color(Convert.ToSingle(diffuseColorArray[0].ToString()), Convert.ToSingle(diffuseColorArray[1].ToString()), Convert.ToSingle(diffuseColorArray[2].ToString()));
                            data3.EmissiveColor = color2;
                            data3.DataType = 2;
                        }
                        break;
                    }
                case 4:
                    {
                        SMatCapMaterialData data4 = new SMatCapMaterialData();
                        data = data4;
                        if (data4 != null)
                        {
                            if (materialObject["transparency"] != null)
                            {
                                float num6 = Convert.ToSingle(materialObject["transparency"].ToString());
                                data4.Transparent = num6;
                            }
                            if (materialObject["displayName"] == null)
                            {
                                data4.DisplayName = str;
                            }
                            else
                            {
                                data4.DisplayName = materialObject["displayName"].ToString();
                            }
                            data4.Name = name;
                            if (materialObject["diffuseColor"] != null)
                            {
                                JToken[] tokenArray3 = ((IEnumerable<JToken>)materialObject["diffuseColor"]).ToArray<JToken>();
                                Color color3 = new Color(Convert.ToSingle(tokenArray3[0].ToString()), Convert.ToSingle(tokenArray3[1].ToString()), Convert.ToSingle(tokenArray3[2].ToString()));
                                data4.DiffuseColor = color3;
                            }
                            data4.DataType = 4;
                        }
                        break;
                    }
            }
            if (data != null)
            {
                this.templateMaterialDataMap[name] = data;
            }
        }

        private string ReadFile(string path)
        {
            StreamReader reader = new StreamReader(path, Encoding.UTF8);
            string str = "";
            str = reader.ReadToEnd();
            reader.Close();
            return str;
        }

        public bool RemoveMaterialTemplate(string materialName)
        {
            return this.templateMaterialDataMap.Remove(materialName);
        }

        public bool RemoveMaterialTemplate(SMaterialData materialData)
        {
            string key = this.templateMaterialDataMap.FirstOrDefault(p => p.Value == materialData).Key ?? materialData.DisplayName;
            return this.templateMaterialDataMap.Remove(key);
        }

        public bool Write(string path)
        {
            bool flag = true;
            JObject obj2 = new JObject();
            JArray array = new JArray();
            foreach (KeyValuePair<string, SMaterialData> pair in this.templateMaterialDataMap)
            {
                string key = pair.Key;
                SMaterialData data = pair.Value;
                JObject obj3 = new JObject();
                obj3.Add("type", new JValue((long)data.DataType));
                obj3.Add("name", key);
                if (data.DisplayName != null)
                {
                    obj3.Add("displayName", data.DisplayName);
                }
                if (data is SPhongMaterialData)
                {
                    SPhongMaterialData data2 = data as SPhongMaterialData;
                    obj3.Add("transparency", new JValue(data2.Transparent));
                    JArray array2 = new JArray();
                    array2.Add(data2.DiffuseColor.m_r);
                    array2.Add(data2.DiffuseColor.m_g);
                    array2.Add(data2.DiffuseColor.m_b);
                    array2.Add(data2.DiffuseColor.m_a);
                    obj3.Add("diffuseColor", array2);
                    array2 = new JArray();
                    array2.Add(data2.AmbientColor.m_r);
                    array2.Add(data2.AmbientColor.m_g);
                    array2.Add(data2.AmbientColor.m_b);
                    array2.Add(data2.AmbientColor.m_a);
                    obj3.Add("ambientColor", array2);
                    array2 = new JArray();
                    array2.Add(data2.EmissiveColor.m_r);
                    array2.Add(data2.EmissiveColor.m_g);
                    array2.Add(data2.EmissiveColor.m_b);
                    array2.Add(data2.EmissiveColor.m_a);
                    obj3.Add("emissiveColor", array2);
                    array2 = new JArray();
                    array2.Add(data2.SpecularColor.m_r);
                    array2.Add(data2.SpecularColor.m_g);
                    array2.Add(data2.SpecularColor.m_b);
                    array2.Add(data2.SpecularColor.m_a);
                    obj3.Add("specularColor", array2);
                    obj3.Add("shininess", new JValue(data2.Shininess));
                    obj3.Add("diffuseMapImage", new JValue(data2.ImagePath));
                }
                else if (data is SPhysicsMaterialData)
                {
                    SPhysicsMaterialData data3 = data as SPhysicsMaterialData;
                    obj3.Add("transparency", new JValue(data3.Transparent));
                    JArray array3 = new JArray();
                    array3.Add(data3.DiffuseColor.m_r);
                    array3.Add(data3.DiffuseColor.m_g);
                    array3.Add(data3.DiffuseColor.m_b);
                    array3.Add(data3.DiffuseColor.m_a);
                    obj3.Add("diffuseColor", array3);
                    array3 = new JArray();
                    array3.Add(data3.EmissiveColor.m_r);
                    array3.Add(data3.EmissiveColor.m_g);
                    array3.Add(data3.EmissiveColor.m_b);
                    array3.Add(data3.EmissiveColor.m_a);
                    obj3.Add("emissiveColor", array3);
                    obj3.Add("metalnessFactor", new JValue(data3.Metalness));
                    obj3.Add("roughnessFactor", new JValue(data3.Roughness));
                }
                else if (data is SMatCapMaterialData)
                {
                    SMatCapMaterialData data4 = data as SMatCapMaterialData;
                    obj3.Add("transparency", new JValue(data4.Transparent));
                    JArray array4 = new JArray();
                    array4.Add(data4.DiffuseColor.m_r);
                    array4.Add(data4.DiffuseColor.m_g);
                    array4.Add(data4.DiffuseColor.m_b);
                    array4.Add(data4.DiffuseColor.m_a);
                    obj3.Add("diffuseColor", array4);
                }
                array.Add(obj3);
            }
            obj2.Add("materials", array);
            string contents = obj2.ToString();
            File.WriteAllText(path, contents);
            return flag;
        }

        public bool bHasLoadded
        {
            get
            {
                return this.bHasLoadded_;
            }
            set
            {
                this.bHasLoadded_ = value;
            }
        }

        public Dictionary<string, SMaterialData> TemplateMaterialMap
        {
            get
            {
                return this.templateMaterialDataMap;
            }
        }
    }
}
