/*
 * Adds and removes light wrappers on the native light manager taken from the viewer's scene
 * manager. Each light's model pointer is cast to the native base light type. The native call runs
 * only when both the light and the manager pointer are set.
 */
using System;

using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// manager light group
    /// </summary> 
    public class CLILightManager : IDisposable
    {
         
         Viewer m_view = null;
         unsafe M3D.LightManager* m_lightManager;

         public unsafe CLILightManager(Viewer view)
         {
             m_lightManager = M3DHelpMethod.sceneManager_getLightManager(M3DHelpMethod.viewer_getSceneManager(view.GetView()));
         }
         /// <summary>
         /// Has the native manager make a light of the kind (SLight.AMBIENT_LIGHT ...) and wraps it
         /// in the matching light class; null when no light was made. The light is not added yet.
         /// </summary>
         public unsafe SLight CreateLight(int lightType)
         {
             M3D.LightManager* manager = m_lightManager;
             if (manager == null)
             {
                 return null;
             }
             M3D.Model* native = (M3D.Model*)M3DHelpMethod.lightManager_createLight(manager, lightType);
             if (native == null)
             {
                 return null;
             }
             switch (lightType)
             {
                 case SLight.AMBIENT_LIGHT:
                     return new SAmbientLight(native);
                 case SLight.DIRECTION_LIGHT:
                     return new SDirectionalLight(native);
                 case SLight.POINT_LIGHT:
                     return new SPointLight(native);
                 case SLight.SPOT_LIGHT:
                     return new SSpotLight(native);
                 case SLight.HEISPHERE_LIGHT:
                     return new SHeimisphereLight(native);
                 default:
                     return new SLight(native);
             }
         }

         /// <summary>
         /// The light wrapper is cleared after removal even when it had no native light or the
         /// manager was null.
         /// </summary>
         public unsafe void RemoveLight(SLight light)
         {
             M3D.LightManager* manager;
             M3D.BaseLight* nativeLight = (M3D.BaseLight*)light.GetModel();
             if (nativeLight != null)
             {
                 manager = m_lightManager;
                 if (manager != null)
                 {
                     M3DHelpMethod.lightManager_removeLight(manager, nativeLight);
                 }
             }
             light.Clear();
         }
         /// <summary>
         /// No duplicate check is made here, unlike CLICameraManager.AddCamera, so adding the same
         /// light twice calls the native manager twice.
         /// </summary>
         public unsafe void AddLight(SLight light)
         {
             M3D.LightManager* manager;
             M3D.BaseLight* nativeLight = (M3D.BaseLight*)light.GetModel();
             if (nativeLight != null)
             {
                 manager = m_lightManager;
                 if (manager != null)
                 {
                     M3DHelpMethod.lightManager_addLight(manager, nativeLight);
                 }
             }
         }

         #region IDisposable member
         /// <summary>
         /// Releases nothing; the native light manager is left untouched.
         /// </summary>
         protected virtual void Dispose(bool disposing)
         {
         }
        
         public void Dispose()
         {
             Dispose(true);
             GC.SuppressFinalize(this);
         }
         #endregion
     }
}
