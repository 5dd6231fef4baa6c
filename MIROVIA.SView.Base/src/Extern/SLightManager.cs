/*
 * Sets up and tracks the scene lights of one SView control through a native light manager.
 * CreateDefaultLights reads the top model's world bounding box and places a set of lights around
 * its center, with offsets sized by the box length and intensities taken from the control's
 * parameters. AddLight and RemoveLight keep a local list and the control's NativeShapeManager
 * cache in step before forwarding to the native manager. RemoveAllLights drains that list through
 * RemoveLight, and the list starts empty rather than being read from the native side.
 */
using SyriNex;
using System;
using System.Collections.Generic;
using M3DCLI;

namespace MIROVIA.SView.Base.Extern
{
	public class SLightManager
	{
		#region Private Field
        private SViewControl viewControl;

        private CLILightManager cliModelManager;

		/// <summary>
		/// Holds only lights passed to AddLight; RemoveAllLights works from this list.
		/// </summary>
		private List<SLight> lights = new List<SLight>();
		#endregion Private Field


        /// <summary>
        /// A null control leaves the native manager null, so CreateLight returns null and
        /// CreateDefaultLights does nothing.
        /// </summary>
        public SLightManager(SViewControl viewControl) 
        {
            if (viewControl != null)
            {
                this.cliModelManager = new CLILightManager(viewControl.GetNViewer());
                this.ViewControl = viewControl;
            }
        }
		#region Public Method

		/// <summary>
		/// 创建缺省灯光，如果没有则创建
		/// </summary>
		public void CreateDefaultLights()
		{
            if (this.cliModelManager != null)
            {
                // Without a world bounding box on the top model, the method returns before
                // creating any light.
                BoundingBox bbox = viewControl.GetTopModel().GetWorldBoudingBox();
                if (bbox == null)
                {
                    return;
                }
                Vector3 center = bbox.Center();
                SLight ambientLight = CreateLight(SLight.AMBIENT_LIGHT);

                SDirectionalLight directionlight = CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                if (directionlight != null)
                {
					directionlight.SetLightColor(new Color(1f, 1f, 1f));
					// The intensity comes from the control's parameters, so changing
					// DirectionalLight_Intensity there changes each directional light made here.
					directionlight.SetIntensity(this.viewControl.GetParameters().DirectionalLight_Intensity);

                    // Normalizing makes the offset below exactly half the box length: (-1,0.4,0.7)
                    // has length about 1.285 and becomes about (-0.778,0.311,0.545), so for a box
                    // length of 10 the light sits at the center plus about (-3.89,1.56,2.72).
                    Vector3 targetDir = new Vector3(-1, 0.4f, 0.7f);
                    targetDir.Normalize();
                    // The rotation is built from the +Z axis and the target direction.
                    Quaternion quat = new Quaternion(new Vector3(0, 0, 1), targetDir);
                    directionlight.SetWorldRotation(quat);
                    Vector3 position = center.Add(targetDir.Multiply(bbox.Length() * 0.5f));
                    directionlight.SetWorldPosition(position);
                    directionlight.SetShowAllSign(true);
                    directionlight.SetShowSimpleSign(true);
                    // Language code 0 gives a Chinese name and 1 an English one; any other value
                    // leaves SetName uncalled.
                    switch (SViewDesignerParameters.strLanguage)
                    {
                        case 0:
                            directionlight.SetName("定向光源");
                            break;
                        case 1:
                            directionlight.SetName("directionalLight");
                            break;
                        default:
                            break;
                    }
                    // The light is hidden but still goes through AddLight, so it is cached, listed
                    // and passed to the native manager.
                    directionlight.SetVisible(false);

                    this.AddLight(directionlight);
                }

                SDirectionalLight directionlight1 = CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                if (directionlight1 != null)
                {
							directionlight1.SetLightColor(new Color(1f, 1f, 1f));
							directionlight1.SetIntensity(this.viewControl.GetParameters().DirectionalLight_Intensity);
                    // This direction is not normalized, and the light sits at the box center with
                    // no offset.
                    Vector3 targetDir = new Vector3(1, 0.4f, 0.7f);
                    Quaternion quat = new Quaternion(new Vector3(0, 0, 1), targetDir);
                    directionlight1.SetWorldRotation(quat);
                    directionlight1.SetWorldPosition(center);
                    directionlight1.SetShowAllSign(false);
                    directionlight1.SetShowSimpleSign(false);
                    directionlight1.SetName("directionalLigh1");
                }

                SDirectionalLight directionlight2 = CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                if (directionlight2 != null)
                {
							directionlight2.SetLightColor(new Color(1f, 1f, 1f));
							directionlight2.SetIntensity(this.viewControl.GetParameters().DirectionalLight_Intensity);

                    Vector3 targetDir = new Vector3(0, 1, -1);
                    Quaternion quat = new Quaternion(new Vector3(0, 0, 1), targetDir);
                    directionlight2.SetWorldRotation(quat);
                    directionlight2.SetWorldPosition((center));
                    directionlight2.SetShowAllSign(false);
                    directionlight2.SetShowSimpleSign(false);
                    directionlight2.SetName("directionalLigh2");
                }

                SHeimisphereLight heimisphreLight = CreateLight(SLight.HEISPHERE_LIGHT) as SHeimisphereLight;
                if (heimisphreLight != null)
                {
                   heimisphreLight.SetIntensity(this.viewControl.GetParameters().HeimisphereLight_Intensity);
                   heimisphreLight.SetWorldPosition(new Vector3(0, 1, 0));
                   heimisphreLight.SetLightColor(new Color(0xFFFFFFu));
                   heimisphreLight.SetGroundColor(new Color(0xFFFFFFu));
                   heimisphreLight.SetShowAllSign(false);
                   heimisphreLight.SetVisible(false);
                    // Same language choice as above, without a default branch; other codes leave
                    // the name unset.
                    switch (SViewDesignerParameters.strLanguage)
                    {
                        case 0:
                            heimisphreLight.SetName("半球光源");
                            break;
                        case 1:
                            heimisphreLight.SetName("heimisphreLight");
                            break;
                    }
                    this.AddLight(heimisphreLight);
                }
                SPointLight pointlight = CreateLight(SLight.POINT_LIGHT) as SPointLight;
                if (pointlight != null)
                {
                   pointlight.SetIntensity(1);
                   pointlight.SetWorldPosition(center);
                   pointlight.SetLightColor(new Color(0x0FFFFFFFu));
                   pointlight.SetDistance(2000);
                   pointlight.SetDecay(1);
                   pointlight.SetName("poitLight");
                   pointlight.SetShowAllSign(false);
                }
                SSpotLight spotlight = CreateLight(SLight.SPOT_LIGHT) as SSpotLight;
                if (spotlight != null)
                {
                   spotlight.SetIntensity(1.0f);
                    Vector3 offset = new Vector3(1.0f, 1.0f, 1.0f);
                    offset.Normalize();
                   // The offset runs along the normalized (1,1,1) diagonal, about 0.577 per
                   // component, scaled by a fifth of the box length: a box length of 10 places the
                   // light about (1.155,1.155,1.155) from the center.
                   spotlight.SetWorldPosition(center.Add(offset.Multiply(bbox.Length() * 0.2f)));
                    // The rotation is built from an angle of 45 and the -X axis, and it is applied
                    // after the color and range settings below.
                    Quaternion quat = new Quaternion(45, new Vector3(-1, 0, 0));
                   spotlight.SetLightColor(new Color(0x0FFFFFFFu));
                   spotlight.SetDistance(2000);
                   spotlight.SetDecay(1);
                   spotlight.SetAngle(30);
                   spotlight.SetPenumbra(15);
                   spotlight.SetWorldRotation(quat);
                   spotlight.SetName("spotLight");
                   spotlight.SetShowAllSign(false);
                }
            }
		}

