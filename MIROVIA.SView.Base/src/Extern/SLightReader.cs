/*
 * Loads saved lights into an SLightManager from JSON. The JSON comes either from a .light entry
 * inside the zip archive named in the constructor or from a standalone .light file. Both
 * ReadLightFile overloads fill lightStream and then call InitLights, which parses the stream's
 * "lights" array and passes each object to InitLight. InitLight creates the light through the
 * manager and gives it a default placement for its type, based on the top model's world bounding
 * box. It then replaces those defaults with any stored values and adds the light to the manager.
 * If nothing is loaded and the manager still has no lights, default lights are created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using M3DCLI;
using Newtonsoft.Json.Linq;
using SyriNex;
using System.IO;
using Ionic.Zip;

namespace MIROVIA.SView.Base.Extern
{
    public class SLightReader
    {
        public List<SLight> hotSpotList = new List<SLight>();

        public SLightReader()
        {

        }
        private SLightManager _lightManager;
        private String svlxFile;
        //临时light文件名
        private String lightFile;
        private String lightFileName;
        private MemoryStream lightStream;

        /// <summary>
        /// The manager must come from this constructor, because InitLight reaches through it to the
        /// view control and the top model; fileName is the zip archive path that ReadLightFile()
        /// opens.
        /// </summary>
        public SLightReader(SLightManager lightManager,String fileName)
        {
            this._lightManager = lightManager;
            this.svlxFile = fileName;

        }

  
        /**
         * 从svlx中读取灯光文件信息
         * 
         * @return 0:成功 非0:失败
         */
        public int ReadLightFile()
        {
            int result = 0;
            lightStream = null;
            // Swaps the archive's extension for .light, e.g. C:\models\pump.svlx gives
            // C:\models\pump.light and then lightFileName pump.light. This runs before the try
            // block, so a name with no '.' throws out of the method instead of returning -1.
            lightFile = svlxFile.Substring(0, svlxFile.LastIndexOf('.')) + ".light";
            lightFileName = lightFile.Substring(lightFile.LastIndexOf('\\') + 1, lightFile.Length - lightFile.LastIndexOf('\\') - 1);
            try
            {
                //从Zip文件中读取
                using (ZipFile nzip = new ZipFile(svlxFile, Encoding.UTF8))
                {
                    ICollection<ZipEntry> zes = nzip.Entries;
                    ZipEntry lightEntry = null;
                    foreach (ZipEntry ze in zes)
                    {
                        // Takes the text after the last '.'; an entry named readme, with no dot,
                        // yields its whole name, so it matches only if it is literally light. The
                        // comparison below is case-sensitive.
                        String fileEntryName = ze.FileName.Substring(ze.FileName.LastIndexOf('.') + 1, ze.FileName.Length - ze.FileName.LastIndexOf('.') - 1);
                        //兼容两种情况，当文件名和后缀相同 或者 相同后缀
                        if (ze.FileName==lightFileName||fileEntryName.Equals("light"))
                        {
                            lightEntry = ze;
                            break;
                        }

                    }
                    if (lightEntry != null)
                    {
                        // The whole entry is extracted into memory, which leaves the stream
                        // positioned at its end; that is why InitLights seeks back to the start.
                        lightStream = new MemoryStream();
                        lightEntry.Extract(lightStream);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening or reading the archive is reported as -1 rather than
                // thrown.
                result = -1;
            }
             //用文件流初始化
            InitLights();
            
            // By this point InitLights has run whether or not the archive was read; with no stream
            // it only adds default lights when the manager is empty. Errors from parsing the JSON
            // are not caught here, and the result reflects only the archive read.
            return result;
        }

        /// <summary>
        /// Loads lights from a standalone file. Only a name ending in exactly light
        /// (case-sensitive) is read; any other name leaves lightStream null, so InitLights only
        /// supplies defaults. Always returns 0, and file errors surface as exceptions.
        /// </summary>
        public int ReadLightFile(String fileName)
        {
            int result = 0;

            lightStream = null;
            if (fileName.Substring(fileName.LastIndexOf('.') + 1) == "light")
            {
                lightStream = new MemoryStream();
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                byte[] buffer = new byte[fs.Length];

                fs.Read(buffer, 0, (int)fs.Length);
                lightStream.Write(buffer, 0, (int)fs.Length);
                fs.Close();

            }

            InitLights();
            return result;
        }

        /**
         * 初始化灯光
         */
        private int InitLights()
        {
            int result = 0;
            if (lightStream != null)
            {
                // The rewind is required because both loaders leave the position at the end of the
                // written data; without it ReadToEnd would return an empty string.
                lightStream.Seek(0, SeekOrigin.Begin);
                // Disposing the reader also closes lightStream, so every load needs a fresh
                // stream, which both ReadLightFile overloads create.
                using (StreamReader reader = new StreamReader(lightStream))
                {
                    JObject table = JObject.Parse(reader.ReadToEnd());
                    // Expects a top-level object with a lights array; each element must be a JSON
                    // object, because the loop casts it to JObject.
                    JArray lights = (JArray)table["lights"];
                    foreach (JObject item in lights)
                    {
                        InitLight(item);
                    }
                }
            }


            // Defaults are added only when the manager ends up empty, e.g. when no .light entry
            // was found or the lights array was empty; lights already in the manager prevent them.
            if (_lightManager.Lights.Count == 0)
            {
                _lightManager.CreateDefaultLights();
            }

            return result;
        }

        /**
         * 初始化灯光信息,将其加入管理对象中
         * 
         * @param lightJObject
         * @return
         */
        private int InitLight(JObject lightJObject)
        {
            int result = 0;
            SLight light = null;

            // The top model's bounding box drives the default placements below, so a model must be
            // loaded before lights are read.
            BoundingBox boundingBox = _lightManager.ViewControl.GetTopModel().GetWorldBoudingBox();
            SyriNex.Vector3 modelCenter = boundingBox.Center();

            // The type value selects the light class; a value matching none of the four cases
            // leaves light null, and the object is skipped without error.
            UInt16 lightType = Convert.ToUInt16(lightJObject["type"].ToString());
            switch (lightType)
            {
                case SLight.DIRECTION_LIGHT: //方向光 
                    //添加
                    SDirectionalLight directionLight = _lightManager.CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;
                    if (directionLight != null)
                    {
                        light = directionLight;

                        //设置各参数
                        SyriNex.Vector3 max = boundingBox.m_max;
                        // Direction lights start at the box's max corner, rotated by
                        // Quaternion(45, -X), until a stored position or rotation replaces these
                        // values.
                        directionLight.SetWorldPosition(max);

                        SyriNex.Quaternion Rotation = new SyriNex.Quaternion(45, new SyriNex.Vector3(-1, 0, 0));
                        directionLight.SetWorldRotation(Rotation);



                    }
                    break;
                case SLight.POINT_LIGHT://点光

                    //添加
                    SPointLight pointLight = _lightManager.CreateLight(SLight.POINT_LIGHT) as SPointLight;
                    if (pointLight != null)
                    {
                        light = pointLight;
                        // Point lights default to the model centre; distance and decay are
                        // required keys for this type.
                        pointLight.SetWorldPosition(modelCenter);
                        pointLight.SetDistance(Convert.ToSingle(lightJObject["distance"].ToString()));
                        pointLight.SetDecay(Convert.ToSingle(lightJObject["decay"].ToString()));

                    }
                    break;
                case SLight.SPOT_LIGHT://聚光 

                    //添加
                    SSpotLight spotLight = _lightManager.CreateLight(SLight.SPOT_LIGHT) as SSpotLight;
                    if (spotLight != null)
                    {
                        light = spotLight;
                        // The spot default offset is the unit vector along (1,1,1) scaled by 0.2
                        // times boundingBox.Length(). For a length of 10 the offset is 2, about
                        // 1.155 on each axis from the centre. distance, decay, angle and penumbra
                        // are required keys.
                        SyriNex.Vector3 offsetDirection = new SyriNex.Vector3(1, 1, 1);
                        offsetDirection.Normalize();
                        spotLight.SetWorldPosition(modelCenter.Add(offsetDirection.Multiply(boundingBox.Length() * 0.2f)));
                        Quaternion Rotation = new Quaternion(45, new SyriNex.Vector3(-1, 0, 0));
                        spotLight.SetWorldRotation(Rotation);
                        spotLight.SetDistance(Convert.ToSingle(lightJObject["distance"].ToString()));
                        spotLight.SetDecay(Convert.ToSingle(lightJObject["decay"].ToString()));

                        spotLight.SetAngle(Convert.ToSingle(lightJObject["angle"].ToString()));
                        spotLight.SetPenumbra(Convert.ToSingle(lightJObject["penumbra"].ToString()));
                    }
                    break;
                case SLight.HEISPHERE_LIGHT://半球光
                    SHeimisphereLight heimisphere = _lightManager.CreateLight(SLight.HEISPHERE_LIGHT) as SHeimisphereLight;
                    if (heimisphere != null)
                    {
                        light = heimisphere;
                        // Hemisphere lights default to position (0,1,0); groundColor is optional
                        // and is read as r, g, b, a.
                        heimisphere.SetWorldPosition(new SyriNex.Vector3(0, 1, 0));
                        if (lightJObject["groundColor"] != null)
                        {
                            Color groundColor = new Color();
                            groundColor.m_r = Convert.ToSingle(lightJObject["groundColor"][0].ToString());
                            groundColor.m_g = Convert.ToSingle(lightJObject["groundColor"][1].ToString());
                            groundColor.m_b = Convert.ToSingle(lightJObject["groundColor"][2].ToString());
                            groundColor.m_a = Convert.ToSingle(lightJObject["groundColor"][3].ToString());
                            heimisphere.SetGroundColor(groundColor);


                        }
                    }

                    break;
            }


            // Settings shared by every type are applied after the type-specific defaults, so a
            // stored lightPosition or lightRotation replaces the default placement computed above.
            if (light != null)
            {
                if (lightJObject["name"] != null)
                {
                    light.SetName(lightJObject["name"].ToString());
                }
                // The key is Intensity with a capital I, matching what SLightWriter writes; it
                // must be present because it is read without a presence check.
                light.SetIntensity(Convert.ToSingle(lightJObject["Intensity"].ToString()));

                if (lightJObject["lightColor"] != null)
                {
                    Color lightColor = new Color();
                    lightColor.m_r = Convert.ToSingle(lightJObject["lightColor"][0].ToString());
                    lightColor.m_g = Convert.ToSingle(lightJObject["lightColor"][1].ToString());
                    lightColor.m_b = Convert.ToSingle(lightJObject["lightColor"][2].ToString());
                    lightColor.m_a = Convert.ToSingle(lightJObject["lightColor"][3].ToString());
                    light.SetLightColor(lightColor);


                }

                if (lightJObject["lightPosition"] != null)
                {
                    SyriNex.Vector3 lightPosition = new SyriNex.Vector3();
                    lightPosition.m_x = Convert.ToSingle(lightJObject["lightPosition"][0].ToString());
                    lightPosition.m_y = Convert.ToSingle(lightJObject["lightPosition"][1].ToString());
                    lightPosition.m_z = Convert.ToSingle(lightJObject["lightPosition"][2].ToString());
                    light.SetWorldPosition(lightPosition);

                }

                if (lightJObject["lightRotation"] != null)
                {
                    SyriNex.Quaternion lightRotation = new SyriNex.Quaternion();
                    // The rotation is stored as quaternion components x, y, z, w, in the order
                    // SLightWriter writes them.
                    lightRotation.m_x = Convert.ToSingle(lightJObject["lightRotation"][0].ToString());
                    lightRotation.m_y = Convert.ToSingle(lightJObject["lightRotation"][1].ToString());
                    lightRotation.m_z = Convert.ToSingle(lightJObject["lightRotation"][2].ToString());
                    lightRotation.m_w = Convert.ToSingle(lightJObject["lightRotation"][3].ToString());
                    light.SetWorldRotation(lightRotation);

                }

                if (lightJObject["visible"] != null)
                {
                    light.SetVisible(Convert.ToBoolean(lightJObject["visible"].ToString()));
                }



                // castShadow, showSimpleSign and showAllSign must be present and hold true or
                // false text. By contrast, name, colour, position, rotation and visible are
                // optional.
                light.SetCastShadow(Convert.ToBoolean(lightJObject["castShadow"].ToString()));
                light.SetShowSimpleSign(Convert.ToBoolean(lightJObject["showSimpleSign"].ToString()));
                light.SetShowAllSign(Convert.ToBoolean(lightJObject["showAllSign"].ToString()));



                _lightManager.AddLight(light);
            }



            return result;
        }

    }
}
