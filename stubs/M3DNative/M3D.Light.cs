/*
 * Stands in for the native engine's lights (M3D.BaseLight, PointLight, SpotLight, HemisphereLight)
 * and the light manager's creation as M3DCLI calls them. Getters return the value last set
 * through their setter, or zero; the manager makes no light and nothing is lit.
 */
using System;

public static unsafe partial class M3D
{
    public struct BaseLight
    {
        public Model m_model;
        public float m_fIntensity;
        public Color m_color;
        public Vector3 m_worldPosition;
        public bool m_bCastShadow;
        public bool m_bShowAllSign;
        public bool m_bShowSimpleSign;
        public bool m_bTurnOn;
    }

    // Each light begins with the base light (which begins with its model), so a Model* of a light
    // reads as any of them.
    public struct HemisphereLight
    {
        public BaseLight m_base;
        public Color m_groundColor;
    }

    public struct PointLight
    {
        public BaseLight m_base;
        public float m_fDecay;
        public float m_fDistance;
    }

    public struct SpotLight
    {
        public BaseLight m_base;
        public float m_fDecay;
        public float m_fDistance;
        public float m_fAngle;
        public float m_fPenumbra;
    }

    public static float BaseLightgetIntensity(BaseLight* light) { return light->m_fIntensity; }
    public static void BaseLightsetIntensity(BaseLight* light, float value) { light->m_fIntensity = value; }
    public static Color* BaseLightgetColor(BaseLight* light) { return &light->m_color; }
    public static void BaseLightsetColor(BaseLight* light, ulong color) { light->m_color = *(Color*)color; }
    public static Vector3* BaseLightgetWorldPosition(BaseLight* light) { return &light->m_worldPosition; }
    public static void BaseLightsetWorldPosition(BaseLight* light, ulong position) { light->m_worldPosition = *(Vector3*)position; }
    public static bool BaseLightgetCastShadow(BaseLight* light) { return light->m_bCastShadow; }
    public static void BaseLightsetCastShadow(BaseLight* light, bool value) { light->m_bCastShadow = value; }
    public static bool BaseLightgetShowAllSign(BaseLight* light) { return light->m_bShowAllSign; }
    public static void BaseLightsetShowAllSign(BaseLight* light, bool value) { light->m_bShowAllSign = value; }
    public static bool BaseLightgetShowSimpleSign(BaseLight* light) { return light->m_bShowSimpleSign; }
    public static void BaseLightsetShowSimpleSign(BaseLight* light, bool value) { light->m_bShowSimpleSign = value; }
    public static void BaseLightsetTurnOn(BaseLight* light, bool value) { light->m_bTurnOn = value; }

    public static Color* HemisphereLightgetGroundColor(HemisphereLight* light) { return &light->m_groundColor; }
    public static void HemisphereLightsetGroundColor(HemisphereLight* light, ulong color) { light->m_groundColor = *(Color*)color; }

    public static float PointLightgetDecay(PointLight* light) { return light->m_fDecay; }
    public static void PointLightsetDecay(PointLight* light, float value) { light->m_fDecay = value; }
    public static float PointLightgetDistance(PointLight* light) { return light->m_fDistance; }
    public static void PointLightsetDistance(PointLight* light, float value) { light->m_fDistance = value; }

    public static float SpotLightgetDecay(SpotLight* light) { return light->m_fDecay; }
    public static void SpotLightsetDecay(SpotLight* light, float value) { light->m_fDecay = value; }
    public static float SpotLightgetDistance(SpotLight* light) { return light->m_fDistance; }
    public static void SpotLightsetDistance(SpotLight* light, float value) { light->m_fDistance = value; }
    public static float SpotLightgetAngle(SpotLight* light) { return light->m_fAngle; }
    public static void SpotLightsetAngle(SpotLight* light, float value) { light->m_fAngle = value; }
    public static float SpotLightgetPenumbra(SpotLight* light) { return light->m_fPenumbra; }
    public static void SpotLightsetPenumbra(SpotLight* light, float value) { light->m_fPenumbra = value; }
}
