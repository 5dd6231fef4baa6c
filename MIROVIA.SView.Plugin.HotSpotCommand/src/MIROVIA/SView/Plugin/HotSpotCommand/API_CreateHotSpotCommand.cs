/*
 * Creates a hotspot in the current SView scene from properties the caller sets before execution.
 * OnExecute fetches the view control, runs CreateHotspot and closes the command, so all of the
 * work happens synchronously in that call. CreateHotspot first resolves a 3D position. It then
 * places a hotspot image in the temporary model set and fills an SHotSpot with camera, view,
 * animation and voice links. Finally it registers the hotspot with the hotspot manager and the
 * TeamworkPage pane, and records undo steps for screen-picked hotspots. Callers read Result and
 * HotspotID afterwards; any exception is swallowed and does not set Result to true.
 */
using System;
using System.Collections;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using UnDoCLI;
using M3DCLI;
using SyriNex;
using MIROVIA.SView.SViewExtension.HotSpot;

namespace MIROVIA.SView.Plugin.HotSpotCommand
{
    /// <summary>
    /// Several properties are write-only and feed private fields that CreateHotspot reads. The
    /// constructor defaults of -1, null and "" mean "not given" and are checked one by one in
    /// CreateHotspot.
    /// </summary>
    public class API_CreateHotSpotCommand : SAsyncCommand
    {
        #region 成员变量

        /// <summary>
        /// Filled from the manager in OnExecute. CreateHotspot returns at once while it is null.
        /// </summary>
        private SViewControl sviewControl = null;
        /// <summary>
        /// Screen coordinates arrive as text and are parsed with Convert.ToSingle only when a pick
        /// is needed. Empty or non-numeric text throws, and the command ends through the catch
        /// without a result.
        /// </summary>
        private string locationX = "";
        private string locationY = "";
        private string name = "";
        private string description = "";
        /// <summary>
        /// Stays empty until a hotspot is created, then holds the hotspot manager's ID as text.
        /// </summary>
        private string hotspotID = "";
        #endregion

        #region 属性
        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            // 0 picks the position from LocationX/LocationY. 1 uses Position, but only when
            // Position is not null.
            get;
            set;
        }

        /// <summary>
        /// X 屏幕坐标
        /// </summary>
        public string LocationX
        {
            set
            {
                locationX = value;
            }
        }

        /// <summary>
        /// Y 屏幕坐标
        /// </summary>
        public string LocationY
        {
            set
            {
                locationY = value;
            }
        }

