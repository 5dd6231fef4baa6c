/*
 * Holds a 3D designer's options and moves them between memory, a per-user .cfg file, the native
 * store M3DCLI.SParameters and the attached SViewControl. The constructor stores the control and
 * runs setDefault, whose property setters push many defaults to native code and to the control at
 * once. A static loader must first set the shared ConfigPath and language, copying a default cfg
 * from the application folder when none exists. Load then reads appSettings back through the same
 * setters and rebuilds the property table and both seal libraries. SaveBaseControlParameters
 * writes the options back, saves, raises the signet callback and rewrites the property and seal
 * files, using seal paths that Load builds.
 */
using M3DCLI;
using SyriNex;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Media;
using MIROVIA.SView.Base.Extern;
using System.Xml;
using System.Windows;
using Color = System.Windows.Media.Color;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// An instance holds one set of options bound to one SViewControl. The language, config path,
    /// default layout, designer mode and work path are static, so every instance in the process
    /// shares them. Many setters both store the value and pass it on. Assigning such a property
    /// therefore has native or control side effects even when the new value equals the old one, and
    /// a maintainer adding a property must decide whether it needs forwarding, loading and saving
    /// in all three places.
    /// </summary>
    public class SViewDesignerParameters
    {
        /// <summary>
        /// SViewControl 中注入设计器环境所必需的参数
        /// </summary>
        private SViewControl _sViewControl = null;
        /// <summary>
        /// 设计器使用的配置选项
        /// </summary>
        private AppSettingsSection _sviewDesignerSetting;
        /// <summary>
        /// 设计器使用的配置图
        /// </summary>
        private Configuration _sviewDesignerConfiguration;
        /// <summary>
        /// 设计器使用的配置路径
        /// </summary>
        private static string _configPath = null;
        #region 静态参数
        /// <summary>
        /// 语言选项
        /// </summary>
        private static int _strLanguage = 0;
        /// <summary>
        /// 是否提供Demo文件
        /// </summary>
        /// <remarks>添加该参数主要是方便直接下载工具包</remarks>
        private bool _bExampleFile = true;
        /// <summary>
        /// 是否联网下载Demo文件
        /// </summary>
        private bool _bNetWorkDownLoad = true;
        /// <summary>
        /// 下载地址
        /// </summary>
        private string _strNetWorkDownLoadAddress;
        /// <summary>
        /// 预览鼠标
        /// </summary>
        private bool _IsPreview = false;
        /// <summary>
        /// 多选
        /// </summary>
        private bool _isMultiSelect;

        /// <summary>
        /// Folder of the 2D seal images. It stays null until setFilePath runs during Load, which
        /// appends Seals or Seals_ENG depending on strLanguage. SaveSealConfig creates this folder
        /// when it is absent, and GetSealData resolves each seal's relative Path against it to find
        /// the icon.
        /// </summary>
        public string sealPath = null;
        /// <summary>
        /// 3D counterpart of sealPath. setFilePath fills it with a Seals_3D or Seals_ENG_3D
        /// subfolder, and SaveSeal3DConfig and GetSealData_3D use it the same way the 2D code uses
        /// sealPath.
        /// </summary>
        public string sealPath_3D = null;
        /// <summary>
        /// Starts as the Personal folder path. setFilePath then replaces it with the full path of
        /// the 2D seal XML file, which GetSealData reads and SaveSealConfig writes, so before Load
        /// runs it does not point at a file at all.
        /// </summary>
        private string sealsCfg = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        /// <summary>
        /// Must still hold the Personal folder path when setFilePath runs. That method uses the
        /// current value as the base for both sealPath_3D and itself, then overwrites it with the
        /// 3D XML file path. This is why Load resets it first: without the reset a second Load
        /// would nest the designer folder inside the old file path.
        /// </summary>
        private string sealsCfg_3D = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        //高亮
        private System.Windows.Media.Color _highLightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        //背景色
        private System.Windows.Media.Color _backgroudColor = System.Windows.Media.Color.FromArgb(255, 220, 220, 220);
        //背景色Top
        private SyriNex.Color _backgroundTopColor = new SyriNex.Color(0.25f, 0.63f, 1.0f, 1.0f);
        //背景色bottom
        private SyriNex.Color _backgroundBottomColor = new SyriNex.Color(0.88f, 0.96f, 1.00f, 1.0f);

        //是否启用显示坐标
        private bool _coordinate = true;
        //是否显示坐标系
        private bool _isShowGrid;
        //平滑度
        private int _antialiasing = 4;
        /// <summary>
        /// Static cache for GetAppDefaultWorkPath. The first call fills it with the AppDomain base
        /// directory, and that value then serves the whole process.
        /// </summary>
        private static string appDefaultWorkPath = null;
        //使用背景图片
        private bool _useBackImage;
        //背景图片
        private string _backgroundImage;
        //使用天空盒
        private bool _useSkybox;
        //天空盒
        private string _skyboxName;
        //使用水印
        private bool _useWaterMark;
        //水印
        private string _waterMarkFile;
        //浏览帧数
        private bool _browseframe;
        //开启模型包围盒
        private bool _showBoundingBox;
        //模型渲染模式
        private int _renderMode;
        // 仅全局搜索高亮
        private bool _isSearchAllHighlight;
        // 仅显示内部零件
        private bool _isShowPartsInside;
        //半透明设置
        private bool _isSemiTrans = true;
        // 鼠标样式
        private int _strMouseStyle;
        /// <summary>
        /// Static language index shared by every instance. LoadBaseControlStaticParameter reads it
        /// from the strLanguage key, with 0 when the key is missing or not an integer, and
        /// SaveBaseControlParameters writes it back. setFilePath uses 0 to pick the Seals folders;
        /// any other value picks the _ENG folders.
        /// </summary>
        public static int strLanguage
        {
            get
            {
                return SViewDesignerParameters._strLanguage;
            }
            set
            {
                SViewDesignerParameters._strLanguage = value;
            }
        }
        /// <summary>
        /// 日志输出方式
        /// </summary>
        private int _logOutputMode = 2;
        /// <summary>
        /// 日志输出级别
        /// </summary>
        private int _logLevel = 1;
        /// <summary>
        /// 只导入装配部件
        /// </summary>
        private bool _onlyLoadAssy = false;
        /// <summary>
        /// 加载扩展数据
        /// </summary>
        private bool _loadExternInfo = true;
        /// <summary>
        /// 加载边界线
        /// </summary>
        private bool _loadBoundaryLine = true;
        /// <summary>
        /// 加载PMI
        /// </summary>
        private bool _loadPMI = true;
        /// <summary>
        /// 加载视图
        /// </summary>
        private bool _loadView = true;
        /// <summary>
        /// 默认切换时间
        /// </summary>
        private float _playSpeed = 1.0F;
        /// <summary>
        /// 碰撞停顿时间（单位sec）
        /// </summary>
        private float _collisionDelay = 10;
        /// <summary>
        /// 是否碰撞时停止播放动画
        /// </summary>
        private bool _isStopPlayAfterCollision = false;
        /// <summary>
        /// 是否显示旋轮线
        /// </summary>
        private bool _isShowTrochoid = false;
        /// <summary>
        /// 播放场景动作
        /// </summary>
        private bool _isPlayScene = true;
        /// <summary>
        /// 播放显示隐藏
        /// </summary>
        private bool _isPlayShowHide = true;
        /// <summary>
        /// 播放颜色
        /// </summary>
        private bool _isPlayColor = true;
        /// <summary>
        /// 播放声音
        /// </summary>
        private bool _isPlaySound = false;
        /// <summary>
        /// 播放图片
        /// </summary>
        private bool _isPlayPic = false;
        /// <summary>
        /// 播放剖切面
        /// </summary>
        private bool _isPlayClipPlane = false;
        /// <summary>
        /// 播放碰撞
        /// </summary>
        private bool _isPlayCollision = false;
        /// <summary>
        /// 播放位置
        /// </summary>
        private bool _isPlayPosRot = true;
        /// <summary>
        /// 自动加载子动画
        /// </summary>
        private bool _isAutoLoadChildAnimation = false;
        /// <summary>
        /// 清空剖切面动画
        /// </summary>
        private bool _isClearClipPlane = true;
        /// <summary>
        /// 自动动画产生帧个数
        /// </summary>
        private int _autoKeyFrameLength = 20;
        /// <summary>
        /// 动画自动保存
        /// </summary>
        private bool _isAutoSave = false;
        /// <summary>
        /// 自动记录仪器状态
        /// </summary>
        private bool _isSAAutoRecordInsState = false;
        /// <summary>
        /// PMI记录高亮色
        /// </summary>
        private Color _pmiHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// PMI显示颜色
        /// </summary>
        private Color _pmiDispColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// PMI信封背景色
        /// </summary>
        private Color _pmiEnvelopeBackColor = System.Windows.Media.Color.FromArgb(255, 236, 236, 236);
        /// <summary>
        /// PMI信封内边框色
        /// </summary>
        private Color _pmiEnvelopeFrameColor = System.Windows.Media.Color.FromArgb(255, 90, 90, 90);
        /// <summary>
        /// PMI标签类型
        /// </summary>
        private int _tagType = 2;
        /// <summary>
        /// 磁力线高亮
        /// </summary>
        private Color _magneticlineHighLight = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// 磁力线显示
        /// </summary>
        private Color _magneticlineDisplay = System.Windows.Media.Color.FromArgb(255, 192, 192, 192);
        /// <summary>
        /// 是否额外显示热点切面顶部热点
        /// </summary>
        private bool _isShowHotSpot = true;
        /// <summary>
        /// 是否显示剖切领导线
        /// </summary>
        private bool _isShowLeader = true;
        /// <summary>
        /// 剖切面颜色
        /// </summary>
        private Color _clipPlaneColor = System.Windows.Media.Color.FromArgb(255, 105, 105, 105);
        /// <summary>
        /// 剖切线颜色
        /// </summary>
        private Color _clipLineColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// 顶盖颜色
        /// </summary>
        private Color _capColor = System.Windows.Media.Color.FromArgb(255, 70, 70, 70);
        /// <summary>
        /// 是否修改剖切面颜色后有渐变
        /// </summary>
        private bool _useTsl = true;
        /// <summary>
        /// 隐藏背面三角面片参数
        /// </summary>
        private int _useCullFace;
        /// <summary>
        /// Backing field of strUpdate. It is read from and written to the strUpdate key but is not
        /// sent to the native layer or the control.
        /// </summary>
        private bool _strUpdate;
        /// <summary>
        /// 用户名
        /// </summary>
        private string _username = "";
        /// <summary>
        /// 部门
        /// </summary>
        private string _department = "";
        /// <summary>
        /// 角色
        /// </summary>
        private string _role = "";
        /// <summary>
        /// 注记高亮色
        /// </summary>
        private Color _noteHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// 注记显示色
        /// </summary>
        private Color _noteDispColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// 用户注记保存到svl中
        /// </summary>
        private bool _saveUserNoteToSVL = true;
        /// <summary>
        /// Backing field of IsShowCutLine. Its setter forwards it to the native parameter of the
        /// same name as a lowercase "true"/"false" string.
        /// </summary>
        private bool _IsShowCutLine;
        /// <summary>
        /// 鼠标拾取精确设置
        /// </summary>
        private int _mergeFaceLevel;
        /// <summary>
        /// 使用辅助线
        /// </summary>
        private bool _useSpacePointData;
        /// <summary>
        /// 绘制Buffer管理
        /// </summary>
        private int _drawBufferType;
        /// <summary>
        /// 用户视角样式
        /// </summary>
        private bool _userCameraViewSavePosAndZoom = false;
        /// <summary>
        /// OpenGlesVersion
        /// </summary>
        private int _openGlesVersion = 2;
        /// <summary>
        /// 移除选中对象模式
        /// </summary>
        private int _removeMode = 1;
        /// <summary>
        /// 移除选中对象的参数
        /// </summary>
        private int _removeSize = 10;
        /// <summary>
        /// 是否使用原型树语言
        /// </summary>
        private bool usePrototypeProperty;
        /// <summary>
        /// 显示属性信息
        /// </summary>
        private bool useInstanceProperty = true;
        /// <summary>
        /// 书签是否显示默认布局
        /// </summary>
        private static bool _defaultlayout = true;
        /// <summary>
        /// 用户文件key
        /// </summary>
        private string _keyFile;
        /// <summary>
        /// 绑定视角1
        /// </summary>
        private string _userCameraView1 = "";
        /// <summary>
        /// 绑定视角2
        /// </summary>
        private string _userCameraView2 = "";
        /// <summary>
        /// 绑定视角3
        /// </summary>
        private string _userCameraView3 = "";
        /// <summary>
        /// 绑定视角4
        /// </summary>
        private string _userCameraView4 = "";
        /// <summary>
        /// 相机切换时间
        /// </summary>
        private float _changeViewTimes = 1.0f;
        /// <summary>
        /// 合视图时垂直方向的坐标轴
        /// </summary>
        private string _verticalAxis = "";
        /// <summary>
        /// 键盘交互功能开启
        /// </summary>
        private string _keyBoard = "";
        /// <summary>
        /// 视角变换时弹出提示
        /// </summary>
        private bool _changeViewConfirm = true;
        /// <summary>
        /// Backing field of BackgroundTransparent. The setter forwards it as the native
        /// backTransparent parameter, and it is loaded and saved under the BackgroundTransparent
        /// key.
        /// </summary>
        private bool _backgroundTransparent;

        /// <summary>
        /// Static edit mode shared by all instances. setDefault and LoadBaseControlStaticParameter
        /// both set it to Designer, and SaveBaseControlParameters writes the enum member name, for
        /// example "Designer", under the DesignerMode key.
        /// </summary>
        private static SViewDesignerParameters.EditMode _DesignerMode = SViewDesignerParameters.EditMode.Designer;
       
        //模型默认方向
        private int _modelDefaultDirection = 2;

        //相机视野大小
        private float _fieldSize = 77.396f;

        /// <summary>
        /// Default specular value. The DefaultSpecularity setter forwards it as an int string, and
        /// LoadBaseControlParameters reads it with GetInt, so a missing key gives 0 rather than
        /// this 200.
        /// </summary>
        private int _defaultSpecularity = 200;
        //选中的对象是显示书签还是颜色： 1、Book  2、Color
        private int _selectionEffect = 1;

        /// <summary>
        /// Draw modes numbered to match the ints that SViewControl.GetDrawMode and SetDrawMode
        /// exchange. SetInitStatus casts between the two. No member has the value 2, so a stored 2
        /// casts to an unnamed DrawMode that matches none of the SetInitStatus branches.
        /// </summary>
        public enum DrawMode
        {
            /// <summary>
            /// These numbers travel as plain ints to the control and to the RenderMode key, so
            /// renumbering a member changes how existing cfg files and the control interpret it.
            /// </summary>
            Solid = 0, //实体
            Transparent = 1, //透明
            Wire = 3, //线框
            BoundaryLine = 4, //边界线
            Triline = 5, //三相线
            Opaque = 6, //不透明模式-->针对css下载到本地，不支持透明的浏览器
        };
        /// <summary>
        /// Designer edit modes held in the static DesignerMode. Within this class only Designer is
        /// ever assigned, by setDefault and by the static loader.
        /// </summary>
        public enum EditMode
        {
            Designer = 0,
            View = 1,
            Animation = 2,
            Story = 3,
        };
        /// <summary>
        /// Static path of the options cfg file. LoadStaticSViewParameters or LoadStaticParameters
        /// set it; LoadParameters, SaveBaseControlParameters and the Save/SaveAs choice all read
        /// it. One of the static loaders must therefore run before an instance loads or saves.
        /// </summary>
        public static string ConfigPath {
            get { return SViewDesignerParameters._configPath; }
            set { SViewDesignerParameters._configPath = value; }
        }

        /// <summary>
        /// Returns the cached directory. When the cache is empty, the ?? right side assigns the
        /// AppDomain base directory and returns it in the same expression. Callers use the result
        /// to locate default cfg files and to set the native app_default_work_path parameter.
        /// </summary>
        public static string GetAppDefaultWorkPath()
        {
            return SViewDesignerParameters.appDefaultWorkPath ??
                (appDefaultWorkPath = System.AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// SViewControl,设计器用来控制3d显示的
        /// </summary>
        public SViewControl SViewControl
        {
            get
            {
                return _sViewControl;
            }
            // Only the reference is stored here. Values already pushed to an earlier control are
            // not sent to the new one; setDefault or a load has to run again for that.
            set
            {
                _sViewControl = value;
            }
        }
        /// <summary>
        /// 是否提供Demo文件
        /// </summary>
        public bool bExampleFile
        {
            get
            {
                return _bExampleFile;
            }

            set
            {
                _bExampleFile = value;
            }
        }
        /// <summary>
        /// 是否联网下载Demo文件
        /// </summary>
        public bool bNetWorkDownLoad
        {
            get
            {
                return _bNetWorkDownLoad;
            }

            set
            {
                _bNetWorkDownLoad = value;
            }
        }
        /// <summary>
        /// 下载地址
        /// </summary>
        public string strNetWorkDownLoadAddress
        {
            get
            {
                return _strNetWorkDownLoadAddress;
            }

            set
            {
                _strNetWorkDownLoadAddress = value;
            }
        }
        /// <summary>
        /// 预览鼠标
        /// </summary>
        public bool IsPreview
        {
            get
            {
                return _IsPreview;
            }
            // Also mirrors the flag into the control's IsPreSelect without a null check.
            // SViewControl must be set before this runs, including the setDefault call made from
            // the constructor.
            set
            {
                _IsPreview = value;
                this._sViewControl.IsPreSelect = value;
            }
        }
        /// <summary>
        /// 多选
        /// </summary>
        public bool IsMultiSelect
        {
            get
            {
                return _isMultiSelect;
            }
            // Mirrors the flag into the control's IsMultiSelect. setDefault does not assign this
            // property, so the control sees it only after a load or an explicit assignment.
            set
            {
                _isMultiSelect = value;
                this._sViewControl.IsMultiSelect = value;
            }
        }
        /// <summary>
        /// 高亮颜色
        /// </summary>
        public System.Windows.Media.Color HighLightColor
        {
            get
            {
                return _highLightColor;
            }
            // Stored only. It reaches the cfg through GetColorString as four A R G B bytes and is
            // read back by the two-argument GetColor.
            set
            {
                _highLightColor = value;
            }
        }
        /// <summary>
        /// 背景颜色
        /// </summary>
        public System.Windows.Media.Color BackgroudColor
        {
            get
            {
                return _backgroudColor;
            }
            set
            {
                _backgroudColor = value;
            }
        }
        /// <summary>
        /// 背景Top颜色
        /// </summary>
        public SyriNex.Color BackgroudTopColor
        {
            get
            {
                return _backgroundTopColor;
            }
            // Sends the top color to the native store, then, when a control exists, reapplies the
            // whole gradient with the current bottom color, so the control always receives the
            // pair together. setDefault does not assign it, so the field initializer stays unsent
            // until a load or caller sets it.
            set
            {
                _backgroundTopColor = value;
                M3DCLI.SParameters.SetBackgroudTopColor(value);
                if(SViewControl!=null)
                    SViewControl.SetBackgroundColor(BackgroudTopColor, BackgroudBottomColor);
            }
        }
        /// <summary>
        /// 背景bottom颜色
        /// </summary>
        public SyriNex.Color BackgroudBottomColor
        {
            get
            {
                return _backgroundBottomColor;
            }
            // Refreshes the control's gradient with the stored top color and the new bottom color.
            // Unlike the top setter, it makes no call to M3DCLI.SParameters.
            set
            {
                _backgroundBottomColor = value;
                if (SViewControl != null)
                    SViewControl.SetBackgroundColor(BackgroudTopColor, BackgroudBottomColor);
            }
        }
        /// <summary>
        /// 是否显示坐标轴线
        /// </summary>
        public bool IsShowGrid
        {
            get
            {
                return _isShowGrid;
            }
            // Writes the native useGroundGrid key, the same key the UseGroundGrid setter writes.
            // The two properties keep separate fields but overwrite each other's native value, and
            // whichever is set last wins.
            set
            {
                _isShowGrid = value;
                setNativeParameter("useGroundGrid", IsShowGrid);
            }
        }
        /// <summary>
        /// 是否使用背景图片
        /// </summary>
        public bool UseBackImage
        {
            get
            {
                return _useBackImage;
            }
            // Switches image use on the control first, then SetBackgroudImage applies the file
            // when the flag is now on and a name is set. LoadBaseControlParameters sets this flag
            // before BackgroundImage, so the image is applied when the name arrives.
            set
            {
                _useBackImage = value;
                if (SViewControl != null)
                    SViewControl.SetBackgroundUseImage(value);
                SetBackgroudImage();
            }
        }
        /// <summary>
        /// 背景图片
        /// </summary>
        public string BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }
            // Applying is left to SetBackgroudImage, which does nothing while UseBackImage is
            // false. The name can therefore be set before or after the flag, and the last of the
            // two setters to run applies it.
            set
            {
                _backgroundImage = value;
                SetBackgroudImage();
            }
        }
        private void SetBackgroudImage()
        {
            // Builds Personal\<designer folder>\<64 or 32>\BackgroundImg\<name>. For example, with
            // name a.png in a 64-bit process, it looks for ...\64\BackgroundImg\a.png. A missing
            // file or a null control makes it return without error or change.
            if (UseBackImage && !string.IsNullOrEmpty(_backgroundImage))
            {
                string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // The bitness folder follows the running process, not the operating system, so
                // 32-bit and 64-bit runs look in separate image folders.
                string bit = System.Environment.Is64BitProcess ? "64" : "32";
                string imagePath = System.IO.Path.Combine(System.IO.Path.Combine(folderPath, "TalraTo\\SView Designer", bit, "BackgroundImg"), _backgroundImage);
                FileInfo imageFile = new FileInfo(imagePath);
                if (imageFile.Exists)
                {
                    if (SViewControl != null)
                        SViewControl.SetBackgroundImage(imagePath, 0);
                }
            }
        }
        /// <summary>
        /// 是否使用天空盒
        /// </summary>
        public bool UseSkybox
        {
            get
            {
                return _useSkybox;
            }
            // Sets the control flag when a control exists, applies the skybox through SetSkybox
            // when both flag and name allow, and then writes the native UseSkybox parameter as
            // "true"/"false".
            set
            {
                _useSkybox = value;
                if (SViewControl != null)
                    SViewControl.SetBackgroundUseSkybox(value);
                SetSkybox();
                setNativeParameter("UseSkybox", UseSkybox);
            }
        }
        /// <summary>
        /// 天空盒
        /// </summary>
        public string SkyboxName
        {
            get
            {
                return _skyboxName;
            }
            set
            {
                // Applies through SetSkybox and then writes the native SkyboxName string, so the
                // native side receives the name even when the skybox is off or the directory does
                // not exist.
                _skyboxName = value;
                SetSkybox();
                setNativeParameter("SkyboxName", SkyboxName);

            }
        }
        private void SetSkybox()
        {
            // Unlike the image helpers, this uses the skybox name directly as a directory path. A
            // relative name resolves against the process's current directory. The skybox is passed
            // to the control only when that directory exists.
            if (UseSkybox && !string.IsNullOrEmpty(_skyboxName))
            {
                DirectoryInfo skyboxDirectory = new System.IO.DirectoryInfo(_skyboxName);
                if (skyboxDirectory.Exists)
                {
                    if (SViewControl != null)
                        SViewControl.SetSkybox(_skyboxName);
                }
            }
        }
        /// <summary>
        /// 是否启用左下角xyz坐标系的显示
        /// </summary>
        public bool Coordinate
        {
            get
            {
                return _coordinate;
            }
            set
            {
                // Forwarded as native showAxis through the bool overload, which lowercases the
                // text.
                _coordinate = value;
                setNativeParameter("showAxis", this._coordinate);
            }
        }
        public bool UseWaterMark
        {
            get
            {
                return _useWaterMark;
            }
            // Same pattern as UseBackImage: the control flag is set first, then SetWaterMark
            // applies the file when the flag is on and a name is set.
            set
            {
                _useWaterMark = value;
                if (SViewControl != null)
                    SViewControl.SetBackgroundUseWaterMark(value);
                SetWaterMark();
            }
        }
        /// <summary>
        /// 水印
        /// </summary>
        public string WaterMarkFile
        {
            get
            {
                return _waterMarkFile;
            }
            set
            {
                _waterMarkFile = value;
                SetWaterMark();
            }
        }
        private void SetWaterMark()
        {
            // Looks in the WatermarkImg subfolder of the same bitness-specific designer folder
            // that background images use. An empty name, a disabled flag, a missing file or a null
            // control leaves the watermark untouched.
            if (UseWaterMark && !string.IsNullOrEmpty(_waterMarkFile))
            {
                string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string bit = System.Environment.Is64BitProcess ? "64" : "32";
                string imagePath = System.IO.Path.Combine(System.IO.Path.Combine(folderPath, "TalraTo\\SView Designer", bit, "WatermarkImg"), _waterMarkFile);
                FileInfo imageFile = new FileInfo(imagePath);
                if (imageFile.Exists)
                {
                    if (SViewControl != null)
                        SViewControl.SetBackgroundWaterMark(imagePath, 0);
                }
            }
        }
        /// <summary>
        /// 是否启用显示帧数
        /// </summary>
        public bool Browseframe
        {
            get
            {
                return _browseframe;
            }
            set
            {
                // Forwarded as native showFPS. ShowBoundingBox below follows the same pattern with
                // showModelBox.
                _browseframe = value;
                setNativeParameter("showFPS", this._browseframe);
            }
        }
        /// <summary>
        /// 是否显示包围盒
        /// </summary>
        public bool ShowBoundingBox
        {
            get
            {
                return _showBoundingBox;
            }
            set
            {
                _showBoundingBox = value;
                setNativeParameter("showModelBox",this._showBoundingBox);
            }
        }
        /// <summary>
        /// 渲染模式
        /// </summary>
        public int RenderMode
        {
            get
            {
                return _renderMode;
            }
            set
            {
                // The target is stored first because SetInitStatus reads _renderMode as the
                // requested mode. SetInitStatus may then move the control into an intermediate
                // mode before SetDrawMode applies the requested one, so the control ends in the
                // target mode whenever it exists.
                _renderMode = value;
                SetInitStatus();
                if (SViewControl != null)
                    SViewControl.SetDrawMode(_renderMode);
            }
        }
        /// <summary>
        /// 处理切换模式后书签界面初始化状态
        /// </summary>
        private void SetInitStatus()
        {
            // Requires a control: with none, old has no value and reading old.Value throws
            // InvalidOperationException. It compares the control's current mode with the target
            // and issues at most one intermediate SetDrawMode before the caller sends the target.
            DrawMode mode, target;
            int? old = SViewControl?.GetDrawMode();
            mode = (DrawMode)old.Value;
            target = (DrawMode)_renderMode;
            // Leaving Wire for Triline or Transparent passes through Solid first. For example,
            // current 3 and target 5 sends 0, then the setter sends 5.
            if (mode == DrawMode.Wire&&(target==DrawMode.Triline||target==DrawMode.Transparent)//默认设置为实体
            )
            {
                SViewControl?.SetDrawMode((int)DrawMode.Solid);

            }
            else if (mode == DrawMode.Triline)
            {
                // From Triline the current mode is reissued whatever the target is, before the
                // setter applies the target.
                SViewControl?.SetDrawMode((int)DrawMode.Triline);

            }
            else if (mode == DrawMode.Transparent && target != DrawMode.Transparent)
            {
                // Leaving Transparent for any other mode passes through Opaque. For example,
                // current 1 and target 0 sends 6, then 0. Transparent to Transparent sends nothing
                // extra.
                SViewControl?.SetDrawMode((int)DrawMode.Opaque);
            }
        }

        public int Antialiasing
        {
            get
            {
                return _antialiasing;
            }
            // Stored only. The native side receives it through the SetMsaaNum call that
            // LoadBaseControlParameters makes right after reading this value, not through this
            // setter.
            set
            {
                _antialiasing = value;
            }
        }
        /// <summary>
        /// 仅全局搜索高亮
        /// </summary>
        public bool IsSearchAllHighlight
        {
            get
            {
                return _isSearchAllHighlight;
            }
            set
            {
                _isSearchAllHighlight = value;
            }
        }
        /// <summary>
        /// 仅显示内部零件
        /// </summary>
        public bool IsShowPartsInside
        {
            get
            {
                return _isShowPartsInside;
            }
            set
            {
                _isShowPartsInside = value;
            }
        }

        public bool IsSemiTrans
        {
            get
            {
                return _isSemiTrans;
            }
            set
            {
                // Stored only; loaded and saved under the IsSemiTrans key. IsSearchAllHighlight
                // and IsShowPartsInside above work the same way.
                _isSemiTrans = value;
            }
        }
        /// <summary>
        /// 当前点击的操作方式----鼠标样式
        /// </summary>
        public int strMouseStyle
        {
            get
            {
                return _strMouseStyle;
            }
            set
            {
                _strMouseStyle = value;

            }
        }
        public int LogOutputMode
        {
            get
            {
                return _logOutputMode;
            }
            set
            {
                // Stored and persisted only. LogLevel below is handled the same way, and a missing
                // key loads as 0 for both.
                _logOutputMode = value;
            }
        }
        public int LogLevel
        {
            get
            {
                return _logLevel;
            }
            set
            {
                _logLevel = value;
            }
        }
        /// <summary>
        /// 只导入装配部件
        /// </summary>
        public bool OnlyLoadAssy
        {
            get
            {
                return _onlyLoadAssy;
            }
            set
            {
                _onlyLoadAssy = value;
            }
        }
        /// <summary>
        /// 加载扩展数据
        /// </summary>
        public bool LoadExternInfo
        {
            get
            {
                return _loadExternInfo;
            }
            set
            {
                // Uses a dedicated native setter instead of the string parameter store.
                // LoadBoundaryLine, LoadPMI and LoadView below do the same with SetReadEdgeFlag,
                // SetUsePmiData and SetUseModelViewData. A missing key loads these as false.
                _loadExternInfo = value;
                M3DCLI.SParameters.SetLoadExternInfo(_loadExternInfo);
            }
        }
        /// <summary>
        /// 加载边界线
        /// </summary>
        public bool LoadBoundaryLine
        {
            get
            {
                return _loadBoundaryLine;
            }
            set
            {
                _loadBoundaryLine = value;
                M3DCLI.SParameters.SetReadEdgeFlag(_loadBoundaryLine);
            }
        }
        /// <summary>
        /// 加载PMI
        /// </summary>
        public bool LoadPMI
        {
            get
            {
                return _loadPMI;
            }
            set
            {
                _loadPMI = value;
                M3DCLI.SParameters.SetUsePmiData(_loadPMI);
            }
        }
        /// <summary>
        /// 加载视图
        /// </summary>
        public bool LoadView
        {
            get
            {
                return _loadView;
            }
            set
            {
                _loadView = value;
                M3DCLI.SParameters.SetUseModelViewData(_loadView);
            }
        }
        /// <summary>
        /// 动画播放
        /// </summary>
        public float PlaySpeed
        {
            get
            {
                return _playSpeed;
            }
            set
            {
                // Stored only. LoadBaseControlParameters reads it with GetFloat without a
                // fallback, so a missing PlaySpeed key sets it to 0. CollisionDelay behaves the
                // same way.
                _playSpeed = value;
            }
        }
        /// <summary>
        /// 碰撞停顿时间（单位sec）
        /// </summary>
        public float CollisionDelay
        {
            get
            {
                return _collisionDelay;
            }
            set
            {
                _collisionDelay = value;
            }
        }
        /// <summary>
        /// 是否碰撞时停止播放动画
        /// </summary>
        public bool IsStopPlayAfterCollision
        {
            get
            {
                return _isStopPlayAfterCollision;
            }
            set
            {
                _isStopPlayAfterCollision = value;
            }
        }
        /// <summary>
        /// 是否显示旋轮线
        /// </summary>
        public bool IsShowTrochoid
        {
            get
            {
                return _isShowTrochoid;
            }
            set
            {
                _isShowTrochoid = value;
            }
        }
        /// <summary>
        /// 播放场景动作
        /// </summary>
        public bool IsPlayScene
        {
            get
            {
                return _isPlayScene;
            }
            set
            {
                // Stored only, like the other IsPlay flags. Each is loaded with GetBool, so a
                // missing key turns the flag off even where the initializer was true.
                _isPlayScene = value;
            }
        }
        /// <summary>
        /// 播放显示隐藏
        /// </summary>
        public bool IsPlayShowHide
        {
            get
            {
                return _isPlayShowHide;
            }
            set
            {
                _isPlayShowHide = value;
            }
        }
        /// <summary>
        /// 播放颜色
        /// </summary>
        public bool IsPlayColor
        {
            get
            {
                return _isPlayColor;
            }
            set
            {
                _isPlayColor = value;
            }
        }
        /// <summary>
        /// 播放声音
        /// </summary>
        public bool IsPlaySound
        {
            get
            {
                return _isPlaySound;
            }
            set
            {
                _isPlaySound = value;
            }
        }
        /// <summary>
        /// 播放图片
        /// </summary>
        public bool IsPlayPic
        {
            get
            {
                return _isPlayPic;
            }
            set
            {
                _isPlayPic = value;
            }
        }
        /// <summary>
        /// 播放剖切面
        /// </summary>
        public bool IsPlayClipPlane
        {
            get
            {
                return _isPlayClipPlane;
            }
            set
            {
                _isPlayClipPlane = value;
            }
        }
        /// <summary>
        /// 播放碰撞
        /// </summary>
        public bool IsPlayCollision
        {
            get
            {
                return _isPlayCollision;
            }
            set
            {
                _isPlayCollision = value;
            }
        }
        /// <summary>
        /// 播放位置
        /// </summary>
        public bool IsPlayPosRot
        {
            get
            {
                return _isPlayPosRot;
            }
            set
            {
                _isPlayPosRot = value;
            }
        }
        /// <summary>
        /// 自动加载子动画
        /// </summary>
        public bool IsAutoLoadChildAnimation
        {
            get
            {
                return _isAutoLoadChildAnimation;
            }
            set
            {
                _isAutoLoadChildAnimation = value;
            }
        }
        /// <summary>
        /// 自动清空剖切面动画
        /// </summary>
        public bool IsClearClipPlane {
            get
            {
                return _isClearClipPlane;
            }
            set
            {
                _isClearClipPlane = value;
            }
        }
        /// <summary>
        /// 自动动画产生帧个数
        /// </summary>
        public int AutoKeyFrameLength
        {
            get
            {
                return _autoKeyFrameLength;
            }
            set
            {
                // Stored only. A missing AutoKeyFrameLength key loads as 0, not the initial 20.
                _autoKeyFrameLength = value;
            }
        }
        /// <summary>
        /// 动画自动保存
        /// </summary>
        public bool IsAutoSave
        {
            get
            {
                return _isAutoSave;
            }
            set
            {
                // setDefault assigns true here, so after construction this is true even though the
                // field initializer is false.
                _isAutoSave = value;
            }
        }
        /// <summary>
        /// 自动记录仪器状态
        /// </summary>
        public bool IsSAAutoRecordInsState
        {
            get
            {
                return _isSAAutoRecordInsState;
            }
            set
            {
                _isSAAutoRecordInsState = value;
            }
        }
        /// <summary>
        /// PMI记录高亮色
        /// </summary>
        public Color PMIHighlightColor
        {
            get
            {
                return _pmiHighlightColor;
            }
            set
            {
                // Stored only, like the other PMI, magnetic-line, clip and cap colors. Each is
                // saved as A R G B bytes and restored only when the saved string has four parts.
                _pmiHighlightColor = value;
            }
        }
        /// <summary>
        /// PMI显示颜色
        /// </summary>
        public Color PMIDispColor
        {
            get
            {
                return _pmiDispColor;
            }
            set
            {
                _pmiDispColor = value;
            }
        }
        /// <summary>
        /// PMI信封背景色
        /// </summary>
        public Color PMIEnvelopeBackColor
        {
            get
            {
                return _pmiEnvelopeBackColor;
            }
            set
            {
                _pmiEnvelopeBackColor = value;
            }
        }
        /// <summary>
        /// PMI信封内边框色
        /// </summary>
        public Color PMIEnvelopeFrameColor
        {
            get
            {
                return _pmiEnvelopeFrameColor;
            }
            set
            {
                _pmiEnvelopeFrameColor = value;
            }
        }
        public int TagType
        {
            get
            {
                return _tagType;
            }
            set
            {
                // Each assignment calls SetTagType. LoadBaseControlParameters then calls
                // SetTagType again with the same value, so a load sends it twice.
                _tagType = value;
                M3DCLI.SParameters.SetTagType(_tagType);
            }
        }
        /// <summary>
        /// 磁力线高亮
        /// </summary>
        public Color MagneticlineHighLight
        {
            get
            {
                return _magneticlineHighLight;
            }
            set
            {
                _magneticlineHighLight = value;
            }
        }
        /// <summary>
        /// 磁力线显示
        /// </summary>
        public Color MagneticlineDisplay
        {
            get
            {
                return _magneticlineDisplay;
            }
            set
            {
                _magneticlineDisplay = value;
            }
        }
        /// <summary>
        /// 是否显示热点
        /// </summary>
        public bool IsShowHotSpot
        {
            get
            {
                return _isShowHotSpot;
            }
            set
            {
                _isShowHotSpot = value;
            }
        }
        /// <summary>
        /// 是否显示剖切领导线
        /// </summary>
        public bool IsShowLeader
        {
            get
            {
                return _isShowLeader;
            }
            set
            {
                _isShowLeader = value;
            }
        }
        /// <summary>
        /// 剖切面颜色
        /// </summary>
        public Color ClipPlaneColor
        {
            get
            {
                return _clipPlaneColor;
            }
            set
            {
                _clipPlaneColor = value;
            }
        }
        /// <summary>
        /// 剖切线颜色
        /// </summary>
        public Color ClipLineColor
        {
            get
            {
                return _clipLineColor;
            }
            set
            {
                _clipLineColor = value;
            }
        }
        /// <summary>
        /// 顶盖颜色
        /// </summary>
        public Color CapColor
        {
            get
            {
                return _capColor;
            }
            set
            {
                _capColor = value;
            }
        }
        /// <summary>
        /// 是否修改剖切面颜色后有渐变
        /// </summary>
        public bool UseTsl
        {
            get
            {
                return _useTsl;
            }
            set
            {
                _useTsl = value;
            }
        }
        /// <summary>
        /// 隐藏背面三角面片参数
        /// </summary>
        public int UseCullFace
        {
            get
            {
                return _useCullFace;
            }
            set
            {
                // Forwarded as the native CullFace parameter in int form. The setter does no range
                // check, and a missing key loads as 0.
                _useCullFace = value;
                setNativeParameter("CullFace",value);
            }
        }
        public bool strUpdate
        {
            get
            {
                return _strUpdate;
            }
            set
            {
                _strUpdate = value;
            }
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                // Forwarded as native annotationUser. Department and Role below go to
                // annotationDepartment and annotationCharacter, and a missing key clears each to
                // "".
                _username = value;
                setNativeParameter("annotationUser", value);
            }
        }
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get
            {
                return _department;
            }
            set
            {
                _department = value;
                setNativeParameter("annotationDepartment", value);
            }
        }
        /// <summary>
        /// 角色
        /// </summary>
        public string Role
        {
            get
            {
                return _role;
            }
            set
            {
                _role = value;
                setNativeParameter("annotationCharacter", value);
            }
        }
        /// <summary>
        /// 注记高亮色
        /// </summary>
        public Color NoteHighlightColor
        {
            get
            {
                return _noteHighlightColor;
            }
            set
            {
                // Stored only. NoteDispColor below also forwards its color natively, but this one
                // does not.
                _noteHighlightColor = value;
            }
        }
        /// <summary>
        /// 注记显示色
        /// </summary>
        public Color NoteDispColor
        {
            get
            {
                return _noteDispColor;
            }
            set
            {
                // Goes through the Color overload of setNativeParameter, which converts to
                // SyriNex.Color from the ScRGB channels before calling SetColor.
                _noteDispColor = value;
                setNativeParameter("annotationDisplayColor", value);
            }
        }
        /// <summary>
        /// 用户注记保存到svl中
        /// </summary>
        public bool SaveUserNoteToSVL
        {
            get
            {
                return _saveUserNoteToSVL;
            }
            set
            {
                _saveUserNoteToSVL = value;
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
                // Forwarded natively, but this class neither loads nor saves this option, so its
                // value lasts only for the process.
                _IsShowCutLine = value;
                setNativeParameter("IsShowCutLine",this._IsShowCutLine);
            }
        }
        /// <summary>
        /// 属性表使用
        /// </summary>
        public List<string> PropertyTable
        {
            // Returns the live list rather than a copy. Callers edit it in place,
            // LoadPropertyConfig appends to it, and SavePropertyConfig writes its current
            // contents.
            get { return _propertyTable; }
        }

        /// <summary>
        /// 印章管理
        /// </summary>
        public SSealManager SealManager
        {
            // The manager is created with the instance and never replaced. Load clears it,
            // GetSealData refills it, and SaveSealConfig writes its FirstGeneration entries.
            get { return _sealManager; }
        }
        /// <summary>
        /// 静态印章管理
        /// </summary>
        public SSealManager_3D SealManager_3D
        {
            // 3D counterpart of SealManager, filled by GetSealData_3D and written by
            // SaveSeal3DConfig.
            get { return _sealManager_3D; }
        }
        /// <summary>
        /// 鼠标拾取精确设置
        /// </summary>
        public int MergeFaceLevel
        {
            get
            {
                return _mergeFaceLevel;
            }
            // Stored only and persisted under MergeFaceLevel. UseSpacePointData above is handled
            // the same way.
            set
            {
                _mergeFaceLevel = value;
            }
        }
        /// <summary>
        /// 使用辅助线
        /// </summary>
        public bool UseSpacePointData
        {
            get
            {
                return _useSpacePointData;
            }
            set
            {
                _useSpacePointData = value;
            }
        }
        /// <summary>
        /// 绘制Buffer管理
        /// </summary>
        public int DrawBufferType
        {
            get
            {
                return _drawBufferType;
            }
            set
            {
                // Stored only. LoadBaseControlParameters forwards it with SetDrawDataBufferType
                // after reading the DrawDataBufferType key, but assigning it elsewhere does not
                // reach native code.
                _drawBufferType = value;
            }
        }
        /// <summary>
        /// OpenGles
        /// </summary>
        public int OpenGlesVersion
        {
            get
            {
                return _openGlesVersion;
            }
            set
            {
                // Stored only. The native side and SViewParameters receive it during
                // LoadBaseControlParameters, which reads the GLES key. A missing key yields 0, not
                // the initial 2.
                _openGlesVersion = value;
            }
        }
        /// <summary>
        /// 移除选中对象的渲染模式
        /// </summary>
        public int RemoveMode
        {
            get { return _removeMode; }
            set
            {
                // Uses the dedicated native SetRemoveMode. setDefault does not assign it, so the
                // initial 1 is sent only once a load or caller sets it.
                _removeMode = value;
                M3DCLI.SParameters.SetRemoveMode(_removeMode);
            }
        }
        /// <summary>
        /// 移除的参数设置
        /// </summary>
        public int RemoveSize
        {
            get { return _removeSize; }
            set { _removeSize = value;
                // Forwarded as the native removeSize string. A missing key loads as 0.
                setNativeParameter("removeSize", _removeSize);
            }
        }
        /// <summary>
        /// 书签视图默认布局
        /// </summary>
        public static bool Defaultlayout
        {
            get { return SViewDesignerParameters._defaultlayout; }
            // Static. LoadBaseControlStaticParameter loads it from the Defaultlayout key, with
            // false when the key is missing, and each instance writes it back on save.
            set { SViewDesignerParameters._defaultlayout = value; }
        }
        /// <summary>
        /// 用户视角1
        /// </summary>
        public string UserCameraView1
        {
            get { return _userCameraView1; }
            // The four view strings are stored only. They are loaded with GetString, so a missing
            // key gives "" rather than null.
            set { _userCameraView1 = value; }
        }
        /// <summary>
        /// 用户视角2
        /// </summary>
        public string UserCameraView2
        {
            get { return _userCameraView2; }
            set { _userCameraView2 = value; }
        }
        /// <summary>
        /// 用户视角3
        /// </summary>
        public string UserCameraView3
        {
            get { return _userCameraView3; }
            set { _userCameraView3 = value; }
        }
        /// <summary>
        /// 用户视角4
        /// </summary>
        public string UserCameraView4
        {
            get { return _userCameraView4; }
            set { _userCameraView4 = value; }
        }
        /// <summary>
        /// 是否新样式
        /// </summary>
        public bool UserCameraViewSavePosAndZoom
        {
            get { return _userCameraViewSavePosAndZoom; }
            // Stored only; loaded and saved under the key of the same name.
            set { _userCameraViewSavePosAndZoom = value; }
        }
        /// <summary>
        /// 相机切换时间
        /// </summary>
        public float ChangeViewTimes
        {
            get { return _changeViewTimes; }
            set
            {
                // Not clamped here. LoadBaseControlParameters replaces a loaded value of 0 or
                // below with 1.0, but a caller may still assign any float.
                _changeViewTimes = value;
            }
        }
        /// <summary>
        /// 生成R2T时垂直方向朝向
        /// </summary>
        public string VerticalAxis
        {
            get { return _verticalAxis; }
            // Must not be null when saving, since the save path calls ToString on it. GetString
            // and the "" initializer keep it non-null unless a caller assigns null. KeyBoard has
            // the same requirement.
            set { _verticalAxis = value; }
        }
        /// <summary>
        /// 键盘交互功能开启
        /// </summary>
        public string KeyBoard
        {
            get { return _keyBoard; }
            set { _keyBoard = value; }
        }
        /// <summary>
        /// 使用原型树和实例树
        /// </summary>
        public bool UsePrototypeProperty
        {
            get { return usePrototypeProperty; }
            // Forwarded as native usePrototypeProperty. LoadNativeparameters sends this value and
            // UseInstanceProperty again on request.
            set { usePrototypeProperty = value; setNativeParameter("usePrototypeProperty", usePrototypeProperty); }
        }
        /// <summary>
        /// 显示属性信息
        /// </summary>
        public bool UseInstanceProperty
        {
            get { return useInstanceProperty; }
            set { useInstanceProperty = value;setNativeParameter("useInstanceProperty",useInstanceProperty); }
        }
        //设计器编辑模式
        public static SViewDesignerParameters.EditMode DesignerMode
        {
            get { return SViewDesignerParameters._DesignerMode; }
            // Static, so changing it affects every instance. The static loader resets it to
            // Designer.
            set { SViewDesignerParameters._DesignerMode = value; }
        }

        /// <summary>
        /// 视角变换时弹出提示界面
        /// </summary>
        public bool ChangeViewConfirm
        {
            get { return _changeViewConfirm; }
            set { _changeViewConfirm = value; }
        }

        /// <summary>
        /// 用户文件key
        /// </summary>
        public string KeyFile
        {
            get { return _keyFile; }
            set
            {
                // Forwarded as the native KeyFile string. setDefault sends "", and a load sends
                // the stored key or "".
                _keyFile = value;
                setNativeParameter("KeyFile",value);
            }
        }

       

        /// <summary>
        /// 视野大小
        /// </summary>
        public float FieldSize
        {
            get
            {
                return _fieldSize;
            }
            set
            {
                // Sends the value to the native store, then calls GetNViewer on the control
                // without a null check, so a control is required.
                _fieldSize = value;
                M3DCLI.SParameters.SetFieldSize(value);
                // Once the control has a viewer, the main camera, if any, gets the new field of
                // view immediately. Before that, only the native store holds the value.
                if (this.SViewControl.GetNViewer() != null)
                {
                    SCamera camera = SViewControl.CameraManager.GetMainCamera();
                   if (camera != null)
                   {
                       camera.SetFov(_fieldSize);
                   }
                }
            }
        }

        /// <summary>
        /// 镜面高光
        /// </summary>
        public int DefaultSpecularity
        {
            get { return _defaultSpecularity; }
            set { _defaultSpecularity = value;
                // Forwarded as the native DefaultSpecularity int string.
                setNativeParameter("DefaultSpecularity",value);
            }
        }
        /// <summary>
        /// 选中的对象是显示书签还是颜色： 1、Book  2、Color
        /// </summary>
        public int SelectionEffect
        {
            get { return _selectionEffect; }
            set { 
                // A 0 becomes 1, so a missing SelectionEffect key, read as 0 by GetInt, still
                // gives the bookmark mode. Other values, including negatives and values above 2,
                // pass through unchanged.
                if (value == 0)
                    value = 1;//默认为书签模式 
                _selectionEffect = value;
                setNativeParameter("SelectionEffect", value);
            }
        }

        /// <summary>
        /// 是否启用背景透明
        /// </summary>
        public bool BackgroundTransparent
        {
            get { return _backgroundTransparent; }
            set { 
                _backgroundTransparent = value;
                setNativeParameter("backTransparent", _backgroundTransparent);
            }
        }
        /// <summary>
        /// 模型默认方向
        /// </summary>
        public int DefaultModelDirection
        {
            get { return _modelDefaultDirection; }
            set
            {
                _modelDefaultDirection = value;
                // Uses the dedicated native SetUpDirection. Neither setDefault, the load nor the
                // save in this class touches it, so the initial 2 reaches native code only if a
                // caller assigns the property.
                M3DCLI.SParameters.SetUpDirection(_modelDefaultDirection);
            }
        }
        #endregion 静态参数
        /// <summary>
        /// 性能更好的SSAO实现方式是在后处理阶段运行一个短的fragment shader，在屏幕上计算SSAO而不需要GBuffer。 
        /// 它被称之为Screen-Space Ambient Occlusion，简称SSAO
        /// </summary>
        private bool useSSAO;
        /// <summary>
        /// The initial 2.2 stays local until the Gamma setter runs. ToneMappingExposure and the
        /// SSAO values are likewise sent only on assignment.
        /// </summary>
        private float gamma = 2.2f;

        private float toneMapppingExposure = 1.0f;

        /// <summary>
        /// Backing values of the SSAO* properties. Each starts at 0 and reaches the native store
        /// under its own ssao key when its property is set. None of them is loaded from or saved to
        /// the cfg file.
        /// </summary>
        private float g_LumInfluence;
        private float g_SSAOContrast;
        private float g_SSAO_Bias;
        private float g_Displace;
        private float g_Aear;
        private float g_aoClamp;
        private float g_radius;
        /// <summary>
        /// Backing value of GlobalEffect, which hands the string to the control rather than the
        /// native parameter store.
        /// </summary>
        private string g_globalEffect;
        /// <summary>
        /// Backing field of ShowModelLayer; stored only, with no forwarding, loading or saving.
        /// </summary>
        private bool isShowModelLayer;
        /// <summary>
        /// 是否使用鼠标拾取半径
        /// </summary>
        private bool usePickRadius;
        /// <summary>
        /// 鼠标拾取半径
        /// </summary>
        private float pickRadius = 10;
        /// <summary>
        /// 保存类型 默认是关闭的,0本地双写，1本地开启，2web双写,3web开启
        /// </summary>
        private int autoSaveType = 0;
        /// <summary>
        /// 自动保存默认时间30S
        /// </summary>
        private int autoSaveTimeSpan = 30;
        /// <summary>
        /// 视图缩放方式（缩放使模型变大变小还是变近变远）: 0、0-Live  1、1-Live
        /// </summary>
        protected int orbitMode = 0;
        /// <summary>
        /// Stored only; loaded and saved under the AsynLoadMesh key. A missing key reads as false.
        /// </summary>
        private bool _AsynLoadMesh = false;

        private bool shadowMapEnable;
        /// <summary>
        /// 启用地面网格线
        /// </summary>
        private bool useGroundGrid;
        //书签控制模型实例后自转
        private bool _isConRotate;
        /// <summary>
        /// Held as a single delegate. SetSignetLoadingHander replaces it, and
        /// SaveBaseControlParameters invokes it with the current control after the cfg has been
        /// saved.
        /// </summary>
        protected event SignetUILoadedHandle SignetUILoadedEvent;

        /// <summary>
        /// 句柄：传入当前iViewer
        /// </summary>
        /// <param name="sviewcontrol"></param>
        public delegate void SignetUILoadedHandle(SViewControl sviewcontrol);
        /// <summary>  
        /// 添加句柄事件  
        /// </summary>  
        /// <param name="function"></param>  
        public void SetSignetLoadingHander(SignetUILoadedHandle function)
        {
            // Plain assignment rather than +=, so a second call drops the earlier handler, and
            // passing null turns the callback off.
            this.SignetUILoadedEvent = function;
        }

        public SViewDesignerParameters(SViewControl viewControl)
        {
            // The control is stored before setDefault because several default setters call into
            // it. viewControl must not be null, since the IsPreview, RenderMode and FieldSize
            // setters use it without a check.
            SViewControl = viewControl;           
            // Running the setters here means that constructing an instance already writes many
            // native parameters and changes the control's draw mode and camera.
            setDefault();

        }

        public void LoadNativeparameters()
        {
            // Re-sends the two property-tree flags from their current values. No other option is
            // sent again.
            setNativeParameter("usePrototypeProperty", UsePrototypeProperty);
            setNativeParameter("useInstanceProperty", UseInstanceProperty);
        }


        public bool UseSSAO
        {
            get { return useSSAO; }
            set
            {
                useSSAO = value;
                // Forwarded as native useSSAO through the bool overload.
                setNativeParameter("useSSAO", useSSAO);
            }
        }

        public float SSAOLumInfluence
        {
            get { return g_LumInfluence; }
            set { g_LumInfluence = value;
                // Sent as native ssaoLuminfluence. The other SSAO setters below follow the same
                // pattern with their own ssao key names, formatting the float in the current
                // culture.
                setNativeParameter("ssaoLuminfluence", g_LumInfluence);
            }
        }

        public float SSAOContrast
        {
            get { return g_SSAOContrast; }
            set { g_SSAOContrast = value;
                setNativeParameter("ssaoContrast", g_SSAOContrast);
            }
        }

        public float SSAOBias
        {
            get { return g_SSAO_Bias; }
            set { g_SSAO_Bias = value;
                setNativeParameter("ssaoBias", g_SSAO_Bias);
            }
        }

        public float SSAODisplace
        {
            get { return g_Displace; }
            set { g_Displace = value;
                setNativeParameter("ssaoDisplace", g_Displace);
            }
        }

        public float SSAOAear
        {
            get { return g_Aear; }
            set { g_Aear = value;
                setNativeParameter("ssaoAear", g_Aear);
            }
        }

        public float SSAOAoClamp
        {
            get { return g_aoClamp; }
            set { g_aoClamp = value;
                setNativeParameter("ssaoAoClamp", g_aoClamp);
            }
        }

        public float SSAORadius
        {
            get { return g_radius; }
            set { g_radius = value; 
                setNativeParameter("ssaoRadius", g_radius);
            }
        }

        public string GlobalEffect
        {
            get 
            {
                return g_globalEffect;
            }
            set 
            {
                g_globalEffect = value;
                // Assigned straight to the control's GlobalEffect without a null check, so a
                // control is required.
                SViewControl.GlobalEffect = value;
            }
        }

        public float Gamma
        {
            get { return gamma; }
            set { gamma = value;
                // The float overload formats with the current culture, so 2.2 may be sent as "2,2"
                // on machines that use a comma decimal separator. ToneMappingExposure follows the
                // same path.
                setNativeParameter("gamma", gamma);
            }
        }

        public float ToneMappingExposure
        {
            get { return toneMapppingExposure; }
            set { toneMapppingExposure = value;
                setNativeParameter("toneMappingExposure", toneMapppingExposure);
            }
        }

        public bool ShowModelLayer
        {
            get { return isShowModelLayer; }
            set
            {
                // Stored only.
                isShowModelLayer = value;
            }
        }

        /// <summary>
        /// 是否使用鼠标拾取半径
        /// </summary>
        public bool UsePickRadius
        {
            get { return usePickRadius; }
            // Forwarded as native UsePickRadius. PickRadius below goes out as a float string and
            // is loaded with GetFloat, so a missing key gives 0.
            set { usePickRadius = value;setNativeParameter("UsePickRadius", usePickRadius); }
        }
        /// <summary>
        /// 鼠标拾取半径
        /// </summary>
        public float PickRadius
        {
            get { return pickRadius; }
            set { pickRadius = value; setNativeParameter("PickRadius", pickRadius); }
        }
        /// <summary>
        /// 保存类型 默认是关闭的,0本地双写，1本地开启，2web双写,3web开启
        /// </summary>
        public int AutoSaveType
        {
            get { return autoSaveType; }
            // Forwarded as an int string without a range check. The field comment lists 0 to 3,
            // and a missing key loads as 0.
            set { autoSaveType = value;
            setNativeParameter("AutoSaveType",autoSaveType);
            }
        }
        /// <summary>
        /// 自动保存秒数
        /// </summary>
        public int AutoSaveTimeSpan
        {
            get { return autoSaveTimeSpan; }
            set { autoSaveTimeSpan = value;
            // Seconds between auto-saves, forwarded as an int string. A missing key loads as 0,
            // not the initial 30.
            setNativeParameter("AutoSaveTimeSpan", autoSaveTimeSpan);
            }
        }

        public void SetDefaultOrbitMode(int orbit)
        {
            // Does nothing, not even update orbitMode, when there is no control or viewer.
            // Otherwise 0 selects free view, 1 orbit and 2 constraint. Any other value falls back
            // to free view while orbitMode keeps the raw number, for example 5.
            Viewer viewerInstance = SViewControl?.GetNViewer();
            if (viewerInstance != null)
            {
                orbitMode = orbit;
                switch (orbitMode)
                {
                    case 0:
                        M3DCLI.ViewNatives.SetFreeViewMode(viewerInstance, true);
                        break;
                    case 1:
                        M3DCLI.ViewNatives.SetOribitMode(viewerInstance, true);
                        break;
                    case 2:
                        M3DCLI.ViewNatives.SetConstraintMode(viewerInstance, true);
                        break;
                    default:
                        M3DCLI.ViewNatives.SetFreeViewMode(viewerInstance, true);
                        break;
                }
            }

        }

        public bool AsynLoadMesh
        {
            get { return this._AsynLoadMesh; }
            // Stored only; its value reaches other code only through this getter.
            set { this._AsynLoadMesh = value; }
        }

        private void setDefault()
        {
            // Defaults are assigned through the properties, so each one also runs its setter's
            // side effects. IsMultiSelect, the gradient colors, RemoveMode, DefaultModelDirection
            // and several others are not touched and keep their field initializers.
            bExampleFile = true;
            bNetWorkDownLoad = true;
            // Default download address. LoadBaseControlParameters replaces it with the cfg value,
            // or with "" when the key is missing.
            strNetWorkDownLoadAddress = "http://downloads.example/";
            IsPreview = false;
            HighLightColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            BackgroudColor = System.Windows.Media.Color.FromArgb(255, 220, 220, 220);
            Coordinate = true;
            Browseframe = false;
            ShowBoundingBox = false;
            // Runs SetInitStatus and SetDrawMode, so the control must already answer GetDrawMode
            // at construction time.
            RenderMode = 0;
            Antialiasing = 4;
            IsSearchAllHighlight = false;
            IsShowPartsInside = false;
            IsSemiTrans = true;
            strMouseStyle = 0;
            LogOutputMode = 2;
            LogLevel = 1;
            OnlyLoadAssy = false;
            LoadExternInfo = true;
            LoadBoundaryLine = true;
            LoadPMI = true;
            LoadView = true;
            IsConRotate = false;
            IsShowGrid = false;
            PlaySpeed = 1.0F;
            CollisionDelay = 10;
            IsStopPlayAfterCollision = false;
            IsShowTrochoid = false;
            IsPlayScene = true;
            IsPlayShowHide = true;
            IsPlayColor = true;
            IsPlaySound = false;
            IsPlayPic = false;
            IsPlayClipPlane = false;
            IsPlayCollision = false;
            IsPlayPosRot = true;
            IsClearClipPlane = true;
            IsAutoLoadChildAnimation = false;
            AutoKeyFrameLength = 20;
            IsAutoSave = true;
            IsSAAutoRecordInsState = false;
            PMIHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 000, 000);
            PMIDispColor = System.Windows.Media.Color.FromArgb(255, 000, 000, 000);
            PMIEnvelopeBackColor = System.Windows.Media.Color.FromArgb(255, 236, 236, 236);
            PMIEnvelopeFrameColor = System.Windows.Media.Color.FromArgb(255, 090, 090, 090);
            TagType = 2;
            MagneticlineHighLight = System.Windows.Media.Color.FromArgb(255, 255, 000, 000);
            MagneticlineDisplay = System.Windows.Media.Color.FromArgb(255, 192, 192, 192);
            IsShowHotSpot = true;
            IsShowLeader = true;
            ClipPlaneColor = System.Windows.Media.Color.FromArgb(255, 105, 105, 105);
            ClipLineColor = System.Windows.Media.Color.FromArgb(255, 000, 000, 000);
            CapColor = System.Windows.Media.Color.FromArgb(255, 070, 070, 070);
            UseTsl = true;
            UseCullFace = 0;
            strUpdate = false;
            Username = "";
            Department = "";
            Role = "";
            KeyFile = "";
            NoteHighlightColor = System.Windows.Media.Color.FromArgb(255, 255, 000, 000);
            NoteDispColor = System.Windows.Media.Color.FromArgb(255, 255, 000, 000);
            SaveUserNoteToSVL = true;
            UseInstanceProperty = true;
            UsePrototypeProperty = false;
            DesignerMode = EditMode.Designer;
            AsynLoadMesh = false;
            // Runs the FieldSize setter, which also updates the main camera if the control already
            // has a viewer.
            FieldSize = 77.396f;
            DefaultSpecularity = 200;
            SelectionEffect = 1;
            BackgroundTransparent = false;
            // These two are set last. Both switch the control's flags off, and the helpers they
            // call then find nothing to apply.
            UseBackImage = false;
            UseSkybox = false;
        }

        private void setNativeParameter(string property, bool value)
        {
            // bool.ToString yields "True"/"False", so the text is lowercased and the native side
            // always receives "true" or "false".
            M3DCLI.SParameters.SetParameter(property, value.ToString().ToLower());
        }

        private void setNativeParameter(string property, float value)
        {
            // Formats with the current culture, for example 0.5 becomes "0.5" or "0,5" depending
            // on the machine's decimal separator.
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        private void setNativeParameter(string property, int value)
        {
            M3DCLI.SParameters.SetParameter(property, value.ToString());
        }

        private void setNativeParameter(string property, string value)
        {
            M3DCLI.SParameters.SetParameter(property, value);
        }

        private void setNativeParameter(string property, System.Windows.Media.Color value)
        {
            // Converts through the ScRGB channels, which are linear floats rather than byte/255.
            // For example, R = 255 gives 1.0, but R = 128 gives about 0.216, not 0.5. ScA is
            // A/255.
            SyriNex.Color color = new SyriNex.Color( (float)value.ScR,(float)value.ScG,(float)value.ScB,(float)value.ScA);
            M3DCLI.SParameters.SetColor(property, color);
        }

        #region AppSettingsSection读取方法
        public static bool GetBool(AppSettingsSection sviewDesignerSetting, string key)
        {
            // A missing key gives false. A present key goes through bool.Parse, which accepts
            // "True" or "false" in any case with surrounding whitespace, but throws
            // FormatException for "1" or an empty string.
            if (sviewDesignerSetting.Settings[key] == null)
                return false;
            return bool.Parse(sviewDesignerSetting.Settings[key].Value ?? "false");
        }
        private static int GetInt(AppSettingsSection sviewDesignerSetting, string key)
        {
            // Missing and unparsable values both give 0, so a stored 0 cannot be told apart from
            // an absent key. For example, "abc" yields 0 without throwing.
            if (sviewDesignerSetting.Settings[key] == null)
                return 0;
            int ret = 0;
            if (int.TryParse(sviewDesignerSetting.Settings[key].Value, out ret))
            {
                return ret;
            }
            return 0;
        }
        private static string GetString(AppSettingsSection sviewDesignerSetting, string key)
        {
            // Never returns null: a missing key or a null value both become "".
            if (sviewDesignerSetting.Settings[key] == null)
                return "";
            return sviewDesignerSetting.Settings[key].Value ?? "";
        }
        private static float GetFloat(AppSettingsSection sviewDesignerSetting, string key)
        {
            // Unlike GetInt, a present but malformed value makes float.Parse throw
            // FormatException. Parsing follows the current culture, so the decimal separator
            // written by the culture-sensitive save must match the one used to read.
            if (sviewDesignerSetting.Settings[key] == null)
                return 0.0f;
            return float.Parse(sviewDesignerSetting.Settings[key].Value??"0.0");
        }
        #endregion

        #region 参数写入读入方法

        void WriteOptions(AppSettingsSection sviewFrameSetting, string keyName, string newValue)
        {
            // Adds the key when absent and otherwise overwrites it in place, so each key appears
            // once. Changes stay in memory until the Configuration is saved.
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
        /// 完成程序静态参数的加载
        /// </summary>
        /// <param name="configPath"></param>
        public static void LoadStaticSViewParameters(string configPath)
        {
            // The path is recorded first, so later instance loads and saves use it even when no
            // file exists.
            SViewDesignerParameters.ConfigPath = configPath;
            FileInfo fICfg = new FileInfo(SViewDesignerParameters.ConfigPath);
            // A missing file is seeded from SViewOption.cfg in the application folder. If that
            // default is also absent, nothing is loaded and the static values stay as they were.
            // CopyTo needs the target folder to exist.
            if (!fICfg.Exists)
            {
                // 创建新文件
                string defaultCfg = SViewDesignerParameters.GetAppDefaultWorkPath() + "\\SViewOption.cfg";
                FileInfo fDefault = new FileInfo(defaultCfg);
                if (fDefault.Exists)
                {
                    fDefault.CopyTo(configPath);
                    fICfg = new FileInfo(SViewDesignerParameters.ConfigPath);
                }
            }
            if (fICfg.Exists)
            {
                ExeConfigurationFileMap exeFileMap = new ExeConfigurationFileMap();
                exeFileMap.ExeConfigFilename = SViewDesignerParameters.ConfigPath;
                // The file is opened as a mapped exe configuration, so it must be valid .NET
                // configuration XML. Its appSettings section supplies the static keys.
                Configuration conf = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.None);
                if (conf.Sections["appSettings"] != null)
                {
                    SViewDesignerParameters.LoadBaseControlStaticParameter(conf.AppSettings);
                }
            }
        }
        /// <summary>
        /// 加载设计器选项页
        /// </summary>
        /// <param name="configPath"></param>
        public static void LoadStaticParameters(string configPath)
        {
            // Same flow as LoadStaticSViewParameters, except that a missing file is seeded from
            // SViewDesignerOption.cfg. Both methods read only the static values; instance options
            // wait for LoadParameters.
            SViewDesignerParameters.ConfigPath = configPath;
            FileInfo fICfg = new FileInfo(SViewDesignerParameters.ConfigPath);
            if (!fICfg.Exists)
            {
                // 创建新文件
                string defaultCfg = SViewDesignerParameters.GetAppDefaultWorkPath() + "\\SViewDesignerOption.cfg";
                FileInfo fDefault = new FileInfo(defaultCfg);
                if (fDefault.Exists)
                {
                    fDefault.CopyTo(configPath);
                    fICfg = new FileInfo(SViewDesignerParameters.ConfigPath);
                }
            }
            if (fICfg.Exists)
            {
                ExeConfigurationFileMap exeFileMap = new ExeConfigurationFileMap();
                exeFileMap.ExeConfigFilename = SViewDesignerParameters.ConfigPath;
                Configuration conf = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.None);
                if (conf.Sections["appSettings"] != null)
                {
                    SViewDesignerParameters.LoadBaseControlStaticParameter(conf.AppSettings);
                }
            }
        }
        public void LoadParameters()
        {
            // Needs ConfigPath from a static loader. With an empty path, a missing file or no
            // appSettings, it returns with every option unchanged and _sviewDesignerSetting unset,
            // and SaveBaseControlParameters then opens the file itself.
            if (!string.IsNullOrEmpty(SViewDesignerParameters.ConfigPath))
            {
                FileInfo fICfg = new FileInfo(SViewDesignerParameters.ConfigPath);
                if (fICfg.Exists)
                {
                    ExeConfigurationFileMap exeFileMap = new ExeConfigurationFileMap();
                    exeFileMap.ExeConfigFilename = SViewDesignerParameters.ConfigPath;
                    // The Configuration is kept so that SaveBaseControlParameters can later save
                    // the same object back to its file.
                    _sviewDesignerConfiguration = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.None);
                    if (_sviewDesignerConfiguration.Sections["appSettings"] != null)
                    {
                        _sviewDesignerSetting = _sviewDesignerConfiguration.AppSettings;
                        LoadBaseControlParameters();
                    }
                }
            }
        }

        public static void LoadBaseControlStaticParameter(AppSettingsSection sviewSetting)
        {
            // Through GetInt and GetBool, a missing strLanguage reads as 0 and a missing
            // Defaultlayout as false.
            SViewDesignerParameters.strLanguage = GetInt(sviewSetting, "strLanguage");
            SViewDesignerParameters.Defaultlayout = GetBool(sviewSetting, "Defaultlayout");
            // Also tells the native side the application's base directory.
            M3DCLI.SParameters.SetParameter("app_default_work_path", SViewDesignerParameters.GetAppDefaultWorkPath());

            // DesignerMode is not read from the file, although the save writes it; every static
            // load resets it to Designer.
            SViewDesignerParameters.DesignerMode = SViewDesignerParameters.EditMode.Designer;
        }

        /// <summary>
        /// 加载设计器选项：包括插件选项加载
        /// </summary>
        public void Load()
        {
            // Options are read before the seal paths are rebuilt. The language used for the seal
            // folders is the static one set earlier by a static loader.
            LoadParameters();

            // Both paths are reset to the Personal folder because setFilePath builds the 3D paths
            // on top of sealsCfg_3D's current value; without the reset a second Load would nest
            // them.
            sealsCfg = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            sealsCfg_3D = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // Clearing before LoadSealConfig keeps repeated Load calls from adding the same seals
            // twice.
            if (SealManager != null)
                SealManager.Clear();
            if (SealManager_3D != null)
                SealManager_3D.Clear();
            // propertyCfg holds a fixed path set at construction, so in practice PropertyTable is
            // cleared and reloaded on each Load.
            if (!string.IsNullOrEmpty(propertyCfg))
            {
                PropertyTable.Clear();
                LoadPropertyConfig();
            }
            // sealsCfg was just reset to the Personal folder, so seal loading is skipped only when
            // that folder lookup returns "".
            if (!string.IsNullOrEmpty(sealsCfg))
            {
                LoadSealConfig();
            }
        }

        /// <summary>
        /// 设计器配置的加载方法
        /// </summary>
        public void LoadBaseControlParameters()
        {
            // An empty section leaves every option as it was. Otherwise each key is read in turn
            // through the setters, which re-send values to native code and the control. Missing
            // bool keys read as false rather than as the property default, so a file without
            // LoadPMI turns PMI loading off.
            if (_sviewDesignerSetting.Settings.Count == 0)
                return;
            UseSpacePointData = GetBool(_sviewDesignerSetting, "UseSpacePointData");
            MergeFaceLevel = GetInt(_sviewDesignerSetting, "MergeFaceLevel");
            DrawBufferType = GetInt(_sviewDesignerSetting, "DrawDataBufferType");

            // DrawBufferType and OpenGlesVersion are forwarded explicitly here because their
            // setters only store the value.
            M3DCLI.SParameters.SetDrawDataBufferType(DrawBufferType);
            OpenGlesVersion = GetInt(_sviewDesignerSetting, "GLES");
            M3DCLI.SParameters.SetOpenGLVersion(OpenGlesVersion);
            // Also copies the GLES version into SViewParameters.OpenGlesVersion so that both
            // parameter holders agree.
            SViewParameters.OpenGlesVersion = OpenGlesVersion;//设计器接收演示器的
            UserCameraView1 = GetString(_sviewDesignerSetting, "UserCameraView1");
            UserCameraView2 = GetString(_sviewDesignerSetting, "UserCameraView2");
            UserCameraView3 = GetString(_sviewDesignerSetting, "UserCameraView3");
            UserCameraView4 = GetString(_sviewDesignerSetting, "UserCameraView4");
            UserCameraViewSavePosAndZoom = GetBool(_sviewDesignerSetting, "UserCameraViewSavePosAndZoom");
            //相机切换时间
            ChangeViewTimes = GetFloat(_sviewDesignerSetting, "ChangeViewTimes");
            // GetFloat gives 0 for a missing key, so a missing or non-positive ChangeViewTimes is
            // replaced by 1.0.
            if(ChangeViewTimes<=0)
            {
                ChangeViewTimes=1.0f;
            }
            bExampleFile = GetBool(_sviewDesignerSetting, "bExampleFile");
            bNetWorkDownLoad = GetBool(_sviewDesignerSetting, "bNetWorkDownLoad");
            strNetWorkDownLoadAddress = GetString(_sviewDesignerSetting, "strNetWorkDownLoadAddress");
            // The IsPreview and IsMultiSelect setters also write to the control.
            IsPreview = GetBool(_sviewDesignerSetting, "IsPreview");
            IsMultiSelect = GetBool(_sviewDesignerSetting, "IsMultiSelect");
            // Colors are stored as four space-separated bytes in A R G B order. A missing key
            // gives "", which splits into one part, so the current color is kept.
            HighLightColor = GetColor(GetString(_sviewDesignerSetting, "HighLightColor"), HighLightColor);
            BackgroudColor = GetColor(GetString(_sviewDesignerSetting, "BackgroudColor"), BackgroudColor);
            Coordinate = GetBool(_sviewDesignerSetting, "Coordinate");
            Browseframe = GetBool(_sviewDesignerSetting, "Browseframe");
            ShowBoundingBox = GetBool(_sviewDesignerSetting, "ShowBoundingBox");
            // Assigning RenderMode runs SetInitStatus and SetDrawMode on the control.
            RenderMode = GetInt(_sviewDesignerSetting, "RenderMode");
            Antialiasing = GetInt(_sviewDesignerSetting, "Antialiasing");
            // Antialiasing reaches the native side only through this explicit call.
            M3DCLI.SParameters.SetMsaaNum(Antialiasing);
            IsSearchAllHighlight = GetBool(_sviewDesignerSetting, "IsSearchAllHighlight");
            IsShowPartsInside = GetBool(_sviewDesignerSetting, "IsShowPartsInside");
            IsSemiTrans = GetBool(_sviewDesignerSetting, "IsSemiTrans");
            strMouseStyle = GetInt(_sviewDesignerSetting, "strMouseStyle");
            LogOutputMode = GetInt(_sviewDesignerSetting, "LogOutputMode");
            LogLevel = GetInt(_sviewDesignerSetting, "LogLevel");
            OnlyLoadAssy = GetBool(_sviewDesignerSetting, "OnlyLoadAssy");
            LoadExternInfo = GetBool(_sviewDesignerSetting, "LoadExternInfo");
            LoadBoundaryLine = GetBool(_sviewDesignerSetting, "LoadBoundaryLine");
            LoadPMI = GetBool(_sviewDesignerSetting, "LoadPMI");
            LoadView = GetBool(_sviewDesignerSetting, "LoadView");
            // PlaySpeed and CollisionDelay have no fallback, so a missing key sets them to 0.
            PlaySpeed = GetFloat(_sviewDesignerSetting, "PlaySpeed");
            CollisionDelay = GetFloat(_sviewDesignerSetting, "CollisionDelay");
            IsStopPlayAfterCollision = GetBool(_sviewDesignerSetting, "IsStopPlayAfterCollision");
            IsPlayScene = GetBool(_sviewDesignerSetting, "IsPlayScene");
            IsPlayShowHide = GetBool(_sviewDesignerSetting, "IsPlayShowHide");
            IsPlayColor = GetBool(_sviewDesignerSetting, "IsPlayColor");
            IsPlaySound = GetBool(_sviewDesignerSetting, "IsPlaySound");
            IsPlayPic = GetBool(_sviewDesignerSetting, "IsPlayPic");
            IsPlayClipPlane = GetBool(_sviewDesignerSetting, "IsPlayClipPlane");
            IsPlayCollision = GetBool(_sviewDesignerSetting, "IsPlayCollision");
            IsPlayPosRot = GetBool(_sviewDesignerSetting, "IsPlayPosRot");
            IsClearClipPlane = GetBool(_sviewDesignerSetting, "IsClearClipPlane");
            IsAutoLoadChildAnimation = GetBool(_sviewDesignerSetting, "IsAutoLoadChildAnimation");
            AutoKeyFrameLength = GetInt(_sviewDesignerSetting, "AutoKeyFrameLength");
            IsAutoSave = GetBool(_sviewDesignerSetting, "IsAutoSave");
            // This option alone has a presence check, so a file without the key keeps the current
            // IsSAAutoRecordInsState instead of forcing false.
            if (_sviewDesignerSetting.Settings["IsSAAutoRecordInsState"] != null)
                IsSAAutoRecordInsState = GetBool(_sviewDesignerSetting, "IsSAAutoRecordInsState");
            PMIHighlightColor = GetColor(GetString(_sviewDesignerSetting, "PMIHighlightColor"), PMIHighlightColor);
            PMIDispColor = GetColor(GetString(_sviewDesignerSetting, "PMIDispColor"), PMIDispColor);
            PMIEnvelopeBackColor = GetColor(GetString(_sviewDesignerSetting, "PMIEnvelopeBackColor"), PMIEnvelopeBackColor);
            PMIEnvelopeFrameColor = GetColor(GetString(_sviewDesignerSetting, "PMIEnvelopeFrameColor"), PMIEnvelopeFrameColor);
            TagType = GetInt(_sviewDesignerSetting, "TagType");
            M3DCLI.SParameters.SetTagType(TagType);
            MagneticlineHighLight = GetColor(GetString(_sviewDesignerSetting, "MagneticlineHighLight"), MagneticlineHighLight);
            MagneticlineDisplay = GetColor(GetString(_sviewDesignerSetting, "MagneticlineDisplay"), MagneticlineDisplay);
            IsShowHotSpot = GetBool(_sviewDesignerSetting, "IsShowHotSpot");
            IsShowTrochoid = GetBool(_sviewDesignerSetting, "IsShowTrochoid");
            IsShowLeader = GetBool(_sviewDesignerSetting, "IsShowLeader");
            ClipPlaneColor = GetColor(GetString(_sviewDesignerSetting, "ClipPlaneColor"), ClipPlaneColor);
            ClipLineColor = GetColor(GetString(_sviewDesignerSetting, "ClipLineColor"), ClipLineColor);
            CapColor = GetColor(GetString(_sviewDesignerSetting, "CapColor"), CapColor);
            UseTsl = GetBool(_sviewDesignerSetting, "UseTsl");
            UseCullFace = GetInt(_sviewDesignerSetting, "UseCullFace");
            strUpdate = GetBool(_sviewDesignerSetting, "strUpdate");
            Username = GetString(_sviewDesignerSetting, "Username");
            Department = GetString(_sviewDesignerSetting, "Department");
            Role = GetString(_sviewDesignerSetting, "Role");
            KeyFile = GetString(_sviewDesignerSetting, "KeyFile");
            NoteHighlightColor = GetColor(GetString(_sviewDesignerSetting, "NoteHighlightColor"), NoteHighlightColor);
            NoteDispColor = GetColor(GetString(_sviewDesignerSetting, "NoteDispColor"), NoteDispColor);
            SaveUserNoteToSVL = GetBool(_sviewDesignerSetting, "SaveUserNoteToSVL");
            RemoveMode = GetInt(_sviewDesignerSetting, "RemoveMode");
            RemoveSize = GetInt(_sviewDesignerSetting, "RemoveSize");
            // Gradient colors are stored as four floats in R G B A order, the order the save
            // writes, for example "0.25 0.63 1 1". Any part count other than four keeps the
            // current color. Four parts with a non-number make float.Parse throw.
            string[] topColorParts = GetString(_sviewDesignerSetting, "BackgroundTopColor").Split(' ');
            if (topColorParts.Count() == 4)
            {
                this.BackgroudTopColor = new SyriNex.Color(float.Parse(topColorParts.First()), float.Parse(topColorParts[1]),
                    float.Parse(topColorParts[2]), float.Parse(topColorParts.Last()));
            }
            string[] bottomColorParts = GetString(_sviewDesignerSetting, "BackgroundBottomColor").Split(' ');
            if (bottomColorParts.Count() == 4)
            {
                this.BackgroudBottomColor = new SyriNex.Color(float.Parse(bottomColorParts.First()), float.Parse(bottomColorParts[1]),
                    float.Parse(bottomColorParts[2]), float.Parse(bottomColorParts.Last()));
            }
            VerticalAxis = GetString(_sviewDesignerSetting, "VerticalAxis");
            KeyBoard = GetString(_sviewDesignerSetting, "KeyBoard");
            // For watermark, background image and skybox, the flag is set before the file name.
            // When the name arrives, the matching Set helper then finds the flag already on and
            // applies it.
            UseWaterMark = GetBool(_sviewDesignerSetting, "UseWaterMark");
            WaterMarkFile = GetString(_sviewDesignerSetting, "WaterMarkFile");
            UseBackImage = GetBool(_sviewDesignerSetting, "UseBackImage");
            BackgroundImage = GetString(_sviewDesignerSetting, "BackgroundImage");
            UseSkybox = GetBool(_sviewDesignerSetting, "UseSkybox");
            SkyboxName = GetString(_sviewDesignerSetting, "SkyboxName");

            UsePrototypeProperty = GetBool(_sviewDesignerSetting, "UsePrototypeProperty");
            UseInstanceProperty = GetBool(_sviewDesignerSetting, "UseInstanceProperty");

            UsePickRadius = GetBool(_sviewDesignerSetting, "UsePickRadius");
            PickRadius = GetFloat(_sviewDesignerSetting, "PickRadius");
            AutoSaveType = GetInt(_sviewDesignerSetting, "AutoSaveType");
            AutoSaveTimeSpan = GetInt(_sviewDesignerSetting, "AutoSaveTimeSpan");
            AsynLoadMesh = GetBool(_sviewDesignerSetting, "AsynLoadMesh");

            // A missing or non-positive FieldSize falls back to 77.396 before the setter updates
            // the camera.
            float fieldSize = GetFloat(_sviewDesignerSetting, "FieldSize");
            FieldSize = fieldSize > 0 ? fieldSize : 77.396f;
            DefaultSpecularity = GetInt(_sviewDesignerSetting, "DefaultSpecularity");
            // A missing SelectionEffect reads as 0, which the setter turns into 1.
            SelectionEffect = GetInt(_sviewDesignerSetting, "SelectionEffect");
            BackgroundTransparent = GetBool(_sviewDesignerSetting, "BackgroundTransparent");
            // The key name IsCheckErrorPoint differs from the property name CheckErrorPoint; the
            // save uses the same key.
            CheckErrorPoint = GetBool(_sviewDesignerSetting, "IsCheckErrorPoint");
        }
        /// <summary>
        /// 处理颜色
        /// </summary>
        /// <param name="strColor"></param>
        /// <returns></returns>
        private System.Windows.Media.Color GetColor(string strColor)
        {
            // Returns transparent black, with all channels 0, unless the string has exactly four
            // parts. Each part must be a byte from 0 to 255 or byte.Parse throws. For example,
            // "255 255 0 0" gives opaque red, since A comes first.
            System.Windows.Media.Color tempColor = new System.Windows.Media.Color();
            string[] colorParts = strColor.Split(' ');
            if (colorParts.Count() == 4)
            {
                tempColor.A = byte.Parse(colorParts.First());
                tempColor.R = byte.Parse(colorParts[1]);
                tempColor.G = byte.Parse(colorParts[2]);
                tempColor.B = byte.Parse(colorParts.Last());
            }
            return tempColor;
        }
        private System.Windows.Media.Color GetColor(string strColor, System.Windows.Media.Color defaultColor)
        {
            // Only the part count is checked, so "a b c d" still reaches byte.Parse and throws
            // instead of returning defaultColor.
            return strColor.Split(' ').Count() == 4 ? GetColor(strColor) : defaultColor;
        }
        /// <summary>
        /// 处理颜色
        /// </summary>
        /// <param name="strColor"></param>
        /// <returns></returns>
        private SyriNex.Color GetSharpColor(string strColor)
        {
            // Parses four floats in R G B A order into a SyriNex.Color, or returns a
            // default-constructed color when the part count is not four.
            SyriNex.Color sharpColor = new SyriNex.Color();
            string[] colorParts = strColor.Split(' ');
            if (colorParts.Count() == 4)
            {
                sharpColor = new SyriNex.Color(float.Parse(colorParts.First()), float.Parse(colorParts[1]),
                    float.Parse(colorParts[2]), float.Parse(colorParts.Last()));
            }
            return sharpColor;
        }

        private string GetColorString(System.Windows.Media.Color color)
        {
            // Writes A R G B as decimal bytes separated by spaces. For example, the default
            // background gives "255 220 220 220", the format GetColor reads back.
            return string.Format("{0} {1} {2} {3}", color.A, color.R, color.G, color.B);
        }
        /// <summary>
        /// 保存设计器选项：包括插件选项加载
        /// </summary>
        public void SaveBaseControlParameters()
        {
            // Without a control nothing is saved, including the property and seal files.
            if (this.SViewControl == null)
                return;
            // When LoadParameters did not open the file, the method opens ConfigPath directly, and
            // the save below writes to that path.
            if (_sviewDesignerSetting == null)
            {
                ExeConfigurationFileMap exeFileMap = new ExeConfigurationFileMap();
                exeFileMap.ExeConfigFilename = SViewDesignerParameters.ConfigPath;
                _sviewDesignerConfiguration = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.None);
                _sviewDesignerSetting = _sviewDesignerConfiguration.AppSettings;
            }
            // strLanguage and Defaultlayout are written here but read back only by the static
            // loader, not by LoadBaseControlParameters.
            WriteOptions(_sviewDesignerSetting, "strLanguage", strLanguage.ToString());
            WriteOptions(_sviewDesignerSetting, "DrawDataBufferType", DrawBufferType.ToString());
            WriteOptions(_sviewDesignerSetting, "GLES", OpenGlesVersion.ToString());
            WriteOptions(_sviewDesignerSetting, "UseSpacePointData", UseSpacePointData.ToString());
            WriteOptions(_sviewDesignerSetting, "MergeFaceLevel", MergeFaceLevel.ToString());
            WriteOptions(_sviewDesignerSetting, "bExampleFile", bExampleFile.ToString());
            WriteOptions(_sviewDesignerSetting, "bNetWorkDownLoad", bNetWorkDownLoad.ToString());
            WriteOptions(_sviewDesignerSetting, "strNetWorkDownLoadAddress", strNetWorkDownLoadAddress);
            WriteOptions(_sviewDesignerSetting, "IsPreview", IsPreview.ToString());
            WriteOptions(_sviewDesignerSetting, "IsMultiSelect", IsMultiSelect.ToString());
            WriteOptions(_sviewDesignerSetting, "Defaultlayout", Defaultlayout.ToString());
            WriteOptions(_sviewDesignerSetting, "HighLightColor", GetColorString(this.HighLightColor));
            WriteOptions(_sviewDesignerSetting, "BackgroudColor", GetColorString(this.BackgroudColor));
            WriteOptions(_sviewDesignerSetting, "Coordinate", Coordinate.ToString());
            WriteOptions(_sviewDesignerSetting, "Browseframe", Browseframe.ToString());
            WriteOptions(_sviewDesignerSetting, "ShowBoundingBox", ShowBoundingBox.ToString());
            WriteOptions(_sviewDesignerSetting, "RenderMode", RenderMode.ToString());
            WriteOptions(_sviewDesignerSetting, "Antialiasing", Antialiasing.ToString());
            WriteOptions(_sviewDesignerSetting, "IsSearchAllHighlight", IsSearchAllHighlight.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowPartsInside", IsShowPartsInside.ToString());
            WriteOptions(_sviewDesignerSetting, "IsSemiTrans", IsSemiTrans.ToString());
            WriteOptions(_sviewDesignerSetting, "strMouseStyle", strMouseStyle.ToString());
            WriteOptions(_sviewDesignerSetting, "LogOutputMode", LogOutputMode.ToString());
            WriteOptions(_sviewDesignerSetting, "LogLevel", LogLevel.ToString());
            WriteOptions(_sviewDesignerSetting, "OnlyLoadAssy", OnlyLoadAssy.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadExternInfo", LoadExternInfo.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadBoundaryLine", LoadBoundaryLine.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadPMI", LoadPMI.ToString());
            WriteOptions(_sviewDesignerSetting, "LoadView", LoadView.ToString());
            WriteOptions(_sviewDesignerSetting, "PlaySpeed", PlaySpeed.ToString());
            WriteOptions(_sviewDesignerSetting, "CollisionDelay", CollisionDelay.ToString());
            WriteOptions(_sviewDesignerSetting, "IsStopPlayAfterCollision", IsStopPlayAfterCollision.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayScene", IsPlayScene.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayShowHide", IsPlayShowHide.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayColor", IsPlayColor.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlaySound", IsPlaySound.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayPic", IsPlayPic.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayClipPlane", IsPlayClipPlane.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayCollision", IsPlayCollision.ToString());
            WriteOptions(_sviewDesignerSetting, "IsPlayPosRot", IsPlayPosRot.ToString());
            WriteOptions(_sviewDesignerSetting, "IsClearClipPlane", IsClearClipPlane.ToString());
            WriteOptions(_sviewDesignerSetting, "IsAutoLoadChildAnimation", IsAutoLoadChildAnimation.ToString());
            WriteOptions(_sviewDesignerSetting, "AutoKeyFrameLength", AutoKeyFrameLength.ToString());
            WriteOptions(_sviewDesignerSetting, "IsAutoSave", IsAutoSave.ToString());
            WriteOptions(_sviewDesignerSetting, "IsSAAutoRecordInsState", IsSAAutoRecordInsState.ToString());
            WriteOptions(_sviewDesignerSetting, "PMIHighlightColor", GetColorString(PMIHighlightColor));
            WriteOptions(_sviewDesignerSetting, "PMIDispColor", GetColorString(PMIDispColor));
            WriteOptions(_sviewDesignerSetting, "PMIEnvelopeBackColor", GetColorString(PMIEnvelopeBackColor));
            WriteOptions(_sviewDesignerSetting, "PMIEnvelopeFrameColor", GetColorString(PMIEnvelopeFrameColor));
            WriteOptions(_sviewDesignerSetting, "TagType", TagType.ToString());
            WriteOptions(_sviewDesignerSetting, "MagneticlineHighLight", GetColorString(MagneticlineHighLight));
            WriteOptions(_sviewDesignerSetting, "MagneticlineDisplay", GetColorString(MagneticlineDisplay));
            WriteOptions(_sviewDesignerSetting, "IsShowHotSpot", IsShowHotSpot.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowTrochoid", IsShowTrochoid.ToString());
            WriteOptions(_sviewDesignerSetting, "IsShowLeader", IsShowLeader.ToString());
            WriteOptions(_sviewDesignerSetting, "ClipPlaneColor", GetColorString(ClipPlaneColor));
            WriteOptions(_sviewDesignerSetting, "ClipLineColor", GetColorString(ClipLineColor));
            WriteOptions(_sviewDesignerSetting, "CapColor", GetColorString(CapColor));
            WriteOptions(_sviewDesignerSetting, "UseTsl", UseTsl.ToString());
            WriteOptions(_sviewDesignerSetting, "UseCullFace", UseCullFace.ToString());
            WriteOptions(_sviewDesignerSetting, "strUpdate", strUpdate.ToString());
            WriteOptions(_sviewDesignerSetting, "Username", Username);
            WriteOptions(_sviewDesignerSetting, "Department", Department);
            WriteOptions(_sviewDesignerSetting, "Role", Role);
            WriteOptions(_sviewDesignerSetting, "KeyFile", KeyFile);
            WriteOptions(_sviewDesignerSetting, "NoteHighlightColor", GetColorString(NoteHighlightColor));
            WriteOptions(_sviewDesignerSetting, "NoteDispColor", GetColorString(NoteDispColor));
            WriteOptions(_sviewDesignerSetting, "SaveUserNoteToSVL", SaveUserNoteToSVL.ToString());
            WriteOptions(_sviewDesignerSetting, "RemoveMode", RemoveMode.ToString());
            WriteOptions(_sviewDesignerSetting, "RemoveSize", RemoveSize.ToString());
            WriteOptions(_sviewDesignerSetting, "UserCameraView1", UserCameraView1);
            WriteOptions(_sviewDesignerSetting, "UserCameraView2", UserCameraView2);
            WriteOptions(_sviewDesignerSetting, "UserCameraView3", UserCameraView3);
            WriteOptions(_sviewDesignerSetting, "UserCameraView4", UserCameraView4);
            WriteOptions(_sviewDesignerSetting, "UserCameraViewSavePosAndZoom", UserCameraViewSavePosAndZoom.ToString());
            WriteOptions(_sviewDesignerSetting, "ChangeViewTimes", ChangeViewTimes.ToString());
            WriteOptions(_sviewDesignerSetting, "DesignerMode", DesignerMode.ToString());
            // Each gradient color is written as its four float fields in R G B A order with
            // culture-dependent formatting, matching the split in LoadBaseControlParameters.
            SyriNex.Color color = this.BackgroudTopColor;
            string topColorText = color.m_r + " " + color.m_g + " " + color.m_b + " " + color.m_a;
            WriteOptions(_sviewDesignerSetting, "BackgroundTopColor", topColorText);
            color = this.BackgroudBottomColor;
            string bottomColorText = color.m_r + " " + color.m_g + " " + color.m_b + " " + color.m_a;
            WriteOptions(_sviewDesignerSetting, "BackgroundBottomColor", bottomColorText);
            // ToString on VerticalAxis and KeyBoard requires them to be non-null. GetString and
            // the "" initializers keep them so unless a caller assigns null.
            WriteOptions(_sviewDesignerSetting, "VerticalAxis", this.VerticalAxis.ToString());
            WriteOptions(_sviewDesignerSetting, "KeyBoard", this.KeyBoard.ToString());
            WriteOptions(_sviewDesignerSetting, "UseBackImage", this.UseBackImage.ToString());
            // Names are written as stored, even while their Use flag is off, so turning the option
            // on again after a restart brings back the same file.
            WriteOptions(_sviewDesignerSetting, "BackgroundImage", this._backgroundImage);
            WriteOptions(_sviewDesignerSetting, "UseSkybox", this.UseSkybox.ToString());
            WriteOptions(_sviewDesignerSetting, "SkyboxName", this._skyboxName);
            WriteOptions(_sviewDesignerSetting, "UseWaterMark", this.UseWaterMark.ToString());
            WriteOptions(_sviewDesignerSetting, "WaterMarkFile", this.WaterMarkFile);
            WriteOptions(_sviewDesignerSetting, "UsePrototypeProperty", this.UsePrototypeProperty.ToString());
            WriteOptions(_sviewDesignerSetting, "UseInstanceProperty", this.UseInstanceProperty.ToString());

            // These four write the backing fields directly. Since the matching getters only return
            // those fields, the values equal the properties.
            WriteOptions(_sviewDesignerSetting, "UsePickRadius", this.usePickRadius.ToString());
            WriteOptions(_sviewDesignerSetting, "PickRadius", this.pickRadius.ToString());
            WriteOptions(_sviewDesignerSetting, "AutoSaveType", this.autoSaveType.ToString());
            WriteOptions(_sviewDesignerSetting, "AutoSaveTimeSpan", this.autoSaveTimeSpan.ToString());

            WriteOptions(_sviewDesignerSetting, "AsynLoadMesh", this.AsynLoadMesh.ToString());

            WriteOptions(_sviewDesignerSetting, "FieldSize", this.FieldSize.ToString());
            WriteOptions(_sviewDesignerSetting, "DefaultSpecularity", this.DefaultSpecularity.ToString());
            WriteOptions(_sviewDesignerSetting, "SelectionEffect", this.SelectionEffect.ToString());
            WriteOptions(_sviewDesignerSetting, "BackgroundTransparent", this.BackgroundTransparent.ToString());
            WriteOptions(_sviewDesignerSetting, "IsCheckErrorPoint", this.CheckErrorPoint.ToString());

            // Save writes back to the file the configuration was opened from. When that differs
            // from the current ConfigPath, for example after ConfigPath changed between load and
            // save, SaveAs writes to the new path instead.
            if (_sviewDesignerConfiguration.FilePath == SViewDesignerParameters.ConfigPath)
            {
                this._sviewDesignerConfiguration.Save(ConfigurationSaveMode.Full);
            }
            else
            {
                _sviewDesignerConfiguration.SaveAs(SViewDesignerParameters.ConfigPath);
            }
            //联动设计器中的印章库设置面板,用于刷新印章库设置UI
            if (SignetUILoadedEvent != null)
            {
                // Raised after the cfg is saved, so the handler sees the updated options. It runs
                // before the property and seal files are rewritten.
                SignetUILoadedEvent(_sViewControl);
            }

            // These three writes run last. The two seal savers use the paths built by setFilePath,
            // so Load must have run before saving; otherwise the seal folder path is still null.
            this.SavePropertyConfig();
            this.SaveSealConfig();
            this.SaveSeal3DConfig();
        }

        #endregion

        #region 属性树配置项

        /// <summary>
        /// 属性树配置文件
        /// </summary>
        private string propertyCfg = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "TalraTo\\SView Designer\\SViewDesignerProperty.cfg");
        /// <summary>
        /// 属性树Item字段
        /// </summary>
        private List<string> _propertyTable = new List<string>();
        /// <summary>
        /// 获取属性树配置
        /// </summary>
        public void LoadPropertyConfig()
        {
            //初始化
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(propertyCfg);
            // A missing file is seeded from SViewDesignerProperty.cfg in the application folder.
            // The copy needs the designer folder to exist, and if neither file exists the list is
            // left as it is.
            if (!fileInfo.Exists)
            {
                // 创建新文件
                string defaultCfg = GetAppDefaultWorkPath() + "\\SViewDesignerProperty.cfg";
                FileInfo fDefault = new FileInfo(defaultCfg);
                if (fDefault.Exists)
                {
                    fDefault.CopyTo(propertyCfg);
                    fileInfo = new FileInfo(propertyCfg);
                }
            }
            //读取
            if (fileInfo.Exists)
            {
                // Each line, blank lines included, becomes one entry appended to whatever
                // PropertyTable already holds. Load clears the list first, so repeated loads do
                // not duplicate entries.
                string[] lines = System.IO.File.ReadAllLines(propertyCfg);
                foreach (var line in lines)
                {
                    PropertyTable.Add(line);
                }
            }
        }
        /// <summary>
        /// 保存属性树配置
        /// </summary>
        private void SavePropertyConfig()
        {
            // FileMode.Create truncates an existing file, so afterwards the file holds exactly the
            // current list, one entry per line. An empty list leaves an empty file.
            System.IO.FileStream fileStream = new System.IO.FileStream(propertyCfg, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fileStream);

            foreach (var item in PropertyTable)
            {
                sw.WriteLine(item);
            }
            sw.Flush();
            sw.Close();
            fileStream.Close();
        }

        #endregion 属性树配置项

        #region 印章库配置项

        /// <summary>
        /// 印章库管理
        /// </summary>
        private SSealManager _sealManager = new SSealManager();
        /// <summary>
        /// 静态印章库管理
        /// </summary>
        private SSealManager_3D _sealManager_3D = new SSealManager_3D();

        /// <summary>
        /// 获取印章库配置
        /// </summary>
        private void LoadSealConfig()
        {
            //获取印章路径信息
            setFilePath();
            //获取内容
            GetSealData();
            // setFilePath must run first because both readers use the paths it sets for the 2D and
            // 3D libraries.
            GetSealData_3D();
        }

        public bool ShadowMapEnable
        {
            get { return shadowMapEnable; }
            set { shadowMapEnable = value;
            // Forwarded as the native shadowMapEnable string. Like the SSAO values, it is not
            // loaded or saved here.
            setNativeParameter("shadowMapEnable",shadowMapEnable);
            }
        }

        public bool UseGroundGrid
        {
            get { return useGroundGrid; }
            set
            {
                // Shares the native useGroundGrid key with IsShowGrid, so the last of the two
                // setters to run decides what the native side sees.
                useGroundGrid = value;
                setNativeParameter("useGroundGrid", useGroundGrid);
            }
        }

         /// <summary>
        /// 文物模型展示，实例模型后展示模型的非原始视角，先通过派发小标签进行控制，后面在进行相关更改
        /// </summary>
        public bool IsConRotate
        {
            get { return _isConRotate; }
            set { _isConRotate = value; 
                // Forwarded as native isConRotate. setDefault sends false.
                setNativeParameter("isConRotate",this.IsConRotate); }
        }
        /// <summary>
        /// 设置路径信息
        /// </summary>
        private void setFilePath()
        {
            // With strLanguage 0 in a 64-bit process this gives sealPath = Personal\<designer
            // folder>\64\Seals and sealsCfg = ...\64\Seals\SealsData.xml. Any other language uses
            // Seals_ENG instead.
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string bit = System.Environment.Is64BitProcess ? "64" : "32";
            sealPath = System.IO.Path.Combine(folderPath, "TalraTo\\SView Designer", bit);
            sealsCfg = System.IO.Path.Combine(folderPath, "TalraTo\\SView Designer", bit);

            string sealsPath = strLanguage == 0 ? "Seals" : "Seals_ENG";
            sealPath = System.IO.Path.Combine(sealPath, sealsPath);

            sealsCfg = System.IO.Path.Combine(sealsCfg, sealsPath, "SealsData.xml");

            // Unlike the 2D paths, these start from sealsCfg_3D rather than folderPath. They come
            // out right only while sealsCfg_3D still holds the Personal folder, as Load ensures,
            // giving ...\64\Seals_3D and ...\Seals_3D\SealsData_3D.xml.
            sealPath_3D = System.IO.Path.Combine(sealsCfg_3D, "TalraTo\\SView Designer", bit);
            sealsCfg_3D = System.IO.Path.Combine(sealsCfg_3D, "TalraTo\\SView Designer", bit);

            string sealsPath_3D = strLanguage == 0 ? "Seals_3D" : "Seals_ENG_3D";
            sealPath_3D = System.IO.Path.Combine(sealPath_3D, sealsPath_3D);

            sealsCfg_3D = System.IO.Path.Combine(sealsCfg_3D, sealsPath_3D, "SealsData_3D.xml");
        }
        /// <summary>
        /// 获取印章库中内容
        /// </summary>
        private void GetSealData()
        {
            // A missing file is skipped without error, leaving SealManager as Load cleared it.
            if (!System.IO.File.Exists(sealsCfg))
                return;
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;//忽略文档里面的注释
            using (XmlReader reader = XmlReader.Create(sealsCfg, settings))
            {
                xmlDoc.Load(reader);
            }
            //获取根节点的所有子节点
            XmlNodeList nodeList = xmlDoc.SelectNodes("SealsData/SealsList/Seal");
            // Only Seal elements under SealsData/SealsList are read. A missing attribute comes
            // back from GetAttribute as "" rather than null.
            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    SealModel item = new SealModel();
                    //将节点转换为元素，便于得到节点的属性值
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        item.Name = element.GetAttribute("Name");
                        item.SealPath = element.GetAttribute("Path");
                        item.DefaultPicture = element.GetAttribute("DefaultPicture");
                        // The icon is resolved against the seal folder; for example Path "a.png"
                        // becomes sealPath\a.png. SealPath keeps the relative form for saving, and
                        // a rooted Path is used as-is by Path.Combine.
                        item.SetIcon(System.IO.Path.Combine(sealPath, item.SealPath));
                        SealManager.Add(item);
                    }
                }

            }
        }
        /// <summary>
        /// 获取印章库中内容
        /// </summary>
        private void GetSealData_3D()
        {
            // Mirrors GetSealData for the 3D library, with icons resolved against sealPath_3D and
            // items added to SealManager_3D.
            if (!System.IO.File.Exists(sealsCfg_3D))
                return;
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;//忽略文档里面的注释
            using (XmlReader reader = XmlReader.Create(sealsCfg_3D, settings))
            {
                xmlDoc.Load(reader);
            }
            //获取根节点的所有子节点
            XmlNodeList nodeList = xmlDoc.SelectNodes("SealsData/SealsList/Seal");
            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    SealModel_3D item = new SealModel_3D();
                    //将节点转换为元素，便于得到节点的属性值
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        item.Name = element.GetAttribute("Name");
                        item.SealPath = element.GetAttribute("Path");
                        item.DefaultPicture = element.GetAttribute("DefaultPicture");
                        item.SetIcon(System.IO.Path.Combine(sealPath_3D, item.SealPath));
                        SealManager_3D.Add(item);
                    }
                }

            }
        }

        #region 保存印章库
        /// <summary>
        /// 保存印章库配置
        /// </summary>
        private void SaveSealConfig()
        {
            // Creates the seal folder so that xmlDoc.Save can write into it.
            if (!System.IO.Directory.Exists(sealPath))
                System.IO.Directory.CreateDirectory(sealPath);
            XmlDocument xmlDoc = new XmlDocument();
            //如果xml不存在目录节点
            if (!System.IO.File.Exists(sealsCfg))
            {
                // A new file gets a declaration naming GB2312, a SealsData root with Version 1.0
                // and the current time as Date, and one Seal element per non-null seal in
                // FirstGeneration.
                XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "GB2312", "no");
                xmlDoc.AppendChild(node);
                XmlElement rootElement = xmlDoc.CreateElement("SealsData");
                rootElement.SetAttribute("Version", "1.0");
                rootElement.SetAttribute("Date", System.DateTime.Now.ToString());
                XmlElement nodeElement = xmlDoc.CreateElement("SealsList");
                //创建属性
                foreach (var seal in SealManager.FirstGeneration)
                {
                    if (seal != null)
                    {
                        XmlElement ele = xmlDoc.CreateElement("Seal");
                        ele.SetAttribute("Name", seal.Name);
                        ele.SetAttribute("Path", seal.SealPath);
                        ele.SetAttribute("DefaultPicture", seal.DefaultPicture);
                        nodeElement.AppendChild(ele);
                    }
                }
                rootElement.AppendChild(nodeElement);
                xmlDoc.AppendChild(rootElement);
            }
                //如果xml存在目录节点
            else
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(sealsCfg, settings))
                {
                    xmlDoc.Load(reader);
                }
                // For an existing file, the root and its Version and Date attributes are kept, and
                // only SealsList is emptied and refilled. SelectSingleNode returns null when
                // SealsList is missing, so the file must contain that element.
                XmlNode nodeRoot = xmlDoc.SelectSingleNode("SealsData/SealsList");
                nodeRoot.RemoveAll();//清除顶级节点下的所有子包括属性
                //创建属性
                foreach (var seal in SealManager.FirstGeneration)
                {
                    if (seal != null)
                    {
                        XmlElement ele = xmlDoc.CreateElement("Seal");
                        ele.SetAttribute("Name", seal.Name);
                        ele.SetAttribute("Path", seal.SealPath);
                        ele.SetAttribute("DefaultPicture", seal.DefaultPicture);
                        nodeRoot.AppendChild(ele);
                    }
                }
            }
            // The whole document is written back, so the file ends up listing exactly the non-null
            // FirstGeneration seals.
            xmlDoc.Save(sealsCfg);
        }

        /// <summary>
        /// 保存印章库配置
        /// </summary>
        private void SaveSeal3DConfig()
        {
            // Same steps as SaveSealConfig for the 3D library, using sealPath_3D, sealsCfg_3D and
            // SealManager_3D.
            if (!System.IO.Directory.Exists(sealPath_3D))
                System.IO.Directory.CreateDirectory(sealPath_3D);
            XmlDocument xmlDoc = new XmlDocument();
            //如果xml不存在目录节点
            if (!System.IO.File.Exists(sealsCfg_3D))
            {
                XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "GB2312", "no");
                xmlDoc.AppendChild(node);
                XmlElement rootElement = xmlDoc.CreateElement("SealsData");
                rootElement.SetAttribute("Version", "1.0");
                rootElement.SetAttribute("Date", System.DateTime.Now.ToString());
                XmlElement nodeElement = xmlDoc.CreateElement("SealsList");
                //创建属性
                foreach (var seal in SealManager_3D.FirstGeneration)
                {
                    if (seal != null)
                    {
                        XmlElement ele = xmlDoc.CreateElement("Seal");
                        ele.SetAttribute("Name", seal.Name);
                        ele.SetAttribute("Path", seal.SealPath);
                        ele.SetAttribute("DefaultPicture", seal.DefaultPicture);
                        nodeElement.AppendChild(ele);
                    }
                }
                rootElement.AppendChild(nodeElement);
                xmlDoc.AppendChild(rootElement);
            }
                //如果xml存在目录节点
            else
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(sealsCfg_3D, settings))
                {
                    xmlDoc.Load(reader);
                }
                // The existing SealsData_3D.xml must contain SealsData/SealsList, or nodeRoot is
                // null.
                XmlNode nodeRoot = xmlDoc.SelectSingleNode("SealsData/SealsList");
                nodeRoot.RemoveAll();//清除顶级节点下的所有子包括属性
                //创建属性
                foreach (var seal in SealManager_3D.FirstGeneration)
                {
                    if (seal != null)
                    {
                        XmlElement ele = xmlDoc.CreateElement("Seal");
                        ele.SetAttribute("Name", seal.Name);
                        ele.SetAttribute("Path", seal.SealPath);
                        ele.SetAttribute("DefaultPicture", seal.DefaultPicture);
                        nodeRoot.AppendChild(ele);
                    }
                }
            }
            xmlDoc.Save(sealsCfg_3D);
        }
        #endregion 保存印章库

        #endregion 印章库配置项

        public bool CheckErrorPoint
        {
            get { return _checkErrorPoint; }
            // Forwarded with the dedicated SetCheckErrorPoint, and loaded and saved under the
            // IsCheckErrorPoint key.
            set { _checkErrorPoint = value;
            M3DCLI.SParameters.SetCheckErrorPoint(_checkErrorPoint);
            }
        }

        /// <summary>
        /// Starts false. setDefault does not assign it, so the native side receives it only when
        /// the property is set, for example by LoadBaseControlParameters.
        /// </summary>
        private bool _checkErrorPoint;
    }
}