		/// <summary>
		/// 删除所有灯光
		/// </summary>
		public void RemoveAllLights()
		{
			// The loop stops after 100 removals, so with more than 100 lights the rest stay in the
			// list; the cap also ends the loop if the list stops shrinking.
			int maxLoop = 100;
			while (this.Lights.Count > 0 && maxLoop-- > 0)
			{
				// Each pass removes the current last element, so the index always points into the
				// shrinking list.
				this.RemoveLight(this.Lights[this.Lights.Count - 1]);
			}
		}
		/// <summary>
		/// 创建灯光
		/// </summary>
		/// <param name="lightType"></param>
		/// <returns></returns>
		public SLight CreateLight(int lightType)
		{
            if(this.cliModelManager != null)
            {
                return this.cliModelManager.CreateLight(lightType);
            }

			return null;
		}

		public void RemoveLight(SLight light)
		{
            // The membership check keeps list and cache consistent; the native RemoveLight below
            // runs whether or not the light was listed.
            if (this.Lights.Contains(light))
            {
                this.viewControl.NativeShapeManager.UnCache(light);
                this.Lights.Remove(light);
            }

            if(this.cliModelManager != null)
            {
                this.cliModelManager.RemoveLight(light);
            }
		}

		/// <summary>
		/// 增加灯光 
		/// </summary>
		/// <param name="light"></param>
		public void AddLight(SLight light)
		{
            // Duplicates are skipped locally, yet the native AddLight below is called on every
            // call.
            if(!this.Lights.Contains(light))
            {
                this.viewControl.NativeShapeManager.Cache(light, false);
                this.Lights.Add(light);
            }

            if(this.cliModelManager != null)
            {
                this.cliModelManager.AddLight(light);
            }
		}

		#endregion Public Method

		#region Public Property

        /// <summary>
        /// 获取和设置SView控件
        /// </summary>
        public SViewControl ViewControl
        {
            get
            {
                return this.viewControl;
            }
            set
            {
                this.viewControl = value;
            }
        }
		/// <summary>
		/// 获取灯光集合
		/// </summary>
		/// <returns></returns>
		public List<SLight> Lights
		{
			get { return this.lights; }
            // Replacing the list changes what RemoveAllLights drains; the setter itself makes no
            // native or cache call.
            set { this.lights = value;}
		}
		#endregion Public Property
	}
}
