/*
 * Declares delegates whose parameters are raw pointers into native structures, such as wide
 * strings, matrices and model vectors. It also declares event, drag and text-measuring callbacks
 * that return one-byte booleans.
 */
using System.Diagnostics.CodeAnalysis;

using System.Runtime.InteropServices;
using System.Security.Permissions;

using SyriNex;


namespace M3DCLI
{
    public unsafe delegate void PivotCBDelegate(int* nCmdType, std.NativeStdWString* strDraggerName, M3D.Matrix3x4* matrix3x4, std.jq* vecModels);

    public unsafe delegate void DraggerCBDelegate(int* nCmdType, std.NativeStdWString* strDraggerName);

    /// <summary>
    /// The return value is marshaled as a one-byte boolean rather than the default four-byte form.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool EventDelegate(void* data, sbyte* text);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool EventDelegateDragModel(int iType, float fValue, int iUnit);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool EventDelegateDragModelType(int iType);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool MeasureTextDelegate(sbyte* measureText, float fontSize, sbyte* fontName, float* o_rect1Start, float* o_rect1End);
}
