/*
 * Declares the managed callback signatures for pivot and dragger commands, model selection,
 * transform and selection recording, refresh timing and raw GUI buffers.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;


namespace M3DCLI
{
    public delegate void CLIPIVOTCB(ref int nType, ref string cDraggerName, ref SyriNex.Matrix3x4 matrix3x4, ref string[] models);

    public delegate void CLIDRAGGERCB(ref int nType, ref string cDraggerName);

    /// <summary>
    /// The selected flag is marshaled as a one-byte boolean.
    /// </summary>
    public delegate void CLIModelSelectedCB(int modelID,[MarshalAs(UnmanagedType.U1)] bool selected);

    public delegate void CLIRecodModelTransformCB(int modelID);

    public delegate void CLIRecodModelSelectedCB(int modelID);

    public delegate void CLIRefreshCB(int refreshTime);

    public delegate void CLIGUICB(IntPtr pBuf, int nSize);

}
