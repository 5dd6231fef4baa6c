/*
 * What the material editors' property grids edit: one object per material type wrapping a working
 * material (_phongMaterial, _physicalMaterial, _matCapMaterial). Each property reads the material
 * and writes straight to it, so the preview model shows the change at once; texture slots are
 * Texture objects whose picked file (or Delete) is put on the material as a texture of the working
 * control's resource manager. Clone*Data copies a working material into another material (the one
 * in the main view), making the textures again in that view's resource manager. Snapshot, Restore
 * and IsChanged keep the values of a moment to compare with or to go back to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using M3DCLI;
using MIROVIA.SView.Base;
using MediaColor = System.Windows.Media.Color;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public abstract class MaterialPropertyData
    {
        protected SViewControl _viewControl;

        protected MaterialPropertyData(SViewControl viewControl)
        {
            _viewControl = viewControl;
        }

        protected static MediaColor ToMediaColor(SyriNex.Color color)
        {
            MediaColor mediaColor = new MediaColor();
            if (color != null)
            {
                mediaColor.ScR = color.m_r;
                mediaColor.ScG = color.m_g;
                mediaColor.ScB = color.m_b;
                mediaColor.ScA = color.m_a;
            }
            return mediaColor;
        }

        protected static SyriNex.Color ToColor(MediaColor color)
        {
            return new SyriNex.Color(color.ScR, color.ScG, color.ScB, color.ScA);
        }

        /// <summary>
        /// 生成贴图属性，选择或删除图片时由setMap设置到材质
        /// </summary>
        protected Texture MakeTexture(STexture map, Action<STexture> setMap)
        {
            Texture texture = new Texture();
            if (map != null)
            {
                texture.FilePath = map.GetTextureKey();
                texture.Image = LoadImage(map.GetImageData());
            }
            texture.ScaleX = 1;
            texture.ScaleY = 1;
            texture.FilePathChanged += t =>
            {
                setMap(GetTexture(_viewControl, t.FilePath));
                Refresh();
            };
            return texture;
        }

        protected static Texture MakeScale(SyriNex.Vector2 scale)
        {
            Texture texture = new Texture();
            texture.ScaleX = scale != null ? scale.m_x : 1;
            texture.ScaleY = scale != null ? scale.m_y : 1;
            texture.ControlNameX = "Scale U:";
            texture.ControlNameY = "Scale V:";
            return texture;
        }

        /// <summary>
        /// 按路径取得（或创建）控件资源管理器中的贴图；空路径或Delete表示无贴图
        /// </summary>
        protected static STexture GetTexture(SViewControl viewControl, string path)
        {
            if (viewControl == null || string.IsNullOrEmpty(path) || path == Texture.DeletePath)
            {
                return null;
            }
            return viewControl.ResourceManager.GetOrCreateTexture(path, STexture.TEXTURE_2D);
        }

        /// <summary>
        /// 把贴图拷贝到另一控件的资源管理器中
        /// </summary>
        protected static STexture CopyTexture(STexture texture, SViewControl viewControl)
        {
            if (texture == null)
            {
                return null;
            }
            STexture newTexture = GetTexture(viewControl, texture.GetTextureKey());
            byte[] data = texture.GetImageData();
            if (newTexture != null && data != null)
            {
                newTexture.SetImageData(data);
            }
            return newTexture;
        }

        private static BitmapImage LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream(data))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            return image;
        }

        protected void Refresh()
        {
            if (_viewControl != null)
            {
                _viewControl.Refresh();
            }
        }

        /// <summary>
        /// 记录当前各属性值（贴图记录其路径）
        /// </summary>
        public Dictionary<string, object> Snapshot()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                object value = property.GetValue(this, null);
                values[property.Name] = value is Texture ? (value as Texture).FilePath : value;
            }
            return values;
        }

        /// <summary>
        /// 恢复到记录的属性值
        /// </summary>
        public void Restore(Dictionary<string, object> values)
        {
            if (values == null)
            {
                return;
            }
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                object value;
                if (!values.TryGetValue(property.Name, out value))
                {
                    continue;
                }
                if (property.PropertyType == typeof(Texture))
                {
                    Texture texture = property.GetValue(this, null) as Texture;
                    if (texture != null && texture.FilePath != value as string && texture.ControlNameX == null)
                    {
                        texture.FilePath = value as string;
                    }
                }
                else if (property.CanWrite)
                {
                    property.SetValue(this, value, null);
                }
            }
        }

        /// <summary>
        /// 当前属性值与记录的值是否不同
        /// </summary>
        public bool IsChanged(Dictionary<string, object> values)
        {
            if (values == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, object> current in Snapshot())
            {
                object value;
                if (values.TryGetValue(current.Key, out value) && !Equals(current.Value, value))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Phong材质属性
    /// </summary>
    public class PhongMaterialData : MaterialPropertyData
    {
        public SMaterial _phongMaterial;

        private SPhongMaterial Material
        {
            get { return _phongMaterial as SPhongMaterial; }
        }

        public PhongMaterialData(SPhongMaterial material, SViewControl viewControl) : base(viewControl)
        {
            _phongMaterial = material;
            DiffuseMap = MakeTexture(material.GetDiffuseMap(), t => Material.SetDiffuseMap(t));
            NormalMap = MakeTexture(material.GetNormalMap(), t => Material.SetNormalMap(t));
            SpecularMap = MakeTexture(material.GetSpecularMap(), t => Material.SetSpecularMap(t));
            EmissiveMap = MakeTexture(material.GetEmissiveMap(), t => Material.SetEmissiveMap(t));
        }

        [Category("基本"), DisplayName("名称")]
        public string DisplayName
        {
            get { return Material.GetDisplayName(); }
            set { Material.SetDisplayName(value); }
        }

        [Category("颜色"), DisplayName("漫反射颜色")]
        public MediaColor DiffuseColor
        {
            get { return ToMediaColor(Material.GetDiffuseColor()); }
            set { Material.SetDiffuseColor(ToColor(value)); Refresh(); }
        }

        [Category("颜色"), DisplayName("环境颜色")]
        public MediaColor AmbientColor
        {
            get { return ToMediaColor(Material.GetAmbientColor()); }
            set { Material.SetAmbientColor(ToColor(value)); Refresh(); }
        }

        [Category("颜色"), DisplayName("高光颜色")]
        public MediaColor SpecularColor
        {
            get { return ToMediaColor(Material.GetSpecularColor()); }
            set { Material.SetSpecularColor(ToColor(value)); Refresh(); }
        }

        [Category("颜色"), DisplayName("自发光颜色")]
        public MediaColor EmissiveColor
        {
            get { return ToMediaColor(Material.GetEmissiveColor()); }
            set { Material.SetEmissiveColor(ToColor(value)); Refresh(); }
        }

        [Category("基本"), DisplayName("反射率")]
        public float Shininess
        {
            get { return Material.GetShininess(); }
            set { Material.SetShininess(value); Refresh(); }
        }

        [Category("基本"), DisplayName("不透明度")]
        public float Opacity
        {
            get { return Material.GetOpacity(); }
            set { Material.SetOpacity(value); Refresh(); }
        }

        [Category("贴图"), DisplayName("漫反射贴图"), Editor(typeof(PropertyGridFilePicker), typeof(PropertyGridFilePicker))]
        public Texture DiffuseMap { get; private set; }

        [Category("贴图"), DisplayName("法线贴图"), Editor(typeof(PropertyGridImagePicker), typeof(PropertyGridImagePicker))]
        public Texture NormalMap { get; private set; }

        [Category("贴图"), DisplayName("法线缩放"), Editor(typeof(PropertyScaleControl), typeof(PropertyScaleControl))]
        public Texture NormalMapScale
        {
            get { return MakeScale(Material.GetNormalMapScale()); }
        }

        [Category("贴图"), DisplayName("高光贴图"), Editor(typeof(PropertyGridImagePicker), typeof(PropertyGridImagePicker))]
        public Texture SpecularMap { get; private set; }

        [Category("贴图"), DisplayName("自发光贴图"), Editor(typeof(PropertyGridImagePicker), typeof(PropertyGridImagePicker))]
        public Texture EmissiveMap { get; private set; }

        /// <summary>
        /// 把编辑的材质数据拷贝到主界面材质（贴图在主界面中重新生成）
        /// </summary>
        public void ClonePhongData(SPhongMaterial mainMaterial, SPhongMaterial editMaterial, SViewControl mainControl)
        {
            if (mainMaterial == null || editMaterial == null || mainMaterial == editMaterial)
            {
                return;
            }
            mainMaterial.SetDisplayName(editMaterial.GetDisplayName());
            mainMaterial.SetAmbientColor(editMaterial.GetAmbientColor());
            mainMaterial.SetDiffuseColor(editMaterial.GetDiffuseColor());
            mainMaterial.SetEmissiveColor(editMaterial.GetEmissiveColor());
            mainMaterial.SetSpecularColor(editMaterial.GetSpecularColor());
            mainMaterial.SetShininess(editMaterial.GetShininess());
            mainMaterial.SetOpacity(editMaterial.GetOpacity());
            mainMaterial.SetNormalMapScale(editMaterial.GetNormalMapScale());
            mainMaterial.SetDiffuseMap(CopyTexture(editMaterial.GetDiffuseMap(), mainControl));
            mainMaterial.SetNormalMap(CopyTexture(editMaterial.GetNormalMap(), mainControl));
            mainMaterial.SetSpecularMap(CopyTexture(editMaterial.GetSpecularMap(), mainControl));
            mainMaterial.SetEmissiveMap(CopyTexture(editMaterial.GetEmissiveMap(), mainControl));
        }
    }

    /// <summary>
    /// 物理(PBR)材质属性
    /// </summary>
    public class PhysicalMaterialData : MaterialPropertyData
    {
        public SMaterial _physicalMaterial;

        private SPhysicsMaterial Material
        {
            get { return _physicalMaterial as SPhysicsMaterial; }
        }

        public PhysicalMaterialData(SPhysicsMaterial material, SViewControl viewControl) : base(viewControl)
        {
            _physicalMaterial = material;
            DiffuseMap = MakeTexture(material.GetDiffuseMap(), t => Material.SetDiffuseMap(t));
            NormalMap = MakeTexture(material.GetNormalMap(), t => Material.SetNormalMap(t));
            MetalnessRoughnessMap = MakeTexture(material.GetMetalnessRoughnessMap(), t => Material.SetMetalnessRoughnessMap(t));
        }

        [Category("基本"), DisplayName("名称")]
        public string DisplayName
        {
            get { return Material.GetDisplayName(); }
            set { Material.SetDisplayName(value); }
        }

        [Category("颜色"), DisplayName("漫反射颜色")]
        public MediaColor DiffuseColor
        {
            get { return ToMediaColor(Material.GetDiffuseColor()); }
            set { Material.SetDiffuseColor(ToColor(value)); Refresh(); }
        }

        [Category("颜色"), DisplayName("自发光颜色")]
        public MediaColor EmissiveColor
        {
            get { return ToMediaColor(Material.GetEmissiveColor()); }
            set { Material.SetEmissiveColor(ToColor(value)); Refresh(); }
        }

        [Category("基本"), DisplayName("金属度")]
        public float Metalness
        {
            get { return Material.GetMetalnessFactor(); }
            set { Material.SetMetalnessFactor(value); Refresh(); }
        }

        [Category("基本"), DisplayName("粗糙度")]
        public float Roughness
        {
            get { return Material.GetRougthnessFactor(); }
            set { Material.SetRougthnessFactor(value); Refresh(); }
        }

        [Category("基本"), DisplayName("不透明度")]
        public float Opacity
        {
            get { return Material.GetOpacity(); }
            set { Material.SetOpacity(value); Refresh(); }
        }

        [Category("贴图"), DisplayName("漫反射贴图"), Editor(typeof(PropertyGridFilePicker), typeof(PropertyGridFilePicker))]
        public Texture DiffuseMap { get; private set; }

        [Category("贴图"), DisplayName("法线贴图"), Editor(typeof(PropertyGridImagePicker), typeof(PropertyGridImagePicker))]
        public Texture NormalMap { get; private set; }

        [Category("贴图"), DisplayName("法线缩放"), Editor(typeof(PropertyScaleControl), typeof(PropertyScaleControl))]
        public Texture NormalMapScale
        {
            get { return MakeScale(Material.GetNormalMapScale()); }
        }

        [Category("贴图"), DisplayName("金属粗糙度贴图"), Editor(typeof(PropertyGridImagePicker), typeof(PropertyGridImagePicker))]
        public Texture MetalnessRoughnessMap { get; private set; }

        public void ClonePhysicalData(SPhysicsMaterial mainMaterial, SPhysicsMaterial editMaterial, SViewControl mainControl)
        {
            if (mainMaterial == null || editMaterial == null || mainMaterial == editMaterial)
            {
                return;
            }
            mainMaterial.SetDisplayName(editMaterial.GetDisplayName());
            mainMaterial.SetDiffuseColor(editMaterial.GetDiffuseColor());
            mainMaterial.SetEmissiveColor(editMaterial.GetEmissiveColor());
            mainMaterial.SetRougthnessFactor(editMaterial.GetRougthnessFactor());
            mainMaterial.SetMetalnessFactor(editMaterial.GetMetalnessFactor());
            mainMaterial.SetOpacity(editMaterial.GetOpacity());
            mainMaterial.SetNormalMapScale(editMaterial.GetNormalMapScale());
            mainMaterial.SetDiffuseMap(CopyTexture(editMaterial.GetDiffuseMap(), mainControl));
            mainMaterial.SetNormalMap(CopyTexture(editMaterial.GetNormalMap(), mainControl));
            mainMaterial.SetMetalnessRoughnessMap(CopyTexture(editMaterial.GetMetalnessRoughnessMap(), mainControl));
        }
    }

    /// <summary>
    /// MatCap材质属性
    /// </summary>
    public class MatCapMaterialData : MaterialPropertyData
    {
        public SMaterial _matCapMaterial;

        private SMatCapMaterial Material
        {
            get { return _matCapMaterial as SMatCapMaterial; }
        }

        public MatCapMaterialData(SMatCapMaterial material, SViewControl viewControl) : base(viewControl)
        {
            _matCapMaterial = material;
            MatCapMap = MakeTexture(material.GetMatCapMap(), t => Material.SetMatCapMap(t));
            NormalMap = MakeTexture(material.GetNormalMap(), t => Material.SetNormalMap(t));
        }

        [Category("基本"), DisplayName("名称")]
        public string DisplayName
        {
            get { return Material.GetDisplayName(); }
            set { Material.SetDisplayName(value); }
        }

        [Category("颜色"), DisplayName("漫反射颜色")]
        public MediaColor DiffuseColor
        {
            get { return ToMediaColor(Material.GetDiffuseColor()); }
            set { Material.SetDiffuseColor(ToColor(value)); Refresh(); }
        }

        [Category("基本"), DisplayName("不透明度")]
        public float Opacity
        {
            get { return Material.GetOpacity(); }
            set { Material.SetOpacity(value); Refresh(); }
        }

        [Category("贴图"), DisplayName("MatCap贴图"), Editor(typeof(PropertyGridFilePicker), typeof(PropertyGridFilePicker))]
        public Texture MatCapMap { get; private set; }

        [Category("贴图"), DisplayName("法线贴图"), Editor(typeof(PropertyGridImagePicker), typeof(PropertyGridImagePicker))]
        public Texture NormalMap { get; private set; }

        [Category("贴图"), DisplayName("法线缩放"), Editor(typeof(PropertyScaleControl), typeof(PropertyScaleControl))]
        public Texture NormalMapScale
        {
            get { return MakeScale(Material.GetNormalMapScale()); }
        }

        public void CloneMatCapData(SMatCapMaterial mainMaterial, SMatCapMaterial editMaterial, SViewControl mainControl)
        {
            if (mainMaterial == null || editMaterial == null || mainMaterial == editMaterial)
            {
                return;
            }
            mainMaterial.SetDisplayName(editMaterial.GetDisplayName());
            mainMaterial.SetDiffuseColor(editMaterial.GetDiffuseColor());
            mainMaterial.SetOpacity(editMaterial.GetOpacity());
            mainMaterial.SetNormalMapScale(editMaterial.GetNormalMapScale());
            mainMaterial.SetMatCapMap(CopyTexture(editMaterial.GetMatCapMap(), mainControl));
            mainMaterial.SetNormalMap(CopyTexture(editMaterial.GetNormalMap(), mainControl));
        }
    }
}
