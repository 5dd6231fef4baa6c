/*
 * Stands in for the native engine's lights (M3D.BaseLight, PointLight, SpotLight) as 012_M3DCLI
 * calls them. Getters return the value last set through their setter, or zero; nothing is lit.
 */
using System;

public static unsafe partial class M3D
{
    public struct BaseLight { }

    public struct PointLight
    {
        public float m_fDecay;
        public float m_fDistance;
    }

    public struct SpotLight
    {
        public float m_fDecay;
        public float m_fDistance;
        public float m_fAngle;
        public float m_fPenumbra;
    }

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
