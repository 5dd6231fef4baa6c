/*
 * Wraps a native matcap material behind the managed SMaterial type, so callers can set and read
 * its matcap texture, normal texture, opacity, diffuse colour and normal-map scale. Every accessor
 * casts the m_native pointer held by the base class and skips the native call, or returns a
 * default, when that pointer is null, as it is after the parameterless constructor. The
 * pointer-taking and parameterless constructors tag the wrapper as TYPE_LAMBERT_MATCAP. Compare
 * relies on that tag to reject other material types before it casts.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public class SMatCapMaterial : SMaterial
    {
        public SMatCapMaterial(SMatCapMaterial smmt)
        {
            // isInitNative stays false if clone throws, so the finally block disposes the
            // half-built wrapper before the exception leaves the constructor; the other
            // constructors use the same guard.
            bool isInitNative = false;
            try
            {
                clone(smmt);
                isInitNative = true;
            }
            finally
            {
                if (!isInitNative)
                    Dispose(true);
            }
        }

        /// <summary>
        /// Stores the given pointer as is; no native material is created or copied here.
        /// </summary>
        unsafe public SMatCapMaterial(M3D.BaseMaterial* native)
        {
            bool isInitNative = false;
            try
            {
                m_native = native;
                m_materialType = CODE_TYPE.TYPE_LAMBERT_MATCAP;
                isInitNative = true;
            }
            finally
            {
                if (!isInitNative)
                    Dispose(true);
            }
        }

        unsafe public SMatCapMaterial()
        {
            bool isInitNative = false;
            try
            {
                // With a null native pointer every setter below does nothing and every getter
                // returns its default until a native material is attached.
                m_native = null;
                m_materialType = CODE_TYPE.TYPE_LAMBERT_MATCAP;
                isInitNative = true;
            }
            finally
            {
                if (!isInitNative)
                    Dispose(true);
            }
        }
        unsafe public void SetMatCapMap(STexture texture)
        {
            // The null check is the only guard, so m_native must really point at a matcap material
            // for this cast to be valid.
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null)
            {
                // A null texture, or a texture wrapper with no native object, is still sent to the
                // native side as a null texture pointer instead of skipping the call.
                if (texture != null && texture.GetNative() != null)
                {
                    M3DHelpMethod.matCapMaterial_setMatCapTexture((M3D.Material*)nativeMcMaterial, texture.GetNative());
                }
                else
                {
                    M3DHelpMethod.matCapMaterial_setMatCapTexture((M3D.Material*)nativeMcMaterial, null);
                }
            }
        }

        unsafe public void SetNormalMap(STexture texture)
        {
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null)
            {
                // Mirrors SetMatCapMap: a missing texture is passed through as a null pointer.
                if (texture != null && texture.GetNative() != null)
                {
                    M3DHelpMethod.matCapMaterial_setNormalTexture((M3D.Material*)nativeMcMaterial, texture.GetNative());
                }
                else
                {
                    M3DHelpMethod.matCapMaterial_setNormalTexture((M3D.Material*)nativeMcMaterial, null);
                }
            }

        }

        unsafe public void SetOpacity(float value)
        {
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null)
                M3DHelpMethod.matCapMaterial_setOpacity((M3D.Material*)nativeMcMaterial, value);
        }

        unsafe public Color GetDiffuseColor()
        {
            // Returns null when no native material is attached; otherwise the four channel values
            // are read into a new managed Color, so later changes to the native colour do not show
            // in it.
            Color diffuseColor = null;
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null)
            {
                M3D.Color* nativeColor = M3DHelpMethod.matCapMaterial_getDiffuseColor((M3D.Material*)nativeMcMaterial);
                diffuseColor = new Color(nativeColor->m_r, nativeColor->m_g, nativeColor->m_b, nativeColor->m_a);
            }
            return diffuseColor;

        }

        unsafe public void SetDiffuseColor(Color color)
        {
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null && color != null)
                M3DHelpMethod.matCapMaterial_setDiffuseColor((M3D.Material*)nativeMcMaterial, color.Address());
        }

        unsafe public float GetOpacity()
        {
            // Without a native material the opacity reads as 0.
            float transparent = 0.0f;
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null)
                transparent = M3DHelpMethod.matCapMaterial_getOpacity((M3D.Material*)nativeMcMaterial);
            return transparent;
        }

        unsafe public Vector2 GetNormalMapScale()
        {
            // Returns null without a native material; otherwise x and y are copied into a new
            // Vector2.
            Vector2 textureScale = null;
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null)
            {
                M3D.Vector2* nativeVector2 = M3DHelpMethod.matCapMaterial_getNormalScale((M3D.Material*)nativeMcMaterial);
                textureScale = new Vector2(nativeVector2->m_x, nativeVector2->m_y);
            }
            return textureScale;

        }

        unsafe public void SetNormalMapScale(Vector2 scale)
        {
            M3D.MatCapMaterial* nativeMcMaterial = (M3D.MatCapMaterial*)m_native;
            if (nativeMcMaterial != null && scale != null)
            {
                M3DHelpMethod.matCapMaterial_setNormalScale((M3D.Material*)nativeMcMaterial, scale.Address());
            }
        }

        /// <summary>
        /// Reads the native sphere texture and wraps it in a new STexture on every call, so two
        /// calls give two distinct wrapper objects.
        /// </summary>
        unsafe public STexture GetMatCapMap()
        {
            STexture texture = null;
            M3D.BaseMaterial* native = m_native;
            if (native != null)
                texture = new STexture(M3DHelpMethod.matCapMaterial_getSphereTexture((M3D.Material*)native));
            return texture;
        }

        /// <summary>
        /// The normal map is read through the native flat-texture getter, and a fresh STexture
        /// wrapper is built each call.
        /// </summary>
        unsafe public STexture GetNormalMap()
        {
            STexture texture = null;
            M3D.BaseMaterial* native = m_native;
            if (native != null)
                texture = new STexture(M3DHelpMethod.matCapMaterial_getFlatTexture((M3D.Material*)native));
            return texture;
        }
        /// <summary>
        /// Checks run in a fixed order: material type, then diffuse colour, then opacity, then
        /// normal-map scale, and the first mismatch returns false. The type test comes first so the
        /// cast below only runs on a matcap material.
        /// </summary>
        public unsafe override bool Compare(SMaterial smaterial)
        {
            if (GetMaterialType() != smaterial.GetMaterialType())
                return false;

            SMatCapMaterial other = (SMatCapMaterial)smaterial;
            if (m_native == null || other.m_native == null)
                return m_native == other.m_native;

            if (!GetDiffuseColor().Equals(other.GetDiffuseColor()))
                return false;


            {
                // Each side's opacity is read straight from its native material and defaults to 0
                // when that side has no native pointer, so two wrappers without native materials
                // match at this step.
                float otherOpacity = 0;
                M3D.BaseMaterial* otherNative = other.m_native;               
                if (otherNative != null)
                    otherOpacity = M3DHelpMethod.matCapMaterial_getOpacity((M3D.Material*)otherNative);

                M3D.BaseMaterial* ownNative = m_native;
                float ownOpacity = 0.0f;               
                if (ownNative != null)
                    ownOpacity = M3DHelpMethod.matCapMaterial_getOpacity((M3D.Material*)ownNative);

                // object.Equals boxes both floats and compares them exactly, so 0.5f and 0.50001f
                // differ, while two NaN values count as equal here, unlike with ==.
                if (!object.Equals(ownOpacity, otherOpacity))
                    return false;

            }
            return GetNormalMapScale().Equals(other.GetNormalMapScale());
        }
    }
}
