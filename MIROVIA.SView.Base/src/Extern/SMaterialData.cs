/*
 * Holds editable copies of material settings in three shapes, Phong, MatCap and physically based,
 * on a shared base with display name, type number, texture path and name. Each derived class has
 * an empty constructor that keeps the field defaults and a second one that reads its values from
 * the matching engine material. The Phong constructor also decodes the diffuse texture bytes,
 * rescales them and writes them as an image file under the application's texture folder, then
 * records a relative path in ImagePath. Color getters return a newly constructed Color built from
 * the stored field, while setters store the given object itself.
 */
using System;
using SyriNex;
using M3DCLI;
using System.IO;

namespace MIROVIA.SView.Base.Extern
{
    /// <summary>
    /// 材质数据
    /// </summary>
    public class SMaterialData
    {
        /// <summary>
        /// 材质的显示名称
        /// </summary>
        private string displayName = "";

        /// <summary>
        /// 材质类型
        /// </summary>
        private int dataType;

        /// <summary>
        /// Starts empty. Of the constructors here, only the Phong one assigns it, and only after it
        /// has written a texture file.
        /// </summary>
        private string imagePath = "";

        /// <summary>
        /// 名称
        /// </summary>
        private string name;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SMaterialData()
        {
        }

        /// <summary>
        /// 模型材质名称
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                this.displayName = value;
            }
        }


        /// <summary>
        /// None of the constructors in this file set this, so it stays 0 until a caller assigns it.
        /// </summary>
        public int DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                this.dataType = value;
            }
        }

        /// <summary>
        /// 贴图路径
        /// </summary>
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                this.imagePath = value;
            }
        }

        /// <summary>
        /// Unlike DisplayName and ImagePath, the backing field starts as null, and no constructor
        /// in this file assigns it.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }
    }

    /// <summary>
    /// Phong材质数据
    /// </summary>
    public class SPhongMaterialData : SMaterialData
    {
        /// <summary>
        /// 环境颜色
        /// </summary>
        private Color ambientColor = new Color();

        //透明度
        private float transparent = 1;

        /// <summary>
        /// 漫反射颜色
        /// </summary>
        private Color diffuseColor = new Color();

        /// <summary>
        /// 自发光颜色
        /// </summary>
        private Color emissiveColor = new Color();

        /// <summary>
        /// 反射率
        /// </summary>
        private float shininess = 10;

        /// <summary>
        /// 高光反射颜色
        /// </summary>
        private Color specularColor = new Color();

        /// <summary>
        /// 构造函数
        /// </summary>
        public SPhongMaterialData()
        {
        }

        /// <summary>
        /// Filled from the material's opacity in the converting constructor. It starts at 1 when
        /// the empty constructor is used.
        /// </summary>
        public float Transparent
        {
            get
            {
                return transparent;
            }
            set
            {
                this.transparent = value;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="material">材质</param>
        public SPhongMaterialData(SPhongMaterial material)
        {
            // Each color and scalar is read once from the engine material. DisplayName must be set
            // before the texture step because it becomes part of the texture file name.
            this.emissiveColor = material.GetEmissiveColor();
            this.ambientColor = material.GetAmbientColor();
            this.diffuseColor = material.GetDiffuseColor();
            this.specularColor = material.GetSpecularColor();
            this.shininess = material.GetShininess();
            this.DisplayName = material.GetDisplayName();
            this.Transparent = material.GetOpacity();
            // Only the diffuse map is exported. With no texture, with null or empty image data, or
            // with no texture folder, ImagePath stays empty.
            STexture texture = material.GetDiffuseMap();
            if(texture != null)
            {
                byte[] imageData = texture.GetImageData();

                if (imageData != null && imageData.Length != 0)
                {
                    using (System.IO.MemoryStream imageStream = new System.IO.MemoryStream(imageData))
                    {
                        System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
                        image.BeginInit();
                        // OnLoad makes the decoder read the whole stream during EndInit, so the
                        // bitmap stays usable after the using block disposes the memory stream.
                        image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        image.StreamSource = imageStream;
                        // Setting both decode sizes scales the image to exactly 1024 by 1024
                        // pixels, whatever its original size or aspect ratio.
                        image.DecodePixelHeight = 1024;
                        image.DecodePixelWidth = 1024;
                        image.EndInit();

                        // The rescaled bitmap becomes the single frame of a PNG encoder, and that
                        // encoder's output is what gets written to disk below.
                        System.Windows.Media.Imaging.BitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                        encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(image));

                        // Absolute form of the texture folder, built from the application base
                        // directory. ImagePath stores the relative form of the same folder.
                        string tempDir = System.AppDomain.CurrentDomain.BaseDirectory + "data\\materialTemplate\\image\\texture\\";
                        // The folder is not created here. If it is missing, the constructor
                        // finishes without writing a file.
                        if (System.IO.Directory.Exists(tempDir))
                        {
                            string hash;
                            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
                            {
                                // SHA-256 of the original bytes as 64 hex characters once the
                                // dashes that BitConverter inserts are removed, so identical
                                // texture data always yields the same name part.
                                hash = BitConverter.ToString(sha.ComputeHash(imageData)).Replace("-", "");
                            }
                            // Example: display name "Steel:Blue" gives "Steel_Blue_" + hash +
                            // "_diffuseMap.jpg". The same name with the same data maps to the same
                            // file.
                            string fileName = SafeFileName(DisplayName) + "_" + hash + "_diffuseMap.jpg";
                            tempDir = tempDir + fileName;
                            this.ImagePath = "data\\materialTemplate\\image\\texture\\" + fileName;
                            // FileMode.Create truncates any existing file of that name, so
                            // importing the same material again overwrites the earlier output.
                            using (FileStream fs = new FileStream(tempDir, FileMode.Create))
                            {
                                encoder.Save(fs);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each character that Path reports as invalid in a file name with an underscore.
        /// Null becomes an empty string, so the result is never null.
        /// </summary>
        private static string SafeFileName(string name)
        {
            name = name ?? "";
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>
        /// 获取或设置环境颜色
        /// </summary>
        public Color AmbientColor
        {
            get
            {
                return new Color(this.ambientColor);
            }
            set
            {
                this.ambientColor = value;
            }
        }

        /// <summary>
        /// 获取或设置漫反射颜色
        /// </summary>
        public Color DiffuseColor
        {
            get
            {
                return new Color(this.diffuseColor);
            }
            set
            {
                this.diffuseColor = value;
            }
        }

        /// <summary>
        /// 获取或设置高光反射颜色
        /// </summary>
        public Color SpecularColor
        {
            get
            {
                return new Color(this.specularColor);
            }
            set
            {
                this.specularColor = value;
            }
        }

        /// <summary>
        /// 获取或设置自发光颜色
        /// </summary>
        public Color EmissiveColor
        {
            get
            {
                return new Color(this.emissiveColor);
            }
            set
            {
                this.emissiveColor = value;
            }
        }

        /// <summary>
        /// 获取或设置反射率
        /// </summary>
        public float Shininess
        {
            get
            {
                return this.shininess;
            }
            set
            {
                // No range check is applied; any float is stored. The default is 10.
                this.shininess = value;
            }
        }

    }

    /// <summary>
    /// MatCap材质数据
    /// </summary>
    public class SMatCapMaterialData : SMaterialData
    {
        //透明度
        private float transparent = 1;

        /// <summary>
        /// 漫反射颜色
        /// </summary>
        private Color diffuseColor = new Color();

        /// <summary>
        /// 构造函数
        /// </summary>
        public SMatCapMaterialData()
        {
        }

        /// <summary>
        /// Same default of 1 and same source, the material's opacity, as in the Phong data.
        /// </summary>
        public float Transparent
        {
            get
            {
                return transparent;
            }
            set
            {
                this.transparent = value;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="material">材质</param>
        public SMatCapMaterialData(SMatCapMaterial material)
        {
            // Only the diffuse color, display name and opacity are taken over. The MatCap data
            // carries no texture and no other colors.
            this.diffuseColor = material.GetDiffuseColor();
            this.DisplayName = material.GetDisplayName();
            this.Transparent = material.GetOpacity();
        }


        /// <summary>
        /// 获取或设置漫反射颜色
        /// </summary>
        public Color DiffuseColor
        {
            get
            {
                return new Color(this.diffuseColor);
            }
            set
            {
                this.diffuseColor = value;
            }
        }
    }

    /// <summary>
    /// 物理材质数据
    /// </summary>
    public class SPhysicsMaterialData : SMaterialData
    {
        //透明度
        private float transparent = 1;

        /// <summary>
        /// 漫反射颜色
        /// </summary>
        private Color diffuseColor = new Color();

        /// <summary>
        /// 自发光颜色
        /// </summary>
        private Color emissiveColor = new Color();

        /// <summary>
        /// 金属度
        /// </summary>
        private float metalness = 0.5f;

        /// <summary>
        /// 粗糙度
        /// </summary>
        private float roughness = 0.5f;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SPhysicsMaterialData()
        {
        }

        public float Transparent
        {
            get
            {
                return transparent;
            }
            set
            {
                this.transparent = value;
            }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="material">材质</param>
        public SPhysicsMaterialData(SPhysicsMaterial material)
        {
            // Both factors come through the engine accessors as named. Without this constructor,
            // metalness and roughness keep their 0.5 defaults.
            this.emissiveColor = material.GetEmissiveColor();
            this.diffuseColor = material.GetDiffuseColor();
            this.roughness = material.GetRougthnessFactor();
            this.metalness = material.GetMetalnessFactor();
            this.DisplayName = material.GetDisplayName();
            this.Transparent = material.GetOpacity();
        }

        /// <summary>
        /// 获取或设置漫反射颜色
        /// </summary>
        public Color DiffuseColor
        {
            get
            {
                return new Color(this.diffuseColor);
            }
            set
            {
                this.diffuseColor = value;
            }
        }

        /// <summary>
        /// 获取或设置自发光颜色
        /// </summary>
        public Color EmissiveColor
        {
            get
            {
                return new Color(this.emissiveColor);
            }
            set
            {
                this.emissiveColor = value;
            }
        }

        /// <summary>
        /// 获取或设置金属度
        /// </summary>
        public float Metalness
        {
            get
            {
                return this.metalness;
            }
            // Stored as given, with no range check.
            set
            {
                this.metalness = value;
            }
        }

        /// <summary>
        /// 获取或设置粗糙度
        /// </summary>
        public float Roughness
        {
            get
            {
                return this.roughness;
            }
            set
            {
                this.roughness = value;
            }
        }
    }
} 
