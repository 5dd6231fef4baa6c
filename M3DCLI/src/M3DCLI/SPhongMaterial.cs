/*
 * Edits a classic shaded material through its native pointer. Setters cast the pointer to the
 * engine's material view and forward values or texture pointers. Getters copy native colors and
 * vectors into new managed objects and wrap map pointers in new STexture objects. When the pointer
 * is null, every member does nothing or returns null or 0. Compare reads the same getters on both
 * sides, so any change to a getter also changes what counts as equal.
 */
using System;
using System.Runtime.ExceptionServices;
using SyriNex;

namespace M3DCLI
{
	public class SPhongMaterial : SMaterial {
    public SPhongMaterial(SPhongMaterial spmt)
    {
		clone(spmt);
    }

    public unsafe SPhongMaterial(M3D.BaseMaterial* native)
    {
		m_native = native;
		// Type code 1 marks a Phong material, and SPhysicsMaterial uses 2. Compare checks this
		// code before it casts the other material.
		m_materialType = 1;
    }

    public unsafe SPhongMaterial()
    {
		// With a null native pointer every setter is skipped and getters return null or 0.
		m_native = null;
		m_materialType = 1;
    }


    public unsafe void SetDiffuseMap(STexture texture) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			// A null wrapper, or a wrapper without a native texture, clears the map by passing
			// null. The other map setters follow the same rule.
			if (texture != null && texture.GetNative() != null)
			{
				M3D.MaterialSetDiffuseMap(material, texture.GetNative());
			}
			else {
				M3D.MaterialSetDiffuseMap(material, null);
			}

			
		}
    }

    public unsafe void SetSpecularMap(STexture texture) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			if (texture != null&& texture.GetNative() != null)
			{
				M3D.MaterialSetSpecularMap(material,texture.GetNative());
			}
			else {
				M3D.MaterialSetSpecularMap(material, null);
			}
		}
    }

    public unsafe void SetNormalMap(STexture texture) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			if (texture != null && texture.GetNative() != null)
			{
				M3D.MaterialSetNormalMap(material,texture.GetNative());
			}
			else {
				M3D.MaterialSetNormalMap(material, null);
			}
		}
    }

    public unsafe void SetDisplacementMap(STexture texture) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			if (texture != null && texture.GetNative() != null)
			{
				M3D.MaterialSetDisplacementMap(material,texture.GetNative());
			}
			else {
				M3D.MaterialSetDisplacementMap(material, null);
			}
		}
    }

    public unsafe void SetEnvMap(STexture texture) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			
			if (texture != null && texture.GetNative() != null)
			{
				M3D.MaterialSetEnvMap(material,texture.GetNative());
			}
			else {
				M3D.MaterialSetEnvMap(material, null);
				
			}
		}
    }

    /// <summary>
    /// Values are forwarded unchanged, and no range is checked on this side.
    /// </summary>
    public unsafe void SetShininess(float value) {
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.MaterialSetShininess(meterial,value);
		}
    }

    /// <summary>
    /// Unlike the neighbouring setters, opacity goes through the inner-material native function,
    /// which is handed the material pointer.
    /// </summary>
    public unsafe void SetOpacity(float value) {
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.InnerMaterialsetOpacity(meterial, value);
		}
    }

    /// <summary>
    /// Takes an integer, which GetiSpecular returns. Compare does not look at it.
    /// </summary>
    public unsafe void SetSpecular(int iSpecular) {
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.MaterialSetSpecular(meterial, iSpecular);
		}
    }

    public unsafe void SetEmissiveMap(STexture texture) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			
			if (texture != null && texture.GetNative() != null)
			{
				M3D.MaterialSetEmissiveMap(material, texture.GetNative());
			}
			else {
				M3D.MaterialSetEmissiveMap(material, null);
			}
		}
    }

    public void SetAmbientOcclusiontMap(STexture texture) {
    }

    public void SetAoMapIntensity(float value) {
    }

    public unsafe void SetDisplacementScale(float value)
	{
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			M3D.MaterialSetDisplacementScale(material,value);
		}
    }

    public unsafe void SetDisplacementBias(float value) {
		if(m_native != null)
		{
			M3D.Material* material = (M3D.Material*)m_native;
			M3D.MaterialSetDisplacementBias(material,value);
		}
    }
    /// <summary>
    /// UV rotation is set through the inner-material view of the native pointer, the same call
    /// SPhysicsMaterial makes.
    /// </summary>
    public unsafe void SetUvRotate(float rotate) {
		if(m_native != null)
		{
			M3D.InnerMaterial* material = (M3D.InnerMaterial*)m_native;
			M3D.InnerMaterialsetUvRotate(material, rotate);
		}
    }

    /// <summary>
    /// Reads four consecutive floats from the native color and passes them by value into a new
    /// Color, so the result does not change with later native edits. The other color getters work
    /// the same way.
    /// </summary>
    public unsafe SyriNex.Color GetAmbientColor() {
		Color ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.Color *color = M3D.MaterialGetAmbientColor(meterial);
			float* values = (float*)color;
			ret = new SyriNex.Color(values[0], values[1], values[2], values[3]);
		}
		return ret;
    }

    public unsafe SyriNex.Color GetDiffuseColor() {
		Color ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.Color *color = M3D.MaterialGetDiffuseColor(meterial);
			float* values = (float*)color;
			ret = new SyriNex.Color(values[0], values[1], values[2], values[3]);
		}
		return ret;
    }

    public unsafe SyriNex.Color GetSpecularColor() {
		Color ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.Color *color = M3D.MaterialGetSpecularColor(meterial);
			float* values = (float*)color;
			ret = new SyriNex.Color(values[0], values[1], values[2], values[3]);
		}
		return ret;
    }

    public unsafe SyriNex.Color GetEmissiveColor()
	{
		Color ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.Color *color = M3D.MaterialGetEmissiveColor(meterial);
			float* values = (float*)color;
			ret = new SyriNex.Color(values[0], values[1], values[2], values[3]);
		}
		return ret;
    }

    /// <summary>
    /// The color setters copy the color into the native material; a null color is skipped.
    /// </summary>
    public unsafe void SetAmbientColor(SyriNex.Color color) {
		if(m_native != null && color != null)
		{
			M3D.MaterialSetAmbientColor((M3D.Material*)m_native, color.Address());
		}
    }

    public unsafe void SetDiffuseColor(SyriNex.Color color) {
		if(m_native != null && color != null)
		{
			M3D.MaterialSetDiffuseColor((M3D.Material*)m_native, color.Address());
		}
    }

    public unsafe void SetSpecularColor(SyriNex.Color color) {
		if(m_native != null && color != null)
		{
			M3D.MaterialSetSpecularColor((M3D.Material*)m_native, color.Address());
		}
    }

    public unsafe void SetEmissiveColor(SyriNex.Color color) {
		if(m_native != null && color != null)
		{
			M3D.MaterialSetEmissiveColor((M3D.Material*)m_native, color.Address());
		}
    }

   
    public unsafe int GetiSpecular()
	{
		if (m_native != null) {
			M3D.Material* meterial = (M3D.Material*)m_native;
			return M3D.MaterialGetiSpecular(meterial);
		
		}
		return 0;
    }

    public unsafe float GetShininess()
	{
		float ret = 0;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = M3D.MaterialGetShininess(meterial);
		}
		return ret;
    }

    public unsafe float GetOpacity()
	{
		float ret = 0;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = M3D.InnerMaterialgetOpacity(meterial);
		}
		return ret;
    }

    /// <summary>
    /// Copies the two floats of the native normal-map scale into a new Vector2.
    /// </summary>
    public unsafe SyriNex.Vector2 GetNormalMapScale() {
		Vector2 ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			M3D.Vector2 *scale = M3D.MaterialGetNormalMapScale(meterial);
			float* values = (float*)scale;
			ret = new SyriNex.Vector2(values[0], values[1]);
		}
		return ret;
    }

    public unsafe void SetNormalMapScale(SyriNex.Vector2 scale) {
		if(m_native != null && scale != null)
		{
			M3D.MaterialSetNormalMapScale((M3D.Material*)m_native, scale.Address());
		}
    }

    public float GetAoMapIntensity(){

	    return 0;
    }

    public unsafe float GetDisplacementScale()
	{
		float ret = 0;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = M3D.MaterialGetDisplacementScale(meterial);
		}
		return ret;
    }

    public unsafe float GetDisplacementBias()
	{
		float ret = 0;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = M3D.MaterialGetDisplacementBias(meterial);
		}
		return ret;
    }
    /// <summary>
    /// The native result is wrapped even when it is null, so with a native material this never
    /// returns null. Use HasTexture on the result to see whether a map is set. Each call creates a
    /// new wrapper.
    /// </summary>
    public unsafe STexture GetDiffuseMap() {
		STexture ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = new STexture(M3D.MaterialGetDiffuseMap(meterial));
		}
		return ret;
    }

    public unsafe STexture GetEmissiveMap()
	{
		STexture ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = new STexture(M3D.MaterialGetEmissiveMap(meterial));
		}
		return ret;
    }

    public unsafe STexture GetSpecularMap() {
		STexture ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = new STexture(M3D.MaterialGetSpecularMap(meterial));
		}
		return ret;
    }

    public unsafe STexture GetNormalMap() {
		STexture ret = null;
		if(m_native != null)
		{
			M3D.Material* meterial = (M3D.Material*)m_native;
			ret = new STexture(M3D.MaterialGetNormalMap(meterial));
		}
		return ret;
    }


    public unsafe float GetUvRotate()
	{
		float ret = 0;
		if(m_native != null)
		{
			M3D.InnerMaterial* material = (M3D.InnerMaterial*)m_native;
			ret = M3D.InnerMaterialuvRotate(material);
		}
		return ret;
    }

    /// <summary>
    /// Compares property by property and returns at the first difference. The type codes must match
    /// before the cast, so comparing against an SPhysicsMaterial returns false instead of throwing.
    /// </summary>
    public override unsafe bool Compare(SMaterial smaterial) {
		if (GetMaterialType() != smaterial.GetMaterialType()) {
			return false;
		}
		SPhongMaterial other = (SPhongMaterial)smaterial;
		if (m_native == null || other.m_native == null) {
			return m_native == other.m_native;
		}
		
		if (!GetAmbientColor().Equals(other.GetAmbientColor())) {
			return false;
		}

		if (!GetDiffuseColor().Equals(other.GetDiffuseColor())) {
			return false;
		}

		if (!GetSpecularColor().Equals(other.GetSpecularColor())) {
			return false;
		}
		if (!GetEmissiveColor().Equals(other.GetEmissiveColor())) {
			return false;
		}

		// Floats compare exactly through Equals: 0.5f and 0.50000006f differ, while two NaN values
		// count as equal.
		if (!GetShininess().Equals(other.GetShininess())) {
			return false;
		}
		if (!GetOpacity().Equals(other.GetOpacity())) {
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

		// Maps compare by native pointer identity. Two materials sharing one native texture match,
		// but two distinct textures with identical images do not. Only the diffuse, emissive,
		// specular and normal maps are compared. Displacement and environment maps and the integer
		// specular value are not.
		if ((void*)GetDiffuseMap().GetNative() != (void*)other.GetDiffuseMap().GetNative()) {
			return false;
		}
		if ((void*)GetEmissiveMap().GetNative() != (void*)other.GetEmissiveMap().GetNative()) {
			return false;
		}
		if ((void*)GetSpecularMap().GetNative() != (void*)other.GetSpecularMap().GetNative()) {
			return false;
		}
		if ((void*)GetNormalMap().GetNative() != (void*)other.GetNormalMap().GetNative()) {
			return false;
		}
		// UV translate and scale are compared with Equals like the colors, and then the rotation
		// read from the inner-material view.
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
