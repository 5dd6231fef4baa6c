/*
 * Defines the enums and callback delegates used by the CLI wrappers. Several enums have explicit
 * numbers because they are cast to int and passed to native code. For example, CLISTimeline.Adjust
 * casts KeyFrameType and AdjustObjType, so changing a value changes what the native side receives.
 */
using System;

namespace AnimationDesignerCLI
{
    public enum CLITargetObjectType
    {
        INS = 0,
        CAM = 1,
        PMI = 2,        // 文字
        CLIP = 3,       // 贴图实体
        SOUND = 4,         // 声音实体
        IMAGE = 5,         // 图片实体
        FOLDER = 6,        // 子装配
        ZOOM = 7,          // 放大镜
        GROUPID = 8,       // 自定义
        ARROW = 9,         // 箭头
        TOOL = 10          // 工具
    };
    /// <summary>
    /// 组件类型（ConvertPlcPathToSAPlcPath 的组件类型参数；实例为 16）
    /// </summary>
    public enum CLIComponentType
    {
        CLI_COMPONENT_TYPE_INSTANCE = 16
    }

    /// <summary>
    /// 关键帧类型
    /// </summary>
    public enum KeyFrameType
    {
        /// <summary>
        /// The members are declared in reverse order, but their explicit values fix First at 0,
        /// Last at 1 and Other at 2.
        /// </summary>
        Other = 2,
        Last = 1,
        First = 0
    }

    /// <summary>
    /// 动画播放模式
    /// </summary>
    public enum CLIAnimationPlayMode
    {
        PLAY_MODE_RANDOM = 6,
        PLAY_MODE_ALL = 5,
        PLAY_MODE_FROM_CURPROCESSMANAGER = 4,
        PLAY_MODE_PROCESSMANAGER = 3,
        PLAY_MODE_FROM_CURPROCESS = 2,
        PLAY_MODE_PROCESS = 1,
        PLAY_MODE_NONE = 0
    }
    /// <summary>
    /// Only CLIPlayEndCB takes a managed CLISBehaviorAction; the other callbacks take raw IntPtr
    /// handles.
    /// </summary>
    public delegate void CLIPlayBeginCB(IntPtr pBehaviorAction, IntPtr pInstance);
    public delegate void CLIPlayEndCB(CLISBehaviorAction pBehaviorAction, IntPtr pInstance);
    public delegate void CLIUpdateViewCB(IntPtr pBehaviorAction, IntPtr pInstance);
    public delegate void CLISetTargetStateCB(IntPtr pTargetList, IntPtr pInstance);
    public delegate void CLIInvokePlayEndCB(IntPtr pBehaviorAction, IntPtr pInstance);

    /// <summary>
    /// The implicit values are KeyFrame 0, TimeLineRange 1 and Animation 2, and Adjust sends them
    /// as ints, so reordering the members changes their meaning.
    /// </summary>
    public enum AdjustObjType
    {
        KeyFrame,
        TimeLineRange,
        Animation
    }
    /// <summary>
    /// The implicit values are Orthographic 0 and Perspective 1.
    /// </summary>
    public enum CLICameraProjectionType
    {
        Orthographic,
        Perspective,
    }
}
