/*
 * Stands in for the native engine's materials and textures (M3D.BaseMaterial, Material,
 * InnerMaterial, PbrMaterial, MatCapMaterial, Texture, Image and the material type codes) as
 * M3DCLI calls them. Getters return the value last set through their setter, or zero, false or
 * null; colors, scales and images are read from the material's own zeroed fields. No image is
 * loaded and nothing is rendered; the view's resource manager holds and creates no material or
 * texture.
 */
using System;
using System.Runtime.InteropServices;

// Material type codes; TYPE_LAMBERT_MATCAP has the number of SMaterial.MaterialType_MatCap.
public static class CODE_TYPE
{
    public const int TYPE_LAMBERT_MATCAP = 4;
}

public static unsafe partial class M3D
{
    public struct BaseMaterial
    {
        public std.NativeStdString m_name;
        public int m_iMaterialType;
    }

    public struct InnerMaterial
    {
        public float m_fUvRotate;
        public Vector2 m_uvTranslate;
        public Vector2 m_uvScale;
    }

    public struct Material
    {
        public float m_fShininess;
        public int m_iSpecular;
        public float m_fOpacity;
        public float m_fDisplacementScale;
        public float m_fDisplacementBias;
        public Texture* m_pDiffuseMap;
        public Texture* m_pSpecularMap;
        public Texture* m_pNormalMap;
        public Texture* m_pEmissiveMap;
        public Texture* m_pMatCapTexture;
        public Texture* m_pFlatTexture;
        public Color m_ambientColor;
        public Color m_diffuseColor;
        public Color m_specularColor;
        public Color m_emissiveColor;
        public Vector2 m_normalMapScale;
    }

    public struct PbrMaterial
    {
        public float m_fMetalnessFactor;
        public float m_fRougthnessFactor;
        public float m_fAoMapIntensity;
        public float m_fDisplacementScale;
        public float m_fDisplacementBias;
        public float m_fOpacity;
        public bool m_bUseClearCoat;
        public float m_fClearCoat;
        public float m_fClearCoatRoughness;
        public Texture* m_pDiffuseMap;
        public Texture* m_pNormalMap;
        public Texture* m_pMetalnessRoughnessMap;
        public Color m_diffuseColor;
        public Color m_emissiveColor;
        public Vector2 m_normalMapScale;
    }

    public struct MatCapMaterial { }

    public struct Texture
    {
        public Image m_image;
    }

    // Byte count in the sixth int, data address in the eighth (32-bit layout).
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public struct Image { }

    public static Image* TextureGetImageCLI(Texture* texture) { return &texture->m_image; }
    public static void TextureUpdateImageData(Image* image) { }
    public static bool TextureEquals(Texture* texture, Texture* other) { return texture == other; }
    // The key (file path) the texture was made with; the image data handed to it. The stand-in keeps neither.
    public static sbyte* TextureGetKey(Texture* texture) { return null; }
    public static void TextureSetImageData(Texture* texture, byte* data, int length) { }

    public static void InnerMaterialsetOpacity(Material* material, float opacity) { material->m_fOpacity = opacity; }
    public static float InnerMaterialgetOpacity(Material* material) { return material->m_fOpacity; }
    public static void InnerMaterialsetUvRotate(InnerMaterial* material, float rotate) { material->m_fUvRotate = rotate; }
    public static float InnerMaterialuvRotate(InnerMaterial* material) { return material->m_fUvRotate; }
    public static Vector2* InnerMaterialuvTranslate(InnerMaterial* material) { return &material->m_uvTranslate; }
    public static Vector2* InnerMaterialuvScale(InnerMaterial* material) { return &material->m_uvScale; }

