/*
 * Stand-in for the host side of the designer wrapper (019 CSViewDesignerWrap): the ActiveX
 * control's CSViewDesignerOLE, whose static ComFire* functions raise the control's COM events
 * on the host document, and ATLHelper.ToWCharArray, which reads a wide-character string the
 * host passes. The ActiveX control and its host document can't be had, so each ComFire* is a
 * plain stand-in that delivers nothing; ToWCharArray reads the NUL-terminated UTF-16 text at the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

public static class CSViewDesignerOLE
{
    public static void ComFireClickEvent(IntPtr document, int clickType)
    {
    }

    public static void ComFireCreateCompNameBeginEvent(IntPtr document)
    {
    }

    public static void ComFireCreateSerialNumberBeginEvent(IntPtr document)
    {
    }

    public static void ComFirePlayBeginEvent(IntPtr document, int iProcessID, int iStepID)
    {
    }

    public static void ComFireDownloadFinishEvent(IntPtr document)
    {
    }

    public static void ComFireFullScreenEvent(IntPtr document, bool bFullScreen)
    {
    }

    public static void ComFireFileLoadEndEvent(IntPtr document, string info)
    {
    }

    public static void ComFireReadEndEvent(IntPtr document, string filePath)
    {
    }

    public static void ComFireCreateMeasureEndEvent(IntPtr document, string strGUID)
    {
    }

    public static void ComFireActionExecuteBeforeEvent(IntPtr document, string strAction)
    {
    }

    public static void ComFireActionExecuteAfterEvent(IntPtr document, string strAction)
    {
    }

    public static void ComFireCommandExecuteBeforeEvent(IntPtr document, string strCommand)
    {
    }

    public static void ComFireCommandExecuteAfterEvent(IntPtr document, string strCommand)
    {
    }
}

public static class ATLHelper
{
    /// <summary>
    /// The characters of the NUL-terminated wide-character string at the pointer (none for a null pointer).
    /// </summary>
    public static char[] ToWCharArray(IntPtr wideString)
    {
        if (wideString == IntPtr.Zero)
        {
            return new char[0];
        }
        return Marshal.PtrToStringUni(wideString).ToCharArray();
    }
}
