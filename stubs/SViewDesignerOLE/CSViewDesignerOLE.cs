/*
 * Stand-in for the host side of the designer wrapper (019 CSViewDesignerWrap): the ActiveX
 * control's CSViewDesignerOLE, whose static ComFire* functions raise the control's COM events
 * on the host document, and ATLHelper.ToWCharArray, which reads a wide-character string the
 * host passes. The ActiveX control itself can't be had. Here each ComFire* hands the event to
 * the managed Fired event (document pointer, event name, arguments), so a managed host or a
 * test sees what the wrapper fires; ToWCharArray reads the NUL-terminated UTF-16 text at the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

public delegate void ComEventFiredHandler(IntPtr document, string eventName, object[] args);

public static class CSViewDesignerOLE
{
    /// <summary>
    /// Raised for every event the wrapper fires to the host document.
    /// </summary>
    public static event ComEventFiredHandler Fired;

    private static void Fire(IntPtr document, string eventName, params object[] args)
    {
        ComEventFiredHandler handler = Fired;
        if (handler != null)
        {
            handler(document, eventName, args);
        }
    }

    public static void ComFireClickEvent(IntPtr document, int clickType)
    {
        Fire(document, "Click", clickType);
    }

    public static void ComFireCreateCompNameBeginEvent(IntPtr document)
    {
        Fire(document, "CreateCompNameBegin");
    }

    public static void ComFireCreateSerialNumberBeginEvent(IntPtr document)
    {
        Fire(document, "CreateSerialNumberBegin");
    }

    public static void ComFirePlayBeginEvent(IntPtr document, int iProcessID, int iStepID)
    {
        Fire(document, "PlayBegin", iProcessID, iStepID);
    }

    public static void ComFireDownloadFinishEvent(IntPtr document)
    {
        Fire(document, "DownloadFinish");
    }

    public static void ComFireFullScreenEvent(IntPtr document, bool bFullScreen)
    {
        Fire(document, "FullScreen", bFullScreen);
    }

    public static void ComFireFileLoadEndEvent(IntPtr document, string info)
    {
        Fire(document, "FileLoadEnd", info);
    }

    public static void ComFireReadEndEvent(IntPtr document, string filePath)
    {
        Fire(document, "ReadEnd", filePath);
    }

    public static void ComFireCreateMeasureEndEvent(IntPtr document, string strGUID)
    {
        Fire(document, "CreateMeasureEnd", strGUID);
    }

    public static void ComFireActionExecuteBeforeEvent(IntPtr document, string strAction)
    {
        Fire(document, "ActionExecuteBefore", strAction);
    }

    public static void ComFireActionExecuteAfterEvent(IntPtr document, string strAction)
    {
        Fire(document, "ActionExecuteAfter", strAction);
    }

    public static void ComFireCommandExecuteBeforeEvent(IntPtr document, string strCommand)
    {
        Fire(document, "CommandExecuteBefore", strCommand);
    }

    public static void ComFireCommandExecuteAfterEvent(IntPtr document, string strCommand)
    {
        Fire(document, "CommandExecuteAfter", strCommand);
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
