/*
 * Renders material thumbnails in a hidden window whose own view control, `tempViewControl`, shows
 * one sample model under lights copied from the main `SViewControl`. `BindData`, run when
 * `tempViewControl` loads, opens the sample model, then copies the lights, then calls
 * `InitControl`. `InitControl` fills two observable collections: one from the template material
 * file and one from the main control's scene materials. Scene materials are copied into
 * `tempViewControl`'s resource manager under GUID-based names, applied to the sample model and
 * snapshotted into a PNG `BitmapImage`. Template entries get a material copy but no image. The
 * main control's shadow-map flag is read in `OpenFile` and written back at the end of
 * `InitControl`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using MIROVIA.SView.Base.Extern;
using System.Drawing.Imaging;
using M3DCLI;
using SyriNex;
using System.IO;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// TempSViewControlWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TempSViewControlWindow : Window
    {
        /// <summary>
        /// Main view that supplies the light setup, the work path, the scene materials and the
        /// template material manager; `Clear` sets it to null, and later calls that read it would
        /// then throw.
        /// </summary>
        private SViewControl _sviewControl;
        /// <summary>
        /// Holds the main control's `ShadowMapEnable` as read by `OpenFile` before the preview view
        /// is set up. `SetMainSViewControlShadowMap` writes it back to the main control's designer
        /// parameters.
        /// </summary>
        private bool mainShadowMapEnable = false;

        /// <summary>
        /// Materials returned by the main control's `GetAllMaterial`, keyed by the dictionary's
        /// string key; `InitControl` replaces this dictionary on each call.
        /// </summary>
        private Dictionary<string, SMaterial> dicMaterials = new Dictionary<string, SMaterial>();

        /// <summary>
        /// Scene materials without "materialTemplate_" in their name, each with a thumbnail
        /// rendered in the preview view.
        /// </summary>
        public ObservableCollection<ModelMaterialData> dataCollection = new ObservableCollection<ModelMaterialData>();

        /// <summary>
        /// Entries built from the template material file; their `MaterialImge` stays null because
        /// no snapshot is taken for them.
        /// </summary>
        public ObservableCollection<ModelMaterialData> dataTemplateMaterialCollection = new ObservableCollection<ModelMaterialData>();

        /// <summary>
        /// Absolute path built from the application base directory, so it does not depend on the
        /// current working directory.
        /// </summary>
        string strTemplateMaterialFile = AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\materialTemplate.material";

        /// <summary>
        /// Only stores the main control; the preview scene is built later, when `tempViewControl`
        /// raises Loaded and `BindData` runs.
        /// </summary>
        public TempSViewControlWindow(SViewControl sview)
        {
            InitializeComponent();
            _sviewControl = sview;
        }
        /// <summary>
        /// Needs the sample model already open and the lights already copied, because each scene
        /// material is snapshotted on that model; `BindData` keeps this order.
        /// </summary>
        public void InitControl()
        {
            // Clearing both collections first keeps a repeated call from adding every entry twice.
            this.dataCollection.Clear();
            this.dataTemplateMaterialCollection.Clear();
            // The template file is loaded again on each call, and the manager is then marked as
            // loaded.
            _sviewControl.ResourceManager.TemplateMaterialManager.Load(strTemplateMaterialFile);
            _sviewControl.ResourceManager.TemplateMaterialManager.bHasLoadded = true;
            foreach (SMaterialData material in _sviewControl.ResourceManager.TemplateMaterialManager.TemplateMaterialMap.Values)
            {
                this.dataTemplateMaterialCollection.Add(ConvertDataToMaterialModel(material));
            }

            this.dicMaterials = _sviewControl.ResourceManager.GetAllMaterial();

            foreach (SMaterial material in this.dicMaterials.Values)
            {
                // Scene materials whose names contain "materialTemplate_" are left out, so they
                // appear in neither collection.
                if (!material.GetName().Contains("materialTemplate_"))
                {
                    this.dataCollection.Add(ConvertDataToMaterialModel(material));
                }
            }

            // The window stays hidden; `tempViewControl` is used only to render snapshots.
            this.Visibility = Visibility.Hidden;
            // Writes the shadow-map flag that `OpenFile` recorded back onto the main control's
            // designer parameters.
            SetMainSViewControlShadowMap();
        }


        /// <summary>
        /// Copies colours, shininess, opacity and normal-map scale straight across, while each
        /// texture is looked up or created again in the preview resource manager through
        /// `GetNewStexture`.
        /// </summary>
        private void ClonePhongData(SPhongMaterial data, SPhongMaterial cloneData)
        {
            data.SetDisplayName(cloneData.GetDisplayName());
            data.SetAmbientColor(cloneData.GetAmbientColor());
            data.SetDiffuseColor(cloneData.GetDiffuseColor());
            data.SetEmissiveColor(cloneData.GetEmissiveColor());
            data.SetSpecularColor(cloneData.GetSpecularColor());
            data.SetShininess(cloneData.GetShininess());
            data.SetOpacity(cloneData.GetOpacity());

            // `GetNewStexture` returns null for a texture with an empty key, so that map is
            // cleared on the copy.
            data.SetNormalMap(GetNewStexture(cloneData.GetNormalMap()));
            data.SetNormalMapScale(cloneData.GetNormalMapScale());

            data.SetDiffuseMap(GetNewStexture(cloneData.GetDiffuseMap()));
            data.SetEmissiveMap(GetNewStexture(cloneData.GetEmissiveMap()));
            data.SetSpecularMap(GetNewStexture(cloneData.GetSpecularMap()));


        }

        /// <summary>
        /// Fills a live Phong material from template data; only the diffuse map is taken from the
        /// data, and only when its image file exists.
        /// </summary>
        private void ClonePhongData(SPhongMaterial data, SPhongMaterialData cloneData)
        {
            data.SetDisplayName(cloneData.DisplayName);
            data.SetAmbientColor(cloneData.AmbientColor);
            data.SetDiffuseColor(cloneData.DiffuseColor);
            data.SetEmissiveColor(cloneData.EmissiveColor);
            data.SetSpecularColor(cloneData.SpecularColor);
            data.SetShininess(cloneData.Shininess);
            // The template's `Transparent` value is passed to `SetOpacity` unchanged.
            data.SetOpacity(cloneData.Transparent);

            // `ImagePath` is treated as relative to the application base directory; when the file
            // is missing, the diffuse map of `data` is not touched.
            string texturePath = AppDomain.CurrentDomain.BaseDirectory + cloneData.ImagePath;
            if (File.Exists(texturePath))
            {
                STexture texture = this.tempViewControl.ResourceManager.GetOrCreateTexture(texturePath, STexture.TEXTURE_2D);
                data.SetDiffuseMap(texture);
            }
        }
        /// <summary>
        /// Physically based copy: base, emissive, roughness, metalness and opacity values, plus the
        /// normal, diffuse and combined metalness-roughness maps re-created in the preview
        /// resources.
        /// </summary>
        private void ClonePhysicalData(SPhysicsMaterial data, SPhysicsMaterial cloneData)
        {
            data.SetDisplayName(cloneData.GetDisplayName());
            data.SetDiffuseColor(cloneData.GetDiffuseColor());
            data.SetEmissiveColor(cloneData.GetEmissiveColor());
            data.SetRougthnessFactor(cloneData.GetRougthnessFactor());
            data.SetMetalnessFactor(cloneData.GetMetalnessFactor());
            data.SetOpacity(cloneData.GetOpacity());


            data.SetNormalMap(GetNewStexture(cloneData.GetNormalMap()));
            data.SetNormalMapScale(cloneData.GetNormalMapScale());

            data.SetDiffuseMap(GetNewStexture(cloneData.GetDiffuseMap()));

            data.SetMetalnessRoughnessMap(GetNewStexture(cloneData.GetMetalnessRoughnessMap()));


        }

        /// <summary>
        /// MatCap copy: diffuse colour, opacity, the normal map with its scale, and the matcap
        /// texture.
        /// </summary>
        private void CloneMatCapData(SMatCapMaterial data, SMatCapMaterial cloneData)
        {
            data.SetDisplayName(cloneData.GetDisplayName());
            data.SetDiffuseColor(cloneData.GetDiffuseColor());
            data.SetOpacity(cloneData.GetOpacity());


            data.SetNormalMap(GetNewStexture(cloneData.GetNormalMap()));
            data.SetNormalMapScale(cloneData.GetNormalMapScale());
            data.SetMatCapMap(GetNewStexture(cloneData.GetMatCapMap()));


        }

        /// <summary>
        /// Template-data variant: copies only scalar and colour values and sets no texture maps.
        /// </summary>
        private void ClonePhysicalData(SPhysicsMaterial data, SPhysicsMaterialData cloneData)
        {
            data.SetDisplayName(cloneData.DisplayName);
            data.SetDiffuseColor(cloneData.DiffuseColor);
            data.SetEmissiveColor(cloneData.EmissiveColor);
            data.SetRougthnessFactor(cloneData.Roughness);
            data.SetMetalnessFactor(cloneData.Metalness);
            data.SetOpacity(cloneData.Transparent);

        }

        /// <summary>
        /// Builds a list entry for a scene material and keeps a reference to the original. For
        /// Phong, PBR and MatCap it creates a separate copy in the preview view, fills it from the
        /// original and renders its thumbnail. Any other material type returns an entry with only
        /// `smaterial` set. A null argument returns null.
        /// </summary>
        private ModelMaterialData ConvertDataToMaterialModel(SMaterial material)
        {
            ModelMaterialData data = new ModelMaterialData();
            if (material != null)
            {
                data.smaterial = material;
                int materialType = material.GetMaterialType();
                switch (materialType)
                {
                    case SMaterial.MaterialType_Phong:

                        {
                            SPhongMaterial phongData = material as SPhongMaterial;
                            // When the display name is empty, the internal name is used instead
                            // and is also written back into the source material, which changes it.
                            if ("" == phongData.GetDisplayName())
                            {
                                data.MaterialName = phongData.GetName();
                                phongData.SetDisplayName(data.MaterialName);
                            }
                            else
                            {
                                data.MaterialName = phongData.GetDisplayName();
                            }

                            data.Name = phongData.GetName();
                            data.MaterialType = "Phong";
                            // The GUID suffix makes the name new on every call, so
                            // `GetOrCreateMaterial` always creates a fresh material instead of
                            // reusing an earlier one.
                            SPhongMaterial newPhongData = this.tempViewControl.ResourceManager.GetOrCreateMaterial("material_phong_" + RegisterMaterialID(), SMaterial.MaterialType_Phong) as SPhongMaterial;

                            ClonePhongData(newPhongData, phongData);
                            data.MaterialImge = LoadMaterialImage(newPhongData);
                        }
                        break;
                    case SMaterial.MaterialType_Pbr:
                        {
                            SPhysicsMaterial physicalData = material as SPhysicsMaterial;
                            if ("" == physicalData.GetDisplayName())
                            {
                                data.MaterialName = physicalData.GetName();
                                physicalData.SetDisplayName(data.MaterialName);
                            }
                            else
                            {
                                data.MaterialName = physicalData.GetDisplayName();
                            }

                            data.Name = physicalData.GetName();
                            data.MaterialType = "PBR";

                            SPhysicsMaterial newPhysicalData = this.tempViewControl.ResourceManager.GetOrCreateMaterial("material_pbr_" + RegisterMaterialID(), SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                            ClonePhysicalData(newPhysicalData, physicalData);
                            data.MaterialImge = LoadMaterialImage(newPhysicalData);
                        }
                        break;
                    case SMaterial.MaterialType_MatCap:
                        {
                            SMatCapMaterial matcap = material as SMatCapMaterial;
                            if ("" == matcap.GetDisplayName())
                            {
                                data.MaterialName = matcap.GetName();
                                matcap.SetDisplayName(data.MaterialName);
                            }
                            else
                            {
                                data.MaterialName = matcap.GetDisplayName();
                            }

                            data.Name = matcap.GetName();
                            data.MaterialType = "MatCap";

                            SMatCapMaterial newMatCapData = this.tempViewControl.ResourceManager.GetOrCreateMaterial("material_matCap_" + RegisterMaterialID(), SMaterial.MaterialType_MatCap) as SMatCapMaterial;
                            CloneMatCapData(newMatCapData, matcap);
                            data.MaterialImge = LoadMaterialImage(newMatCapData);
                        }
                        break;
                }
                // Reached for every non-null material, so unmatched types still return an entry
                // without a name or image.
                return data;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Empties the preview scene before releasing the main control and closing the window.
        /// </summary>
        public void Clear()
        {
            CloseFile();
            _sviewControl = null;
            this.Close();
        }

        /// <summary>
        /// Applies `material` to the sample model and captures the view as a bitmap. Background
        /// transparency and selection effect are set only for the capture and restored afterwards.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage LoadMaterialImage(SMaterial material)
        {
            SetModelMaterial(material);
            bool savedBackgroundTransparent = this.tempViewControl.GetDesignerParameters().BackgroundTransparent;
            int savedSelectionEffect = this.tempViewControl.GetDesignerParameters().SelectionEffect;
            // With a transparent background, the PNG thumbnail keeps only the model on a clear
            // backdrop.
            this.tempViewControl.GetDesignerParameters().BackgroundTransparent = true;
            this.tempViewControl.GetDesignerParameters().SelectionEffect = 3;
            // The GDI+ bitmap is encoded to PNG in memory and decoded into a WPF image.
            using (System.Drawing.Bitmap bitmap = this.tempViewControl.SnapShot())

            using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                memory.Position = 0;
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // `OnLoad` makes `EndInit` read the whole stream at once, so the returned image
                // still works after the `using` block disposes the stream.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // These restores sit after `EndInit`; if an earlier step throws, they are skipped.
                this.tempViewControl.GetDesignerParameters().BackgroundTransparent = savedBackgroundTransparent;
                this.tempViewControl.GetDesignerParameters().SelectionEffect = savedSelectionEffect;
                return bitmapImage;
            }
        }
        /// <summary>
        /// Replaces the material of the preview's top model and refreshes the view, so the next
        /// `SnapShot` shows that material; a null material is ignored.
        /// </summary>
        private void SetModelMaterial(SMaterial material)
        {
            if (material != null)
            {

                this.tempViewControl.GetTopModel().SetMaterial(material);
                this.tempViewControl.Refresh();
            }
        }

        /// <summary>
        /// Maps a texture into the preview resource manager by its key, so copies that share a key
        /// share one texture object.
        /// </summary>
        private STexture GetNewStexture(STexture texture)
        {
            string texturePath = texture.GetTextureKey();
            // An empty key means no usable texture, and the caller receives null.
            if(texturePath != "")
            {
                STexture newTexture = this.tempViewControl.ResourceManager.GetOrCreateTexture(texturePath, STexture.TEXTURE_2D);
                
                // Copies image data held in memory onto the preview texture when the source has
                // any.
                if(texture.GetImageData() != null)
                     newTexture.SetImageData(texture.GetImageData());
                return newTexture;
            }
            return null;
        }
        /// <summary>
        /// A new GUID on each call gives each thumbnail material a distinct name.
        /// </summary>
        private string RegisterMaterialID()
        {
            return System.Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Builds a list entry from template material data; only the Phong and PBR types are
        /// handled. Any other type returns an entry with only `materialData` set.
        /// </summary>
        private ModelMaterialData ConvertDataToMaterialModel(SMaterialData material)
        {
            ModelMaterialData data = new ModelMaterialData();
            if (material != null)
            {
                data.materialData = material;
                int materialType = material.DataType;
                switch (materialType)
                {
                    case SMaterial.MaterialType_Phong:

                        {
                            SPhongMaterialData phongData = material as SPhongMaterialData;
                            if ("" == phongData.DisplayName)
                            {
                                // The fallback label uses the object's hash code, so it can differ
                                // between runs and is not stored on the data.
                                data.MaterialName = "material_phong_" + phongData.GetHashCode().ToString();
                            }
                            else
                            {
                                data.MaterialName = phongData.DisplayName;
                            }

                            data.Name = phongData.Name;
                            data.MaterialType = "Phong";
                            // The live material is looked up by the template's own `Name`, so two
                            // templates with the same name end up sharing one material object.
                            SPhongMaterial newPhongData = this.tempViewControl.ResourceManager.GetOrCreateMaterial(phongData.Name, SMaterial.MaterialType_Phong) as SPhongMaterial;

                            ClonePhongData(newPhongData, phongData);
                            data.smaterial = newPhongData;
                            // No snapshot is taken for template entries.
                            data.MaterialImge = null;
                        }
                        break;
                    case SMaterial.MaterialType_Pbr:
                        {
                            SPhysicsMaterialData physicalData = material as SPhysicsMaterialData;
                            if ("" == physicalData.DisplayName)
                            {
                                data.MaterialName = "material_pbr_" + physicalData.GetHashCode().ToString();
                            }
                            else
                            {
                                data.MaterialName = physicalData.DisplayName;
                            }

                            data.Name = physicalData.Name;
                            data.MaterialType = "PBR";

                            SPhysicsMaterial newPhysicalData = this.tempViewControl.ResourceManager.GetOrCreateMaterial(physicalData.Name, SMaterial.MaterialType_Pbr) as SPhysicsMaterial;
                            ClonePhysicalData(newPhysicalData, physicalData);
                            data.smaterial = newPhysicalData;
                            data.MaterialImge = null;
                        }
                        break;
                };
                return data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loaded is the first point at which `tempViewControl` exists and can open a file.
        /// </summary>
        private void tempViewControl_Loaded(object sender, RoutedEventArgs e)
        {
            BindData();

        }

        /// <summary>
        /// The order matters: the model must be open before the lights are copied, because light
        /// positions come from its bounding box. The lights must be in place before `InitControl`
        /// renders the thumbnails.
        /// </summary>
        public void BindData()
        {
            string defaultpath = _sviewControl.GetParameters().GetNativeParameter("app_default_work_path");
            string path = defaultpath + "data\\materialModel\\circle.obj";
            // The sample model path is the main control's native `app_default_work_path` with a
            // relative path appended directly, so that value needs a trailing separator.
            OpenFile(path);
            SetLights();
            InitControl();
        }

        /// <summary>
        /// Empties the preview scene, turns off its grid and shadows, paints both background
        /// gradient stops opaque white and opens the model at `path`.
        /// </summary>
        private void OpenFile(string path)
        {
            CloseFile();

            MIROVIA.SView.Base.SViewDesignerParameters designeParameter = this.tempViewControl?.GetDesignerParameters();
            designeParameter.IsShowGrid = false;
            designeParameter.ShadowMapEnable = false;
            // The main control's shadow setting is recorded here so that
            // `SetMainSViewControlShadowMap` can restore it.
            mainShadowMapEnable = _sviewControl.GetParameters().ShadowMapEnable;

            if (designeParameter != null)
            {
                var brushConverter = new BrushConverter();
                // `ScR`, `ScG`, `ScB` and `ScA` are linear floats from 0 to 1; opaque white gives
                // (1, 1, 1, 1).
                System.Windows.Media.Color color = ((System.Windows.Media.SolidColorBrush)brushConverter.ConvertFrom("#FFFFFFFF")).Color;
                SyriNex.Color newcolor = new SyriNex.Color(color.ScR, color.ScG, color.ScB, color.ScA);
                designeParameter.BackgroudBottomColor = newcolor;
                designeParameter.BackgroudTopColor = newcolor;
            }

            this.tempViewControl?.OpenFile(new ReadParameter(path));
        }
        /// <summary>
        /// Clears the selection, closes the model and removes every light, so a later `OpenFile`
        /// and `SetLights` do not stack lights from an earlier run.
        /// </summary>
        public void CloseFile()
        {
            this.tempViewControl?.Selector.Clear();
            this.tempViewControl?.CloseFile();
            this.tempViewControl?.LightManager.RemoveAllLights();
        }

        /// <summary>
        /// Takes effect only after `OpenFile` has recorded the value; before that the field is
        /// still false.
        /// </summary>
        public void SetMainSViewControlShadowMap()
        {
            _sviewControl.GetDesignerParameters().ShadowMapEnable = mainShadowMapEnable;
        }
        /// <summary>
        /// Copies each of the main control's lights into the preview view in list order.
        /// </summary>
        private void SetLights()
        {
            for (int i = 0; i < _sviewControl.LightManager.Lights.Count; i++)
            {
                SLight light = _sviewControl.LightManager.Lights[i];
                this.CloneLights(light);
            }
        }

        /// <summary>
        /// Copies one light by matching its exact runtime type name, so any type not named in the
        /// cases is skipped. Colour, intensity and similar values are copied, but positions are
        /// computed around the preview model rather than taken from the source light.
        /// </summary>
        private void CloneLights(SLight light)
        {
            if (light != null)
            {
                // The bounding box is read once for each light and used to place the directional,
                // point and spot lights.
                BoundingBox topBuondBox = this.tempViewControl.GetTopModel().GetWorldBoudingBox();
                SyriNex.Vector3 topCenter = topBuondBox.Center();
                // `GetType().Name` returns the short class name, so a subclass with another name
                // matches no case.
                string lightType = light.GetType().Name;
                switch (lightType)
                {
                    case "SDirectionalLight":
                        SDirectionalLight directionaleLight = light as SDirectionalLight;
                        SDirectionalLight newDirectionaleLight = this.tempViewControl.LightManager.CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                        if (newDirectionaleLight != null)
                        {
                            newDirectionaleLight.SetLightColor(directionaleLight.GetLightColor());
                            newDirectionaleLight.SetIntensity(directionaleLight.GetIntensity());

                            // A fixed rotation built from 45 and the -X axis, used in place of the
                            // source light's orientation.
                            SyriNex.Quaternion rotation = new SyriNex.Quaternion(45.0f, new SyriNex.Vector3(-1, 0, 0));
                            newDirectionaleLight.SetWorldRotation(rotation);

                            newDirectionaleLight.SetWorldPosition(topCenter);
                            newDirectionaleLight.SetShowAllSign(directionaleLight.GetShowAllSign());
                            newDirectionaleLight.SetShowSimpleSign(directionaleLight.GetShowAllSign());
                            newDirectionaleLight.SetName(directionaleLight.GetName());
                            this.tempViewControl.LightManager.AddLight(newDirectionaleLight);
                        }
                        break;
                    case "SHeimisphereLight":
                        SHeimisphereLight heimisphereLight = light as SHeimisphereLight;
                        SHeimisphereLight newHeimisphereLight = this.tempViewControl.LightManager.CreateLight(SLight.HEISPHERE_LIGHT) as SHeimisphereLight;
                        if (newHeimisphereLight != null)
                        {
                            newHeimisphereLight.SetIntensity(heimisphereLight.GetIntensity());
                            // The hemisphere light is placed at (0, 1, 0) whatever the model's
                            // size.
                            newHeimisphereLight.SetWorldPosition(new SyriNex.Vector3(0, 1, 0));

                            newHeimisphereLight.SetLightColor(heimisphereLight.GetLightColor());
                            newHeimisphereLight.SetGroundColor(heimisphereLight.GetGroundColor());
                            newHeimisphereLight.SetName(heimisphereLight.GetName());
                            newHeimisphereLight.SetShowAllSign(heimisphereLight.GetShowAllSign());
                            this.tempViewControl.LightManager.AddLight(newHeimisphereLight);
                        }
                        break;
                    case "SPointLight":
                        SPointLight pointLight = light as SPointLight;
                        SPointLight newPointLight = this.tempViewControl.LightManager.CreateLight(SLight.POINT_LIGHT) as SPointLight;
                        if (newPointLight != null)
                        {

                            newPointLight.SetIntensity(pointLight.GetIntensity());

                            // The point light sits at the model's centre.
                            newPointLight.SetWorldPosition(topCenter);


                            newPointLight.SetLightColor(pointLight.GetLightColor());
                            newPointLight.SetDistance(pointLight.GetDistance());
                            newPointLight.SetDecay(pointLight.GetDecay());
                            newPointLight.SetName(pointLight.GetName());
                            newPointLight.SetShowAllSign(pointLight.GetShowAllSign());
                            this.tempViewControl.LightManager.AddLight(newPointLight);
                        }
                        break;
                    case "SSpotLight":
                        SSpotLight spotLight = light as SSpotLight;
                        SSpotLight newSpotLight = this.tempViewControl.LightManager.CreateLight(SLight.SPOT_LIGHT) as SSpotLight;
                        if (newSpotLight != null)
                        {
                            newSpotLight.SetIntensity(spotLight.GetIntensity());
                            // Normalizing (1, 1, 1) gives about (0.577, 0.577, 0.577).
                            SyriNex.Vector3 direction = new SyriNex.Vector3(1, 1, 1);
                            direction.Normalize();
                            // The spot light is offset from the centre by 0.2 times the box's
                            // `Length()` along that diagonal. For example, a length of 10 gives an
                            // offset of 2, which adds about 1.155 to each coordinate.
                            newSpotLight.SetWorldPosition(topCenter.Add(direction.Multiply(topBuondBox.Length() * 0.2f)));
                            SyriNex.Quaternion rotation = new SyriNex.Quaternion(45.0f, new SyriNex.Vector3(-1, 0, 0));

                            newSpotLight.SetLightColor(spotLight.GetLightColor());
                            newSpotLight.SetDistance(spotLight.GetDistance());
                            newSpotLight.SetDecay(spotLight.GetDecay());
                            newSpotLight.SetAngle(spotLight.GetAngle());
                            newSpotLight.SetPenumbra(spotLight.GetPenumbra());



                            newSpotLight.SetWorldRotation(rotation);
                            newSpotLight.SetName(spotLight.GetName());
                            newSpotLight.SetShowAllSign(spotLight.GetShowAllSign());
                            this.tempViewControl.LightManager.AddLight(newSpotLight);
                        }
                        break;
                }
            }
        }
    }
}
