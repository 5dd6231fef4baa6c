/*
 * Keeps the settings of one 3D view control and copies most of them into the native parameter
 * store M3DCLI.SParameters. Values go there either as string key/value pairs through the
 * setNativeParameter overloads or through dedicated SParameters setters. Static settings (draw
 * buffer type, GLES version, MSAA, merge-face level, space points) come from an exe-style config
 * file through LoadStaticParameters and reach the native side in ApplyStaticParameters.
 * Per-control settings are read by Load, which depends on the static config path, and are written
 * back by SaveBaseControlParameters. The constructor stores the owning control and runs
 * setDefault, whose property setters push values as they go, ending with a bulk resend.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.Utils;
using Log4N;
using M3DCLI;
using SyriNex;
using Color = SyriNex.Color;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// SView全局参数设置
    /// </summary>

    public class SViewParameters
    {
        /// <summary>
        /// 正交投影
        /// </summary>
        public const int OrthoMode = 1;
        /// <summary>
        /// 透视投影
        /// </summary>
        public const int PerspectiveMode = 2;

        /// <summary>
        /// Static, so one config path is shared by every instance. LoadStaticParameters and the
        /// ConfigPath setter assign it, and the instance Load method reads it back.
        /// </summary>
        private static string _configPath = null;
        /// <summary>
        /// Only Load assigns these two fields, and only when the file exists and has an appSettings
        /// section. LoadBaseControlParameters reads _sviewFrameSetting, so a successful Load has to
        /// come before it.
        /// </summary>
        private AppSettingsSection _sviewFrameSetting = null;
        private Configuration _sviewFrameConfiguration = null;

        /// <summary>
        /// SView版本
        /// </summary>
        public static string SViewVersion = "4.2.42";

        /// <summary>
        /// 是否为设计器
        /// </summary>
        private static bool _isDesignerVersion = false;
        /// <summary>
        /// OpenGL版本  OpenGl 1.x 或 OpenGl2.x
        /// </summary>

        private static int _openGlesVersion = 2;
        /// <summary>
        /// 模型数据存储方式，0内存 1 硬盘
        /// </summary>
        private static int drawBufferType = 0;
        /// <summary>
        /// 测量线段到面的距离，是否使用开布尔的结果，默认使用开布尔的结果
        /// </summary>
        private static bool _useBodyObject = true;

        /// <summary>
        /// Stores the value and sends it under the native key "SelectionEffect". The backing field
        /// starts at 2, and setDefault assigns 2 again, so the native side gets 2 during
        /// construction.
        /// </summary>
        public int SelectionEffect
        {
            get { return _selectionEffect; }
            set
            {
                _selectionEffect = value;
                setNativeParameter("SelectionEffect", value);
            }
        }


        /// <summary>
        /// 加载静态参数
        /// </summary>
        /// <param name="configPath"></param>
        public static void LoadStaticParameters(string configPath)
        {
            LogHelper.WriteLog("SViewBaseControl::LoadStaticParameters");
            // The path is stored before it is checked. A missing or unreadable file still leaves
            // it in _configPath, and Load later repeats the existence check on its own.
            _configPath = configPath;
            // For a null or empty path nothing more happens. ApplyStaticParameters is not reached
            // either, so the native static settings keep whatever values they held before.
            if (!String.IsNullOrEmpty(configPath))
            {
                FileInfo fileInfo = new FileInfo(_configPath);
                if (fileInfo.Exists)
                {
                    // The ExeConfigurationFileMap lets any file be opened as if it were an
                    // executable's config file. ConfigurationUserLevel.None reads only that file,
                    // without user-level overlays.
                    ExeConfigurationFileMap exeMap = new ExeConfigurationFileMap();
                    exeMap.ExeConfigFilename = _configPath;
                    if (fileInfo.Exists)
                    {
                        var configuration =
                        ConfigurationManager.OpenMappedExeConfiguration(exeMap, ConfigurationUserLevel.None);
                        // A file without an appSettings section loads nothing, and
                        // ApplyStaticParameters is then skipped as well.
                        if (configuration.Sections["appSettings"] != null)
                        {
                            //内存，硬盘方式读取数据设置
                            LoadBaseControlStaticParameter(configuration.AppSettings);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 读取动态参数
        /// </summary>
        public void Load()
        {
            // This uses the static path set by LoadStaticParameters or ConfigPath. If neither has
            // set it, the method returns without changing anything.
            if (!String.IsNullOrEmpty(_configPath))
            {
                FileInfo fileInfo = new FileInfo(_configPath);
                if (fileInfo.Exists)
                {
                    ExeConfigurationFileMap exeMap = new ExeConfigurationFileMap();
                    exeMap.ExeConfigFilename = _configPath;
                    // Load keeps the opened Configuration and its AppSettings section in instance
                    // fields, so the section can be read later by LoadBaseControlParameters.
                    _sviewFrameConfiguration =
                        ConfigurationManager.OpenMappedExeConfiguration(exeMap, ConfigurationUserLevel.None);
                    if (_sviewFrameConfiguration.Sections["appSettings"] != null)
                    {
                        _sviewFrameSetting = _sviewFrameConfiguration.AppSettings;
                        //基控件读取
                        LoadBaseControlParameters();
                    }
                }
            }
        }

        /// <summary>
        /// 动态库静态参数设置
        /// </summary>
        public static void LoadBaseControlStaticParameter(AppSettingsSection sviewFrameSetting)
        {
            // A missing key yields 0 or false, so an absent "GLES" leaves OpenGlesVersion at 0,
            // and ApplyStaticParameters passes that 0 to the native side unchanged. A value that
            // int.Parse or bool.Parse rejects throws. The assignments after it and
            // ApplyStaticParameters are then skipped.
            SetDrawDataBufferType(GetInt(sviewFrameSetting, "DrawDataBufferType"));
            OpenGlesVersion = GetInt(sviewFrameSetting, "GLES");
            MsaaNum = GetInt(sviewFrameSetting, "MsaaNum");
            UseSpacePointData = GetBool(sviewFrameSetting, "UseSpacePointData");
            MergeFaceLevel = GetInt(sviewFrameSetting, "MergeFaceLevel");
            // This runs last so that the native calls see all five values assigned just above.
            ApplyStaticParameters();
        }

        public void LoadBaseControlParameters()
        {
            // Without a control this method does nothing. The values are written to the object
            // returned by the control's GetParameters, not to the fields of this instance.
            var sviewControl = SViewControl;
            if (sviewControl != null)
            {
                var sviewParameters = sviewControl.GetParameters();
                // Many of these setters push their value to the native store when assigned. The
                // order of these lines is therefore the order of the native updates.
                sviewParameters.IsConRotate = GetBool(_sviewFrameSetting, "IsConRotate");
                sviewParameters.SetMergeFace(GetBool(_sviewFrameSetting, "IsMergeFace"));
                sviewParameters.ReadEdge = GetBool(_sviewFrameSetting, "IsReadEdgeFlag");
                sviewParameters.IsRecalculateNormal = GetBool(_sviewFrameSetting, "IsRecalculateNormal");
                sviewParameters.IsUseLod = GetBool(_sviewFrameSetting, "IsUseLOD");
                sviewParameters.RemoveMode = GetInt(_sviewFrameSetting, "RemoveMode");
                sviewParameters.RemoveSize = GetInt(_sviewFrameSetting, "RemoveSize");
                sviewParameters.IsShowPmi = GetBool(_sviewFrameSetting, "IsShowPMI");
                sviewParameters.MeasureUnit = GetInt(_sviewFrameSetting, "MeasureUnit");
                sviewParameters.InternationalLanguage = GetInt(_sviewFrameSetting, "internationalLanguage");
                sviewParameters.ObservationPattern = GetInt(_sviewFrameSetting, "ObservationPattern");
                sviewParameters.ShowHotSpot = GetBool(_sviewFrameSetting, "IsShowHotSpot");
                sviewParameters.ShowHotSpotName = GetBool(_sviewFrameSetting, "IsShowHotSpotName");
                sviewParameters.ShowModelLayer = GetBool(_sviewFrameSetting, "IsShowModelLayer");
                // UseBodyObject is static, so this assignment goes through the class and changes
                // the value for every instance. Its setter also calls
                // SParameters.SetUseBodyObject.
                SViewParameters.UseBodyObject = GetBool(_sviewFrameSetting, "IsUseBodyObject");
                sviewParameters.UseSimplePath = GetBool(_sviewFrameSetting, "IsUseSimplePath");
                sviewParameters.CheckErrorPoint = GetBool(_sviewFrameSetting, "IsCheckErrorPoint");
                sviewParameters.UseLayer = GetBool(_sviewFrameSetting, "IsUseLayer");
                sviewParameters.UseGeoData = GetBool(_sviewFrameSetting, "IsUseGeoData");
                sviewParameters.UsePmiData = GetBool(_sviewFrameSetting, "IsUsePMIData");
                sviewParameters.UseModelViewData = GetBool(_sviewFrameSetting, "IsUseModelViewData");
                sviewParameters.PreSelect = GetBool(_sviewFrameSetting, "IsPreSelected");
                sviewParameters.DefaultViewType = GetInt(_sviewFrameSetting, "DefaultViewType");
                sviewParameters.DefaultModelDirection = GetInt(_sviewFrameSetting, "DefaultModelDirection");
                sviewParameters.UpperName = GetBool(_sviewFrameSetting, "UpperName");
                sviewParameters.DebugMode = GetBool(_sviewFrameSetting, "DebugMode");
                // BackgroundImage is set before UseBackImage. Both setters call SetBackgroudImage,
                // which acts only when UseBackImage is true and a file name is present. After both
                // lines the stored image is applied if the file exists, whatever the previous flag
                // was.
                sviewParameters.BackgroundImage = GetString(_sviewFrameSetting, "BackgroundImagePath");
                sviewParameters.UseBackImage = GetBool(_sviewFrameSetting, "UseBackImage");
                sviewParameters.LoadExternInfo = GetBool(_sviewFrameSetting, "LoadExternInfo");
                // A missing key gives 0 here, replacing the field defaults of 400 and 300 on the
                // target object.
                sviewParameters.OptimzeLimitFreeMemory = GetInt(_sviewFrameSetting, "OptimzeLimitFreeMemory");
                sviewParameters.LimitFreeMemorySize = GetInt(_sviewFrameSetting, "LimitFreeMemorySize");
                sviewParameters.AsynLoadMesh = GetBool(_sviewFrameSetting, "AsynLoadMesh");
                sviewParameters.IsShowCutLine = GetBool(_sviewFrameSetting, "IsShowCutLine");
                sviewParameters.IsShowAxisText = GetBool(_sviewFrameSetting, "IsShowAxisText");
                sviewParameters.BackTransparent = GetBool(_sviewFrameSetting, "IsBackTransparent");
                sviewParameters.IsShowSceneBoxNote = GetBool(_sviewFrameSetting, "IsShowSceneBoxNote");

                sviewParameters.UseInstanceProperty = GetBool(_sviewFrameSetting, "useInstanceProperty");

                // The color is stored as "r g b a" with single spaces. For example, "0.25 0.63 1
                // 1" splits into four parts and becomes Color(0.25, 0.63, 1, 1). A missing key
                // gives "", which splits into one part, so the color is left as it was.
                var backgroundTopColor = GetString(_sviewFrameSetting, "BackgroundTopColor");
                var backgroundTopColorArray = backgroundTopColor.Split(' ');
                if (backgroundTopColorArray.Count() == 4)
                {
                    // float.Parse uses the current culture. The text written at save time also
                    // uses current-culture formatting, so reading and writing agree only under the
                    // same culture. An empty part produced by doubled spaces throws here.
                    sviewParameters.BackgroundTopColor = new Color(
                        float.Parse(backgroundTopColorArray.First()),
                        float.Parse(backgroundTopColorArray[1]),
                        float.Parse(backgroundTopColorArray[2]),
                        float.Parse(backgroundTopColorArray.Last()));
                }

                // This parses the bottom color with the same four-part "r g b a" rule as the top
                // color. When the key is missing or the count is not four, the bottom color keeps
                // its current value.
                var backgroundBottomColor = GetString(_sviewFrameSetting, "BackgroundBottomColor");
                var backgroundBottomColorArray = backgroundBottomColor.Split(' ');
                if (backgroundBottomColorArray.Count() == 4)
                {
                    sviewParameters.BackgroundBottomColor = new Color(
                        float.Parse(backgroundBottomColorArray.First()),
                        float.Parse(backgroundBottomColorArray[1]),
                        float.Parse(backgroundBottomColorArray[2]),
                        float.Parse(backgroundBottomColorArray.Last()));
                }
                // The setter sends the value to the native key "SelectionEffect". A missing key
                // gives 0, which replaces the default of 2.
                sviewParameters.SelectionEffect = GetInt(_sviewFrameSetting, "SelectionEffect");
                //是否同时渲染正反面
                sviewParameters.UseCullFace = GetInt(_sviewFrameSetting, "UseCullFace");
                // ObservationPattern is assigned a second time here, and each assignment runs
                // SetDefaultOrbitMode on the target. A missing key gives 0, which selects free
                // view when a viewer exists.
                sviewParameters.ObservationPattern = GetInt(_sviewFrameSetting, "ObservationPattern");
                // The WheelDirection setter forwards straight to the target's control through
                // SetWheelDirection.
                sviewParameters.WheelDirection = GetInt(_sviewFrameSetting, "WheelDirection");
            }
        }


        /// <summary>
        /// 保存动态库参数
        /// </summary>
        public void SaveBaseControlParameters(AppSettingsSection sviewbaseSetting)
        {
            // Without a control nothing is written. Otherwise every key is added or updated in the
            // given section only, and persisting the file is left to the caller's Configuration.
            var sviewControl = SViewControl;
            if (sviewControl != null)
            {
                // The static values come first, read from this class's static state rather than
                // from the control's parameter object.
                WriteOptions(sviewbaseSetting, "DrawDataBufferType", GetDrawDrawDataBufferType().ToString());
                WriteOptions(sviewbaseSetting, "GLES", OpenGlesVersion.ToString());
                WriteOptions(sviewbaseSetting, "MsaaNum", MsaaNum.ToString());
                WriteOptions(sviewbaseSetting, "UseSpacePointData", UseSpacePointData.ToString());
                WriteOptions(sviewbaseSetting, "MergeFaceLevel", MergeFaceLevel.ToString());

                var sviewParameters = sviewControl.GetParameters();

                WriteOptions(sviewbaseSetting, "IsConRotate", sviewParameters.IsConRotate.ToString());
                // IsMergeFace is read back from the native store through GetMergeFace, because no
                // managed field holds it.
                WriteOptions(sviewbaseSetting, "IsMergeFace", sviewParameters.GetMergeFace().ToString());
                WriteOptions(sviewbaseSetting, "IsReadEdgeFlag", sviewParameters.ReadEdge.ToString());
                WriteOptions(sviewbaseSetting, "IsRecalculateNormal", sviewParameters.IsRecalculateNormal.ToString());
                WriteOptions(sviewbaseSetting, "IsUseLOD", sviewParameters.IsUseLod.ToString());
                WriteOptions(sviewbaseSetting, "RemoveMode", sviewParameters.RemoveMode.ToString());
                WriteOptions(sviewbaseSetting, "RemoveSize", sviewParameters.RemoveSize.ToString());

                WriteOptions(sviewbaseSetting, "MeasureUnit", sviewParameters.MeasureUnit.ToString());


                WriteOptions(sviewbaseSetting, "IsShowPMI", sviewParameters.IsShowPmi.ToString());
                // A null image path is saved as "", so the setting always receives a string value.
                WriteOptions(sviewbaseSetting, "BackgroundImagePath", (sviewParameters.BackgroundImage ?? "").ToString());

                WriteOptions(sviewbaseSetting, "IsShowHotSpot", sviewParameters.ShowHotSpot.ToString());
                WriteOptions(sviewbaseSetting, "IsShowHotSpotName", sviewParameters.ShowHotSpotName.ToString());
                WriteOptions(sviewbaseSetting, "IsShowModelLayer", sviewParameters.ShowModelLayer.ToString());
                // UseBodyObject is static, so the value saved here is shared by all instances.
                WriteOptions(sviewbaseSetting, "IsUseBodyObject", UseBodyObject.ToString());
                WriteOptions(sviewbaseSetting, "IsUseSimplePath", sviewParameters.UseSimplePath.ToString());
                WriteOptions(sviewbaseSetting, "IsCheckErrorPoint", sviewParameters.CheckErrorPoint.ToString());
                WriteOptions(sviewbaseSetting, "IsUseLayer", sviewParameters.UseLayer.ToString());
                WriteOptions(sviewbaseSetting, "IsUseGeoData", sviewParameters.UseGeoData.ToString());
                WriteOptions(sviewbaseSetting, "IsUsePMIData", sviewParameters.UsePmiData.ToString());
                WriteOptions(sviewbaseSetting, "IsUseModelViewData", sviewParameters.UseModelViewData.ToString());
                WriteOptions(sviewbaseSetting, "IsPreSelected", sviewParameters.PreSelect.ToString());
                WriteOptions(sviewbaseSetting, "DefaultViewType", sviewParameters.DefaultViewType.ToString());
                WriteOptions(sviewbaseSetting, "DefaultModelDirection", sviewParameters.DefaultModelDirection.ToString());
                WriteOptions(sviewbaseSetting, "UpperName", sviewParameters.UpperName.ToString());
                WriteOptions(sviewbaseSetting, "DebugMode", sviewParameters.DebugMode.ToString());
                WriteOptions(sviewbaseSetting, "LoadExternInfo", sviewParameters.LoadExternInfo.ToString());
                WriteOptions(sviewbaseSetting, "OptimzeLimitFreeMemory", sviewParameters.OptimzeLimitFreeMemory.ToString());
                WriteOptions(sviewbaseSetting, "LimitFreeMemorySize", sviewParameters.LimitFreeMemorySize.ToString());
                WriteOptions(sviewbaseSetting, "AsynLoadMesh", sviewParameters.AsynLoadMesh.ToString());
                WriteOptions(sviewbaseSetting, "IsShowAxisText", sviewParameters.IsShowAxisText.ToString());


                // This reads the private color fields of the parameter object directly, which is
                // allowed because it is the same class. The four components are joined with spaces
                // in current-culture format. For example, Color(0.25, 0.63, 1, 1) becomes "0.25
                // 0.63 1 1", the same shape the loader splits at load time.
                var backgroundTopColor = sviewParameters._backgroundTopColor;
                var backgroundTopColorString = backgroundTopColor.m_r + " " + backgroundTopColor.m_g + " " + backgroundTopColor.m_b + " " + backgroundTopColor.m_a;
                WriteOptions(sviewbaseSetting, "BackgroundTopColor", backgroundTopColorString);

                // The bottom color is written in the same "r g b a" form so that the loader can
                // read it back.
                var backgroundBottomColor = sviewParameters._backgroundBottomColor;
                var backgroundBottomColorString = backgroundBottomColor.m_r + " " + backgroundBottomColor.m_g + " " + backgroundBottomColor.m_b + " " + backgroundBottomColor.m_a;
                WriteOptions(sviewbaseSetting, "BackgroundBottomColor", backgroundBottomColorString);

                WriteOptions(sviewbaseSetting, "UseBackImage", (sviewParameters.UseBackImage.ToString()));
                WriteOptions(sviewbaseSetting, "IsShowCutLine", (sviewParameters.IsShowCutLine.ToString()));
                WriteOptions(sviewbaseSetting, "IsBackTransparent", (sviewParameters.BackTransparent.ToString()));
                WriteOptions(sviewbaseSetting, "SelectionEffect", (SelectionEffect.ToString()));
                WriteOptions(sviewbaseSetting, "IsShowSceneBoxNote", (IsShowSceneBoxNote.ToString()));
                WriteOptions(sviewbaseSetting, "UseCullFace", (UseCullFace.ToString()));
                WriteOptions(sviewbaseSetting, "ObservationPattern", (ObservationPattern.ToString()));
                WriteOptions(sviewbaseSetting, "WheelDirection", (WheelDirection.ToString()));
            }
        }

        /// <summary>
        /// WriteOptions adds or updates a setting: it updates the value when the key exists and
        /// adds the key otherwise. Only the in-memory section changes, and nothing here writes the
        /// file.
        /// </summary>
        private void WriteOptions(AppSettingsSection sviewFrameSetting, string keyName, string newValue)
        {
            if (sviewFrameSetting.Settings[keyName] == null)
            {
                sviewFrameSetting.Settings.Add(keyName, newValue);
            }
            else
            {
                sviewFrameSetting.Settings[keyName].Value = newValue;
            }
        }

        /// <summary>
        /// 获取Bool
        /// </summary>
        /// <param name="sviewFrameSetting"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool GetBool(AppSettingsSection sviewFrameSetting, string key)
        {
            // A missing key gives false. A present value goes through bool.Parse, which accepts
            // "True" or "false" in any case with surrounding spaces, and throws FormatException
            // for values such as "1" or "yes". The saver writes bool.ToString output, "True" or
            // "False", which parses back.
            if (sviewFrameSetting.Settings[key] == null)
            {
                return false;
            }
            return bool.Parse(sviewFrameSetting.Settings[key].Value ?? "false");
        }

        /// <summary>
        /// 获取Int
        /// </summary>
        /// <param name="sviewFrameSetting"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private static int GetInt(AppSettingsSection sviewFrameSetting, string key)
        {
            // A missing key gives 0. A present value goes through int.Parse, so "" or "1.5" throws
            // FormatException instead of falling back to 0.
            if (sviewFrameSetting.Settings[key] == null)
            {
                return 0;
            }
            return int.Parse(sviewFrameSetting.Settings[key].Value ?? "0");
        }

        /// <summary>
        /// 获取string
        /// </summary>
        /// <param name="sviewFrameSetting"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string GetString(AppSettingsSection sviewFrameSetting, string key)
        {
            // This never returns null: a missing key or a null value both give "". Callers can
            // therefore call Split on the result directly.
            if (sviewFrameSetting.Settings[key] == null)
            {
                return "";
            }
            return sviewFrameSetting.Settings[key].Value ?? "";
        }

        /// <summary>
        /// 背景下方颜色
        /// </summary>
        private Color _backgroundBottomColor = new Color(0.88f, 0.96f, 1.0f, 1.0f);

        /// <summary>
        /// 背景上方颜色
        /// </summary>
        private Color _backgroundTopColor = new Color(0.25f, 0.63f, 1f, 1.0f);

        /// <summary>
        /// 边线颜色
        /// </summary>
        private Color _defaultEdgeColor;

        /// <summary>
        /// 标注颜色
        /// </summary>
        private Color _defaultNoteColor;

        /// <summary>
        /// 点颜色
        /// </summary>
        private Color _defaultPointColor;

        //默认放大比例
        private float _defaultZoomFactor = 1.5f;


        /// <summary>
        /// DefaultSpecular
        /// </summary>
        public int DefaultSpecular { get; set; } = 0;

        /// <summary>
        /// 直射光
        /// </summary>
        public float DirectionalLight_Intensity { get; set; } = 0.8f;

        /// <summary>
        /// 标注固定大小
        /// </summary>
        private bool _isNoteFixSize;

        /// <summary>
        /// 是否允许Hover
        /// </summary>
        private bool _allowHover;

        /// <summary>
        /// 是否高性能渲染模式
        /// </summary>
        private bool _isHighPerformanceView = true;


        /// <summary>
        /// 是否允许选中
        /// </summary>
        private bool _allowSelect;


        /// <summary>
        /// This field is static and is exposed through the static IsNoteFrontDisplay. Running
        /// setDefault on any new instance sets it to true for all instances.
        /// </summary>
        private static bool _isNoteFrontDisplay;


        /// <summary>
        /// SnapShotScale
        /// </summary>
        private float _snapShotScale;

        /// <summary>
        /// 白模状态构件默认透明度
        /// </summary>
        public float _defalutAlphaValue = 0.5f;

        /// <summary>
        /// The green initializer does not survive construction, because setDefault assigns blue (0,
        /// 0, 1, 1) through BoudingBoxColor.
        /// </summary>
        private Color _boudingBoxColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);

        /// <summary>
        /// 截面颜色
        /// </summary>
        private Color _clipPlaneColor = new Color(0.0f, 1.0f, 0.0f, 0.4f);

        /// <summary>
        /// 几何默认颜色
        /// </summary>
        private Color _defaultFaceColor;

        /// <summary>
        /// 标注默认颜色
        /// </summary>
        private Color _defaultPmiColor;

        /// <summary>
        /// 默认显示轴位置
        /// </summary>
        private int _axisPos = 4;

        /// <summary>
        /// 复杂旋转效果
        /// </summary>
        private bool _isConRotate;

        /// <summary>
        /// 是否调试模式
        /// </summary>
        private bool _isDebug;

        /// <summary>
        /// 是否多选
        /// </summary>
        private bool _isMulSelect;

        /// <summary>
        /// 是否为模型视图
        /// </summary>
        private bool _isModelView;

        /// <summary>
        /// 只显示细红线
        /// </summary>
        private bool _isOnlyShowTrilateralEdge;

        /// <summary>
        /// 标注固定大小
        /// </summary>
        private bool _isPmiFixSize;

        /// <summary>
        /// 标注正面显示
        /// </summary>
        private bool _isPmiFrontDisplay;

        /// <summary>
        /// 是否显示坐标轴
        /// </summary>
        private bool _isShowAxis;

        /// <summary>
        /// 是否显示坐标轴文字
        /// </summary>
        private bool _isShowAxisText;

        /// <summary>
        /// 是否显示包围盒
        /// </summary>
        private bool _isShowBox;

        /// <summary>
        /// 是否显示截面效果
        /// </summary>
        private bool _isShowClipEdge;

        /// <summary>
        /// 是否显示截面边线
        /// </summary>
        private bool _isShowClipPlane;

        /// <summary>
        /// 是否显示fps信息
        /// </summary>
        private bool _isShowFps;

        /// <summary>
        /// 显示地面
        /// </summary>
        private bool _isShowGrid;

        /// <summary>
        /// 显示白模状态下几何边
        /// </summary>
        private bool _isShowModelEdge;

        /// <summary>
        /// 是否显示注释
        /// </summary>
        private bool _isShowNotes;

        /// <summary>
        /// 是否显示Pmi
        /// </summary>
        private bool _isShowPmi;

        /// <summary>
        /// 是否阴影
        /// </summary>
        private bool _isShowShadow;

        /// <summary>
        /// 是否显示细红线
        /// </summary>
        private bool _isShowTrilateralEdge;

        /// <summary>
        /// 是否白模状态下构件透明显示
        /// </summary>
        private bool _isShowTransparent;

        /// <summary>
        /// 是否使用LOD
        /// </summary>
        private bool _isUseLod;

        /// <summary>
        /// 是否使用VBO
        /// </summary>
        private bool _isUseVbo;

        /// <summary>
        /// setDefault never touches PreSelect, so this true stays until the config or a caller
        /// changes it.
        /// </summary>
        private bool _preSelect = true;

        /// <summary>
        /// cubeMap模式 0 是没有天空盒， 1是简单的天空盒 2 是真实的天空盒
        /// </summary>
        private int _cubeMapSrc;

        /// <summary>
        /// 投影方式
        /// </summary>
        private int _projectMode;

        /// <summary>
        /// 抽稀方式
        /// </summary>
        private int _removeMode;

        /// <summary>
        /// 沙盒方式
        /// </summary>
        private static string appDefaultWorkPath;

        /// <summary>
        /// 抽稀范围
        /// </summary>
        private int _removeSize;


        /// <summary>
        /// 选中颜色
        /// </summary>
        private Color _selectedColor;

        /// <summary>
        /// 细红线颜色
        /// </summary>
        private Color _trilateralEdgColor;

        /// <summary>
        /// 使用背景图片
        /// </summary>
        private bool _useBackImage;

        /// <summary>
        /// 使用盒子移动优化
        /// </summary>
        private bool _useBoxMoving;

        /// <summary>
        /// The value is sent as "bigModelRenderAdjust" both by its setter and by the bulk native
        /// pushes.
        /// </summary>
        private bool _bigModelRenderAdjust;

        /// <summary>
        /// 播放动画时是否使用交流模型的视角
        /// </summary>
        private bool _useCameraWhenPlayAnimate = true;

        #region SparaParameters 设置
        /// <summary>
        /// setDefault sends screenWidth, screenHeight and screenPPI to the native side directly.
        /// These three fields therefore stay 0 until the matching properties are assigned.
        /// </summary>
        private int _screenWidth;

        private int _screenHeight;

        private float _screenDpi;

        /// <summary>
        /// 考试演练相关
        /// </summary>
        private int _enterExamPractice;

        /// <summary>
        /// 是否显示旋转中心
        /// </summary>
        private bool _isShowRotateCenter;

        /// <summary>
        /// 是否开启第一人称视角
        /// </summary>
        private bool _openFirstPersionCamera;

        /// <summary>
        /// These integer fields start at 0. setNativeParameters sends those zeros during
        /// construction unless they were changed first.
        /// </summary>
        private int _lightingMode;

        private int _clipPlaneMode;

        private int _textNoteStyle;

        private int _measureUnit;

        private int _internationalLanguage;

        /// <summary>
        /// This value is separate from DefaultModelDirection. The SetUpdirection property sends it
        /// as the string key "SetUpdirection", while DefaultModelDirection calls
        /// SParameters.SetUpDirection.
        /// </summary>
        private int _SetUpdirection;

        /// <summary>
        /// The initial 1 is replaced during construction. setDefault writes 0 straight into this
        /// field, bypassing the setter, so no orbit mode is applied at construction time.
        /// </summary>
        private int _ObservationPattern = 1;

        /// <summary>
        /// 是否显示截面
        /// </summary>
        private bool _showSection;

        /// <summary>
        /// This value is only stored and read back through M3DVersion, with no native call.
        /// </summary>
        private string _m3DVersion;
        /// <summary>
        /// These are static, filled by LoadBaseControlStaticParameter and sent to the native side
        /// only by ApplyStaticParameters.
        /// </summary>
        private static int _msaaNum;
        private static int _mergeFaceLevel;

        private static bool _useSpacePointData;

        /// <summary>
        /// This field is changed through IsRecalculateNormal, whose setter also sends
        /// "isRecalculateNormal".
        /// </summary>
        private bool _isRecalculateNormal;

        private bool _isSaveModelName;

        /// <summary>
        /// The event is static, so a handler attached once is raised by ShowModelLayer assignments
        /// on every instance. It is raised even when the value does not change.
        /// </summary>
        public static event SyncModelLayer OnSyncModelLayerEvent;

        public delegate void SyncModelLayer(bool value);

        /// <summary>
        /// 是否把数据上传到内存
        /// </summary>
        private bool _loadToMemory;
        #endregion


        /// <summary>
        /// 是否展示热点，可以控制热点show/hide
        /// </summary>
        private bool isShowHotSpot;

        /// <summary>
        /// 是否展示热点名称
        /// </summary>

        private bool isShowHotSpotName;

        /// <summary>
        /// 是否按模型树显示
        /// </summary>
        private bool isShowModelLayer;


        /// <summary>
        /// This mirrors the last value passed to SetIsShowSpacePoint, which also updates the native
        /// key.
        /// </summary>
        private bool _isShowSpacePoint = false;

        /// <summary>
        /// This is a file name, or an absolute path, that SetBackgroudImage resolves under the
        /// user's Documents folder.
        /// </summary>
        private string _backgroundImage;

        /// <summary>
        /// Many setters call into this control, so the constructor assigns it before setDefault
        /// runs.
        /// </summary>
        private SViewControl _sViewControl;

        /// <summary>
        /// These two flags are forwarded through SParameters.SetUseSimplePath and
        /// SParameters.SetCheckErrorPoint when assigned.
        /// </summary>
        private bool _useSimplePath;
        private bool _checkErrorPoint;


        /// <summary>
        /// These are changed through VrViewMode and IsShowBinocularPicture, which send "vrViewMode"
        /// and "isShowBinocularPicture".
        /// </summary>
        private int _vrViewMode;
        private bool _isShowBinocularPicture;

        /// <summary>
        /// UpperName also copies this value into SParameters.UpperName.
        /// </summary>
        private bool _upperName;

        /// <summary>
        /// DebugMode stores only this field and has no native call. It is independent of IsDebug.
        /// </summary>
        private bool _debugMode;

        /// <summary>
        /// 动态库参数，加载时是否加载外部参数包外部数据
        /// </summary>
        private bool _loadExternInfo = true;

        /// <summary>
        /// 动态库使用的内存优化参数
        /// </summary>
        private int _optimzeLimitFreeMemory = 400;

        /// <summary>
        /// 动态库使用的内存优化参数
        /// </summary>
        private int _limitFreeMemorySize = 300;

        /// <summary>
        /// 异步加载模型
        /// </summary>
        private bool _AsynLoadMesh;

        /// <summary>
        /// IsShowCutLine changes this field and sends "IsShowCutLine".
        /// </summary>
        private bool _IsShowCutLine; //是否显示展开切线

        /// <summary>
        /// The field default of 2.2 stays in managed code only. The native "gamma" key changes only
        /// when this setter runs, and setDefault does not assign it.
        /// </summary>
        public float Gamma //gamma校正
        {
            get
            {
                return gamma;
            }
            set
            {
                this.gamma = value;
                setNativeParameter("gamma", this.gamma);
            }
        }

        /// <summary>
        /// The field default of 1.0 reaches the native key "toneMappingExposure" only when this
        /// setter is used.
        /// </summary>
        public float ToneMappingExposure //曝光调整
        {
            get
            {
                return toneMapppingExposure;
            }
            set
            {
                this.toneMapppingExposure = value;
                setNativeParameter("toneMappingExposure", this.toneMapppingExposure);
            }
        }

        /// <summary>
        /// This writes the same native key "useGroundGrid" as IsShowGrid, while each keeps its own
        /// field. The latest assignment of either decides the native value.
        /// </summary>
        public bool UseGroundGrid
        {
            get
            {
                return useGroundGrid;
            }
            set
            {
                this.useGroundGrid = value;
                setNativeParameter("useGroundGrid", this.useGroundGrid);
            }
        }

        /// <summary>
        /// The value is sent as "useSSAO". Neither setDefault nor the bulk pushes send it, so the
        /// native side keeps its own value until this setter runs.
        /// </summary>
        public bool UseSSAO
        {
            get
            {
                return useSSAO;
            }
            set
            {
                this.useSSAO = value;
                setNativeParameter("useSSAO", this.useSSAO);
            }
        }

        /// <summary>
        /// The SSAO properties below follow one pattern: each stores a float field, which starts at
        /// 0, and sends it under its own "ssao..." key. The value is formatted with the current
        /// culture by the float overload.
        /// </summary>
        public float SSAORadius
        {
            get
            {
                return g_radius;
            }
            set
            {
                this.g_radius = value;
                setNativeParameter("ssaoRadius", this.g_radius);
            }
        }

        /// <summary>
        /// Stores the clamp value and sends it to the native side as "ssaoAoClamp".
        /// </summary>
        public float SSAOAoClamp
        {
            get
            {
                return g_aoClamp;
            }
            set
            {
                this.g_aoClamp = value;
                setNativeParameter("ssaoAoClamp", this.g_aoClamp);
            }
        }

        /// <summary>
        /// Stores the luminance influence and sends it to the native side as "ssaoLuminfluence".
        /// </summary>
        public float SSAOLumInfluence
        {
            get
            {
                return g_LumInfluence;
            }
            set
            {
                this.g_LumInfluence = value;
                setNativeParameter("ssaoLuminfluence", this.g_LumInfluence);
            }
        }

        /// <summary>
        /// Stores the contrast and sends it to the native side as "ssaoContrast".
        /// </summary>
        public float SSAOContrast
        {
            get
            {
                return g_SSAOContrast;
            }
            set
            {
                this.g_SSAOContrast = value;
                setNativeParameter("ssaoContrast", this.g_SSAOContrast);
            }
        }

        /// <summary>
        /// Stores the bias and sends it to the native side as "ssaoBias".
        /// </summary>
        public float SSAOBias
        {
            get
            {
                return g_SSAO_Bias;
            }
            set
            {
                this.g_SSAO_Bias = value;
                setNativeParameter("ssaoBias", this.g_SSAO_Bias);
            }
        }

        /// <summary>
        /// Stores the displacement and sends it to the native side as "ssaoDisplace".
        /// </summary>
        public float SSAODisplace
        {
            get
            {
                return g_Displace;
            }
            set
            {
                this.g_Displace = value;
                setNativeParameter("ssaoDisplace", this.g_Displace);
            }
        }

        /// <summary>
        /// Stores the value and sends it to the native side as "ssaoAear".
        /// </summary>
        public float SSAOAear
        {
            get
            {
                return g_Aear;
            }
            set
            {
                this.g_Aear = value;
                setNativeParameter("ssaoAear", this.g_Aear);
            }
        }

        /// <summary>
        /// Unlike the neighbouring properties, this forwards to the control's GlobalEffect instead
        /// of the native parameter store.
        /// </summary>
        public string GlobalEffect
        {
            get
            {
                return g_globalEffect;
            }
            set
            {
                this.g_globalEffect = value;
                this.SViewControl.GlobalEffect = value;
            }
        }

        /// <summary>
        /// Sent as "shadowMapEnable". It is independent of IsShowShadow, which only stores its own
        /// field.
        /// </summary>
        public bool ShadowMapEnable
        {
            get
            {
                return shadowMapEnable;
            }
            set
            {
                this.shadowMapEnable = value;
                setNativeParameter("shadowMapEnable", this.shadowMapEnable);
            }
        }

        /// <summary>
        /// 地面背景开关
        /// </summary>
        private bool useGroundGrid;
        /// <summary>
        /// SSAO后处理开关
        /// </summary>
        private bool useSSAO;

        /// <summary>
        /// These SSAO fields start at 0 and the global effect starts at null, until their
        /// properties are assigned.
        /// </summary>
        private float g_LumInfluence;
        private float g_SSAOContrast;
        private float g_SSAO_Bias;
        private float g_Displace;
        private float g_Aear;
        private float g_aoClamp;
        private float g_radius;

        private string g_globalEffect;

        private bool shadowMapEnable;

        /// <summary>
        /// 使用构件的私有属性（只影响构件）：构件只考虑自身的私有属性
        /// </summary>
        private bool usePrototypeProperty;

        /// <summary>
        /// 使用实例的私有属性（影响所有实例）：构件实例，某个实例成长颜色影响所有实例的颜色
        /// </summary>
        private bool useInstanceProperty;


        /// <summary>
        /// Both initial values stay managed-only until Gamma or ToneMappingExposure is assigned.
        /// </summary>
        private float gamma = 2.2f;
        private float toneMapppingExposure = 1.0f;


        private bool isUseModelView;

        /// <summary>
        /// This is sent as "usePrototypeProperty" on assignment, and again by the bulk pushes.
        /// </summary>
        public bool UsePrototypeProperty
        {
            get
            {
                return usePrototypeProperty;
            }
            set
            {
                this.usePrototypeProperty = value;
                setNativeParameter("usePrototypeProperty", this.usePrototypeProperty);
            }
        }

        /// <summary>
        /// Sent as "useInstanceProperty". The loader fills it from the config key
        /// "useInstanceProperty".
        /// </summary>
        public bool UseInstanceProperty
        {
            get
            {
                return useInstanceProperty;
            }
            set
            {
                this.useInstanceProperty = value;
                setNativeParameter("useInstanceProperty", this.useInstanceProperty);
            }
        }

        /// <summary>
        /// 透明显示背景
        /// </summary>
        private bool backTransparent;

        /// <summary>
        /// 是否在3D场景包围盒上显示说明文字
        /// </summary>
        private bool isShowSceneBoxNote;
        /// <summary>
        /// 是否使用字体配置文件
        /// </summary>
        public static string appFontPath;

        /// <summary>
        /// 是否同时渲染正反面
        /// </summary>
        private int _useCullFace;
        /// <summary>
        /// This is updated only when SetDefaultOrbitMode finds a viewer. GetOrbitMode returns it.
        /// </summary>
        protected int orbitMode;

        /// <summary>
        /// The control must be assigned before setDefault. The background color, UseBackImage,
        /// CubeMapSrc and WheelDirection setters call into it, and WheelDirection calls it without
        /// a null check.
        /// </summary>
        public SViewParameters(SViewControl sView)
        {
            this.SViewControl = sView;
            setDefault();
        }



        /// <summary>
        /// 获取原生参数设置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetNativeParameter(string key)
        {
            // Returns the native store's current string for the key, so values set as bool come
            // back as "true" or "false".
            return M3DCLI.SParameters.GetParameter(key);
        }

        /// <summary>
        /// 设置整型原生参数
        /// </summary>
        public void SetIntParameter(string key, int value)
        {
            setNativeParameter(key, value);
        }

        /// <summary>
        /// 设置整型原生参数，键为参数编号
        /// </summary>
        public void SetIntParameter(int key, int value)
        {
            // The numeric key is turned into its decimal text, so key 12 is sent as "12".
            setNativeParameter(key.ToString(), value);
        }

        /// <summary>
        /// 获取整型原生参数，键为参数编号；未设置或不是整数时返回0
        /// </summary>
        public int GetIntParameter(int key)
        {
            // TryParse leaves 0 when it fails. For example, "42" gives 42, while "abc" or a null
            // result gives 0.
            int value;
            int.TryParse(GetNativeParameter(key.ToString()), out value);
            return value;
        }

         /// <summary>
        /// 设置默认值
        /// </summary>
        public void setDefault()
        {
            // setDefault has to run with the control already set, because the property setters
            // below push values and call the control as they go. The final setNativeParameters
            // call then resends a fixed set of keys.
            IsDebug = false;
            //投影方式
            ProjectMode = SViewParameters.OrthoMode;
            // Each color setter calls SetBackgroundColor with both colors. Setting the top color
            // first therefore briefly pairs it with the current bottom color.
            BackgroundTopColor = new Color(0.25f, 0.63f, 1.0f, 1.0f);
            BackgroundBottomColor = new Color(0.88f, 0.96f, 1.0f, 1.0f);
            IsShowShadow = true;
            IsShowTrilateralEdge = false;
            IsShowTransparent = false;
            IsOnlyShowTrilateralEdge = false;
            TrilateralEdgColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            IsShowBox = true;
            // This blue replaces the green field initializer.
            BoudingBoxColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
            IsShowAxis = true;
            IsShowGrid = false;
            DefaultFaceColor = new Color(0.8f, 0.8f, 0.8f, 1.0f);
            DefaultEdgeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            DefaultPmiColor = new Color(0.88f, 0.96f, 1.0f, 1.0f);
            DefaultNoteColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
            DefaultPointColor = new Color(0.0f, 0.0f, 1.0f, 1.0f);
            SelectedColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            DefaultSpecular = 0;
            DefalutAlphaValue = 0.5f;
            IsShowPmi = true;
            IsPmiFixSize = false;
            IsPmiFrontDisplay = false;
            IsShowNotes = true;
            IsNoteFixSize = true;
            AllowHover = false;
            IsNoteFrontDisplay = true;
            AllowSelect = true;
            IsMulSelect = false;
            // IsConRotate is assigned again further down. That later false is the value kept and
            // sent last.
            IsConRotate = true;
            IsShowClipEdge = true;
            IsShowClipPlane = false;
            ClipPlaneColor = new Color(0.0f, 1.0f, 0.0f, 0.4f);
            IsShowAxisText = true;
            SnapShotScale = 1.0f;
            IsUseLod = true;
            IsUseVbo = true;

            UseBoxMoving = false;
            //是否同时渲染正反面
            UseCullFace = 0;
            // This writes the field directly instead of going through ObservationPattern.
            // SetDefaultOrbitMode does not run, so construction does not change the viewer's orbit
            // mode.
            _ObservationPattern = 0;
            BigModelRenderAdjust = false;
            IsShowFps = false;

            // RemoveMode goes through SParameters.SetRemoveMode, while RemoveSize goes through the
            // string key "removeSize".
            RemoveMode = 1;
            RemoveSize = 0;
            
            IsConRotate = false;
            // This is static, so every construction normalizes it: any value other than 1 becomes
            // 2. For example, a 0 from a missing "GLES" key becomes 2, and so does 3.
            if (OpenGlesVersion != 1)
            {
                OpenGlesVersion = 2;
            }

            DefaultZoomFactor = 1.5f;

            

            SelectionEffect = 2;
            UseCameraWhenPlayAnimate = true;

            // WheelDirection calls SViewControl.SetWheelDirection, so construction needs a
            // non-null control.
            WheelDirection = 1;
            ShowSection = false;
            // -1 triggers no skybox load, because the CubeMapSrc setter loads only for 1.
            CubeMapSrc = -1;

            // This replaces the field initializer of 4, and the setter sends "axisPosition".
            AxisPos = 2;

            // Graphics.FromHwnd(IntPtr.Zero) gives a graphics context for the desktop, used here
            // only to read the DPI. The using block disposes it.
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                var dpiX = graphics.DpiX;
                var dpiY = graphics.DpiY;
                var workAreaWidth = (float)SystemParameters.WorkArea.Width;
                var workAreaHeight = (float)SystemParameters.WorkArea.Height;
                // The two axis DPIs are combined as the diagonal. For example, 96 and 96 give
                // sqrt(9216 + 9216), about 135.76, sent as screenPPI. The work area sizes come
                // from WPF's SystemParameters.WorkArea, and the screen fields of this class are
                // not changed.
                var screenDiagonalDpi = (float)System.Math.Sqrt(dpiX * dpiX + dpiY * dpiY);
                setNativeParameter("screenPPI", screenDiagonalDpi);
                setNativeParameter("screenWidth", workAreaWidth);
                setNativeParameter("screenHeight", workAreaHeight);
            }

            // These two are plain auto-properties, so assigning them sends nothing to the native
            // side.
            DirectionalLight_Intensity = 0.8f;
            HeimisphereLight_Intensity = 0.7f;
            // The bulk push comes last, so it sends the values set above, including the normalized
            // OpenGlesVersion.
            setNativeParameters();
        }

        private void setNativeParameter(String property, bool value)
        {
            // bool.ToString gives "True" or "False", so the value is lowercased to "true" or
            // "false" before sending.
            M3DCLI.SParameters.SetParameter(property, value.ToString().ToLower());
        }

        private void setNativeParameter(String property, float value)
        {
            // float.ToString uses the current culture. For example, 2.2 is sent as "2,2" under a
            // culture that uses a comma as the decimal separator.
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        /// <summary>
        /// Integers are sent as their current-culture decimal text.
        /// </summary>
        private void setNativeParameter(String property, int value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }


        /// <summary>
        /// Strings are passed through as given.
        /// </summary>
        private void setNativeParameter(String property, string value)
        {
            M3DCLI.SParameters.SetParameter(property, value);
        }

        /// <summary>
        /// 直接设置到分进程里面，导致覆盖导致的不同步
        /// </summary>
        public void LoadNativeparameters()
        {
            // LoadNativeparameters resends the same keys as setNativeParameters, except that it
            // leaves out "app_default_work_path". It also skips the trailing SetUseIndex,
            // SetMergeFace, SetReadEdgeFlag and DefaultModelDirection calls.
            setNativeParameter("openGLESVersion", OpenGlesVersion);
            setNativeParameter("showAxis", IsShowAxis);
            setNativeParameter("showFPS", IsShowFps);
            setNativeParameter("useVBO", IsUseVbo);
            setNativeParameter("useLOD", IsUseLod);
            setNativeParameter("showPMI", IsShowPmi);
            setNativeParameter("fixTextSize", IsPmiFixSize);
            setNativeParameter("fixTextFront", IsPmiFrontDisplay);

            setNativeParameter("useBoxMoving", UseBoxMoving);
            setNativeParameter("bigModelRenderAdjust", BigModelRenderAdjust);

            setNativeParameter("isConRotate", IsConRotate);
            setNativeParameter("removeSize", RemoveSize);
            setNativeParameter("removeMode", RemoveMode);

            setNativeParameter("highPerformanceView", IsHighPerformanceView);
            setNativeParameter("showTransparent", IsShowTransparent);


            setNativeParameter("defaultZoomFactor", DefaultZoomFactor);

            setNativeParameter("lightingMode", LightingMode);
            setNativeParameter("clipPlaneMode", ClipPlaneMode);
            setNativeParameter("textNoteStyle", TextNoteStyle);
            setNativeParameter("measureUnitStyle", MeasureUnit);
            setNativeParameter("internationalLanguage", InternationalLanguage);

            setNativeParameter("isModelView", IsModelView);
            setNativeParameter("showSection", ShowSection);
            setNativeParameter("openFirstPersionCamera", OpenFirstPersionCamera);
            setNativeParameter("cubeMapMode", CubeMapSrc);
            setNativeParameter("axisPosition", AxisPos);

            setNativeParameter("usePrototypeProperty", UsePrototypeProperty);
            setNativeParameter("useInstanceProperty", UseInstanceProperty);
            setNativeParameter("backTransparent", BackTransparent);
            setNativeParameter("IsShowSceneBoxNote", IsShowSceneBoxNote);
            setNativeParameter("UseCullFace", UseCullFace);
            setNativeParameter("ObservationPattern", ObservationPattern);
            setNativeParameter("WheelDirection", WheelDirection);
        }

        /// <summary>
        /// 直接设置到分进程里面，导致覆盖导致的不同步
        /// </summary>
        public void setNativeParameters()
        {
            // setNativeParameters sends the current values of the listed properties to the native
            // side in one pass. setDefault calls it at the end, so every new instance resends
            // them.
            setNativeParameter("openGLESVersion", OpenGlesVersion);
            setNativeParameter("showAxis", IsShowAxis);
            setNativeParameter("showFPS", IsShowFps);
            setNativeParameter("useVBO", IsUseVbo);
            setNativeParameter("useLOD", IsUseLod);
            setNativeParameter("showPMI", IsShowPmi);
            setNativeParameter("fixTextSize", IsPmiFixSize);
            setNativeParameter("fixTextFront", IsPmiFrontDisplay);

            setNativeParameter("useBoxMoving", UseBoxMoving);
            setNativeParameter("bigModelRenderAdjust", BigModelRenderAdjust);


            setNativeParameter("isConRotate", IsConRotate);
            setNativeParameter("removeSize", RemoveSize);
            setNativeParameter("removeMode", RemoveMode);

            setNativeParameter("highPerformanceView", IsHighPerformanceView);
            setNativeParameter("showTransparent", IsShowTransparent);

            // The path is the cached default, which is the application base directory unless
            // SetAppDefaultWorkPath set another one.
            setNativeParameter("app_default_work_path", GetAppDefaultWorkPath());
           

            setNativeParameter("defaultZoomFactor", DefaultZoomFactor);

            setNativeParameter("lightingMode", LightingMode);
            setNativeParameter("clipPlaneMode", ClipPlaneMode);
            setNativeParameter("textNoteStyle", TextNoteStyle);
            setNativeParameter("measureUnitStyle", MeasureUnit);
            setNativeParameter("internationalLanguage", InternationalLanguage);

            setNativeParameter("isModelView", IsModelView);
            setNativeParameter("showSection", ShowSection);
            setNativeParameter("openFirstPersionCamera", OpenFirstPersionCamera);
            setNativeParameter("cubeMapMode", CubeMapSrc);
            setNativeParameter("axisPosition", AxisPos);

            setNativeParameter("usePrototypeProperty", UsePrototypeProperty);
            setNativeParameter("useInstanceProperty", UseInstanceProperty);

            setNativeParameter("backTransparent", BackTransparent);
            setNativeParameter("IsShowSceneBoxNote", IsShowSceneBoxNote);
            setNativeParameter("UseCullFace", UseCullFace);
            setNativeParameter("ObservationPattern", ObservationPattern);
            setNativeParameter("WheelDirection", WheelDirection);


            // These calls come after the key/value pushes and set fixed values. Every construction
            // therefore turns merge-face off and the read-edge flag on, including after a config
            // load set them on a parameter object.
            M3DCLI.SParameters.SetUseIndex(true);


            M3DCLI.SParameters.SetMergeFace(false);
            M3DCLI.SParameters.SetReadEdgeFlag(true);


            // DefaultModelDirection is reset to 2 and sent through SParameters.SetUpDirection.
            DefaultModelDirection = 2;
        }

        /// <summary>
        /// 初始化计算机信息
        /// </summary>
        public static void InitSystemInfo()
        {
           
        }

        /// <summary>
        /// 设置模型数据的存储方式
        /// </summary>
        /// <param name="drawDataBufferType"></param>
        public static void SetDrawDataBufferType(int drawDataBufferType)
        {
            // This only stores the value. The native side receives it when ApplyStaticParameters
            // runs.
            drawBufferType = drawDataBufferType;
        }
        /// <summary>
        /// Returns the stored buffer type. The saver writes it as "DrawDataBufferType", and
        /// ApplyStaticParameters sends it to the native side.
        /// </summary>
        public static int GetDrawDrawDataBufferType()
        {
            return drawBufferType;
        }

        /// <summary>
        /// 设置是否合并面片
        /// </summary>
        /// <param name="isMergeFace"></param>
        public void SetMergeFace(bool isMergeFace)
        {
            // No managed field holds this setting. GetMergeFace reads it back from the native
            // store, which is the only copy.
            SParameters.SetMergeFace(isMergeFace);
        }

        /// <summary>
        /// 获取是否合并面片
        /// </summary>
        /// <returns></returns>
        public bool GetMergeFace()
        {
            // This value is saved as "IsMergeFace" by SaveBaseControlParameters.
            return SParameters.GetMergeFace();
        }

        /// <summary>
        /// 是否只读取细红线
        /// </summary>
        public bool ReadEdge
        {
            get
            {
                // Like merge-face, this flag exists only in the native store.
                return SParameters.GetReadEdgeFlag();
            }
            set
            {
                SParameters.SetReadEdgeFlag(value);
            }
        }

        /// <summary>
        /// 获取沙盒路径
        /// </summary>
        public static string GetAppDefaultWorkPath()
        {
            // On first use this caches AppDomain.CurrentDomain.BaseDirectory. Later calls return
            // the cached value unless SetAppDefaultWorkPath replaced it.
            return appDefaultWorkPath ?? (appDefaultWorkPath = AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// 获取沙盒下data下的默认临时文件的位置
        /// </summary>
        /// <returns></returns>
        public static string GetAppDefaultTempFileWorkPath()
        {
            // The suffix is joined by string concatenation rather than Path.Combine, and the
            // result ends with a slash.
            return GetAppDefaultWorkPath() + "/Data/Temp/";
        }

        /// <summary>
        /// This puts the voice-note folder under the temp path by the same concatenation.
        /// </summary>
        public static string GetAppDefaultVoiceWorkPath()
        {
            return GetAppDefaultWorkPath() + "/Data/Temp/VoiceNote/";
        }

        /// <summary>
        /// This puts the measure folder under the temp path by the same concatenation.
        /// </summary>
        public static string GetAppDefaultMeasuresWorkPath()
        {
            return GetAppDefaultWorkPath() + "/Data/Temp/Measure/";
        }

        /// <summary>
        /// This gives the font file path directly in the work path folder.
        /// </summary>
        public static string GetAppDefaultFontsWorkPath()
        {
            return GetAppDefaultWorkPath() + "/HT_Bold.ttf";
        }

        /// <summary>
        /// This changes only the cached value. The native "app_default_work_path" is updated at the
        /// next setNativeParameters or ApplyStaticParameters. Passing null makes the next read fall
        /// back to BaseDirectory.
        /// </summary>
        public static void SetAppDefaultWorkPath(string appDefaultWorkPath)
        {
            SViewParameters.appDefaultWorkPath = appDefaultWorkPath;
        }

        /// <summary>
        /// Without a control or viewer, this neither stores orbitMode nor changes the view. Values
        /// outside 0 to 3 are stored as given but apply free view. For example, 7 is kept in
        /// orbitMode while the viewer switches to free view.
        /// </summary>
        public void SetDefaultOrbitMode(int orbit)
        {
            var viewer = this.SViewControl?.GetNViewer();
            if (viewer != null)
            {
                orbitMode = orbit;

                //0 是自由浏览 1是绕目标旋转 2是组合模式 3是望远镜模式
                switch (orbitMode)
                {
                    case 0:
                        ViewNatives.SetFreeViewMode(viewer, true);
                        break;
                    case 1:
                        ViewNatives.SetOribitMode(viewer, true);
                        break;
                    case 2:
                        ViewNatives.SetConstraintMode(viewer, true);
                        break;
                    case 3:
                        ViewNatives.SetLookRoundMode(viewer, true);
                        break;
                    default:
                        ViewNatives.SetFreeViewMode(viewer, true);
                        break;
                }
            }
        }

        /// <summary>
        /// This returns the last mode stored while a viewer was available, not necessarily
        /// ObservationPattern.
        /// </summary>
        public int GetOrbitMode()
        {
            return orbitMode;
        }



        /// <summary>
        /// This flag is only stored here, with no native call.
        /// </summary>
        public void SetLoadToMemory(bool saveDataType)
        {
            _loadToMemory = saveDataType;
        }

        public bool LoadToMemory()
        {
            return _loadToMemory;
        }
        /// <summary>
        /// The factor is forwarded to the native side without being kept in a field.
        /// </summary>
        internal void SetFoucusModelScaleFactor(float defaultFactor)
        {
            SParameters.SetFoucusModelScaleFactor(defaultFactor);
        }

        /// <summary>
        /// 设置是否显示空间点
        /// </summary>
        /// <param name="isShowSpacePoint"></param>
        public void SetIsShowSpacePoint(bool isShowSpacePoint)
        {
            // The native key is sent before the field is set, so IsShowSpacePoint reflects the
            // value just passed.
            setNativeParameter("isShowSpacePoint", isShowSpacePoint);
            IsShowSpacePoint = isShowSpacePoint;
        }

        /// <summary>
        /// 获取或设置背景图片
        /// </summary>
        public string BackgroundImage
        {
            get { return _backgroundImage; }
            // Every assignment tries to apply the image, but nothing changes unless UseBackImage
            // is true and the file exists.
            set
            {
                _backgroundImage = value;
                SetBackgroudImage();
            }
        }

        /// <summary>
        /// 获取或设置是否预选中
        /// </summary>
        public bool PreSelect
        {
            get
            {
                return _preSelect;
            }

            // The value is forwarded only when a control is present. A control assigned later does
            // not receive the stored value.
            set
            {
                _preSelect = value;
                if (_sViewControl != null)
                {
                    _sViewControl.IsPreSelect = _preSelect;
                }
            }
        }

        public SViewControl SViewControl
        {
            get { return _sViewControl; }
            // The setter only stores the control, and settings already held are not reapplied to
            // it.
            set { _sViewControl = value; }
        }

        /// <summary>
        /// 获取或设置背景下方颜色
        /// </summary>
        public Color BackgroundBottomColor
        {
            // the register color format is from 0 to 1, and the color rgb format is from 0 to 255
            get { return _backgroundBottomColor; }
            // The new color is stored first, so SetBackgroundColor receives the new bottom color
            // together with the current top color.
            set
            {
                _backgroundBottomColor = value;
                if (SViewControl != null)
                {
                    SViewControl.SetBackgroundColor(BackgroundTopColor, BackgroundBottomColor);
                }
            }
        }

        /// <summary>
        /// 获取或设置背景上方颜色
        /// </summary>
        public Color BackgroundTopColor
        {
            // the register color format is from 0 to 1, and the color rgb format is from 0 to 255
            get { return _backgroundTopColor; }
            // The new color is stored first, so SetBackgroundColor receives the new top color
            // together with the current bottom color.
            set
            {
                _backgroundTopColor = value;
                if (SViewControl != null)
                {
                    SViewControl.SetBackgroundColor(BackgroundTopColor, BackgroundBottomColor);
                }
            }
        }

        /// <summary>
        /// 获取或设置默认线条颜色
        /// </summary>
        public Color DefaultEdgeColor
        {
            // This color and the ones that follow, up to DefaultPmiColor, are stored only, with no
            // native or control call.
            get { return _defaultEdgeColor; }
            set
            {
                _defaultEdgeColor = value;
            }
        }

        /// <summary>
        /// 获取或设置默认标注颜色
        /// </summary>
        public Color DefaultNoteColor
        {
            get { return _defaultNoteColor; }
            set { _defaultNoteColor = value; }
        }

        /// <summary>
        /// 获取或设置默认点颜色
        /// </summary>
        public Color DefaultPointColor
        {
            get { return _defaultPointColor; }
            set { _defaultPointColor = value; }
        }
        
        /// <summary>
        /// 获取或设置是否标注固定大小
        /// </summary>
        public bool IsNoteFixSize
        {
            get { return _isNoteFixSize; }
            set { _isNoteFixSize = value; }
        }
        /// <summary>
        /// 获取或设置是否Hover
        /// </summary>
        public bool AllowHover
        {
            get { return _allowHover; }
            set { _allowHover = value; }
        }

        /// <summary>
        /// 获取或设置抽稀方式
        /// </summary>
        public int RemoveMode
        {
            // RemoveMode goes through SParameters.SetRemoveMode. The bulk pushes also send it as
            // the string key "removeMode".
            get { return _removeMode; }
            set
            {
                _removeMode = value;
                SParameters.SetRemoveMode(_removeMode);
            }
        }

        /// <summary>
        /// OpenGl 1.x 或2.x 对实际逻辑的影响
        /// </summary>
        public static int OpenGlesVersion { get { return _openGlesVersion; } set { _openGlesVersion = value; } }


        /// <summary>
        /// 默认放大比例
        /// </summary>
        public float DefaultZoomFactor
        {
            // Assigning this sends nothing. The native "defaultZoomFactor" changes only at the
            // next bulk push.
            get
            {
                return _defaultZoomFactor;
            }
            set
            {
                _defaultZoomFactor = value;
            }
        }

        /// <summary>
        /// 获取或设置标注是否正面显示
        /// </summary>
        public static bool IsNoteFrontDisplay
        {
            // This is static, so all instances share the note front-display flag.
            get { return _isNoteFrontDisplay; }
            set { _isNoteFrontDisplay = value; }
        }

        /// <summary>
        /// 获取或设置快照缩放比例
        /// </summary>
        public float SnapShotScale
        {
            get { return _snapShotScale; }
            set { _snapShotScale = value; }
        }

        /// <summary>
        /// 获取或设置是否允许选中构件
        /// </summary>
        public bool AllowSelect
        {
            get { return _allowSelect; }
            set { _allowSelect = value; }
        }

        /// <summary>
        /// 获取或设置Alpha值
        /// </summary>
        public float DefalutAlphaValue
        {
            get { return _defalutAlphaValue; }
            set { _defalutAlphaValue = value; }
        }

        /// <summary>
        /// 获取或设置包围盒颜色
        /// </summary>
        public Color BoudingBoxColor
        {
            get { return _boudingBoxColor; }
            set { _boudingBoxColor = value; }
        }

        /// <summary>
        /// 获取或设置截面颜色
        /// </summary>
        public Color ClipPlaneColor
        {
            get { return _clipPlaneColor; }
            set { _clipPlaneColor = value; }
        }

        /// <summary>
        /// 获取或设置几何默认颜色
        /// </summary>
        public Color DefaultFaceColor
        {
            get { return _defaultFaceColor; }
            set { _defaultFaceColor = value; }
        }

        /// <summary>
        /// 获取或设置默认PMI颜色
        /// </summary>
        public Color DefaultPmiColor
        {
            get { return _defaultPmiColor; }
            set { _defaultPmiColor = value; }
        }

        /// <summary>
        /// 获取或设置复杂旋转效果
        /// </summary>
        public bool IsConRotate
        {
            // The value is sent as "isConRotate". setDefault and LoadBaseControlParameters both
            // assign it, and the last one wins.
            get { return _isConRotate; }
            set
            {
                _isConRotate = value;
                setNativeParameter("isConRotate", IsConRotate);
            }
        }

        /// <summary>
        /// 获取或设置是否调试模式
        /// </summary>
        public bool IsDebug
        {
            get { return _isDebug; }
            set { _isDebug = value; }
        }

        /// <summary>
        /// 获取或设置是否高性能展示
        /// </summary>
        public bool IsHighPerformanceView
        {
            // The field starts true and setDefault leaves it alone. The native side receives it
            // through the bulk push under "highPerformanceView".
            get { return _isHighPerformanceView; }
            set
            {
                _isHighPerformanceView = value;
                setNativeParameter("highPerformanceView", _isHighPerformanceView);
            }
        }

        /// <summary>
        /// 获取或设置是否多选
        /// </summary>
        public bool IsMulSelect
        {
            // This is sent as "mulSelect", which the bulk pushes do not include.
            get { return _isMulSelect; }
            set
            {
                _isMulSelect = value;
                setNativeParameter("mulSelect", IsMulSelect);
            }
        }

        /// <summary>
        /// 获取或设置是否以模型视图的方式显示构件
        /// </summary>
        public bool IsModelView
        {
            get { return _isModelView; }
            set
            {
                _isModelView = value;
                setNativeParameter("isModelView", IsModelView);
            }
        }


        /// <summary>
        /// 获取或设置是否只显示3边面片的边
        /// </summary>
        public bool IsOnlyShowTrilateralEdge
        {
            get { return _isOnlyShowTrilateralEdge; }
            set { _isOnlyShowTrilateralEdge = value; }
        }

        /// <summary>
        /// 获取或设置是否Pmi固定大小
        /// </summary>
        public bool IsPmiFixSize
        {
            get { return _isPmiFixSize; }
            set
            {
                _isPmiFixSize = value;
                setNativeParameter("fixTextSize", IsPmiFixSize);
            }
        }

        /// <summary>
        /// 获取或设置是否Pmi正面显示
        /// </summary>
        public bool IsPmiFrontDisplay
        {
            get { return _isPmiFrontDisplay; }
            set
            {
                _isPmiFrontDisplay = value;
                setNativeParameter("fixTextFront", IsPmiFrontDisplay);
            }
        }

        /// <summary>
        /// 获取或设置是否显示坐标系
        /// </summary>
        public bool IsShowAxis
        {
            get { return _isShowAxis; }
            set
            {
                _isShowAxis = value;
                setNativeParameter("showAxis", IsShowAxis);
            }
        }

        /// <summary>
        /// 显示坐标系文字
        /// </summary>
        public bool IsShowAxisText
        {
            // The native key here is "axisImage", not a name matching the property.
            get { return _isShowAxisText; }
            set
            {
                _isShowAxisText = value;
                setNativeParameter("axisImage", IsShowAxisText);
            }
        }


        /// <summary>
        /// 获取或设置是否显示包围盒
        /// </summary>
        public bool IsShowBox
        {
            // This is sent as "showModelBox". setDefault assigns true, so the box is on by
            // default.
            get { return _isShowBox; }
            set
            {
                _isShowBox = value;
                setNativeParameter("showModelBox", _isShowBox);
            }
        }

        /// <summary>
        /// 获取或设置是否显示截面效果
        /// </summary>
        public bool IsShowClipEdge
        {
            // Only the field changes, with no native call.
            get { return _isShowClipEdge; }
            set
            {
                _isShowClipEdge = value;
            }
        }

        /// <summary>
        /// 获取或设置是否显示截面边线
        /// </summary>
        public bool IsShowClipPlane
        {
            get { return _isShowClipPlane; }
            set
            {
                _isShowClipPlane = value;
            }
        }

        /// <summary>
        /// 获取或设置是否显示fps
        /// </summary>
        public bool IsShowFps
        {
            get { return _isShowFps; }
            set
            {
                _isShowFps = value;
                setNativeParameter("showFPS", IsShowFps);
            }
        }

        /// <summary>
        /// 显示地面
        /// </summary>
        public bool IsShowGrid
        {
            // This writes the same native key as UseGroundGrid, but keeps its own field.
            get { return _isShowGrid; }
            set
            {
                _isShowGrid = value;
                setNativeParameter("useGroundGrid", IsShowGrid);

            }
        }

        /// <summary>
        /// 显示白模状态下，线段显示
        /// </summary>
        public bool IsShowModelEdge
        {
            // This is sent as "showModelEdge" only when assigned. setDefault does not set it.
            get { return _isShowModelEdge; }
            set
            {
                _isShowModelEdge = value;
                setNativeParameter("showModelEdge", _isShowModelEdge);
                
            }
        }

        /// <summary>
        /// 获取或设置是否显示标注
        /// </summary>
        public bool IsShowNotes
        {
            get { return _isShowNotes; }
            set
            {
                _isShowNotes = value;
            }
        }

        /// <summary>
        /// 获取或设置是否显示Pmi
        /// </summary>
        public bool IsShowPmi
        {
            get { return _isShowPmi; }
            set
            {
                _isShowPmi = value;
                setNativeParameter("showPMI", IsShowPmi);
            }
        }

        /// <summary>
        /// 获取或设置是否显示投影
        /// </summary>
        public bool IsShowShadow
        {
            get { return _isShowShadow; }
            set { _isShowShadow = value; }
        }

        /// <summary>
        /// 获取或设置是否只显示细红线
        /// </summary>
        public bool IsShowTrilateralEdge
        {
            get { return _isShowTrilateralEdge; }
            set
            {
                // This is sent as "showTriEdge". setDefault turns it off.
                _isShowTrilateralEdge = value;
                 setNativeParameter("showTriEdge", _isShowTrilateralEdge);
                
                
            }
        }

        /// <summary>
        /// 获取或设置是否模型透明显示
        /// </summary>
        public bool IsShowTransparent
        {
            get { return _isShowTransparent; }
            set
            {
                _isShowTransparent = value;
                setNativeParameter("showTransparent", _isShowTransparent);
            }
        }

        /// <summary>
        /// 是否显示LOD视图
        /// </summary>
        public bool IsUseLod
        {
            get { return _isUseLod; }
            set
            {
                _isUseLod = value;
                setNativeParameter("useLOD", IsUseLod);
            }
        }

        /// <summary>
        /// 是否显示VBO显示方式
        /// </summary>
        public bool IsUseVbo
        {
            get { return _isUseVbo; }
            set
            {
                _isUseVbo = value;
                setNativeParameter("useVBO", IsUseVbo);
            }
        }


        /// <summary>
        /// 获取或设置天空盒ID
        /// </summary>
        public int CubeMapSrc
        {
            // Only the value 1 loads a scene, SceneLoader.SkyBox1, and it does so again on each
            // assignment of 1. Other values, including the -1 from setDefault, are only stored,
            // and reach the native side as "cubeMapMode" at the next bulk push.
            get { return _cubeMapSrc; }
            set
            {
                _cubeMapSrc = value;
                if (SViewControl != null && _cubeMapSrc == 1)
                {
                    SViewControl.SceneLoader.Load(SceneLoader.SkyBox1);
                }
            }
        }

        /// <summary>
        /// 获取或设置投影方式
        /// </summary>
        public int ProjectMode
        {
            get { return _projectMode; }
            set
            {
                // This is stored only. setDefault assigns OrthoMode (1), and PerspectiveMode is 2.
                _projectMode = value;
            }
        }


        /// <summary>
        /// 获取或设置坐标系位置
        /// </summary>
        public int AxisPos
        {
            get { return _axisPos; }
            set
            {
                // This is sent as "axisPosition". setDefault assigns 2.
                _axisPos = value;
                setNativeParameter("axisPosition", _axisPos);
            }
        }

       

        /// <summary>
        /// 获取或设置抽稀范围
        /// </summary>
        public int RemoveSize
        {
            get { return _removeSize; }
            set
            {
                // This is sent as "removeSize". A missing config key gives 0.
                _removeSize = value;
                setNativeParameter("removeSize", RemoveSize);
            }
        }

        /// <summary>
        /// 获取或设置选中颜色
        /// </summary>
        public Color SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value; }
        }

        /// <summary>
        /// 获取或设置细红线颜色
        /// </summary>
        public Color TrilateralEdgColor
        {
            get { return _trilateralEdgColor; }
            set { _trilateralEdgColor = value; }
        }

        /// <summary>
        /// 获取或设置是否使用背景图片
        /// </summary>
        public bool UseBackImage
        {
            get { return _useBackImage; }
            set
            {
                // The control is told about the flag first. SetBackgroudImage then tries to apply
                // the stored image, but only when the flag is true.
                _useBackImage = value;
                SViewControl?.SetBackgroundUseImage(value);
                SetBackgroudImage();
            }
        }

        private void SetBackgroudImage()
        {
            // This needs the flag on and a non-empty file name. Turning the flag off leaves only
            // the SetBackgroundUseImage(false) call made by the setter.
            if (UseBackImage && !string.IsNullOrEmpty(_backgroundImage))
            {
                var documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var backgroundDir = Environment.Is64BitProcess ? "64" : "32";
                // The path is built as Documents, a fixed designer subfolder, "64" or "32" by
                // process bitness, then "BackgroundImg", then the name. If the name is an absolute
                // path, Path.Combine returns that path unchanged.
                var backgroundImagePath = Path.Combine(Path.Combine(documentsFolder, "TalraTo\\SView Designer", backgroundDir, "BackgroundImg"), _backgroundImage);
                var fileInfo = new FileInfo(backgroundImagePath);
                // If the file is missing, the call is skipped silently and the control keeps its
                // previous image.
                if (fileInfo.Exists)
                {
                    SViewControl?.SetBackgroundImage(backgroundImagePath, 0);
                }
            }
        }

        /// <summary>
        /// 获取或设置是否使用盒子移动优化
        /// </summary>
        public bool UseBoxMoving
        {
            get { return _useBoxMoving; }
            set
            {
                // This is sent as "useBoxMoving". setDefault turns it off.
                _useBoxMoving = value;
                setNativeParameter("useBoxMoving", UseBoxMoving);
            }
        }

        public bool BigModelRenderAdjust
        {
            get { return _bigModelRenderAdjust; }
            set
            {
                _bigModelRenderAdjust = value;
                setNativeParameter("bigModelRenderAdjust", BigModelRenderAdjust);
            }
        }

        public bool UseCameraWhenPlayAnimate
        {
            get { return _useCameraWhenPlayAnimate; }
            // This is stored only. The field and setDefault both make it true.
            set { _useCameraWhenPlayAnimate = value; }
        }


        public int ScreenWidth
        {
            get { return _screenWidth; }
            set
            {
                // Unlike setDefault, which sends the work area directly, this stores the integer
                // width and sends it as "screenWidth".
                _screenWidth = value;
                setNativeParameter("screenWidth", ScreenWidth);
            }
        }

        public int ScreenHeight
        {
            get { return _screenHeight; }
            set
            {
                // This stores the height and sends it as "screenHeight".
                _screenHeight = value;
                setNativeParameter("screenHeight", ScreenHeight);
            }
        }

        public float ScreenDpi
        {
            get { return _screenDpi; }
            set
            {
                // This stores the DPI and sends it as "screenPPI", the same key setDefault fills
                // with the diagonal DPI.
                _screenDpi = value;
                setNativeParameter("screenPPI", ScreenDpi);
            }
        }


        /// <summary>
        /// 进入考试演练模式
        /// </summary>
        public int EnterExamPractice
        {
            get { return _enterExamPractice; }
            set
            {
                // This is stored only, with no native call.
                _enterExamPractice = value;
            }
        }

        /// <summary>
        /// 是否显示旋转中心
        /// </summary>
        public bool IsShowRotateCenter
        {
            get { return _isShowRotateCenter; }
            set
            {
                _isShowRotateCenter = value;
                // This is sent as "isShowRotateCenter", which the bulk pushes do not include.
                setNativeParameter("isShowRotateCenter", IsShowRotateCenter);
            }
        }

        /// <summary>
        /// 第一人称是否开启
        /// </summary>
        public bool OpenFirstPersionCamera
        {
            get { return _openFirstPersionCamera; }
            set
            {
                // This is sent as "openFirstPersionCamera" here and in the bulk pushes.
                _openFirstPersionCamera = value;
                setNativeParameter("openFirstPersionCamera", OpenFirstPersionCamera);
            }
        }

        public int LightingMode
        {
            get { return _lightingMode; }
            set
            {
                // This is sent as "lightingMode". It starts at 0.
                _lightingMode = value;
                setNativeParameter("lightingMode", _lightingMode);
            }
        }

        public int ClipPlaneMode
        {
            get { return _clipPlaneMode; }
            set
            {
                // This is sent as "clipPlaneMode". It starts at 0.
                _clipPlaneMode = value;
                setNativeParameter("clipPlaneMode", ClipPlaneMode);
            }
        }

        public int TextNoteStyle
        {
            get { return _textNoteStyle; }
            set
            {
                // This is sent as "textNoteStyle". It starts at 0.
                _textNoteStyle = value;
                setNativeParameter("textNoteStyle", TextNoteStyle);
            }
        }

        public int MeasureUnit
        {
            get { return _measureUnit; }
            set
            {
                // The native key is "measureUnitStyle", while the config file key is
                // "MeasureUnit".
                _measureUnit = value;
                setNativeParameter("measureUnitStyle", MeasureUnit);
            }
        }

        /// <summary>
        /// This is static. When it is true, InternationalLanguage skips swapping the WPF language
        /// resources.
        /// </summary>
        public static bool IsDesignerVersion
        {
            get
            {
                return _isDesignerVersion;
            }
            set
            {
                _isDesignerVersion = value;
            }
        }

        public int InternationalLanguage
        {
            get
            {
                return _internationalLanguage;
            }
            set
            {
                // The resource swap runs before the field changes. In the designer case only the
                // field and the native key are updated.
                if (!_isDesignerVersion)
                {
                    ChangeLanguage(value);
                }
                _internationalLanguage = value;
                setNativeParameter("internationalLanguage", InternationalLanguage);
            }
        }

        public int SetUpdirection
        {
            get
            {
                return _SetUpdirection;
            }
            set
            {
                _SetUpdirection = value;
                // This is sent as "SetUpdirection". It is separate from DefaultModelDirection.
                setNativeParameter("SetUpdirection", SetUpdirection);
            }
        }

        public int ObservationPattern
        {
            get { return _ObservationPattern; }
            set
            {
                // The field is stored even when no viewer exists. In that case SetDefaultOrbitMode
                // changes nothing, and GetOrbitMode may differ from this value.
                _ObservationPattern = value;
                this.SetDefaultOrbitMode(_ObservationPattern);
            }
        }

        public static void ChangeLanguage(int iLang)
        {
            var language = "";
            // Only 0 selects the Chinese resources. Any other value, such as 1 or -1, selects
            // English.
            if (iLang == 0)
            {
                language = "zh_CN";
            }
            else
            {
                language = "en_US";
            }
            ResourceDictionary res = null;
            try
            {
                // This loads a XAML resource dictionary from the SViewBase assembly by relative
                // pack URI. If loading throws, a message box shows the error and res stays null. A
                // result that is not a ResourceDictionary also becomes null through the as cast.
                res = Application.LoadComponent(
                new Uri("/SViewBase;Component/lang/" + language + ".xaml", UriKind.Relative)) as
                ResourceDictionary;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            if (res != null)
            {
                // This clears every merged dictionary of the application, not only a previous
                // language dictionary, before adding the new one. It needs Application.Current to
                // be non-null.
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                {
                    Application.Current.Resources.MergedDictionaries.Clear();
                }
                Application.Current.Resources.MergedDictionaries.Add(res);
            }
        }

        /// <summary>
        /// 是否显示剖面属性
        /// </summary>
        public bool ShowSection
        {
            get { return _showSection; }
            set
            {
                // This is sent as "showSection". setDefault sets it false.
                _showSection = value;
                setNativeParameter("showSection", ShowSection);
            }
        }

        public string M3DVersion
        {
            get { return _m3DVersion; }
            // This is stored only.
            set { _m3DVersion = value; }
        }

        public static int MsaaNum
        {
            // This is static. The native side receives it through SParameters.SetMsaaNum in
            // ApplyStaticParameters.
            get { return _msaaNum; }
            set { _msaaNum = value; }
        }

        /// <summary>
        /// 应用Static参数
        /// </summary>
        public static void ApplyStaticParameters()
        {
            // ControlResource.initSystem runs first. ChangeLanguage(0) then loads the Chinese
            // resources whatever the config says, before the static values go to the native side.
            ControlResource.initSystem();
            ChangeLanguage(0);
            SParameters.SetOpenGLVersion(OpenGlesVersion);
            SParameters.SetDrawDataBufferType(GetDrawDrawDataBufferType());
            SParameters.SetMsaaNum(_msaaNum);
            //沙盒路径
            SParameters.SetParameter("app_default_work_path", GetAppDefaultWorkPath());
            SParameters.SetMsaaNum(_msaaNum);
            SParameters.SetParameter("app_default_work_path", GetAppDefaultWorkPath());
            // The merge-face level and the space-point flag are sent last, from the static
            // properties filled by the config loader.
            SParameters.SetMergeFaceLevel(MergeFaceLevel);
            SParameters.SetUseSpacePoint(UseSpacePointData);

        }

        public bool IsSaveModelName
        {
            get { return _isSaveModelName; }
            // This is stored only.
            set { _isSaveModelName = value; }
        }

        public bool IsRecalculateNormal
        {
            get { return _isRecalculateNormal; }
            set
            {
                // This is sent as "isRecalculateNormal". The config key is "IsRecalculateNormal".
                _isRecalculateNormal = value;
                setNativeParameter("isRecalculateNormal", IsRecalculateNormal);
            }
        }

        /// <summary>
        /// 配置文件地址
        /// </summary>
        public static string ConfigPath
        {
            // This is the same static path that LoadStaticParameters stores. Setting it here lets
            // Load use a file without running the static load.
            get { return _configPath; }
            set { _configPath = value; }
        }

        /// <summary>
        /// 是否展示热点
        /// </summary>
        public bool ShowHotSpot
        {
            // This is stored only, and the config key is "IsShowHotSpot".
            get { return isShowHotSpot; }
            set { isShowHotSpot = value; }
        }

        /// <summary>
        /// 是否展示热点名称
        /// </summary>
        public bool ShowHotSpotName
        {
            // This is stored only, and the config key is "IsShowHotSpotName".
            get { return isShowHotSpotName; }
            set { isShowHotSpotName = value; }
        }

        public bool ShowModelLayer
        {
            get { return isShowModelLayer; }
            set
            {
                // The field is set before the static event is raised, so handlers reading the
                // property see the new value.
                isShowModelLayer = value;
                OnSyncModelLayerEvent?.Invoke(isShowModelLayer);
            }
        }

        public static bool UseBodyObject
        {
            get { return _useBodyObject; }
            set
            {
                // This is static. The native call runs on every assignment, including the one made
                // during config load.
                _useBodyObject = value;
                SParameters.SetUseBodyObject(_useBodyObject);
            }
        }

        public bool UseSimplePath
        {
            get { return _useSimplePath; }
            set
            {
                // This is forwarded through SParameters.SetUseSimplePath.
                _useSimplePath = value;
                SParameters.SetUseSimplePath(_useSimplePath);
            }
        }

        public bool CheckErrorPoint
        {
            get { return _checkErrorPoint; }
            set
            {
                // This is forwarded through SParameters.SetCheckErrorPoint.
                _checkErrorPoint = value;
                SParameters.SetCheckErrorPoint(_checkErrorPoint);
            }
        }

        /// <summary>
        /// 是否使用层级信息
        /// </summary>
        public bool UseLayer
        {
            // This is stored only. The field starts true.
            get { return _useLayer; }
            set { _useLayer = value; }
        }

        /// <summary>
        /// 是否加载几何数据
        /// </summary>
        public bool UseGeoData
        {
            get { return _useGeoData; }
            set
            {
                // The field starts true but reaches the native side only when this setter runs.
                _useGeoData = value;
                SParameters.SetUseGeoData(_useGeoData);
            }
        }

        /// <summary>
        /// 是否加载PMI数据
        /// </summary>
        public bool UsePmiData
        {
            get { return _usePMIData; }
            set
            {
                // The field starts true but reaches the native side only when this setter runs.
                _usePMIData = value;
                SParameters.SetUsePmiData(_usePMIData);
            }
        }

        /// <summary>
        /// 是否使用模型视图功能
        /// </summary>
        public bool UseModelViewData
        {
            get { return _useModelViewData; }
            set
            {
                // The field starts true but reaches the native side only when this setter runs.
                _useModelViewData = value;
                SParameters.SetUseModelViewData(_useModelViewData);
            }
        }

        /// <summary>
        /// 合并面片级别
        /// </summary>
        public static int MergeFaceLevel
        {
            // This is static and stored only. The native call happens in ApplyStaticParameters.
            get { return _mergeFaceLevel; }
            set { _mergeFaceLevel = value; }
        }

        /// <summary>
        /// 是否使用空间点数据
        /// </summary>
        public static bool UseSpacePointData
        {
            // This is static and stored only. ApplyStaticParameters sends it through
            // SetUseSpacePoint.
            get { return _useSpacePointData; }
            set { _useSpacePointData = value; }
        }

        /// <summary>
        /// 是否使用层级信息
        /// </summary>
        private bool _useLayer = true;

        /// <summary>
        /// 使用几何数据
        /// </summary>
        private bool _useGeoData = true;

        /// <summary>
        /// 是否加载PMI数据
        /// </summary>

        private bool _usePMIData = true;

        /// <summary>
        /// 是否加载ModelViewPmi数据
        /// </summary>

        private bool _useModelViewData = true;

        /// <summary>
        /// 默认视图
        /// </summary>
        private int _defaultViewType = 6;

        /// <summary>
        /// 模型沿上下方向
        /// </summary>
        private int _modelDefaultDirection = 2;


        /// <summary>
        /// 获取或设置浏览视图  默认视图
        /// </summary>
        public int DefaultViewType
        {
            // The field starts at 6, which is sent natively only when this setter runs.
            get { return _defaultViewType; }
            set
            {
                _defaultViewType = value;
                SParameters.SetDefaultViewType(_defaultViewType);
            }
        }

        /// <summary>
        /// 默认视图模型沿Y轴还是Z轴上方
        /// </summary>
        public int DefaultModelDirection
        {
            get { return _modelDefaultDirection; }
            set
            {
                // This is forwarded through SParameters.SetUpDirection. setNativeParameters
                // assigns 2 here on every construction.
                _modelDefaultDirection = value;
                SParameters.SetUpDirection(_modelDefaultDirection);
            }
        }

        public bool UpperName
        {
            get { return _upperName; }
            set
            {
                // This is copied into the SParameters.UpperName property rather than sent as a
                // string key.
                _upperName = value;
                SParameters.UpperName = _upperName;
            }
        }

        public int VrViewMode
        {
            get { return _vrViewMode; }
            set
            {
                // This is sent as "vrViewMode". It starts at 0.
                _vrViewMode = value;
                setNativeParameter("vrViewMode", _vrViewMode);
            }
        }

        public bool IsShowBinocularPicture
        {
            get { return _isShowBinocularPicture; }
            set
            {
                // This is sent as "isShowBinocularPicture".
                _isShowBinocularPicture = value;
                setNativeParameter("isShowBinocularPicture", _isShowBinocularPicture);
            }
        }

        public bool DebugMode
        {
            get { return _debugMode; }
            set
            {
                // This is stored only, with no native call.
                _debugMode = value;
            }
        }

        /// <summary>
        /// 动态库参数，加载时是否加载外部参数包外部数据
        /// </summary>
        public bool LoadExternInfo
        {
            get
            {
                return _loadExternInfo;
            }
            set
            {
                // The field starts true and reaches the native side only when this setter runs.
                _loadExternInfo = value;
                SParameters.SetLoadExternInfo(_loadExternInfo);
            }
        }
        /// <summary>
        /// 内存优化参数
        /// </summary>
        public int OptimzeLimitFreeMemory
        {
            get
            {
                return _optimzeLimitFreeMemory;
            }
            set
            {
                // The field starts at 400. A missing config key on load replaces it with 0 and
                // sends 0.
                _optimzeLimitFreeMemory = value;
                SParameters.SetOptimzeLimitFreeMemory(_optimzeLimitFreeMemory);
            }
        }

        /// <summary>
        /// 动态库使用的内存优化参数
        /// </summary>
        public int LimitFreeMemorySize
        {
            get
            {
                return _limitFreeMemorySize;
            }
            set
            {
                // The field starts at 300. It is forwarded through SParameters.SetLimitFreeMemory.
                _limitFreeMemorySize = value;
                SParameters.SetLimitFreeMemory(_limitFreeMemorySize);
            }
        }

        /// <summary>
        /// VR显示时是否显示在主视图
        /// </summary>
        public bool ShowVRInMainView
        {
            get
            {
                // No managed field holds this setting. Both accessors go straight to the native
                // store.
                return SParameters.GetShowVRInMainView();
            }
            set
            {
                SParameters.SetShowVRInMainView(value);
            }
        }

        /// <summary>
        /// 异步加载模型
        /// </summary>
        public bool AsynLoadMesh
        {
            get
            {
                return _AsynLoadMesh;
            }
            set
            {
                // This is stored only, with no native call.
                _AsynLoadMesh = value;
            }
        }

        public bool IsShowCutLine
        {
            get
            {
                return _IsShowCutLine;
            }
            set
            {
                _IsShowCutLine = value;
                // This is sent as "IsShowCutLine".
                setNativeParameter("IsShowCutLine", _IsShowCutLine);
            }
        }

        public bool BackTransparent
        {
            get
            {
                return backTransparent;
            }
            set
            {
                // This is sent as "backTransparent" here and in the bulk pushes.
                this.backTransparent = value;
                setNativeParameter("backTransparent", this.backTransparent);
            }
        }


        public bool IsShowSceneBoxNote
        {
            get
            {
                return isShowSceneBoxNote;
            }
            set
            {
                // This is sent as "IsShowSceneBoxNote" here and in the bulk pushes.
                this.isShowSceneBoxNote = value;
                setNativeParameter("IsShowSceneBoxNote", this.isShowSceneBoxNote);
            }
        }

        public int UseCullFace
        {
            get { return _useCullFace; }
            set
            {
                // setDefault assigns 0. On load, a missing "UseCullFace" key also gives 0 through
                // GetInt.
                _useCullFace = value;
                setNativeParameter("CullFace", value);
            }
        }

        public bool IsShowSpacePoint
        {
            get { return _isShowSpacePoint; }
            // Only the field changes here. SetIsShowSpacePoint is the path that also updates the
            // native key.
            set { _isShowSpacePoint = value; }
        }

        /// <summary>
        /// This starts at 1, and setDefault assigns 1 again through the property.
        /// </summary>
        private int wheelDirection = 1;

        public int WheelDirection
        {
            get { return wheelDirection; }
            set
            {
                // The field is set before the control call. That call has no null check, so the
                // setter needs a control.
                wheelDirection = value;
                SViewControl.SetWheelDirection(wheelDirection);
            }
        }

        /// <summary>
        /// This starts at 2 and backs SelectionEffect.
        /// </summary>
        private int _selectionEffect = 2;

        private bool _useSkybox;
        private string _skyboxName;

        public bool UseSkybox
        {
            get { return _useSkybox; }
            set
            {
                // The order is: tell the control about the flag, try to apply the skybox folder,
                // then send "UseSkybox" to the native side.
                _useSkybox = value;
                SViewControl?.SetBackgroundUseSkybox(value);
                SetSkybox();
                setNativeParameter("UseSkybox", UseSkybox);
            }
        }

        /// <summary>
        /// This is a plain auto-property and is never sent to the native side.
        /// </summary>
        public float HeimisphereLight_Intensity { get; set; } = 0.7f;

        public string SkyboxName
        {
            get { return _skyboxName; }
            set
            {
                // Every assignment tries to apply the skybox, then sends "SkyboxName".
                _skyboxName = value;
                SetSkybox();
                setNativeParameter("SkyboxName", SkyboxName);
            }
        }
        private void SetSkybox()
        {
            // _skyboxName is treated as a directory path. A relative one resolves against the
            // current working directory, and a missing folder is skipped silently.
            if (UseSkybox && !string.IsNullOrEmpty(_skyboxName))
            {
                var directionInfo = new DirectoryInfo(_skyboxName);
                if (directionInfo.Exists)
                {
                    SViewControl?.SetSkybox(_skyboxName);
                }
            }
        }

    }
}
