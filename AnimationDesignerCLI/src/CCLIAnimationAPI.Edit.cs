using System;
using System.Collections;
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //动画接口类的其余部分：录制开关、关键帧编辑器通知、动画文件夹与子动画、各类属性的录制
    public partial class CCLIAnimationAPI
    {
        //录制状态改变（新建、打开、录制、编辑动画后）时通知关键帧编辑器
        public event SRecordEventHandler RecordEvent;

        //当前播放点改变时通知关键帧编辑器
        public event SCurrentTickChangedEventHandler CurrentTickChangedEvent;

        private void RaiseRecordEvent()
        {
            SRecordEventHandler handler = RecordEvent;
            if (handler != null)
            {
                handler(new SRecordEventArgs());
            }
        }

        //通知当前播放点已改变
        public unsafe void FireCurrentTickChangedEvent()
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->FireCurrentTickChangedEvent();
            }
            SCurrentTickChangedEventHandler handler = CurrentTickChangedEvent;
            if (handler != null)
            {
                handler(new SCurrentTickChangedEventArgs());
            }
        }

        //自动关键帧
        public unsafe bool GetAutoKey()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetAutoKey();
        }

        public unsafe void SetAutoKey(bool bAutoKey)
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->SetAutoKey(bAutoKey);
        }

        //录制状态
        public unsafe bool GetRecStatus()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetRecStatus();
        }

        public unsafe void SetRecStatus(bool bRecStatus)
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->SetRecStatus(bRecStatus);
        }

        //是否显示录制界面（关键帧编辑面板）
        public unsafe bool GetShowRecUI()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetShowRecUI();
        }

        public unsafe void SetShowRecUI(bool bShow)
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->SetShowRecUI(bShow);
        }

        //线性（否则为曲线）插值
        public unsafe bool GetLinear()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetLinear();
        }

        public unsafe void SetLinear(bool bLinear)
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->SetLinear(bLinear);
        }

        //多级动画（求值）标志
        public unsafe bool GetEvaluateFlag()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetEvaluateFlag();
        }

        public unsafe void SetEvaluateFlag(bool bEvaluate)
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->SetEvaluateFlag(bEvaluate);
        }

        //当前步骤的行为动作；没有时为null
        public unsafe CLISBehaviorAction GetCurProcessBehaviorAction()
        {
            if (m_pAnimationAPI == null) return null;
            CSBehaviorAction* pBehaviorAction = m_pAnimationAPI->GetCurProcessBehaviorAction();
            if (pBehaviorAction == null) return null;
            return new CLISBehaviorAction(pBehaviorAction);
        }

        //按设置自动保存动画文件
        public unsafe void AutoSaveSAFile()
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->AutoSaveSAFile();
        }

        //保存动画文件；成功时为0
        public unsafe int SaveSAFile()
        {
            if (m_pAnimationAPI == null) return -1;
            return m_pAnimationAPI->SaveSAFile();
        }

        //刷新关键帧编辑器
        public unsafe void UpdateKeyEditor()
        {
            if (m_pAnimationAPI != null) m_pAnimationAPI->UpdateKeyEditor();
        }

        //把仿真动画中的配置路径转换为显示（模型）的配置路径
        public unsafe string ConvertSAPlcPathToDisPlcPath(string strSAPlcPath, bool bUseDLL)
        {
            if (m_pAnimationAPI == null || strSAPlcPath == null) return "";
            fixed (char* pszSAPlcPath = strSAPlcPath)
            {
                char* pszPath = m_pAnimationAPI->ConvertSAPlcPathToDisPlcPath(pszSAPlcPath, bUseDLL);
                return pszPath != null ? new string(pszPath) : "";
            }
        }

        //设置录制时使用的动画文件夹（null为顶层）
        public unsafe void SetActiveAnimationFolder(CLISAnimation cliFolder)
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->SetActiveAnimationFolder(cliFolder != null ? cliFolder.GetSAnimation() : null);
            }
        }

        //在行为动作中新建动画文件夹；本地未能创建时为null
        public unsafe CLISAnimation CreateAmimationFolder(CLISAnimation cliParent, string strName, CLISBehaviorAction cliBehaviorAction)
        {
            if (m_pAnimationAPI == null) return null;
            CSAnimation* pFolder;
            fixed (char* pszName = strName)
            {
                pFolder = m_pAnimationAPI->CreateAmimationFolder(cliParent != null ? cliParent.GetSAnimation() : null, pszName,
                    cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null);
            }
            if (pFolder == null) return null;
            return new CLISAnimation(pFolder);
        }

        //为实例新建子动画
        public unsafe CCLIChildAnimation CreateChildAnimation(string strName, string strPlcPath)
        {
            if (m_pAnimationAPI == null) return null;
            fixed (char* pszName = strName, pszPlcPath = strPlcPath)
            {
                return AddChildAnimation(m_pAnimationAPI->CreateChildAnimation(pszName, pszPlcPath));
            }
        }

        //从动画文件导入实例的子动画
        public unsafe CCLIChildAnimation ImportChildAnimation(string strName, string strFilePath, string strPlcPath)
        {
            if (m_pAnimationAPI == null) return null;
            fixed (char* pszName = strName, pszFilePath = strFilePath, pszPlcPath = strPlcPath)
            {
                return AddChildAnimation(m_pAnimationAPI->ImportChildAnimation(pszName, pszFilePath, pszPlcPath));
            }
        }

        //引用源实例的动画，作为目标实例的子动画
        public unsafe CCLIChildAnimation ReferenceChildAnimation(string strName, string strSrcPlcPath, string strRefPlcPath)
        {
            if (m_pAnimationAPI == null) return null;
            fixed (char* pszName = strName, pszSrcPlcPath = strSrcPlcPath, pszRefPlcPath = strRefPlcPath)
            {
                return AddChildAnimation(m_pAnimationAPI->ReferenceChildAnimation(pszName, pszSrcPlcPath, pszRefPlcPath));
            }
        }

        //把本地新建的子动画包装后加到步骤管理器的顶层
        private unsafe CCLIChildAnimation AddChildAnimation(CProcessManager* pChildAnimation)
        {
            if (pChildAnimation == null || m_cliSAManager == null) return null;
            CCLIAnimationStepManager stepManager = m_cliSAManager.GetAnimationStepManager();
            if (stepManager == null) return null;
            CCLIChildAnimation childAnimation = new CCLIChildAnimation(stepManager);
            childAnimation.SetAnimationStep(pChildAnimation);
            stepManager.AddProcess(childAnimation, null);
            return childAnimation;
        }

        //删除实例的初始状态
        public unsafe void DelInitIns(string strPlcPath, int iComponentType)
        {
            if (m_pAnimationAPI == null || strPlcPath == null) return;
            fixed (char* pszPlcPath = strPlcPath)
            {
                m_pAnimationAPI->DelInitIns(pszPlcPath, iComponentType);
            }
        }

        //插值器类型（GetInterpolator*InfoList）
        private const int INTERPOLATOR_POSITION = 0;
        private const int INTERPOLATOR_VISIBLE = 1;
        private const int INTERPOLATOR_COLOR = 2;

        //位置动画各关键帧的位置、姿态、基点（文本）及时刻
        public unsafe void GetInterpolatorPositionInfoList(ArrayList positions, ArrayList rotations, ArrayList pivots, ArrayList ticks,
            CLISAnimation cliAnimation)
        {
            GetInterpolatorInfoList(INTERPOLATOR_POSITION, new ArrayList[] { positions, rotations, pivots }, ticks, cliAnimation);
        }

        //显隐动画各关键帧的显隐（"on"/"off"）及时刻
        public unsafe void GetInterpolatorVisibleInfoList(ArrayList visibles, ArrayList ticks, CLISAnimation cliAnimation)
        {
            GetInterpolatorInfoList(INTERPOLATOR_VISIBLE, new ArrayList[] { visibles }, ticks, cliAnimation);
        }

        //颜色动画各关键帧的颜色（文本）及时刻
        public unsafe void GetInterpolatorColorInfoList(ArrayList colors, ArrayList ticks, CLISAnimation cliAnimation)
        {
            GetInterpolatorInfoList(INTERPOLATOR_COLOR, new ArrayList[] { colors }, ticks, cliAnimation);
        }

        private unsafe void GetInterpolatorInfoList(int iType, ArrayList[] values, ArrayList ticks, CLISAnimation cliAnimation)
        {
            if (m_pAnimationAPI == null || cliAnimation == null) return;
            CSAnimation* pAnimation = cliAnimation.GetSAnimation();
            int iKeyCount = m_pAnimationAPI->GetInterpolatorKeyNumber(pAnimation, iType);
            for (int iKey = 0; iKey < iKeyCount; iKey++)
            {
                for (int iValue = 0; iValue < values.Length; iValue++)
                {
                    char* pszValue = m_pAnimationAPI->GetInterpolatorKeyValue(pAnimation, iType, iKey, iValue);
                    values[iValue].Add(pszValue != null ? new string(pszValue) : "");
                }
                ticks.Add(m_pAnimationAPI->GetInterpolatorKeyTick(pAnimation, iType, iKey));
            }
        }

        //录制当前行为动作中实例的位置和姿态
        public void RecInsPosRot(ArrayList plcPaths, ArrayList names, ArrayList positions, ArrayList rotations, ArrayList pivots,
            bool bAddNewFrame, bool bRefresh)
        {
            RecInsPosRot(plcPaths, names, positions, rotations, pivots, bAddNewFrame, bRefresh, null);
        }

        //录制一个实例的位置和姿态到行为动作中的动画文件夹（cliParent为null时为顶层），bFlag1、bFlag2两个选项调用方均为false
        public unsafe void RecInsPosRot(string strPlcPath, string strName, CLIAniPoint pivot, CLIAniPoint position, CLIAniQuat rotation,
            bool bAddNewFrame, bool bRefresh, bool bFlag1, bool bFlag2, CLISBehaviorAction cliBehaviorAction, CLISAnimation cliParent)
        {
            if (m_pAnimationAPI == null || strPlcPath == null) return;
            float[] pPivot = PointsToFloats(new object[] { pivot });
            float[] pPos = PointsToFloats(new object[] { position });
            float[] pQuat = PointsToFloats(new object[] { rotation });
            fixed (char* pszPlcPath = strPlcPath, pszName = strName)
            fixed (float* pfPivot = pPivot, pfPos = pPos, pfQuat = pQuat)
            {
                m_pAnimationAPI->RecInsPosRot(pszPlcPath, pszName, pfPivot, pfPos, pfQuat, bAddNewFrame, bRefresh, bFlag1, bFlag2,
                    cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null,
                    cliParent != null ? cliParent.GetSAnimation() : null);
            }
        }

        //录制实例沿轨迹运动：起始位置姿态、终止位置、轨迹点、各段时间、原始姿态
        public unsafe void RecInsPosRotFollowPath(ArrayList plcPaths, ArrayList names, ArrayList startPositions, ArrayList startRotations,
            ArrayList endPositions, ArrayList pathPoints, ArrayList times, ArrayList originRotations, CLISBehaviorAction cliBehaviorAction)
        {
            if (m_pAnimationAPI == null || plcPaths == null) return;
            IntPtr[] paths = AllocStrings(plcPaths);
            IntPtr[] strNames = AllocStrings(names, plcPaths.Count);
            try
            {
                float[] startPos = PointsToFloats(startPositions);
                float[] startQuat = PointsToFloats(startRotations);
                float[] endPos = PointsToFloats(endPositions);
                float[] points = PointsToFloats(pathPoints);
                float[] originQuat = PointsToFloats(originRotations);
                int[] iTimes = ToInts(times);
                fixed (IntPtr* ppPaths = paths, ppNames = strNames)
                fixed (float* pStartPos = startPos, pStartQuat = startQuat, pEndPos = endPos, pPoints = points, pOriginQuat = originQuat)
                fixed (int* pTimes = iTimes)
                {
                    m_pAnimationAPI->RecInsPosRotFollowPath(paths.Length, (char**)ppPaths, (char**)ppNames, pStartPos, pStartQuat,
                        pEndPos, Count(endPositions), pPoints, Count(pathPoints), pTimes, iTimes.Length, pOriginQuat,
                        cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null);
                }
            }
            finally
            {
                FreeStrings(paths);
                FreeStrings(strNames);
            }
        }

        //录制相机沿轨迹运动
        public unsafe void RecCameraPosRotFollowPath(CLIAniPoint target, ArrayList pathPoints, ArrayList rotations, float fOrthoScale,
            float[] aspects, bool bSamePosAsCamera, int iRecTime, CLISBehaviorAction cliBehaviorAction)
        {
            if (m_pAnimationAPI == null) return;
            float[] pTarget = PointsToFloats(new object[] { target });
            float[] points = PointsToFloats(pathPoints);
            float[] quats = PointsToFloats(rotations);
            fixed (float* pfTarget = pTarget, pPoints = points, pQuats = quats, pAspects = aspects)
            {
                m_pAnimationAPI->RecCameraPosRotFollowPath(pfTarget, pPoints, Count(pathPoints), pQuats, Count(rotations), fOrthoScale,
                    pAspects, bSamePosAsCamera, iRecTime, cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null);
            }
        }

        //录制相机：投影方式、场景中心、视图矩阵（4x4）、宽高比、屏幕尺寸
        public unsafe void RecCameraTargetRot(CLICameraProjectionType projectionType, float[] sceneCenter, float[,] viewMatrix,
            float fAspect, float[] screenSize, bool bAddNewFrame)
        {
            if (m_pAnimationAPI == null) return;
            fixed (float* pSceneCenter = sceneCenter, pViewMatrix = viewMatrix, pScreenSize = screenSize)
            {
                m_pAnimationAPI->RecCameraTargetRot((int)projectionType, pSceneCenter, pViewMatrix, fAspect, pScreenSize, bAddNewFrame);
            }
        }

        //录制一个实例的显隐（当前行为动作）
        public void RecVisible(string strPlcPath, string strName, bool bVisible)
        {
            RecVisible(strPlcPath, strName, bVisible, null, null);
        }

        //录制一个实例的显隐到行为动作中的动画文件夹
        public void RecVisible(string strPlcPath, string strName, bool bVisible, CLISBehaviorAction cliBehaviorAction, CLISAnimation cliParent)
        {
            RecVisible(new ArrayList { strPlcPath }, new ArrayList { strName }, bVisible, false, cliBehaviorAction, cliParent);
        }

        //录制多个实例的显隐
        public void RecVisible(ArrayList plcPaths, ArrayList names, bool bVisible, CLISBehaviorAction cliBehaviorAction)
        {
            RecVisible(plcPaths, names, bVisible, false, cliBehaviorAction, null);
        }

        //录制多个实例的渐隐渐现
        public void RecVisibleFade(ArrayList plcPaths, ArrayList names, bool bVisible, bool bFade)
        {
            RecVisible(plcPaths, names, bVisible, bFade, null, null);
        }

        public void RecVisibleFade(ArrayList plcPaths, ArrayList names, bool bVisible, bool bFade, CLISBehaviorAction cliBehaviorAction)
        {
            RecVisible(plcPaths, names, bVisible, bFade, cliBehaviorAction, null);
        }

        private unsafe void RecVisible(ArrayList plcPaths, ArrayList names, bool bVisible, bool bFade, CLISBehaviorAction cliBehaviorAction,
            CLISAnimation cliParent)
        {
            if (m_pAnimationAPI == null || plcPaths == null) return;
            IntPtr[] paths = AllocStrings(plcPaths);
            IntPtr[] strNames = AllocStrings(names, plcPaths.Count);
            try
            {
                fixed (IntPtr* ppPaths = paths, ppNames = strNames)
                {
                    m_pAnimationAPI->RecVisible(paths.Length, (char**)ppPaths, (char**)ppNames, bVisible, bFade,
                        cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null,
                        cliParent != null ? cliParent.GetSAnimation() : null);
                }
            }
            finally
            {
                FreeStrings(paths);
                FreeStrings(strNames);
            }
        }

        //录制实例的颜色（originalColors为各实例原来的颜色，color为新颜色）
        public void RecColor(ArrayList plcPaths, ArrayList names, ArrayList originalColors, CLIAniPoint color)
        {
            RecColor(plcPaths, names, originalColors, color, false);
        }

        //录制实例的颜色，bFade为渐变
        public void RecColor(ArrayList plcPaths, ArrayList names, CLIAniPoint color, bool bFade)
        {
            RecColor(plcPaths, names, null, color, bFade);
        }

        private unsafe void RecColor(ArrayList plcPaths, ArrayList names, ArrayList originalColors, CLIAniPoint color, bool bFade)
        {
            if (m_pAnimationAPI == null || plcPaths == null) return;
            IntPtr[] paths = AllocStrings(plcPaths);
            IntPtr[] strNames = AllocStrings(names, plcPaths.Count);
            try
            {
                float[] originals = PointsToFloats(originalColors);
                float[] pColor = PointsToFloats(new object[] { color });
                fixed (IntPtr* ppPaths = paths, ppNames = strNames)
                fixed (float* pOriginals = originals, pfColor = pColor)
                {
                    m_pAnimationAPI->RecColor(paths.Length, (char**)ppPaths, (char**)ppNames, pOriginals, pfColor, bFade);
                }
            }
            finally
            {
                FreeStrings(paths);
                FreeStrings(strNames);
            }
        }

        //录制颜色闪烁：闪烁颜色、次数、时长
        public unsafe void RecColorWink(ArrayList plcPaths, ArrayList names, ArrayList originalColors, CLIAniPoint color, int iWinkCount,
            float fDuration)
        {
            if (m_pAnimationAPI == null || plcPaths == null) return;
            IntPtr[] paths = AllocStrings(plcPaths);
            IntPtr[] strNames = AllocStrings(names, plcPaths.Count);
            try
            {
                float[] originals = PointsToFloats(originalColors);
                float[] pColor = PointsToFloats(new object[] { color });
                fixed (IntPtr* ppPaths = paths, ppNames = strNames)
                fixed (float* pOriginals = originals, pfColor = pColor)
                {
                    m_pAnimationAPI->RecColorWink(paths.Length, (char**)ppPaths, (char**)ppNames, pOriginals, pfColor, iWinkCount, fDuration);
                }
            }
            finally
            {
                FreeStrings(paths);
                FreeStrings(strNames);
            }
        }

        //录制图片的显隐：动作ID、图片路径、显示偏移、缩放
        public unsafe void RecImageVisible(string strActionID, string strImagePath, CLIAniPoint offset, CLIAniPoint scale, bool bVisible,
            CLISBehaviorAction cliBehaviorAction)
        {
            if (m_pAnimationAPI == null) return;
            float[] pOffset = PointsToFloats(new object[] { offset });
            float[] pScale = PointsToFloats(new object[] { scale });
            fixed (char* pszActionID = strActionID, pszImagePath = strImagePath)
            fixed (float* pfOffset = pOffset, pfScale = pScale)
            {
                m_pAnimationAPI->RecImageVisible(pszActionID, pszImagePath, pfOffset, pfScale, bVisible,
                    cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null);
            }
        }

        //录制声音；失败时为false
        public unsafe bool RecSound(string strRelativePath, string strName, string strFilePath)
        {
            if (m_pAnimationAPI == null) return false;
            fixed (char* pszRelativePath = strRelativePath, pszName = strName, pszFilePath = strFilePath)
            {
                return m_pAnimationAPI->RecSound(pszRelativePath, pszName, pszFilePath);
            }
        }

        //录制工具信息（工具模型路径等）到工具的动画
        public unsafe void RecToolInfo(string strPlcPath, string strToolPath, string strPathID, string strInfo, bool bFlag,
            CLISBehaviorAction cliBehaviorAction, CLISAnimation cliAnimation)
        {
            if (m_pAnimationAPI == null) return;
            fixed (char* pszPlcPath = strPlcPath, pszToolPath = strToolPath, pszPathID = strPathID, pszInfo = strInfo)
            {
                m_pAnimationAPI->RecToolInfo(pszPlcPath, pszToolPath, pszPathID, pszInfo, bFlag,
                    cliBehaviorAction != null ? cliBehaviorAction.GetSBehaviorAction() : null,
                    cliAnimation != null ? cliAnimation.GetSAnimation() : null);
            }
        }

        //录制剖切面：ID、名称、中心、法向
        public unsafe void CaptureClipPlane(ArrayList ids, ArrayList names, ArrayList positions, ArrayList normals)
        {
            if (m_pAnimationAPI == null || ids == null) return;
            IntPtr[] strIDs = AllocStrings(ids);
            IntPtr[] strNames = AllocStrings(names, ids.Count);
            try
            {
                float[] pPositions = PointsToFloats(positions);
                float[] pNormals = PointsToFloats(normals);
                fixed (IntPtr* ppIDs = strIDs, ppNames = strNames)
                fixed (float* pfPositions = pPositions, pfNormals = pNormals)
                {
                    m_pAnimationAPI->CaptureClipPlane(strIDs.Length, (char**)ppIDs, (char**)ppNames, pfPositions, pfNormals);
                }
            }
            finally
            {
                FreeStrings(strIDs);
                FreeStrings(strNames);
            }
        }

        //绕基点的位置（位置+姿态+基点）换算为矩阵的平移：t = pos + pivot - rot * pivot
        public static CLIAniPoint UniTanslationToMtxTanslation(CLIAniPoint position, CLIAniQuat rotation, CLIAniPoint pivot)
        {
            float qx = rotation.X, qy = rotation.Y, qz = rotation.Z, qw = rotation.W;
            float vx = pivot.X, vy = pivot.Y, vz = pivot.Z;
            // v' = v + 2w(q x v) + 2 q x (q x v)
            float cx = qy * vz - qz * vy;
            float cy = qz * vx - qx * vz;
            float cz = qx * vy - qy * vx;
            float rx = vx + 2 * (qw * cx + (qy * cz - qz * cy));
            float ry = vy + 2 * (qw * cy + (qz * cx - qx * cz));
            float rz = vz + 2 * (qw * cz + (qx * cy - qy * cx));

            CLIAniPoint translation = new CLIAniPoint();
            translation.X = position.X + pivot.X - rx;
            translation.Y = position.Y + pivot.Y - ry;
            translation.Z = position.Z + pivot.Z - rz;
            return translation;
        }

        private static int Count(ICollection values)
        {
            return values != null ? values.Count : 0;
        }

        //CLIAniPoint为x,y,z，CLIAniQuat为x,y,z,w，每项占4个float；列表为null时返回null
        private static float[] PointsToFloats(IList values)
        {
            if (values == null) return null;
            float[] result = new float[values.Count * 4];
            for (int i = 0; i < values.Count; i++)
            {
                CLIAniPoint point = values[i] as CLIAniPoint;
                CLIAniQuat quat = values[i] as CLIAniQuat;
                if (point != null)
                {
                    result[i * 4] = point.X; result[i * 4 + 1] = point.Y; result[i * 4 + 2] = point.Z;
                }
                else if (quat != null)
                {
                    result[i * 4] = quat.X; result[i * 4 + 1] = quat.Y; result[i * 4 + 2] = quat.Z; result[i * 4 + 3] = quat.W;
                }
            }
            return result;
        }

        private static int[] ToInts(ArrayList values)
        {
            if (values == null) return new int[0];
            int[] result = new int[values.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToInt32(values[i]);
            }
            return result;
        }

        private static IntPtr[] AllocStrings(ArrayList values)
        {
            return AllocStrings(values, values != null ? values.Count : 0);
        }

        //按iCount项分配本地宽字符串（不足的项为null）
        private static IntPtr[] AllocStrings(ArrayList values, int iCount)
        {
            IntPtr[] result = new IntPtr[iCount];
            for (int i = 0; i < iCount; i++)
            {
                string value = values != null && i < values.Count ? values[i] as string : null;
                result[i] = Marshal.StringToHGlobalUni(value);
            }
            return result;
        }

        private static void FreeStrings(IntPtr[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                Marshal.FreeHGlobal(values[i]);
            }
        }
    }
}
