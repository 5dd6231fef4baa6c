/*
 * Lets the user pick a tool from a library dialog, place its model on a part by clicking faces in
 * the SView window, and record a keyframe animation that moves the tool and the part together.
 * OnExecute shows ToolLibraryPage, and its OK result stores the tool path and changes the picking
 * mode. After that, each single-touch release runs InsertToolPart, which places or moves the tool
 * and opens ToolSettingPage once. Results from the settings page flip or swap the tool, preview
 * the animation in a temporary behavior action, or commit it into the current one. The picked
 * part, the tool model, the insertion point and the face matrices are fields shared by all these
 * steps, and recording always writes the tool track before the part track.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base.Interaction;
using M3DCLI;
using System.Windows.Media.Animation;
using System.IO;
using SyriNex;
using AnimationDesignerCLI;


namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Keeps its state across many touch events and dialog callbacks until Close, which undoes the
    /// picking-mode and continuous-play changes the command made.
    /// </summary>
    class ToolLibraryCommand : SAsyncCommand
    {
        protected override void OnAsyncExecute(string[] args)
        {

        }
        /// <summary>
        /// 执行浏览器命令
        /// </summary>
        public override void OnExecute()
        {
            //获取窗口
            if (_sviewControl == null)
            {
                // The viewer is looked up only while the cached control is null, so later runs
                // reuse it.
                _sviewControl = GetManager().GetSView();
            }
            //获取SView窗口失败
            if (_sviewControl == null)
            {
                // Without a viewer nothing can be picked or animated, so the command ends at once.
                Close();
                return;
            }
            // The library page is reused if it is still set from an earlier run; only the OK and
            // Cancel branches of OnResultHandler set it back to null.
            if (_toolPage == null)
            {
                _toolPage = new ToolLibraryPage();
            }
            // ShowDialog blocks until the page closes; its OK or Cancel result arrives through
            // OnResultHandler, which stores the chosen tool or closes the command.
            _toolPage.resultEvent += new PassResultHandler(OnResultHandler);
            _toolPage.ShowDialog();
        }

        /// <summary>
        /// Puts picking back to whole models, which the OK branch changed. If Preview registered a
        /// play-end callback, it removes it and restores the continuous-play flag saved at that
        /// time before the base class closes the command.
        /// </summary>
        public override void Close()
        {
            //装配
            _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
            if (_playEndCB != null)
            {
                _sviewControl.GetAnimationManager().GetCLIAnimationCallBack().RemovePlayEndCB(_playEndCB);
                _sviewControl.AnimationAPI.GetSAManager().SetContinuousPlay(_bContinuousPlay);
            }

            base.Close();
        }

        #region 辅助方法

        /// <summary>
        /// A touch-up with exactly one touch point places the tool at that screen point; other
        /// events are ignored, and the method returns false in every case.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool bRet = false;
            if (e.EventType == SMotionEvent.TOUCH_UP)
            {
                if (e.TouchCount == 1)
                {
                    InsertToolPart(e);
                }
            }
            return bRet;
        }

        /// <summary>
        /// 添加工具模型
        /// </summary>
        /// <param name="e"></param>
        public void InsertToolPart(SMotionEvent e)
        {
            // Guards against calls made before OnExecute has found the viewer.
            if(_sviewControl == null)
            {
                return;
            }

            SFace pickedFace = null;
            // Hit-tests only faces at the touch point; a returned id of 0 means no face was hit.
            uint id = _sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_FACE, 1);
            if(id > 0)
            {
                pickedFace = (SFace)_sviewControl.NativeShapeManager.GetShape(id);
            }

            // An empty tool path means no tool was chosen in the library page yet, so the click
            // does nothing.
            if( pickedFace == null || _strToolPath == "" )
            {
                return;
            }
            M3DCLI.SModel model = _sviewControl.ModelManager.GetModel(pickedFace);
            if (model == null)
            {
                return;
            }
            // The model that owns the face becomes the part that RecSelectInsAni animates together
            // with the tool.
            _selectModel = model;

            // The settings page decides whether this click is the first pick, which fixes the
            // insertion point, or the second, which only changes the insertion direction.
            bool bSecondPick = false;//是否为第二次选择
            if (_toolSettingPage != null)
            {
                bSecondPick = _toolSettingPage._bSecondPick;
            }

            Vector3 rayDirection = new Vector3();
            Vector3 orign = new Vector3();
            Vector3 faceNormal = new Vector3(1, 0, 0);
            // GetOriginNormal fills the normal in the model's own frame; if it fails, the click is
            // ignored and no field changes.
            if (!pickedFace.GetOriginNormal(orign, faceNormal))
            {
                return;
            }

            Matrix3x4 modelMatrix = model.GetWorldTransform();
            // Only the 3x3 rotation part is applied, so the normal becomes a world direction
            // without taking on the model's translation.
            faceNormal = modelMatrix.ToMatrix3().Multiply(faceNormal);
            if (bSecondPick)//第二次选取
            {
                // On a second pick, the new face's world normal becomes the ray direction. The
                // tool then sits on a line along that normal through the box center saved by the
                // first pick, and the normal is re-expressed relative to the first face rotation.
                rayDirection = faceNormal;
                //不规则面片
                //以此时刻的yoz为基准
                faceNormal = _firstFaceMatrix.Inverse().ToMatrix3().Multiply(faceNormal);
                Quaternion qua = new Quaternion(new Vector3(0, 1, 0), faceNormal);
                // Only the rotation is overwritten, so the final tool rotation is the first face
                // alignment followed by this turn of the Y axis onto the re-expressed normal.
                _secondFaceMatrix.SetRotation(qua.RotationMatrix());
            }
            else
            {
                //非规则面片
                Quaternion qua = new Quaternion(new Vector3(1, 0, 0), faceNormal);
                // First pick: the X axis is aligned with the clicked face normal, and
                // _secondFaceMatrix keeps the rotation left by an earlier second pick, or
                // identity.
                _firstFaceMatrix.SetRotation(qua.RotationMatrix());

                //射线开始点
                _firstPickedPoint = _sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);

                //得到模型在 Y（第三轴）上旋转后的轴
                rayDirection.m_x = 0;
                rayDirection.m_y = 1;
                rayDirection.m_z = 0;
                // The ray runs along the part's own Y axis in world space. Its origin is the
                // part's world bounding-box center, taken below; both stay fixed until the next
                // first pick.
                rayDirection = modelMatrix.ToMatrix3().Multiply(rayDirection);

                _insBoxCenter = model.GetWorldBoudingBox().Center();
            }

            Matrix3x4 rotationMatrix = _firstFaceMatrix.Multiply(_secondFaceMatrix);
            // Projecting the first picked point onto the line through the box center gives the
            // closest point on that line. With center (0,0,0), direction (0,1,0) and picked point
            // (5,12,3), the result is (0,12,0), so the tool sits on the part's axis at the height
            // of the click. The result is kept in _toolTranslation for every later matrix and
            // animation step.
            Vector3 translation = new Ray(_insBoxCenter, rayDirection).Project(_firstPickedPoint);
            _toolTranslation = translation;
            // On first placement the tool model is loaded and added. The settings page is created
            // only when that succeeds and no page exists yet, and afterwards picking is limited to
            // models.
            if (_toolModel == null)
            {
                rotationMatrix.SetTranslation(translation);
                if (AddToolModel(rotationMatrix) && _toolSettingPage == null)
                {
                    _toolSettingPage = new ToolSettingPage(_sviewControl, _strToolPath, _strModelType, _toolTypeList);
                    _toolSettingPage._resultHandler += new PassResultHandler(OnResultHandler);
                    _toolSettingPage.Show();
                }

                //添加了一次安装后只能点击坐标系或零件
                _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
            }
            else
            {
                rotationMatrix.SetTranslation(translation);//重新计算忽略坐标系的大小，移动时计算其在零件插入边距
                // A later pick moves the existing tool instead of loading another one, replacing
                // both the original and the current placement.
                _toolModel.SetOrigPlcMatrix(rotationMatrix);
                _toolModel.SetPlcMatrix(rotationMatrix);
            }
            // Tells the settings page which face set the direction, as the "Face" resource text
            // followed by the id (for example id 57 is appended as "57"). The flag is true only on
            // a second pick.
            if (_toolSettingPage != null)
            {
                String faceText = ControlResource.FindString("Face");
                bool bSame = false;
                if(bSecondPick)
                {
                    bSame = true;
                }

                faceText += id;
                _toolSettingPage.SetDirectionText(faceText, bSame);
            }
            _sviewControl.Refresh();
        }

        /// <summary>
        /// 创建模型
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        private bool AddToolModel(Matrix3x4 matrix)
        {
            // Returns true only when the model file exists, loads, and is added to the viewer
            // under its tag; otherwise returns false and, if the file is missing, leaves
            // _toolModel unchanged.
            bool bRet = false;
            //目前情况下只选取型号名称较 path 来说简短的第一级工具类型（工具快）
            string strPath = _strToolPath;
            // The last path segment, including its leading backslash, is repeated inside the
            // folder and followed by the model type. "Lib\Tools\Wrench" with type "A" gives
            // "Lib\Tools\Wrench\WrenchA".
            string strName = strPath.Substring(strPath.LastIndexOf('\\'));
            strPath = strPath + strName + _strModelType;
            // A .svl file is preferred and .svlx is the fallback, so the existence check after
            // this fails only when neither file is present.
            if (File.Exists(strPath + ".svl"))
            {
                strPath += ".svl";
            }
            else
            {
                strPath += ".svlx";
            }

            if (!File.Exists(strPath))
            {
                return bRet;
            }
            //相对**Tools文件夹后的路径
            _strRelativeToolPath = strPath.Substring(strPath.IndexOf("\\Tools\\") + 7);
            _toolModel = _sviewControl.GetNViewer().ReadSingleModel(strPath);

            if (_toolModel != null)
            {
                // Both the original and the current placement start at the given matrix; later
                // flips change only the current one.
                _toolModel.SetOrigPlcMatrix(matrix);
                _toolModel.SetPlcMatrix(matrix);
                // The "PLCID:" tag built from the placement id is the key for adding and removing
                // the tool, and it is also the target id of the tool's animation track.
                string strTag = "PLCID:" + _toolModel.GetPlcId().ToString();
                bRet = _sviewControl.GetNViewer().AddSVLTool(_toolModel, strTag);
            }

            return bRet;
        }

        /// <summary>
        /// 对话框响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="result"></param>
        private void OnResultHandler(object sender, int result)
        {
            // Handles results from both dialogs. ReturnCode values come from the library page and
            // ToolSettingCommandType values from the settings page.
            switch (result)
            {
                case (int)ReturnCode.OK://选择工具
                    {
                        //记录工具路径
                        _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                        // OK switches picking to designer entities and copies the chosen path,
                        // model type and type list before the page is discarded; InsertToolPart
                        // reads them on the next touch.
                        _strToolPath = _toolPage._selectToolPath;
                        _strModelType = _toolPage._modelType;
                        _toolTypeList = _toolPage._toolTypeList;
                        _toolPage.Close();
                        _toolPage = null;
                        break;
                    }
                case (int)ReturnCode.Cancel://退出操作
                    {
                        // Cancel in the library ends the whole command.
                        _toolPage.Close();
                        _toolPage = null;
                        Close();
                        break;
                    }
                case ToolSettingCommandType.TOOLCMD_ADD://确定
                    {
                        // On commit, the preview behavior action is rewound, deleted and cleared
                        // first. RecAnimation then finds _tempBehaviorAction null and records into
                        // the current behavior action instead. The active animation id, read
                        // before the delete, is restored afterwards.
                        if (_tempBehaviorAction != null && _sviewControl != null)
                        {
                            CCLISimulationAnimationManager manager = _sviewControl.AnimationAPI.GetSAManager();
                            if (manager != null)
                            {
                                //获取当前激活的动画ID
                                int nCurID = manager.GetCurSAID();
                                _tempBehaviorAction.Rewind();
                                manager.DeleteSimAni(_tempBehaviorAction);
                                _tempBehaviorAction = null;
                                manager.SetCurSAByID(nCurID);
                            }
                        }
                        RecAnimation();
                        // The settings page is closed and dropped before Close, so nothing refers
                        // to it after the command ends.
                        _toolSettingPage.Close();
                        _toolSettingPage = null;
                        Close();
                        break;
                    }
                case ToolSettingCommandType.TOOLCMD_CANCLE://取消
                    {
                        // Cancel removes the placed tool from the viewer before the command
                        // closes, and no animation is recorded.
                        DeleteToolModel();
                        _toolSettingPage = null;
                        Close();
                        break;
                    }
                case ToolSettingCommandType.TOOLCMD_REVERSEXDIR://翻转正反面
                case ToolSettingCommandType.TOOLCMD_REVERSEYDIR:
                    {
                        // Flips the tool 180 degrees about its local Y axis for the X button, or
                        // its local Z axis for the Y button. The flip starts from the placement
                        // rotation with the insertion point as translation, and only the current
                        // placement is changed.
                        Matrix3x4 modelMatrix = GetToolMatrix();
                        Vector3 normal = new Vector3(0, 1, 0);
                        if (result == ToolSettingCommandType.TOOLCMD_REVERSEYDIR)
                        {
                            normal.m_x = 0;
                            normal.m_y = 0;
                            normal.m_z = 1;
                        }
                        Quaternion quat = new Quaternion(180, normal);
                        Matrix3 flipMatrix = modelMatrix.RotationMatrix().Multiply(quat.RotationMatrix());
                        modelMatrix.MultiRotatiton(quat);
                        _toolModel.SetPlcMatrix(modelMatrix);

                        _sviewControl.Refresh();
                        break;
                    }
                case ToolSettingCommandType.TOOLCMD_MODELCHANGED://修改工具型号
                    {
                        if (_toolSettingPage != null && _toolModel != null)
                        {
                            // Changing the model type reloads the file for the new type from the
                            // same folder and keeps the current placement, so the new model
                            // appears where the old one was.
                            _strModelType = _toolSettingPage._modelType;
                            Matrix3x4 modelMatrix = _toolModel.GetPlcMatrix();
                            //直接替换掉模型
                            DeleteToolModel();
                            AddToolModel(modelMatrix);
                        }
                        break;
                    }
                case ToolSettingCommandType.TOOLCMD_PREVIEW://预览
                    {
                        Preview();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// 删除工具模型
        /// </summary>
        private void DeleteToolModel()
        {
            // Removes the tool using the same tag AddToolModel registered and clears _toolModel,
            // so RecAnimation returns early until a new tool is added.
            if (_toolModel != null && _sviewControl != null)
            {
                string strTag = "PLCID:" + _toolModel.GetPlcId().ToString();
                _sviewControl.GetNViewer().RemoveSVLTool(strTag);
                _sviewControl.Refresh();

                _toolModel = null;
            }
        }

        /// <summary>
        /// 预览工具安装影响
        /// </summary>
        private void Preview()
        {
            // Records the current settings into a private behavior action and plays it, instead of
            // writing into the current behavior action.
            if (_toolSettingPage == null || _sviewControl == null)
            {
                return;
            }
            //添加动画结束回调函数
            CCLIAnimationCallBack callback = _sviewControl.GetAnimationManager().GetCLIAnimationCallBack();
            // The play-end callback is registered only once and stays registered until Close
            // removes it.
            if (_playEndCB == null)
            {
                _playEndCB = new AnimationDesignerCLI.CLIPlayEndCB(AnimationPlayEnd);
                callback.AddPlayEndCB(_playEndCB);
            }
            //不自动保存
            bool bAutoSave = _sviewControl.AnimationAPI.GetAutoSave();
            _sviewControl.AnimationAPI.SetAutoSave(false);
            CCLISimulationAnimationManager manager = _sviewControl.AnimationAPI.GetSAManager();
            _bContinuousPlay = manager.GetContinuousPlay();
            if (_bContinuousPlay)
            {
                manager.SetContinuousPlay(false);
            }

            //获取当前激活的动画ID
            int nCurID = manager.GetCurSAID();

            // The temporary action is created once and emptied on every preview, so repeated
            // previews replace earlier recordings instead of stacking. RecToolAni and
            // RecSelectInsAni write into it because it is not null.
            if (_tempBehaviorAction == null)
            {
                int nId = manager.RegisterBehaviorActionID();
                _tempBehaviorAction = manager.AddSimAni(nId, (int)Enum_BehaviorAction.BEHAVIORACTION_INIT, 0, "", "", "");
            }
            _tempBehaviorAction.DeleteAllAnimations();
            RecAnimation();
            //播放动画后自动激活动画
            _tempBehaviorAction.Continue();

            // Restores the animation that was active before the temporary action was added and
            // played.
            manager.SetCurSAByID(nCurID);
            _sviewControl.AnimationAPI.SetAutoSave(bAutoSave);
        }

        /// <summary>
        /// 记录动画
        /// </summary>
        private void RecAnimation()
        {
            // Reads the settings page, converts its text fields and records the tool track and
            // then the part track. The order matters: RecToolAni creates the folder in
            // _parentAnimation that the part track is added to, and it moves the tick back so both
            // tracks start at the same time.
            if (_toolModel == null)
            {
                return;
            }

            ToolSettingStruct toolStruct = new ToolSettingStruct();
            if (!_toolSettingPage.GetToolSettingStruct(ref toolStruct))
            {
                return;
            }

            int nMotionMode     = toolStruct.nMotionMode;            
            //0-0,1-右
            int nEnterDir       = toolStruct.nEnterDirection;
            
            // The defaults matter. Screw mode never reads an angle, so it always uses 360 and is
            // recorded as four quarter turns; reciprocating mode keeps the pitch of 2.
            float fAngle        = 360;           //转动角度
            float fDistance     = 60;            //位移
            float fPitch        = 2;             //间距
            int nCount          = 1;             //重复次数
            int nFrameNum       = 0;             //拧紧帧数

            // Any conversion failure, such as text that is not a number or a count outside the
            // 16-bit integer range, ends recording before either track is written.
            try
            {
                // In reciprocating mode the travel gets the share of the auto key-frame count that
                // the distance takes of distance plus pitch: with 40 frames and distance 8, 40 /
                // (8 + 2) × 8 = 32.
                if (nMotionMode == 0)//往复
                {
                    fAngle = Convert.ToSingle(toolStruct.strReciprocatingAngle);
                    nCount = Convert.ToInt16(toolStruct.strReciprocatingFrequency);
                    fDistance = Convert.ToSingle(toolStruct.strReciprocatingDistance);
                    //间距值固定为2
                    nFrameNum = (int)(_sviewControl.AnimationAPI.GetAutoKeyFrameNum() / (fDistance + fPitch) * fDistance);
                }
                else//拧紧
                {
                    fDistance = Convert.ToSingle(toolStruct.strScrewDistance);
                    fPitch = Convert.ToSingle(toolStruct.strPitch);          //间距
                    nCount = Convert.ToInt16(toolStruct.strCircleNumber);
                }
            }
            catch (Exception)
            {
                // An empty or non-numeric count, distance or pitch records nothing, as a bad angle does.
                return;
            }

            //先添加工具动画
            RecToolAni(fAngle, fDistance, nCount, fPitch, nEnterDir, nFrameNum);
            //后添加零件动画
            RecSelectInsAni(fAngle, fDistance, fPitch, nCount, nFrameNum);
        }

        /// <summary>
        /// 添加工具动画
        /// </summary>
        /// <param name="fAngle"></param>
        /// <param name="fMoveDis"></param>
        /// <param name="nCount"></param>
        /// <param name="nEnterDir"></param>
        private void RecToolAni(float fAngle, float fMoveDis, int nCount, float fPitch, int nEnterDir, int nFrameNum)
        {
            if (_toolModel == null || _sviewControl == null)
            {
                return;
            }
            // Records into the preview action while one exists, otherwise into the viewer's
            // current behavior action; if neither exists, nothing is recorded.
            CLISBehaviorAction behaviorAction = null;
            if (_tempBehaviorAction != null)
            {
                behaviorAction = _tempBehaviorAction;
            }
            else
            {
                behaviorAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
            }
            if (behaviorAction == null)
            {
                return;
            }
            
            string strName = ControlResource.FindString("Tool");
            // A new folder named by the "Tool" resource is created on every recording and kept in
            // _parentAnimation for the part track.
            _parentAnimation = _sviewControl.AnimationAPI.CreateAmimationFolder(null, strName, behaviorAction);

            string strID = "PLCID:";          //标签
            strID += _toolModel.GetPlcId().ToString();

            string name = _toolModel.GetName(); //名称

            CLIAniPoint pos = new CLIAniPoint();
            pos.X = pos.Y = pos.Z = 0;

            //得到工具当前矩阵
            Matrix3x4 modelMatrix = GetToolMatrix();
            //工具插入动画
            Vector3 refPos     = new Vector3(0, 0, 0);
            //使用此Quaternion时，此时模型调用SetTransform重置位置会改变位置
            Quaternion rotationQuat = modelMatrix.Rotation();
            //和pos一致，否则得到的世界矩阵的平移不准
            Matrix3x4 parentMatrix = new Matrix3x4();
            // parentMatrix has the tool's rotation and zero translation, so multiplying a local
            // offset by it gives only a world direction.
            parentMatrix.SetTranslation(refPos);
            parentMatrix.SetRotation(modelMatrix.RotationMatrix());
            Vector3 refrotationDir = new Vector3();
            Vector3 translation    = new Vector3();
            // The approach start is offset from the insertion point by 30 along local +Y when
            // nEnterDir is 1, and otherwise by 50 along local -Z. A negative distance mirrors the
            // offset.
            if (fMoveDis >= 0)//进入
            {
                if (nEnterDir == 1)
                {
                    translation.m_x = 0;
                    translation.m_y = 30;
                    translation.m_z = 0;
                }
                else
                {
                    translation.m_x = 0;
                    translation.m_y = 0;
                    translation.m_z = -50;
                }
            }
            else//退出
            {
                if (nEnterDir == 1)
                {
                    translation.m_x = 0;
                    translation.m_y = -30;
                    translation.m_z = 0;
                }
                else
                {
                    translation.m_x = 0;
                    translation.m_y = 0;
                    translation.m_z = 50;
                }
            }
            refrotationDir = parentMatrix.Multiply(translation);
            refPos.m_x = _toolTranslation.m_x; 
            refPos.m_y = _toolTranslation.m_y;
            refPos.m_z = _toolTranslation.m_z;

            CLIAniPoint refPoint  = new CLIAniPoint();
            CLIAniPoint curPoint  = new CLIAniPoint();
            // refPoint is where the tool begins its approach and curPoint is the insertion point.
            // With insertion (10,0,0), identity rotation and nEnterDir 1, refPoint is (10,30,0).
            refPoint.X = refPos.m_x + refrotationDir.m_x;
            refPoint.Y = refPos.m_y + refrotationDir.m_y;
            refPoint.Z = refPos.m_z + refrotationDir.m_z;
            curPoint.X = refPos.m_x;
            curPoint.Y = refPos.m_y;
            curPoint.Z = refPos.m_z;

            CLIAniQuat refQuat    = new CLIAniQuat();
            CLIAniQuat curQuat    = new CLIAniQuat();
            refQuat.X = rotationQuat.m_x;
            refQuat.Y = rotationQuat.m_y;
            refQuat.Z = rotationQuat.m_z;
            refQuat.W = rotationQuat.m_w;

            // Both matrices start with the tool's rotation and zero translation. curMatrix
            // collects the turns of one count and is reset from allMatrix after it.
            Matrix3x4 allMatrix = new Matrix3x4(Matrix3x4.IDENTITY);            //拧紧时累次转动后的总矩阵
            Matrix3x4 curMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
            {
                allMatrix.SetRotation(rotationQuat.RotationMatrix());
                curMatrix.SetRotation(rotationQuat.RotationMatrix());
            }
            Vector3 normalRotationDir = new Vector3();
            normalRotationDir = new Vector3(0, 1, 0);
            // The tool's local Y axis in world space is the screw axis along which the pitch is
            // applied.
            normalRotationDir = modelMatrix.ToMatrix3().Multiply(normalRotationDir);

            translation.m_x = 0;
            translation.m_y = 0;
            // baseRefPoint is the insertion point plus the rotated offset (0,0,-fMoveDis), or
            // (0,fMoveDis,0) when nEnterDir is 1; with distance 60 the offset is 60 units long.
            translation.m_z = -fMoveDis;
            if (nEnterDir == 1)
            {
                translation.m_x = 0;
                translation.m_y = fMoveDis;
                translation.m_z = 0;
            }
            //记录世界位置点
            refrotationDir = parentMatrix.Multiply(translation);
            //变为bsLine结构数据
            CLIAniPoint baseRefPoint = new CLIAniPoint();
            baseRefPoint.X = refrotationDir.m_x + _toolTranslation.m_x;
            baseRefPoint.Y = refrotationDir.m_y + _toolTranslation.m_y;
            baseRefPoint.Z = refrotationDir.m_z + _toolTranslation.m_z;

            
            // A full turn is split into four quarter turns, each with a quarter of the pitch:
            // angle 360 and pitch 2 become 90 and 0.5, repeated four times. Any other angle is
            // recorded as one step.
            int turnTime = 1;
            if (fAngle == 360)
            {
                fPitch /= 4;
                fAngle /= 4;
                turnTime = 4;
            }
            //暂时定为后进后退动画
            string strRecToolPath = _strRelativeToolPath;

            float fTotalTime = 0.0f;
            // Tool paths containing "Hammer", matched case-sensitively, get a back-and-forth track
            // without rotation; every other tool gets the approach-and-screw track.
            int nIndex = _strToolPath.IndexOf("Hammer");
            if (nIndex >= 0)
            {
                int frameNum = _sviewControl.AnimationAPI.GetAutoKeyFrameNum();
                // The first key puts the tool at the insertion point, and the child animation
                // found by its tag receives the tool path info.
                _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curPoint, refQuat, false, true, false, false, behaviorAction, _parentAnimation);
                //内嵌关联动画总不会为空吧。。。
                CLISAnimation childAnimation = behaviorAction.FindAnimation(strID, "", false);
                _sviewControl.AnimationAPI.RecToolInfo(strID, strRecToolPath, "PATH|0", "", false, behaviorAction, childAnimation);
                // fTotalTime marks the tick after the first key. The method ends by moving the
                // tick back to it, so the part track starts at the same time.
                fTotalTime = behaviorAction.GetCurrentTick();

                //修改为向上运动
                fPitch = -fPitch;
                // Each count records a key at baseRefPoint, then, one auto key-frame span later, a
                // key at the insertion point shifted by the negated pitch along the screw axis.
                for (int i = 0; i < nCount; i++)
                {
                    _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, baseRefPoint, refQuat, true, true, false, false, behaviorAction, _parentAnimation);
                    refrotationDir.m_x = curPoint.X;
                    refrotationDir.m_y = curPoint.Y;
                    refrotationDir.m_z = curPoint.Z;
                    refrotationDir = refrotationDir.Added(normalRotationDir.Multiply(fPitch));
                    curPoint.X = refrotationDir.m_x;
                    curPoint.Y = refrotationDir.m_y;
                    curPoint.Z = refrotationDir.m_z;
                    behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + frameNum);
                    _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curPoint, refQuat, false, true, false, false, behaviorAction, _parentAnimation);
                }
                _sviewControl.AnimationAPI.RecToolInfo(strID, strRecToolPath, "PATH|0", "", false, behaviorAction, childAnimation);
            }
            else
            {
                CLIAniPoint curRetreatPoint = new CLIAniPoint();
                curRetreatPoint.X = curRetreatPoint.Y = curRetreatPoint.Z = 0;
                //工具矩阵
                Matrix3x4 toolMatrix   = new Matrix3x4(Matrix3x4.IDENTITY);
                // The approach is a key at refPoint followed by one at the insertion point.
                // fTotalTime is taken after these, so the part track begins once the tool has
                // arrived.
                _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, refPoint, refQuat, false, true, false, false, behaviorAction, _parentAnimation);
                CLISAnimation childAnimation = behaviorAction.FindAnimation(strID, null, false);
                _sviewControl.AnimationAPI.RecToolInfo(strID, strRecToolPath, "PATH|0", "", false, behaviorAction, childAnimation);
                _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curPoint, refQuat, false, true, false, false, behaviorAction, _parentAnimation);
                //进入后退回的总的绝对时间（用于水钻锤动画）
                fTotalTime = behaviorAction.GetCurrentTick();
                // Sign rules: a negative pitch reverses the angle, and a negative angle with a
                // positive pitch reverses the pitch. So pitch -0.5 with angle 90 gives angle -90,
                // and pitch 0.5 with angle -90 gives pitch -0.5.
                if (fPitch < 0)//向下
                {
                    fAngle = -fAngle;
                }                
                else if (fAngle < 0)
                {
                    fPitch = -fPitch;
                }
                for (int i = 0; i < nCount; i++)
                {
                    int frameNum = _sviewControl.AnimationAPI.GetAutoKeyFrameNum();
                    // From the second count on, the tool first backs out. The retreat point is the
                    // current point plus the retreat offset, turned by the rotation reached in the
                    // previous count.
                    if (i != 0)//第二次根据逆向移动的距离计算逆向移动的工具矩阵
                    {
                        Vector3 retreat = new Vector3(0, 0, -fMoveDis);//一个位置的距离
                        if (nEnterDir == 1)
                        {
                            retreat.m_x = 0;
                            retreat.m_y = fMoveDis;
                            retreat.m_z = 0;
                        }
                        //加上退出时的轨迹距离表示修改后的退出时位置
                        refrotationDir = toolMatrix.Multiply(retreat);
                        refrotationDir.m_x = curPoint.X + refrotationDir.m_x;
                        refrotationDir.m_y = curPoint.Y + refrotationDir.m_y;
                        refrotationDir.m_z = curPoint.Z + refrotationDir.m_z;

                        curRetreatPoint.X = refrotationDir.m_x;
                        curRetreatPoint.Y = refrotationDir.m_y;
                        curRetreatPoint.Z = refrotationDir.m_z;
                        //进入工具退回的地方
                        if (turnTime == 4)
                        {
                            // Quarter-turn mode records the retreat and the return to the current
                            // point without an explicit tick change.
                            _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curRetreatPoint, curQuat, true, true, false, false, behaviorAction, childAnimation);
                            //退回到旋转的地方
                            _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curPoint, refQuat, true, true, false, false, behaviorAction, childAnimation);
                        }
                        else
                        {
                            // Otherwise the span is split into two parts that always add up to
                            // frameNum (25 frames give 12, then 13), with keys at the retreat
                            // point and at baseRefPoint before returning to the current point.
                            behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + (frameNum / 2));
                            _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curRetreatPoint, curQuat, false, true, false, false, behaviorAction, childAnimation);
                            behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + (frameNum - frameNum / 2));
                            _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, baseRefPoint, refQuat, false, true, false, false, behaviorAction, childAnimation);
                            _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curPoint, refQuat, true, true, false, false, behaviorAction, childAnimation);
                        }
                    }
                    //旋转一次需要的帧数
                    if (turnTime == 4)//影响
                    {
                        //改变帧数
                        _sviewControl.AnimationAPI.SetAutoKeyFrameNum(frameNum / 4);
                    }
                    // In quarter-turn mode the auto key-frame count has just been divided by four,
                    // e.g. from 40 to 10, so the four keys together take one normal span; it is
                    // restored after this loop.
                    for (int j = 0; j < turnTime; j++)
                    {
                        refrotationDir.m_x = curPoint.X;
                        refrotationDir.m_y = curPoint.Y;
                        refrotationDir.m_z = curPoint.Z;
                        refrotationDir.Added(normalRotationDir.Multiply(fPitch));
                        curPoint.X = refrotationDir.m_x;
                        curPoint.Y = refrotationDir.m_y;
                        curPoint.Z = refrotationDir.m_z;

                        // Each step rotates curMatrix by fAngle about its local Y axis. toolMatrix
                        // copies its scale, translation and rotation so the next count's retreat
                        // offset follows the turned tool, and the key uses the accumulated
                        // rotation.
                        Matrix3x4 normalMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                        Vector3 normal = new Vector3(0, 1, 0);
                        Quaternion qua = new Quaternion(fAngle, normal);
                        normalMatrix.SetRotation(qua.RotationMatrix());
                        curMatrix = curMatrix.Multiply(normalMatrix);//总的旋转的矩阵

                        toolMatrix.SetScale(curMatrix.Scale());
                        toolMatrix.SetTranslation(curMatrix.Translation());
                        //为了保证每次拧紧都是绕着上一次的进行绕序改变动画，旋转的矩阵只绕着原点转，故提前处理
                        toolMatrix.SetRotation(curMatrix.RotationMatrix());
                        //更新此次记录的参数
                        qua = curMatrix.Rotation();//这里getToolTransform方法会导致转过一次后被重置为0,0,0,1
                        curQuat.X = qua.m_x;
                        curQuat.Y = qua.m_y;
                        curQuat.Z = qua.m_z;
                        curQuat.W = qua.m_w;
                        _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, curPoint, curQuat, true, true, false, false, behaviorAction, childAnimation);
                    }
                    //修改为步长的时间
                    curMatrix.SetScale(allMatrix.Scale());
                    // Resetting curMatrix to the start rotation makes every count turn from the
                    // same orientation, and the frame count is restored for the next count.
                    curMatrix.SetTranslation(allMatrix.Translation());
                    curMatrix.SetRotation(allMatrix.RotationMatrix());
                    _sviewControl.AnimationAPI.SetAutoKeyFrameNum(frameNum);
                }
                //记录工具动画
                _sviewControl.AnimationAPI.RecToolInfo(strID, strRecToolPath, "PATH|0", "", false, behaviorAction, childAnimation);
            }
            // Moving the tick back to fTotalTime lets RecSelectInsAni record the part's keys over
            // the same time range as the tool's.
            behaviorAction.SetCurrentTick(fTotalTime);
        }

        /// <summary>
        /// 返回模型在拧紧安装的世界矩阵
        /// </summary>
        /// <returns></returns>
        private Matrix3x4 GetToolMatrix()
        {
            // Returns the tool's current placement with its translation replaced by the insertion
            // point from the last pick, or identity when no tool is loaded; the flip commands and
            // both animation tracks use it.
            Matrix3x4 toolMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
            if (_toolModel != null)
            {
                toolMatrix = _toolModel.GetPlcMatrix();
                toolMatrix.SetTranslation(_toolTranslation);
            }

            return toolMatrix;
        }

        /// <summary>
        /// 添加零件插入动画
        /// </summary>
        /// <param name="fAngle"></param>
        /// <param name="fMoveDis"></param>
        /// <param name="fPitch"></param>
        /// <param name="nCount"></param>
        private void RecSelectInsAni(float fAngle, float fMoveDis, float fPitch, int nCount, int nFrameNum = 0)
        {
            // Records the picked part following the tool. It moves along the tool's screw axis
            // and, except for hammers, turns about the insertion point.
            if (_sviewControl == null || _toolModel == null || _selectModel == null)
            {
                return;
            }
            CLISBehaviorAction behaviorAction = null;
            if (_tempBehaviorAction != null)
            {
                behaviorAction = _tempBehaviorAction;
            }
            else
            {
                behaviorAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
            }
            if (behaviorAction == null)
            {
                return;
            }

            string name = _selectModel.GetName();                     //得到名称

            //获取相对路径，要求用“|”隔开
            string strID = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(_selectModel.GetPath(), (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);//模型id

            Matrix3x4 worldMatrix = _selectModel.GetWorldTransform();
            Matrix3x4 worldInverse = worldMatrix.Inverse();

            M3DCLI.SModel parentModel = _selectModel.GetParent();
            Matrix3x4 parentWorldMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
            if (parentModel != null)
            {
                parentWorldMatrix = parentModel.GetWorldTransform();
            }
            // Keys are stored relative to the part's parent, so every world pose goes through
            // ConvertParentPosAndQuat with the parent's inverse; a part without a parent uses
            // identity and keeps its world values.
            Matrix3x4 parentInverseMatrix = parentWorldMatrix.Inverse();

            //位置信息,临时点
            CLIAniPoint pos = new CLIAniPoint();
            pos.X = pos.Y = pos.Z = 0;
            Vector4 transPos = new Vector4(_toolTranslation.m_x, _toolTranslation.m_y, _toolTranslation.m_z, 1);
            // pos is the insertion point in the part's own frame; w = 1 makes the inverse
            // translation apply.
            transPos = worldInverse.ToMatrix4().Multiply(transPos);
            pos.X = transPos.m_x;
            pos.Y = transPos.m_y;
            pos.Z = transPos.m_z;

            Vector3 tempPos = worldMatrix.Translation();
            //相对于父节点的位置
            CLIAniPoint worldPos = new CLIAniPoint();
            worldPos.X = tempPos.m_x;
            worldPos.Y = tempPos.m_y;
            worldPos.Z = tempPos.m_z;
            Vector3 toolNormal = new Vector3(0, 1, 0);
            Vector3 rotationDir = new Vector3(0, 1, 0);
            // The tool's local Y axis in world space serves as the axis for both the pitch and the
            // turns.
            rotationDir = GetToolMatrix().ToMatrix3().Multiply(rotationDir);//转动是安装工具的世界位置

            //旋转信息
            CLIAniQuat curQuat = new CLIAniQuat();
            CLIAniQuat newQuat = new CLIAniQuat();

            Matrix3x4 allMatrix = new Matrix3x4(worldMatrix);//拧紧时累次转动后的总矩阵
            Matrix3x4 curMatrix = new Matrix3x4(Matrix3x4.IDENTITY);//本次要旋转的矩阵
            Quaternion qua = worldMatrix.Rotation();
            curQuat.X = qua.m_x;
            curQuat.Y = qua.m_y;
            curQuat.Z = qua.m_z;
            curQuat.W = qua.m_w;
            allMatrix.SetRotation(worldMatrix.RotationMatrix());
            
            int turnTime = 1;
            // An angle of 360 gives four steps per count, matching the four keys of the tool
            // track.
            if (fAngle == 360)
            {
                turnTime = 4;
            }
            //临时点
            CLIAniPoint tempParentPos = new CLIAniPoint();
            CLIAniQuat tempParentQuat = new CLIAniQuat();

            int nIndex = _strToolPath.IndexOf("Hammer");
            if (nIndex >= 0)//水钻锤
            {
                fPitch = -fPitch;
                // frameNum is what remains of the auto span after nFrameNum: with 40 and 32 it is
                // 8, so each count advances the tick by 40 + 32 + 8 = 80. Auto-key is switched off
                // while these keys are written and restored afterwards.
                int frameNum = _sviewControl.AnimationAPI.GetAutoKeyFrameNum() - nFrameNum;
                bool bAuto = _sviewControl.AnimationAPI.GetAutoKey();
                _sviewControl.AnimationAPI.SetAutoKey(false);

                //先录入第一位置点
                tempParentPos.X = worldPos.X;
                tempParentPos.Y = worldPos.Y;
                tempParentPos.Z = worldPos.Z;
                tempParentQuat.X = curQuat.X;
                tempParentQuat.Y = curQuat.Y;
                tempParentQuat.Z = curQuat.Z;
                tempParentQuat.W = curQuat.W;

                ConvertParentPosAndQuat(ref tempParentPos, ref tempParentQuat, parentInverseMatrix);

                for (int i = 0; i < nCount; i++)
                {
                    // Each count keys the pose, holds the same pose across nFrameNum ticks, and
                    // keys again after frameNum more ticks.
                    behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + _sviewControl.AnimationAPI.GetAutoKeyFrameNum());

                    _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, tempParentPos, tempParentQuat, false, true, false, false, behaviorAction, _parentAnimation);
                    behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + nFrameNum);
                    _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, tempParentPos, tempParentQuat, false, true, false, false, behaviorAction, _parentAnimation);

                    //接下来移动
                    tempPos.m_x = worldPos.X;
                    tempPos.m_y = worldPos.Y;
                    tempPos.m_z = worldPos.Z;
                    tempPos.Added(rotationDir.Multiply(fPitch));
                    worldPos.X = tempPos.m_x;
                    worldPos.Y = tempPos.m_y;
                    worldPos.Z = tempPos.m_z;

                    tempParentPos.X = worldPos.X;
                    tempParentPos.Y = worldPos.Y;
                    tempParentPos.Z = worldPos.Z;
                    ConvertParentPosAndQuat(ref tempParentPos, ref tempParentQuat, parentInverseMatrix);
                    behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick()+frameNum);
                    _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, tempParentPos, tempParentQuat, false, true, false, false, behaviorAction, _parentAnimation);
                }
                _sviewControl.AnimationAPI.SetAutoKey(bAuto);
            }
            else
            {
                tempParentPos.X = worldPos.X;
                tempParentPos.Y = worldPos.Y;
                tempParentPos.Z = worldPos.Z;
                tempParentQuat.X = curQuat.X;
                tempParentQuat.Y = curQuat.Y;
                tempParentQuat.Z = curQuat.Z;
                tempParentQuat.W = curQuat.W;
                ConvertParentPosAndQuat(ref tempParentPos, ref tempParentQuat, parentInverseMatrix);
                // The part's start pose is keyed first, then curMatrix is set to the part's world
                // matrix before any turning.
                _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, tempParentPos, tempParentQuat, true, true, false, false, behaviorAction, _parentAnimation);

                curMatrix.SetScale(allMatrix.Scale());
                curMatrix.SetTranslation(allMatrix.Translation());
                // The same sign rules as in the tool track follow, so the part and the tool turn
                // and advance the same way.
                curMatrix.SetRotation(allMatrix.RotationMatrix());
                //向下
                if (fPitch < 0)
                {
                    fAngle = -fAngle;
                }
                //向上
                else if (fAngle < 0)
                {
                    fPitch = -fPitch;
                }
                for (int i = 0; i < nCount; i++)
                {
                    //第一次前后运动时间较短
                    int frameNum = _sviewControl.AnimationAPI.GetAutoKeyFrameNum();
                    if (i != 0)
                    {
                        // From the second count on, the tick skips two auto spans, matching the
                        // time the tool track spends backing out and returning. Then the retreat
                        // pose is keyed with the rotation left by the previous count.
                        behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + (frameNum * 2));//第一次时已经记录了在工具记录时记录了进入
                        //退回的位置
                        tempParentPos.X = worldPos.X;
                        tempParentPos.Y = worldPos.Y;
                        tempParentPos.Z = worldPos.Z;
                        tempParentQuat.X = newQuat.X;
                        tempParentQuat.Y = newQuat.Y;
                        tempParentQuat.Z = newQuat.Z;
                        tempParentQuat.W = newQuat.W;
                        ConvertParentPosAndQuat(ref tempParentPos, ref tempParentQuat, parentInverseMatrix);
                        _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, tempParentPos, tempParentQuat, true, true, false, false, behaviorAction, _parentAnimation);
                    }
                    //下次接着在前面拧紧
                    if (turnTime == 4)//影响
                    {
                        //改变帧数
                        _sviewControl.AnimationAPI.SetAutoKeyFrameNum(frameNum / 4);
                    }

                    for (int j = 0; j < turnTime; j++)
                    {
                        //规定是安装工具的方向，按家用板手的方向
                        tempPos.m_x = worldPos.X;
                        tempPos.m_y = worldPos.Y;
                        tempPos.m_z = worldPos.Z;
                        tempPos.Added(rotationDir.Multiply(fPitch));
                        curMatrix.SetTranslation(tempPos);

                        //绕工具插入点转动
                        Quaternion quat = new Quaternion(fAngle, rotationDir);
                        // The part is rotated by fAngle about rotationDir through the tool
                        // insertion point, and the new translation is stored in worldPos so each
                        // step continues from the last.
                        Rotation(ref curMatrix, quat, _toolTranslation);
                        Vector3 newPos = curMatrix.Translation();
                        worldPos.X = newPos.m_x;
                        worldPos.Y = newPos.m_y;
                        worldPos.Z = newPos.m_z;
                        quat = curMatrix.Rotation();
                        newQuat.X = quat.m_x;
                        newQuat.Y = quat.m_y;
                        newQuat.Z = quat.m_z;
                        newQuat.W = quat.m_w;

                        tempParentPos.X = worldPos.X;
                        tempParentPos.Y = worldPos.Y;
                        tempParentPos.Z = worldPos.Z;
                        tempParentQuat.X = newQuat.X;
                        tempParentQuat.Y = newQuat.Y;
                        tempParentQuat.Z = newQuat.Z;
                        tempParentQuat.W = newQuat.W;
                        ConvertParentPosAndQuat(ref tempParentPos, ref tempParentQuat, parentInverseMatrix);
                        _sviewControl.AnimationAPI.RecInsPosRot(strID, name, pos, tempParentPos, tempParentQuat, true, true, false, false, behaviorAction, _parentAnimation);
                    }
                    //修改为步长的时间
                    _sviewControl.AnimationAPI.SetAutoKeyFrameNum(frameNum);//前后运动时间短
                }
            }

            //执行视图快捷命令时需要判断现在使用的是高级SA，而锁紧或撬箱SA不需要添加可见
            if (_toolSettingPage.FastenerFade.IsChecked == true)
            {
                //添加隐藏可见性关联
                _sviewControl.AnimationAPI.RecVisible(strID, name, true, behaviorAction, _parentAnimation);
                // When the fade box is checked, the visibility key with true and the one with
                // false are one auto key-frame span apart.
                behaviorAction.SetCurrentTick(behaviorAction.GetCurrentTick() + _sviewControl.AnimationAPI.GetAutoKeyFrameNum());
                _sviewControl.AnimationAPI.RecVisible(strID, name, false, behaviorAction, _parentAnimation);
            }
        }

        /// <summary>
        /// Converts a world position and rotation into the parent's frame: it builds a matrix from
        /// them, premultiplies by the parent inverse, and writes translation and rotation back into
        /// the same arguments. The Quaternion constructor takes W first, unlike the X, Y, Z, W
        /// field order.
        /// </summary>
        private void ConvertParentPosAndQuat(ref CLIAniPoint pos, ref CLIAniQuat quat, Matrix3x4 parentInverseMatrix)
        {
            Matrix3x4 matrix = new Matrix3x4(Matrix3x4.IDENTITY);
            //数据去if判断
            //先得到工具快矩阵(工具快没有缩放比例)
            Quaternion qua = new Quaternion(quat.W, quat.X, quat.Y, quat.Z);
            Vector3 trans = new Vector3(pos.X, pos.Y, pos.Z);
            matrix.SetTranslation(trans);
            matrix.SetRotation(qua.RotationMatrix());

            //进入工具快坐标系
            matrix = parentInverseMatrix.Multiply(matrix);
            trans = matrix.Translation();
            qua = matrix.Rotation();
            pos.X = trans.m_x;
            pos.Y = trans.m_y;
            pos.Z = trans.m_z;
            quat.X = qua.m_x;
            quat.Y = qua.m_y;
            quat.Z = qua.m_z;
            quat.W = qua.m_w;
        }

        /// 旋转
        private void Rotation(ref Matrix3x4 sbMatrix, Quaternion rotation, Vector3 center)
        {
            // Rotates sbMatrix in place about an axis and center given in world space. Both are
            // first expressed in sbMatrix's local frame using its inverse; then sbMatrix is
            // right-multiplied by translate(c), the rotation and translate(-c), so the local point
            // c stays fixed. A turn about world Y through the insertion point therefore moves the
            // part around that point, not around its own origin.
            Matrix3x4 matrix = new Matrix3x4(Matrix3x4.IDENTITY);
            //求出的安装方向是世界矩阵下的，(动画控制器读取的实际上是相对于父节点的矩阵，）
            Vector3 normal = new Vector3();
            Matrix3x4 inverse = sbMatrix.Inverse();
            normal = inverse.ToMatrix3().Multiply(rotation.GetAixsValue());
            rotation.FromAngleAxis(rotation.GetAngleValue(), normal);
            //转一次后记录转动后的工具矩阵
            Vector4 temp = new Vector4(center.m_x, center.m_y, center.m_z, 1);
            center = inverse.Multiply(temp);
            Matrix3x4 translateMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
            translateMatrix.SetTranslation(center);

            //此处螺丝中心是工具快中心
            sbMatrix.MultiTranslate(center);
            sbMatrix.MultiRotatiton(rotation);
            translateMatrix = translateMatrix.Inverse();
            //通过translateMatrix再变回去
            sbMatrix = sbMatrix.Multiply(translateMatrix);
        }

        private void AnimationPlayEnd(CLISBehaviorAction behaviorAction, IntPtr pInstance)
        {
            // Only the end of the preview action rewinds it, which puts its parts back; the end of
            // any action restores the continuous-play flag saved by Preview.
            if (_tempBehaviorAction != null && _tempBehaviorAction.GetID() == behaviorAction.GetID())
            {
                //动画走完，如果是装配动画，让其Rewind重置零件
                _tempBehaviorAction.Rewind();
            }
            //恢复到原来的连续播放状态
            _sviewControl.AnimationAPI.GetSAManager().SetContinuousPlay(_bContinuousPlay);
        }
        #endregion

        #region 变量
        /// <summary>
        /// 记录工具路径
        /// </summary>
        private String _strToolPath = "";
        /// <summary>
        /// 相对工具库路径
        /// </summary>
        private String _strRelativeToolPath = "";
        /// <summary>
        /// 工具型号字母缩写
        /// </summary>
        private String _strModelType = "";
        /// <summary>
        /// 工具类型列表
        /// </summary>
        private List<string> _toolTypeList = new List<string>();
        /// <summary>
        /// 用于记录第一次选择的面片的方向和位置的矩阵
        /// </summary>
        Matrix3x4 _firstFaceMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
        /// <summary>
        /// Rotation from the second pick, applied after _firstFaceMatrix; it stays identity until a
        /// second pick sets it.
        /// </summary>
        Matrix3x4 _secondFaceMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
        /// <summary>
        /// 射线选择点
        /// </summary>
        Vector3 _firstPickedPoint = new Vector3();
        /// <summary>
        /// World bounding-box center of the part, taken at the first pick; the insertion line
        /// passes through it.
        /// </summary>
        Vector3 _insBoxCenter = new Vector3();
        /// <summary>
        /// 工具插入点
        /// </summary>
        Vector3 _toolTranslation = new Vector3();
        #endregion

        #region 导航参数
        private const float PI = 3.1415927f;

        /// <summary>
        /// 窗口类
        /// </summary>
        private SViewControl _sviewControl = null;
        /// <summary>
        /// 工具库页面
        /// </summary>
        private ToolLibraryPage _toolPage = null;
        /// <summary>
        /// 工具安装设置页面
        /// </summary>
        private ToolSettingPage _toolSettingPage = null;
        /// <summary>
        /// 工具模型
        /// </summary>
        private M3DCLI.SModel _toolModel = null;

        /// <summary>
        /// 被插入的模型
        /// </summary>
        private M3DCLI.SModel _selectModel = null;
        /// <summary>
        /// 临时的动画管理器
        /// </summary>
        private CLISBehaviorAction _tempBehaviorAction = null;

        /// <summary>
        /// 父动画
        /// </summary>
        private CLISAnimation _parentAnimation = null;

        /// <summary>
        /// 当前动画播放完毕回调函数
        /// </summary>
        private CLIPlayEndCB _playEndCB = null;
        /// <summary>
        /// 是否连续播放
        /// </summary>
        private bool _bContinuousPlay = false;
        #endregion
    }
}