        /// <summary>
        /// 热点名称
        /// </summary>
        public string Name
        {
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// 热点描述
        /// </summary>
        public string Description
        {
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// 热点图标是否可见
        /// </summary>
        public bool Visible
        {
            get;
            set;
        }

        /// <summary>
        /// 切换的模型视图id
        /// </summary>
        public int ModelViewID
        {
            get;
            set;
        }

        /// <summary>
        /// 切换的动画流程id
        /// </summary>
        public int AnimationProcessID
        {
            get;
            set;
        }

        /// <summary>
        /// 动画片段id
        /// </summary>
        public int AnimationStepID
        {
            get;
            set;
        }

        /// <summary>
        /// 语音文件名称
        /// </summary>
        public string VoiceFileName
        {
            get;
            set;
        }

        /// <summary>
        /// 热点位置
        /// </summary>
        public Vector3 Position
        {
            // A null Position forces the screen pick even when Type is 1.
            get;
            set;
        }

        /// <summary>
        /// 相机类型
        /// </summary>
        public int CameraProjectType
        {
            get;
            set;
        }
        
        /// <summary>
        /// 相机状态
        /// </summary>
        public System.Collections.ArrayList Camera
        {
            // Expects ten boxed floats in the order position X, Y, Z, rotation W, X, Y, Z, then
            // zoom X, Y, Z. The (float) unboxing casts need each element to be a boxed float;
            // anything else throws InvalidCastException, which ends creation in the catch.
            get;
            set;
        }

        /// <summary>
        /// 热点ID
        /// </summary>
        public string HotspotID
        {
            get
            {
                return hotspotID;
            }
        }

        /// <summary>
        /// Set to true only after the hotspot has been added, and set to false when no position
        /// could be resolved.
        /// </summary>
        public bool Result
        {
            get;
            set;
        }
        #endregion

        #region 公开函数

        /// <summary>
        /// The -1 IDs, -1 projection type, empty voice name and null camera and position all tell
        /// CreateHotspot to keep or derive a default.
        /// </summary>
        public API_CreateHotSpotCommand()
            : base()
        {
            Type = 0;
            Camera = null;
            Position = null;
            CameraProjectType = -1;
            Visible = true;
            VoiceFileName = "";
            ModelViewID = -1;
            AnimationProcessID = -1;
            AnimationStepID = -1;
            Camera = null;
        }

        /// <summary>
        /// The asynchronous path is empty; OnExecute does all the work.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            // The view must be fetched before CreateHotspot, which returns at once when it is
            // null.
            sviewControl = GetManager().GetSView();
            CreateHotspot();
            Close();            
        }
        #endregion

        #region 私有函数

        /// <summary>
        /// 创建热点
        /// </summary>
        private void CreateHotspot()
        {
            if (sviewControl == null)
            {
                return;
            }

            try
            {
                // Stays null when Position is set and Type is neither 0 nor 1. That case ends
                // below with Result false.
                Vector3 position = null;
                //类型为0，通过屏幕坐标获取三维坐标，类型为1，使用已有三维坐标
                if (Type == 0 || Position == null)
                {
                    float x = Convert.ToSingle(locationX);
                    float y = Convert.ToSingle(locationY);
                    // The pick may yield null, which the check below turns into Result false.
                    position = sviewControl.GetNViewer().GetPickPosition(x, y, true);
                }
                else if (Type == 1)
                {
                    position = Position;
                }

                if (position == null)
                {
                    Result = false;
                    return;
                }

                // The icon file is data\pic\hotspot.png under the application base directory.
                string path = AppDomain.CurrentDomain.BaseDirectory + "data\\pic\\hotspot.png";
                SImage image = sviewControl.ModelManager.CreateImage();
                image.SetImagePath(path);
                // The image is anchored at the resolved position with a 1×1 size.
                image.SetImageSize(position, new Vector2(1, 1));
                // The image's own ID builds the display name; for example, image ID 7 gives
                // "hotspot7".
                string hotspotname = "hotspot" + image.GetID().ToString();
                image.SetName(hotspotname);

                sviewControl.ModelManager.AddToTemp(image);

                image.SetAllowScall(false);
                image.SetAllowRotate(false);
                image.SetInTopShow(true);

                //创建热点对象
                SHotSpot spot = new SHotSpot();
                spot.name = name;
                spot.describe = description;
                spot.hotspotImage = image;
                spot.SetVisible(Visible);
                // The hotspot's ID comes from RegisterHotspotID and is separate from the image ID
                // used in the name above.
                spot.ID = sviewControl.SHotSpotManager.RegisterHotspotID();
                spot.posX = position.m_x;
                spot.posY = position.m_y;
                spot.posZ = position.m_z;

                // These empty objects are filled in place by GetCameraStates when no Camera list
                // was given.
                Vector3 cameraPosition = new Vector3();
                Vector3 cameraZoom = new Vector3();
                Quaternion cameraRotation = new Quaternion();

                //创建相机对象，如果没有指定相机状态，设置相机为当前相机状态
                if (Camera == null)
                {
                    sviewControl.GetCameraStates(cameraPosition, cameraRotation, cameraZoom);
                    spot.cameraPositionX = cameraPosition.m_x;
                    spot.cameraPositionY = cameraPosition.m_y;
                    spot.cameraPositionZ = cameraPosition.m_z;
                    spot.cameraRotationX = cameraRotation.m_x;
                    spot.cameraRotationY = cameraRotation.m_y;
                    spot.cameraRotationZ = cameraRotation.m_z;
                    spot.cameraRotationW = cameraRotation.m_w;
                    spot.cameraZoomX = cameraZoom.m_x;
                    spot.cameraZoomY = cameraZoom.m_y;
                    spot.cameraZoomZ = cameraZoom.m_z;
                }
                else
                {
                    // Index 3 is W here, while the current-camera branch above copies rotation in
                    // X, Y, Z, W order.
                    spot.cameraPositionX = (float)Camera[0];
                    spot.cameraPositionY = (float)Camera[1];
                    spot.cameraPositionZ = (float)Camera[2];
                    spot.cameraRotationW = (float)Camera[3];
                    spot.cameraRotationX = (float)Camera[4];
                    spot.cameraRotationY = (float)Camera[5];
                    spot.cameraRotationZ = (float)Camera[6];
                    spot.cameraZoomX = (float)Camera[7];
                    spot.cameraZoomY = (float)Camera[8];
                    spot.cameraZoomZ = (float)Camera[9];
                }

                // A -1 in any of these links leaves the SHotSpot's own default untouched.
                if (ModelViewID != -1)
                {
                    spot.modelViewID = ModelViewID;
                }

                if (AnimationProcessID != -1)
                {
                    spot.AnimationProcessID = AnimationProcessID;
                }

                if (AnimationStepID != -1)
                {
                    spot.AnimationStepID = AnimationStepID;
                }

                if (VoiceFileName != "")
                {
                    spot.voiceFileName = VoiceFileName;
                }
                // -1 means the view's current projection type is used.
                spot.cameraProjectionType = CameraProjectType == -1 ? sviewControl.GetCameraProjectionType() : CameraProjectType;

                // The hotspot is added to the manager first, then pushed to the TeamworkPage pane
                // as an ADD merge.
                sviewControl.SHotSpotManager.AddHotspot(spot);
                EditObjectToPane("TeamworkPage", ControlResource.FindString("hotspot"), "",
                    spot, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);

                // Only screen-picked hotspots (Type 0) are recorded for undo. BeginRecord depends
                // on IsEnableUndo, but CreateObject and CreateInstance run either way.
                if (Type == 0)
                {
                    CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
                    if (IsEnableUndo)
                    {
                        unDoRecorder.BeginRecord(
                            ControlResource.FindString("UnDoName_CreateHotSpot") + "-" + spot.GetName());
                    }
                    unDoRecorder.CreateObject(spot, sviewControl.SHotSpotManager);
                    unDoRecorder.CreateInstance(spot.hotspotImage, sviewControl.GetTopModel());
                }
                
                // HotspotID reports the manager-assigned hotspot ID, not the image ID.
                hotspotID = spot.GetID().ToString();
                Result = true;
            }
            catch (Exception)
            {
                
            }
        }
        #endregion
    }
}
