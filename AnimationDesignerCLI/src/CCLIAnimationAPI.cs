using System;
using System.Collections;
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    //动画录制与播放的接口类，对应本地的CAnimationAPI：自动关键帧、自动保存、录制事件和配置路径转换
    public partial class CCLIAnimationAPI : IDisposable
    {
        private unsafe CAnimationAPI* m_pAnimationAPI;

        private CCLISimulationAnimationManager m_cliSAManager;

        public unsafe CCLIAnimationAPI()
        {
            CAnimationAPI* pAPI = (CAnimationAPI*)NativeHeap.New((uint)sizeof(CAnimationAPI));
            if (pAPI != null)
            {
                pAPI = pAPI->Construct();
            }
            m_pAnimationAPI = pAPI;
        }

        //设置接口使用的仿真动画管理器（可为null）
        public unsafe void SetSAManager(CCLISimulationAnimationManager cliSAManager)
        {
            m_cliSAManager = cliSAManager;
            if (m_pAnimationAPI != null)
            {
                CSimulationAnimationManager* pSAManager = null;
                if (cliSAManager != null)
                {
                    pSAManager = (CSimulationAnimationManager*)((IntPtr)cliSAManager.GetSAManagerPtr()).ToPointer();
                }
                m_pAnimationAPI->SetSAManager(pSAManager);
            }
        }

        public CCLISimulationAnimationManager GetSAManager()
        {
            return m_cliSAManager;
        }

        //自动关键帧数
        public unsafe int GetAutoKeyFrameNum()
        {
            if (m_pAnimationAPI == null) return 0;
            return m_pAnimationAPI->GetAutoKeyFrameNum();
        }

        public unsafe void SetAutoKeyFrameNum(int iAutoKeyFrameNum)
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->SetAutoKeyFrameNum(iAutoKeyFrameNum);
            }
        }

        //是否自动保存
        public unsafe bool GetAutoSave()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->GetAutoSave();
        }

        public unsafe void SetAutoSave(bool bAutoSave)
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->SetAutoSave(bAutoSave);
            }
        }

        //通知录制状态已改变
        public unsafe void FireRecordEvent()
        {
            if (m_pAnimationAPI != null)
            {
                m_pAnimationAPI->FireRecordEvent();
            }
            RaiseRecordEvent();
        }

        //把模型的配置路径转换为仿真动画中的配置路径（"PLCID:"开头）
        public unsafe string ConvertPlcPathToSAPlcPath(string strPlcPath, int iComponentType, CLITargetObjectType targetType)
        {
            if (m_pAnimationAPI == null || strPlcPath == null) return "";
            fixed (char* pszPlcPath = strPlcPath)
            {
                return new string(m_pAnimationAPI->ConvertPlcPathToSAPlcPath(pszPlcPath, iComponentType, (int)targetType));
            }
        }

        //是否可录制到当前动画
        public unsafe bool IsEnableRec()
        {
            if (m_pAnimationAPI == null) return false;
            return m_pAnimationAPI->IsEnableRec();
        }

        //实例（仿真动画中的配置路径）能否录制到当前动画
        public unsafe bool IsInsCanRecToCurAni(string strSAPlcPath)
        {
            if (m_pAnimationAPI == null || strSAPlcPath == null) return false;
            fixed (char* pszSAPlcPath = strSAPlcPath)
            {
                return m_pAnimationAPI->IsInsCanRecToCurAni(pszSAPlcPath);
            }
        }

        //当前行为动作（无当前动画时为null）
        public unsafe CLISBehaviorAction GetCurBehaviorAction()
        {
            if (m_pAnimationAPI == null) return null;
            CSBehaviorAction* pBehaviorAction = m_pAnimationAPI->GetCurBehaviorAction();
            if (pBehaviorAction == null) return null;
            return new CLISBehaviorAction(pBehaviorAction);
        }

        //录制实例的位置和姿态：配置路径、名称、起始位置(CLIAniPoint)、起始姿态(CLIAniQuat)、父件偏移(CLIAniPoint)逐项对应
        public void RecInsPosRot(ArrayList plcPaths, ArrayList names, ArrayList positions, ArrayList rotations, ArrayList offsets,
            bool bAddNewFrame, bool bRefresh, CLISBehaviorAction behaviorAction)
        {
            RecInsPosRot(plcPaths, names, null, positions, null, rotations, offsets, bAddNewFrame, bRefresh, behaviorAction);
        }

        //同上，另带父件运动前的起始位置和姿态（为null时忽略父件运动）
        public unsafe void RecInsPosRot(ArrayList plcPaths, ArrayList names, ArrayList parentBeginPositions, ArrayList positions,
            ArrayList parentBeginRotations, ArrayList rotations, ArrayList offsets,
            bool bAddNewFrame, bool bRefresh, CLISBehaviorAction behaviorAction)
        {
            if (m_pAnimationAPI == null || plcPaths == null) return;
            int iCount = plcPaths.Count;
            IntPtr[] paths = new IntPtr[iCount];
            IntPtr[] strNames = new IntPtr[iCount];
            try
            {
                for (int i = 0; i < iCount; i++)
                {
                    paths[i] = Marshal.StringToHGlobalUni(plcPaths[i] as string);
                    strNames[i] = Marshal.StringToHGlobalUni(names != null && i < names.Count ? names[i] as string : null);
                }
                float[] parentBeginPos = ToFloats(parentBeginPositions, iCount);
                float[] pos = ToFloats(positions, iCount);
                float[] parentBeginQuat = ToFloats(parentBeginRotations, iCount);
                float[] quat = ToFloats(rotations, iCount);
                float[] offset = ToFloats(offsets, iCount);
                CSBehaviorAction* pBehaviorAction = behaviorAction != null ? behaviorAction.GetSBehaviorAction() : null;
                fixed (IntPtr* ppPaths = paths, ppNames = strNames)
                fixed (float* pParentBeginPos = parentBeginPos, pPos = pos, pParentBeginQuat = parentBeginQuat, pQuat = quat, pOffset = offset)
                {
                    m_pAnimationAPI->RecInsPosRot(iCount, (char**)ppPaths, (char**)ppNames, pParentBeginPos, pPos,
                        pParentBeginQuat, pQuat, pOffset, bAddNewFrame, bRefresh, pBehaviorAction);
                }
            }
            finally
            {
                for (int i = 0; i < iCount; i++)
                {
                    Marshal.FreeHGlobal(paths[i]);
                    Marshal.FreeHGlobal(strNames[i]);
                }
            }
        }

        //CLIAniPoint为x,y,z，CLIAniQuat为x,y,z,w；列表为null时返回null
        private static float[] ToFloats(ArrayList list, int iCount)
        {
            if (list == null) return null;
            float[] values = new float[iCount * 4];
            for (int i = 0; i < iCount && i < list.Count; i++)
            {
                CLIAniPoint point = list[i] as CLIAniPoint;
                CLIAniQuat quat = list[i] as CLIAniQuat;
                if (point != null)
                {
                    values[i * 4] = point.X; values[i * 4 + 1] = point.Y; values[i * 4 + 2] = point.Z;
                }
                else if (quat != null)
                {
                    values[i * 4] = quat.X; values[i * 4 + 1] = quat.Y; values[i * 4 + 2] = quat.Z; values[i * 4 + 3] = quat.W;
                }
            }
            return values;
        }

        protected virtual unsafe void Dispose(bool bDisposing)
        {
            if (m_pAnimationAPI != null)
            {
                NativeHeap.Delete(m_pAnimationAPI);
                m_pAnimationAPI = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
