/*
 * Keeps an in-memory library of material templates, keyed by string, and turns them into live
 * materials. Load clears the map, reads a UTF-8 JSON file and hands each element of its
 * "materials" array to ProcessMaterial, which builds Phong, PBR or MatCap data objects. Write
 * serializes the map back to the same shape. AddMaterialTemplate snapshots an existing material
 * through GetMaterialData. GenerateMaterial asks the resource manager for a material under a new
 * key and copies the stored values onto it. The dictionary is the shared state, and
 * TemplateMaterialMap exposes that same instance.
 */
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
        /// <summary>
        /// Backing flag for bHasLoadded; nothing in this class sets it, so Load leaves it unchanged
        /// and callers must keep it in step.
        /// </summary>
        private bool bHasLoadded_;
        /// <summary>
        /// Template data by key. Load keys entries by the JSON "name", while AddMaterialTemplate
        /// keys them by display name, so both share one key space. A later entry with an equal key
        /// replaces the earlier one.
        /// </summary>
        private Dictionary<string, SMaterialData> templateMaterialDataMap;
        /// <summary>
        /// Supplies the live material objects that GenerateMaterial fills in.
        /// </summary>
        private SResourceManager resourceManager;

        public STemplateMaterialManager(SResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            this.templateMaterialDataMap = new Dictionary<string, SMaterialData>();
        }

        /// <summary>
        /// Snapshots a material and stores it under its display name, overwriting any template with
        /// that name. Returns false and stores nothing when GetMaterialData gives null, which
        /// happens for a null material and for any material that is neither Phong nor PBR, such as
        /// a MatCap one.
        /// </summary>
        public bool AddMaterialTemplate(SMaterial material)
        {
            bool added = true;
            string displayName = material.GetDisplayName();
            SMaterialData materialData = this.GetMaterialData(material);
            if (materialData == null)
            {
                added = false;
                return added;
            }
            this.templateMaterialDataMap[displayName] = materialData;
            return added;
        }

        /// <summary>
        /// Returns null rather than throwing when the key is absent; otherwise delegates to the
        /// data overload.
        /// </summary>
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

        /// <summary>
        /// Base and Phong data both produce a Phong material, and a DataType outside the handled
        /// cases returns null. DataType must match the runtime type of materialData, because the as
        /// casts below are dereferenced without a null check. materialData itself must be non-null.
        /// </summary>
        public SMaterial GenerateMaterial(SMaterialData materialData, string newMaterialKey)
        {
            SMaterial material = null;
            switch (materialData.DataType)
            {
                case SMaterial.MaterialType_Base:
                case SMaterial.MaterialType_Phong:
                    {
                        material = this.resourceManager.GetOrCreateMaterial(newMaterialKey, SMaterial.MaterialType_Phong);
                        SPhongMaterial phongMaterial = material as SPhongMaterial;
                        SPhongMaterialData phongData = materialData as SPhongMaterialData;
                        phongMaterial.SetAmbientColor(phongData.AmbientColor);
                        phongMaterial.SetDiffuseColor(phongData.DiffuseColor);
                        phongMaterial.SetSpecularColor(phongData.SpecularColor);
                        phongMaterial.SetEmissiveColor(phongData.EmissiveColor);
                        phongMaterial.SetShininess(phongData.Shininess);
                        phongMaterial.SetOpacity(phongData.Transparent);
                        break;
                    }
                case SMaterial.MaterialType_Pbr:
                    {
                        material = this.resourceManager.GetOrCreateMaterial(newMaterialKey, SMaterial.MaterialType_Pbr);
                        SPhysicsMaterial physicsMaterial = material as SPhysicsMaterial;
                        SPhysicsMaterialData physicsData = materialData as SPhysicsMaterialData;
                        physicsMaterial.SetDiffuseColor(physicsData.DiffuseColor);
                        physicsMaterial.SetEmissiveColor(physicsData.EmissiveColor);
                        physicsMaterial.SetOpacity(physicsData.Transparent);
                        physicsMaterial.SetMetalnessFactor(physicsData.Metalness);
                        physicsMaterial.SetRougthnessFactor(physicsData.Roughness);
                        break;
                    }
                case SMaterial.MaterialType_MatCap:
                    {
                        material = this.resourceManager.GetOrCreateMaterial(newMaterialKey, SMaterial.MaterialType_MatCap);
                        SMatCapMaterial matCapMaterial = material as SMatCapMaterial;
                        SMatCapMaterialData matCapData = materialData as SMatCapMaterialData;
                        matCapMaterial.SetDiffuseColor(matCapData.DiffuseColor);
                        matCapMaterial.SetOpacity(matCapData.Transparent);
                        break;
                    }
            }
            return material;
        }

        /// <summary>
        /// Builds template data by runtime type. Phong data comes straight from its constructor,
        /// while PBR data is tagged with the PBR type explicitly after construction. Any other
        /// material, null included, gives null.
        /// </summary>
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
                data.DataType = SMaterial.MaterialType_Pbr;
            }
            return data;
        }

        /// <summary>
        /// Uses the dictionary indexer, so an unknown name throws KeyNotFoundException, unlike
        /// GenerateMaterial(string, string), which returns null.
        /// </summary>
        public SMaterialData GetTemplateMaterialData(string materialDataName)
        {
            return this.templateMaterialDataMap[materialDataName];
        }

        /// <summary>
        /// Replaces the whole library from a file. The map is cleared before reading, so a file
        /// that reads as empty returns false and leaves no templates. Exceptions from reading or
        /// parsing propagate, and any entries processed before the failure stay in the map.
        /// </summary>
        public bool Load(string path)
        {
            bool loaded = true;
            this.templateMaterialDataMap.Clear();
            string json = this.ReadFile(path);
            if (json == "")
            {
                loaded = false;
                return loaded;
            }
            JObject rootObject = JObject.Parse(json);
            // The root must hold a "materials" array, and each of its elements is cast to JObject.
            foreach (JObject materialObject in (JArray)rootObject["materials"])
            {
                this.ProcessMaterial(materialObject);
            }
            return loaded;
        }

        private void ProcessMaterial(JObject materialObject)
        {
            SMaterialData data = null;
            string name = materialObject["name"].ToString();
            // The type is taken as text and converted with Convert.ToUInt16, so a JSON value of 2
            // or "2" both become the ushort 2. A type that matches no case leaves data null, and
            // the entry is skipped without error.
            switch (Convert.ToUInt16(materialObject["type"].ToString()))
            {
                case SMaterial.MaterialType_Base:
                case SMaterial.MaterialType_Phong:
                    {
                        SPhongMaterialData phongData = new SPhongMaterialData();
                        data = phongData;
                        if (phongData != null)
                        {
                            // Phong entries require transparency, shininess and the four colour
                            // arrays. A missing key makes the indexer return null, and the
                            // ToString call then throws.
                            float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                            phongData.Transparent = transparent;
                            float shininess = Convert.ToSingle(materialObject["shininess"].ToString());
                            phongData.Shininess = shininess;
                            // displayName is optional and falls back to name, which pairs with
                            // Write omitting it when it is null.
                            if (materialObject["displayName"] == null)
                            {
                                phongData.DisplayName = name;
                            }
                            else
                            {
                                phongData.DisplayName = materialObject["displayName"].ToString();
                            }
                            phongData.Name = name;
                            JToken[] colorTokens = materialObject["diffuseColor"].ToArray();
                            // Only the first three components are read. For example, [0.8, 0.2,
                            // 0.1, 1.0] becomes Color(0.8, 0.2, 0.1), and the fourth value that
                            // Write emits is not read back.
                            Color color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                            phongData.DiffuseColor = color;
                            colorTokens = materialObject["ambientColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                            phongData.AmbientColor = color;
                            colorTokens = materialObject["emissiveColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                            phongData.EmissiveColor = color;
                            colorTokens = materialObject["specularColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                            phongData.SpecularColor = color;
                            // Base entries are stored with the Phong type, so a Base template
                            // written back out carries the Phong type value.
                            phongData.DataType = SMaterial.MaterialType_Phong;
                            // diffuseMapImage is optional; without it, ImagePath keeps whatever
                            // the constructor set.
                            if (materialObject["diffuseMapImage"] != null)
                            {
                                phongData.ImagePath = materialObject["diffuseMapImage"].ToString();
                            }
                        }
                        break;
                    }
                case SMaterial.MaterialType_Pbr:
                    {
                        SPhysicsMaterialData physicsData = new SPhysicsMaterialData();
                        data = physicsData;
                        if (physicsData != null)
                        {
                            // PBR entries require transparency, metalnessFactor, roughnessFactor,
                            // diffuseColor and emissiveColor; they carry no ambient or specular
                            // colour.
                            if (materialObject["displayName"] == null)
                            {
                                physicsData.DisplayName = name;
                            }
                            else
                            {
                                physicsData.DisplayName = materialObject["displayName"].ToString();
                            }
                            physicsData.Name = name;
                            float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                            physicsData.Transparent = transparent;
                            float metalness = Convert.ToSingle(materialObject["metalnessFactor"].ToString());
                            physicsData.Metalness = metalness;
                            float roughness = Convert.ToSingle(materialObject["roughnessFactor"].ToString());
                            physicsData.Roughness = roughness;
                            JToken[] colorTokens = materialObject["diffuseColor"].ToArray();
                            Color color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                            physicsData.DiffuseColor = color;
                            colorTokens = materialObject["emissiveColor"].ToArray();
                            color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                            physicsData.EmissiveColor = color;
                            physicsData.DataType = SMaterial.MaterialType_Pbr;
                        }
                        break;
                    }
                case SMaterial.MaterialType_MatCap:
                    {
                        SMatCapMaterialData matCapData = new SMatCapMaterialData();
                        data = matCapData;
                        if (matCapData != null)
                        {
                            // MatCap entries are lenient: transparency and diffuseColor are
                            // optional and keep their constructor values when absent.
                            if (materialObject["transparency"] != null)
                            {
                                float transparent = Convert.ToSingle(materialObject["transparency"].ToString());
                                matCapData.Transparent = transparent;
                            }
                            if (materialObject["displayName"] == null)
                            {
                                matCapData.DisplayName = name;
                            }
                            else
                            {
                                matCapData.DisplayName = materialObject["displayName"].ToString();
                            }
                            matCapData.Name = name;
                            if (materialObject["diffuseColor"] != null)
                            {
                                JToken[] colorTokens = materialObject["diffuseColor"].ToArray();
                                Color color = new Color(Convert.ToSingle(colorTokens[0].ToString()), Convert.ToSingle(colorTokens[1].ToString()), Convert.ToSingle(colorTokens[2].ToString()));
                                matCapData.DiffuseColor = color;
                            }
                            matCapData.DataType = SMaterial.MaterialType_MatCap;
                        }
                        break;
                    }
            }
            // Keyed by name, not by display name, so a duplicate name later in the array replaces
            // the earlier entry.
            if (data != null)
            {
                this.templateMaterialDataMap[name] = data;
            }
        }

        /// <summary>
        /// Reads the whole file as UTF-8; a missing file throws from the StreamReader constructor,
        /// and that exception reaches Load's caller.
        /// </summary>
        private string ReadFile(string path)
        {
            StreamReader reader = new StreamReader(path, Encoding.UTF8);
            string text = reader.ReadToEnd();
            reader.Close();
            return text;
        }

        public bool RemoveMaterialTemplate(string materialName)
        {
            return this.templateMaterialDataMap.Remove(materialName);
        }

        /// <summary>
        /// Finds the first entry whose value equals materialData under ==. When none matches, the
        /// default pair has a null key and the display name is used instead. For example, data not
        /// in the map with DisplayName "Steel" removes the entry keyed "Steel", if there is one.
        /// </summary>
        public bool RemoveMaterialTemplate(SMaterialData materialData)
        {
            string key = this.templateMaterialDataMap.FirstOrDefault(p => p.Value == materialData).Key ?? materialData.DisplayName;
            return this.templateMaterialDataMap.Remove(key);
        }

        /// <summary>
        /// Serializes each entry into {"materials": [...]} and overwrites the file at path. The
        /// dictionary key is written as "name", so a template added under its display name reloads
        /// under that same key. The result is always true, and I/O failures surface as exceptions.
        /// </summary>
        public bool Write(string path)
        {
            bool written = true;
            JObject rootObject = new JObject();
            JArray materialArray = new JArray();
            foreach (KeyValuePair<string, SMaterialData> pair in this.templateMaterialDataMap)
            {
                string key = pair.Key;
                SMaterialData data = pair.Value;
                JObject materialObject = new JObject();
                // The cast to long gives JValue an integer token, which ProcessMaterial reads back
                // through ToUInt16.
                materialObject.Add("type", new JValue((long)data.DataType));
                materialObject.Add("name", key);
                if (data.DisplayName != null)
                {
                    materialObject.Add("displayName", data.DisplayName);
                }
                // Checked in the order Phong, PBR, MatCap. Data of any other type is written with
                // only type, name and displayName.
                if (data is SPhongMaterialData)
                {
                    SPhongMaterialData phongData = data as SPhongMaterialData;
                    materialObject.Add("transparency", new JValue(phongData.Transparent));
                    JArray colorArray = new JArray();
                    // Colours go out as four-element arrays that include alpha.
                    colorArray.Add(phongData.DiffuseColor.m_r);
                    colorArray.Add(phongData.DiffuseColor.m_g);
                    colorArray.Add(phongData.DiffuseColor.m_b);
                    colorArray.Add(phongData.DiffuseColor.m_a);
                    materialObject.Add("diffuseColor", colorArray);
                    colorArray = new JArray();
                    colorArray.Add(phongData.AmbientColor.m_r);
                    colorArray.Add(phongData.AmbientColor.m_g);
                    colorArray.Add(phongData.AmbientColor.m_b);
                    colorArray.Add(phongData.AmbientColor.m_a);
                    materialObject.Add("ambientColor", colorArray);
                    colorArray = new JArray();
                    colorArray.Add(phongData.EmissiveColor.m_r);
                    colorArray.Add(phongData.EmissiveColor.m_g);
                    colorArray.Add(phongData.EmissiveColor.m_b);
                    colorArray.Add(phongData.EmissiveColor.m_a);
                    materialObject.Add("emissiveColor", colorArray);
                    colorArray = new JArray();
                    colorArray.Add(phongData.SpecularColor.m_r);
                    colorArray.Add(phongData.SpecularColor.m_g);
                    colorArray.Add(phongData.SpecularColor.m_b);
                    colorArray.Add(phongData.SpecularColor.m_a);
                    materialObject.Add("specularColor", colorArray);
                    materialObject.Add("shininess", new JValue(phongData.Shininess));
                    // Written even when ImagePath is null, producing a JSON null value.
                    materialObject.Add("diffuseMapImage", new JValue(phongData.ImagePath));
                }
                else if (data is SPhysicsMaterialData)
                {
                    SPhysicsMaterialData physicsData = data as SPhysicsMaterialData;
                    materialObject.Add("transparency", new JValue(physicsData.Transparent));
                    JArray colorArray = new JArray();
                    colorArray.Add(physicsData.DiffuseColor.m_r);
                    colorArray.Add(physicsData.DiffuseColor.m_g);
                    colorArray.Add(physicsData.DiffuseColor.m_b);
                    colorArray.Add(physicsData.DiffuseColor.m_a);
                    materialObject.Add("diffuseColor", colorArray);
                    colorArray = new JArray();
                    colorArray.Add(physicsData.EmissiveColor.m_r);
                    colorArray.Add(physicsData.EmissiveColor.m_g);
                    colorArray.Add(physicsData.EmissiveColor.m_b);
                    colorArray.Add(physicsData.EmissiveColor.m_a);
                    materialObject.Add("emissiveColor", colorArray);
                    materialObject.Add("metalnessFactor", new JValue(physicsData.Metalness));
                    materialObject.Add("roughnessFactor", new JValue(physicsData.Roughness));
                }
                else if (data is SMatCapMaterialData)
                {
                    SMatCapMaterialData matCapData = data as SMatCapMaterialData;
                    materialObject.Add("transparency", new JValue(matCapData.Transparent));
                    JArray colorArray = new JArray();
                    colorArray.Add(matCapData.DiffuseColor.m_r);
                    colorArray.Add(matCapData.DiffuseColor.m_g);
                    colorArray.Add(matCapData.DiffuseColor.m_b);
                    colorArray.Add(matCapData.DiffuseColor.m_a);
                    materialObject.Add("diffuseColor", colorArray);
                }
                materialArray.Add(materialObject);
            }
            rootObject.Add("materials", materialArray);
            string contents = rootObject.ToString();
            File.WriteAllText(path, contents);
            return written;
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

        /// <summary>
        /// Returns the live dictionary, not a copy. Changes made through it alter the manager's own
        /// state and are what Write saves.
        /// </summary>
        public Dictionary<string, SMaterialData> TemplateMaterialMap
        {
            get
            {
                return this.templateMaterialDataMap;
            }
        }
    }
}
