/*
 * Serialises every light in an SLightManager to JSON and writes it to a temporary .light file
 * beside the svlx archive. It then puts that file into the archive in place of any existing .light
 * entries. WriteLightFile builds the JSON and the temp file; AddLightToSVLX updates the zip,
 * calling RemoveFile first to clear old entries. The keys and array orders written here are the
 * ones SLightReader reads back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ionic.Zip;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;

namespace MIROVIA.SView.Base.Extern
{
    public class SLightWriter
    {
        SLightManager _lightManager;
        private String svlxFileName;
        //临时light文件名
        private String lightFile;
        private String lightFileName;

        public SLightWriter(SLightManager lightManager, String fileName)
        {
            this._lightManager = lightManager;
            this.svlxFileName = fileName;

        }

        /**
        * 灯光信息写成文件
        * 
        * @return
        */
        public int WriteLightFile()
        {
            int result = 0;
            // Same derivation as the reader: C:\models\pump.svlx gives the temp file
            // C:\models\pump.light. A name with no '.' throws here.
            lightFile = svlxFileName.Substring(0, svlxFileName.LastIndexOf('.')) + ".light";
            lightFileName = lightFile.Substring(lightFile.LastIndexOf('\\') + 1, lightFile.Length - lightFile.LastIndexOf('\\') - 1);

            JObject bodyData = new JObject();
            JArray arrayLights = new JArray();
            foreach (SLight item in _lightManager.Lights)
            {
                JObject light = new JObject();
                light.Add("id", new JValue(item.GetID()));
                light.Add("name", new JValue(item.GetName()));
                // Intensity keeps its capital I, which SLightReader looks up exactly.
                light.Add("Intensity", new JValue(item.GetIntensity()));

                if (item.GetLightColor() != null)
                {
                    JArray lightColor = new JArray();
                    lightColor.Add(item.GetLightColor().m_r);
                    lightColor.Add(item.GetLightColor().m_g);
                    lightColor.Add(item.GetLightColor().m_b);
                    lightColor.Add(item.GetLightColor().m_a);
                    light.Add("lightColor", lightColor);
                }

                if (item.GetWorldPosition() != null)
                {
                    JArray lightPosition = new JArray();
                    lightPosition.Add(item.GetWorldPosition().m_x);
                    lightPosition.Add(item.GetWorldPosition().m_y);
                    lightPosition.Add(item.GetWorldPosition().m_z);
                    light.Add("lightPosition", lightPosition);
                }
                // Only the rotation part of the world transform is stored, as x, y, z, w.
                if (item.GetWorldTransform() != null)
                {
                    Quaternion rotation = item.GetWorldTransform().Rotation();
                    JArray lightRotation = new JArray();
                    lightRotation.Add(rotation.m_x);
                    lightRotation.Add(rotation.m_y);
                    lightRotation.Add(rotation.m_z);
                    lightRotation.Add(rotation.m_w);
                    light.Add("lightRotation", lightRotation);

                }

                light.Add("castShadow", new JValue(item.CastShadow()));
                light.Add("showSimpleSign", new JValue(item.GetShowSimpleSign()));
                light.Add("showAllSign", new JValue(item.GetShowAllSign()));
                light.Add("visible", new JValue(item.Visible()));


                // The type key and the type-specific fields come from the first class test that
                // matches; a light matching none of the four gets neither.
                if(item is SDirectionalLight)
                {
                    light.Add("type", new JValue(SLight.DIRECTION_LIGHT));
               }
                else if(item is SPointLight)
                {
                    light.Add("type", new JValue(SLight.POINT_LIGHT));
                    
                    light.Add("decay", new JValue((item as SPointLight).GetDecay ()));
                    light.Add("distance", new JValue((item as SPointLight).GetDistance()));

                }
                else if(item is SSpotLight)
                {
                    light.Add("type", new JValue(SLight.SPOT_LIGHT));
                    light.Add("decay", new JValue((item as SSpotLight).GetDecay()));
                    light.Add("distance", new JValue((item as SSpotLight).GetDistance()));

                    light.Add("angle", new JValue((item as SSpotLight).GetAngle()));
                    light.Add("penumbra", new JValue((item as SSpotLight).GetPenumbra()));
                    
                }
                else if(item is SHeimisphereLight)
                {
                    light.Add("type", new JValue(SLight.HEISPHERE_LIGHT));
                    if ((item as SHeimisphereLight).GetGroundColor() != null)
                    {
                        JArray groundColor = new JArray();
                        groundColor.Add((item as SHeimisphereLight).GetGroundColor().m_r);
                        groundColor.Add((item as SHeimisphereLight).GetGroundColor().m_g);
                        groundColor.Add((item as SHeimisphereLight).GetGroundColor().m_b);
                        groundColor.Add((item as SHeimisphereLight).GetGroundColor().m_a);
                        light.Add("groundColor", groundColor);
                    }
                }
                arrayLights.Add(light);

            }

            // The output shape is {"lights": [ ... ]}, with one object per light in manager order;
            // with no lights the array is empty.
            bodyData.Add("lights", arrayLights);
            //生成文件流
            String lightJson = bodyData.ToString();
            // WriteAllText overwrites any earlier temp file with the same name.
            System.IO.File.WriteAllText(lightFile, lightJson);
            //添加到svlx文件
            result = AddLightToSVLX();
            return result;
        }


  


        /**
         * 将Json格式的灯光数据文件添加到SVLX格式文件中
         * 
         * @return 0:成功 非0:失败
         */
        private int AddLightToSVLX()
        {
            int result = 0;

            try
            {

                //加入Zip文件
                using (ZipFile nzip = new ZipFile(svlxFileName, Encoding.UTF8))
                {
                    // If the temp file is missing, the zip is left unchanged and the result is
                    // still 0.
                    if (System.IO.File.Exists(lightFile))
                    {
                        // Old .light entries are removed before the add, so the archive holds
                        // exactly one after Save.
                        RemoveFile(nzip, "light");

                        nzip.AddFile(lightFile, "./");
                        nzip.Save();
                    }


                }
            }
            catch (Exception ex)
            {
                // Any zip failure returns -1 and leaves the temp .light file on disk, since the
                // deletion below runs only on success.
                result = -1;
            }

            //删除临时文件
            if (result == 0)
            {
                System.IO.File.Delete(lightFile);
            }


            return result;
        }

        /**
		 * 移除Zip文件中指定后缀的文件
		 * 
		 * @param zipFile
		 * @param fileExt
		 */
        private void RemoveFile(ZipFile zipFile, String fileExt)
        {
            ICollection<ZipEntry> zes = zipFile.Entries;
            // Matches are collected first and removed afterwards, because removing entries while
            // enumerating Entries would change the collection mid-loop.
            List<ZipEntry> list = new List<ZipEntry>();
            foreach (ZipEntry ze in zes)
            {
                // The extension comparison is case-sensitive; an entry with no '.' is compared by
                // its whole name.
                if (ze.FileName.Substring(ze.FileName.LastIndexOf('.') + 1, ze.FileName.Length - ze.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    list.Add(ze);
                }

            }
            foreach (ZipEntry ze in list)
            {
                zipFile.RemoveEntry(ze);
            }
        }
    }
}
