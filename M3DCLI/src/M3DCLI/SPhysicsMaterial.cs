/*
 * Edits a physically based material through its native pointer. Most members cast the pointer to
 * the engine's PBR view and forward values or texture pointers, while UV rotation uses the shared
 * inner-material view. Getters copy native colors and vectors into new managed objects and wrap
 * map pointers in new STexture objects. With a null pointer, setters are skipped and getters
 * return null, 0 or false. Compare walks the getters on both sides in a fixed order and stops at
 * the first difference.
 */
using System;
using System.Runtime.ExceptionServices;
using SyriNex;
using System.Runtime.CompilerServices;
using System.Security;
namespace M3DCLI
{
	public class SPhysicsMaterial: SMaterial {
    public SPhysicsMaterial(SPhysicsMaterial spmt)
    {
		clone(spmt);
    }

    public unsafe SPhysicsMaterial(M3D.BaseMaterial* native)
    {
		m_native = native;
		// Type code 2 marks this class, and SPhongMaterial uses 1. Compare checks this code before
		// casting.
		m_materialType = 2;
    }

    public unsafe SPhysicsMaterial()
    {
		// With a null native pointer every setter is skipped and getters return null, 0 or false.
		m_native = null;
		m_materialType = 2;
    }


   

    public unsafe void SetDiffuseMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			
			// A null wrapper, or one holding no native texture, clears the map by passing null.
			// Every map setter here follows this rule.
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetDiffuseMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetDiffuseMap(material, null);
				
			}
		}
    }


    public unsafe void SetEmissiveMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetEmissiveMap(material, texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetEmissiveMap(material, null);
			}
		}
    }

    public unsafe void SetNormalMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetNormalMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetNormalMap(material, null);
				
			}
		}
    }

    public unsafe void SetAmbientOcclusiontMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetAmbientOcclusiontMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetAmbientOcclusiontMap(material, null);

			}
		}
    }


    public unsafe void SetEnvMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetEnvMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetEnvMap(material, null);
				
			}
		}
    }

    /// <summary>
    /// The irradiance map is set separately from the environment map. Neither has a getter, so
    /// Compare ignores both.
    /// </summary>
    public unsafe void SetEnvIrradianceMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetEnvIrradianceMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetEnvIrradianceMap(material,null);
			}
		}
    }


    /// <summary>
    /// Set independently of the two scalar factors below. Compare checks this map by pointer and
    /// both factors by value.
    /// </summary>
    public unsafe void SetMetalnessRoughnessMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetMetalnessRoughnessMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetMetalnessRoughnessMap(material, null);
				
			}
		}
    }

    /// <summary>
    /// Factors are forwarded unchanged, and no range is checked on this side.
    /// </summary>
    public unsafe void SetMetalnessFactor(float value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
		M3D.PbrMaterialSetMetalnessFactor(material,value);
	}
    }

    public unsafe void SetRougthnessFactor(float value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
		M3D.PbrMaterialSetRougthnessFactor(material,value);
		}
    }

    public unsafe void SetDisplacementMap(STexture texture) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			
			if (texture != null && texture.GetNative() != null)
			{
				M3D.PbrMaterialSetDisplacementMap(material,texture.GetNative());
			}
			else {
				M3D.PbrMaterialSetDisplacementMap(material, null);
				
			}
		}
    }

    /// <summary>
    /// The intensity is stored on the native material. GetAoMapIntensity reads it back and Compare
    /// checks it.
    /// </summary>
    public unsafe void SetAoMapIntensity(float value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetAoMapIntensity(material,value);
		}
    }

    /// <summary>
    /// Displacement scale and bias are forwarded unchanged and compared by value, although the
    /// displacement map itself is not compared.
    /// </summary>
    public unsafe void SetDisplacementScale(float value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
		M3D.PbrMaterialSetDisplacementScale(material,value);
		}
    }

    public unsafe void SetDisplacementBias(float value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetDisplacementBias(material,value);
		}
    }

    /// <summary>
    /// Environment intensity has no getter here, so Compare does not check it.
    /// </summary>
    public unsafe void SetEnvIntensity(float value)
	{
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetEnvIntensity(material,value);
	}
    }

    /// <summary>
    /// Opacity uses the PBR view here, whereas SPhongMaterial goes through the inner-material
    /// opacity call.
    /// </summary>
    public unsafe void SetOpacity(float value) {
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetOpacity(material,value);
		}
    }

    /// <summary>
    /// The flag is set by its own native call, separate from the clear-coat amount and roughness
    /// below.
    /// </summary>
    public unsafe void SetUseClearCoat(bool value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetUseClearCoat(material,value);
		}
    }

    public unsafe void SetClearCoat(float value) {
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetClearCoat(material,value);
		}
    }

    public unsafe void SetClearCoatRoughness(float value) {
		if(m_native != null)
		{
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.PbrMaterialSetClearCoatRoughness(material,value);
		}
    }

    /// <summary>
    /// Uses the inner-material view of the same native pointer, the same call SPhongMaterial makes
    /// for UV rotation.
    /// </summary>
    public unsafe void SetUvRotate(float rotate) {
		if(m_native != null)
		{
			M3D.InnerMaterial* material = (M3D.InnerMaterial*)m_native;
			M3D.InnerMaterialsetUvRotate(material, rotate);
		}
    }

    /// <summary>
    /// Reads four consecutive floats from the native color into a new Color. GetEmissiveColor does
    /// the same.
    /// </summary>
    public unsafe SyriNex.Color GetDiffuseColor() {
		Color ret = null;
		if (m_native != null) {
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.Color *color = M3D.PbrMaterialGetDiffuseColor(material);
			float* values = (float*)color;
			ret = new SyriNex.Color(values[0], values[1], values[2], values[3]);
		}
		return ret;
    }

    public unsafe SyriNex.Color GetEmissiveColor() {
				Color ret = null;
		if (m_native != null) {
			
		    M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.Color *color =M3D.PbrMaterialGetEmissiveColor(material);
			float* values = (float*)color;
			ret = new SyriNex.Color(values[0], values[1], values[2], values[3]);
		}
		return ret;
    }

    /// <summary>
    /// The color setters copy the color into the native material; a null color is skipped.
    /// </summary>
    public unsafe void SetDiffuseColor(SyriNex.Color color) {
		if (m_native != null && color != null) {
			M3D.PbrMaterialSetDiffuseColor((M3D.PbrMaterial*)m_native, color.Address());
		}
    }

    public unsafe void SetEmissiveColor(SyriNex.Color color) {
		if (m_native != null && color != null) {
			M3D.PbrMaterialSetEmissiveColor((M3D.PbrMaterial*)m_native, color.Address());
		}
    }

    public unsafe float GetMetalnessFactor()
	{
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetMetalnessFactor(material);
		}
		return ret;
    }

    public unsafe float GetRougthnessFactor() {
		
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetRougthnessFactor(material);
		}
		return ret;
    }

    /// <summary>
    /// Copies the two floats of the native normal-map scale into a new Vector2.
    /// </summary>
    public unsafe SyriNex.Vector2 GetNormalMapScale() {

		Vector2 ret = null;
		if (m_native != null) {
			M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			M3D.Vector2 *scale =  M3D.PbrMaterialGetNormalMapScale(material);
			float* values = (float*)scale;
			ret = new SyriNex.Vector2(values[0], values[1]);
		}
		return ret;
    }

    public unsafe void SetNormalMapScale(SyriNex.Vector2 scale) {
		if(m_native != null && scale != null)
		{
			M3D.PbrMaterialSetNormalMapScale((M3D.PbrMaterial*)m_native, scale.Address());
		}
    }

    public unsafe float GetAoMapIntensity()
	{
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetAoMapIntensity(material);
		}
		return ret;
    }

    public unsafe float GetDisplacementScale() {
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetDisplacementScale(material);
		}
		return ret;
    }

    public unsafe float GetDisplacementBias() {
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetDisplacementBias(material);
		}
		return ret;
    }

    public unsafe float GetOpacity() {
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetOpacity(material);
		}
		return ret;
    }

    /// <summary>
    /// The native result is wrapped even when it is null, so with a native material this never
    /// returns null. HasTexture on the result tells whether a map is set. Each call makes a new
    /// wrapper.
    /// </summary>
    public unsafe STexture GetDiffuseMap() {
		STexture ret = null;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = new STexture(M3D.PbrMaterialGetDiffuseMap(material));
		}
		return ret;
    }

    public unsafe STexture GetNormalMap() {
		
		STexture ret = null;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = new STexture(M3D.PbrMaterialGetNormalMap(material));
		}
		return ret;
    }


    public unsafe STexture GetMetalnessRoughnessMap() {
		
		STexture ret = null;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = new STexture(M3D.PbrMaterialGetMetalnessRoughnessMap(material));
		}
		return ret;
    }

    /// <summary>
    /// Returns false when there is no native material, the bool counterpart of the other getters'
    /// 0.
    /// </summary>
    public unsafe bool GetUseClearCoat() {
		if (m_native != null) {
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			return M3D.PbrMaterialGetUseClearCoat(material);
		}
		return false;
    }

    public unsafe float GetClearCoat() {
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetClearCoat(material);
		}
		return ret;
    }

    public unsafe float GetClearCoatRoughness() {
		float ret = 0;
		if(m_native != null)
		{
			 M3D.PbrMaterial* material = (M3D.PbrMaterial*)m_native;
			ret = M3D.PbrMaterialGetClearCoatRoughness(material);
		}
		return ret;
    }

    public unsafe float GetUvRotate() {
		float ret = 0;
		if(m_native != null)
		{
			M3D.InnerMaterial* material = (M3D.InnerMaterial*)m_native;
			ret = M3D.InnerMaterialuvRotate(material);
		}
		return ret;
    }

    /// <summary>
    /// Compares property by property and returns at the first difference. Matching type codes are
    /// checked first, so the cast below is not reached for an SPhongMaterial argument, which simply
    /// yields false.
    /// </summary>
    public override unsafe bool Compare(SMaterial smaterial) {
		if (GetMaterialType() != smaterial.GetMaterialType()) {
			return false;
		}
		SPhysicsMaterial other = (SPhysicsMaterial)smaterial;
		if (m_native == null || other.m_native == null) {
			return m_native == other.m_native;
		}

		

		if (!GetDiffuseColor().Equals(other.GetDiffuseColor())) {
			return false;
		}
		if (!GetEmissiveColor().Equals(other.GetEmissiveColor())) {
			return false;
		}

		// Floats compare exactly through Equals: a factor of 0.25f and one of 0.2500001f differ,
		// while two NaN values count as equal.
		if (!GetMetalnessFactor().Equals(other.GetMetalnessFactor())) {
			return false;
		}
		if (!GetRougthnessFactor().Equals(other.GetRougthnessFactor())) {
			return false;
		}
		if (!GetNormalMapScale().Equals(other.GetNormalMapScale())) {
			return false;
		}

		if (!GetAoMapIntensity().Equals(other.GetAoMapIntensity())) {
			return false;
		}

		if (!GetDisplacementScale().Equals(other.GetDisplacementScale())) {
			return false;
		}

		if (!GetDisplacementBias().Equals(other.GetDisplacementBias())) {
			return false;
		}


		if (!GetOpacity().Equals(other.GetOpacity())) {
			return false;
		}


		// Maps compare by native pointer, so only a shared native texture matches, and two
		// textures with identical images do not. Only the diffuse, normal and metalness-roughness
		// maps take part. Emissive, ambient occlusion, environment, irradiance and displacement
		// maps are not compared.
		if ((void*)GetDiffuseMap().GetNative() != (void*)other.GetDiffuseMap().GetNative()) {
			return false;
		}


		if ((void*)GetNormalMap().GetNative() !=  (void*)other.GetNormalMap().GetNative()) {
			return false;
		}

		if ((void*)GetMetalnessRoughnessMap().GetNative() != (void*)other.GetMetalnessRoughnessMap().GetNative() ){
			return false;
		}

		// The clear-coat amount and roughness are still compared when both materials have the flag
		// off.
		if (!GetUseClearCoat().Equals(other.GetUseClearCoat())) {
			return false;
		}

		if (!GetClearCoat().Equals(other.GetClearCoat())) {
			return false;
		}

		if (!GetClearCoatRoughness().Equals(other.GetClearCoatRoughness())) {
			return false;
		}


		// UV translate and scale are compared with Equals like the colors, and then the rotation
		// from the inner-material view.
		if (!GetUvTranslate().Equals(other.GetUvTranslate())) {
			return false;
		}

		if (!GetUvScale().Equals(other.GetUvScale())) {
			return false;
		}

		if (!GetUvRotate().Equals(other.GetUvRotate())) {
			return false;
		}

		return true;
    }
}
}