    public static void MaterialSetShininess(Material* material, float value) { material->m_fShininess = value; }
    public static float MaterialGetShininess(Material* material) { return material->m_fShininess; }
    public static void MaterialSetSpecular(Material* material, int value) { material->m_iSpecular = value; }
    public static int MaterialGetiSpecular(Material* material) { return material->m_iSpecular; }
    public static void MaterialSetDisplacementScale(Material* material, float value) { material->m_fDisplacementScale = value; }
    public static float MaterialGetDisplacementScale(Material* material) { return material->m_fDisplacementScale; }
    public static void MaterialSetDisplacementBias(Material* material, float value) { material->m_fDisplacementBias = value; }
    public static float MaterialGetDisplacementBias(Material* material) { return material->m_fDisplacementBias; }
    public static void MaterialSetDiffuseMap(Material* material, Texture* texture) { material->m_pDiffuseMap = texture; }
    public static Texture* MaterialGetDiffuseMap(Material* material) { return material->m_pDiffuseMap; }
    public static void MaterialSetSpecularMap(Material* material, Texture* texture) { material->m_pSpecularMap = texture; }
    public static Texture* MaterialGetSpecularMap(Material* material) { return material->m_pSpecularMap; }
    public static void MaterialSetNormalMap(Material* material, Texture* texture) { material->m_pNormalMap = texture; }
    public static Texture* MaterialGetNormalMap(Material* material) { return material->m_pNormalMap; }
    public static void MaterialSetEmissiveMap(Material* material, Texture* texture) { material->m_pEmissiveMap = texture; }
    public static Texture* MaterialGetEmissiveMap(Material* material) { return material->m_pEmissiveMap; }
    public static void MaterialSetDisplacementMap(Material* material, Texture* texture) { }
    public static void MaterialSetEnvMap(Material* material, Texture* texture) { }
    public static Color* MaterialGetAmbientColor(Material* material) { return &material->m_ambientColor; }
    public static Color* MaterialGetDiffuseColor(Material* material) { return &material->m_diffuseColor; }
    public static Color* MaterialGetSpecularColor(Material* material) { return &material->m_specularColor; }
    public static Color* MaterialGetEmissiveColor(Material* material) { return &material->m_emissiveColor; }
    public static Vector2* MaterialGetNormalMapScale(Material* material) { return &material->m_normalMapScale; }
    public static void MaterialSetNormalMapScale(Material* material, ulong scale) { material->m_normalMapScale = *(Vector2*)scale; }
    public static void MaterialSetAmbientColor(Material* material, ulong color) { material->m_ambientColor = *(Color*)color; }
    public static void MaterialSetDiffuseColor(Material* material, ulong color) { material->m_diffuseColor = *(Color*)color; }
    public static void MaterialSetSpecularColor(Material* material, ulong color) { material->m_specularColor = *(Color*)color; }
    public static void MaterialSetEmissiveColor(Material* material, ulong color) { material->m_emissiveColor = *(Color*)color; }

    public static void PbrMaterialSetMetalnessFactor(PbrMaterial* material, float value) { material->m_fMetalnessFactor = value; }
    public static float PbrMaterialGetMetalnessFactor(PbrMaterial* material) { return material->m_fMetalnessFactor; }
    public static void PbrMaterialSetRougthnessFactor(PbrMaterial* material, float value) { material->m_fRougthnessFactor = value; }
    public static float PbrMaterialGetRougthnessFactor(PbrMaterial* material) { return material->m_fRougthnessFactor; }
    public static void PbrMaterialSetAoMapIntensity(PbrMaterial* material, float value) { material->m_fAoMapIntensity = value; }
    public static float PbrMaterialGetAoMapIntensity(PbrMaterial* material) { return material->m_fAoMapIntensity; }
    public static void PbrMaterialSetDisplacementScale(PbrMaterial* material, float value) { material->m_fDisplacementScale = value; }
    public static float PbrMaterialGetDisplacementScale(PbrMaterial* material) { return material->m_fDisplacementScale; }
    public static void PbrMaterialSetDisplacementBias(PbrMaterial* material, float value) { material->m_fDisplacementBias = value; }
    public static float PbrMaterialGetDisplacementBias(PbrMaterial* material) { return material->m_fDisplacementBias; }
    public static void PbrMaterialSetOpacity(PbrMaterial* material, float value) { material->m_fOpacity = value; }
    public static float PbrMaterialGetOpacity(PbrMaterial* material) { return material->m_fOpacity; }
    public static void PbrMaterialSetUseClearCoat(PbrMaterial* material, bool value) { material->m_bUseClearCoat = value; }
    public static bool PbrMaterialGetUseClearCoat(PbrMaterial* material) { return material->m_bUseClearCoat; }
    public static void PbrMaterialSetClearCoat(PbrMaterial* material, float value) { material->m_fClearCoat = value; }
    public static float PbrMaterialGetClearCoat(PbrMaterial* material) { return material->m_fClearCoat; }
    public static void PbrMaterialSetClearCoatRoughness(PbrMaterial* material, float value) { material->m_fClearCoatRoughness = value; }
    public static float PbrMaterialGetClearCoatRoughness(PbrMaterial* material) { return material->m_fClearCoatRoughness; }
    public static void PbrMaterialSetEnvIntensity(PbrMaterial* material, float value) { }
    public static void PbrMaterialSetDiffuseMap(PbrMaterial* material, Texture* texture) { material->m_pDiffuseMap = texture; }
    public static Texture* PbrMaterialGetDiffuseMap(PbrMaterial* material) { return material->m_pDiffuseMap; }
    public static void PbrMaterialSetNormalMap(PbrMaterial* material, Texture* texture) { material->m_pNormalMap = texture; }
    public static Texture* PbrMaterialGetNormalMap(PbrMaterial* material) { return material->m_pNormalMap; }
    public static void PbrMaterialSetMetalnessRoughnessMap(PbrMaterial* material, Texture* texture) { material->m_pMetalnessRoughnessMap = texture; }
    public static Texture* PbrMaterialGetMetalnessRoughnessMap(PbrMaterial* material) { return material->m_pMetalnessRoughnessMap; }
    public static void PbrMaterialSetEmissiveMap(PbrMaterial* material, Texture* texture) { }
    public static void PbrMaterialSetAmbientOcclusiontMap(PbrMaterial* material, Texture* texture) { }
    public static void PbrMaterialSetDisplacementMap(PbrMaterial* material, Texture* texture) { }
    public static void PbrMaterialSetEnvMap(PbrMaterial* material, Texture* texture) { }
    public static void PbrMaterialSetEnvIrradianceMap(PbrMaterial* material, Texture* texture) { }
    public static Color* PbrMaterialGetDiffuseColor(PbrMaterial* material) { return &material->m_diffuseColor; }
    public static Color* PbrMaterialGetEmissiveColor(PbrMaterial* material) { return &material->m_emissiveColor; }
    public static Vector2* PbrMaterialGetNormalMapScale(PbrMaterial* material) { return &material->m_normalMapScale; }
    public static void PbrMaterialSetNormalMapScale(PbrMaterial* material, ulong scale) { material->m_normalMapScale = *(Vector2*)scale; }
    public static void PbrMaterialSetDiffuseColor(PbrMaterial* material, ulong color) { material->m_diffuseColor = *(Color*)color; }
    public static void PbrMaterialSetEmissiveColor(PbrMaterial* material, ulong color) { material->m_emissiveColor = *(Color*)color; }
}

public abstract unsafe partial class NativeModule
{
    // The material's name as a std::string.
    public static std.NativeStdString* BaseMaterial_GetName(M3D.BaseMaterial* self) { return &self->m_name; }
    public static int BaseMaterial_GetMaterialType(M3D.BaseMaterial* self) { return self->m_iMaterialType; }

    // Writes the name into the std::string by the 32-bit MSVC layout SMaterial.GetName reads:
    // up to 15 chars inline, longer ones on the heap with the capacity at byte 20.
    public static void BaseMaterial_SetName(M3D.BaseMaterial* self, sbyte* name)
    {
        byte* str = (byte*)&self->m_name;
        if (*(uint*)(str + 20) >= 16U)
        {
            NativeHeap.Delete(*(void**)str);
        }
        uint length = 0;
        while (name != null && name[length] != 0)
        {
            length++;
        }
        for (int i = 0; i < 24; i++)
        {
            str[i] = 0;
        }
        sbyte* chars = (sbyte*)str;
        uint capacity = 15;
        if (length >= 16)
        {
            chars = (sbyte*)NativeHeap.New(length + 1);
            *(sbyte**)str = chars;
            capacity = length;
        }
        if (length > 0)
        {
            Buffer.MemoryCopy(name, chars, length + 1, length);
        }
        *(uint*)(str + 16) = length;
        *(uint*)(str + 20) = capacity;
    }

    // Resource manager of a view: holds no material or texture and creates none.
    public static M3D.BaseMaterial* ResourceManager_GetOrCreateMaterial(SVIEW.View* view, sbyte* key, int type) { return null; }
    public static M3D.Texture* ResourceManager_GetOrCreateTexture(SVIEW.View* view, sbyte* key, int type) { return null; }
    public static M3D.BaseMaterial* ResourceManager_GetMaterial(SVIEW.View* view, sbyte* key) { return null; }
    public static M3D.BaseMaterial* ResourceManager_GetModelMaterial(SVIEW.View* view, M3D.Model* model) { return null; }
    public static int ResourceManager_GetMaterialCount(SVIEW.View* view) { return 0; }
    public static M3D.BaseMaterial* ResourceManager_GetMaterialByIndex(SVIEW.View* view, int index) { return null; }
    public static bool ResourceManager_RemoveMaterial(SVIEW.View* view, sbyte* key) { return false; }
    public static void ResourceManager_Clear(SVIEW.View* view) { }
}

public static unsafe partial class M3DHelpMethod
{
    public static void matCapMaterial_setMatCapTexture(M3D.Material* material, M3D.Texture* texture) { material->m_pMatCapTexture = texture; }
    public static M3D.Texture* matCapMaterial_getSphereTexture(M3D.Material* material) { return material->m_pMatCapTexture; }
    public static void matCapMaterial_setNormalTexture(M3D.Material* material, M3D.Texture* texture) { material->m_pFlatTexture = texture; }
    public static M3D.Texture* matCapMaterial_getFlatTexture(M3D.Material* material) { return material->m_pFlatTexture; }
    public static void matCapMaterial_setOpacity(M3D.Material* material, float opacity) { material->m_fOpacity = opacity; }
    public static float matCapMaterial_getOpacity(M3D.Material* material) { return material->m_fOpacity; }
    public static M3D.Color* matCapMaterial_getDiffuseColor(M3D.Material* material) { return &material->m_diffuseColor; }
    public static void matCapMaterial_setDiffuseColor(M3D.Material* material, ulong color) { material->m_diffuseColor = *(M3D.Color*)color; }
    public static M3D.Vector2* matCapMaterial_getNormalScale(M3D.Material* material) { return &material->m_normalMapScale; }
    public static void matCapMaterial_setNormalScale(M3D.Material* material, ulong scale) { material->m_normalMapScale = *(M3D.Vector2*)scale; }
}
