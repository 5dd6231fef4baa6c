/*
 * The delegate types of the events that SViewControl raises to its host: control loaded, file
 * load begin/end/finished, mouse clicks with the control coordinates as text, full screen, read
 * end with the read file path, and the begin/end notices of naming, numbering, measuring and
 * animation playback.
 */
using System;
using System.Windows;

namespace MIROVIA.SView.Base
{
    public delegate void SViewBase_Loaded(object sender, RoutedEventArgs e);

    public delegate void SViewBase_FileLoadBegin(object sender, EventArgs e);

    public delegate void SViewBase_FileLoading(object sender, EventArgs e);

    /// <summary>
    /// info：加载结束时的说明文字
    /// </summary>
    public delegate void SViewBase_FileLoadEnd(object sender, string info);

    public delegate void SViewBase_FileLoadFinished(object sender, int viewID, string fileUri, string modelID);

    public delegate void SViewBase_RightMouseDown(object sender, string x, string y);

    public delegate void SViewBase_RestoreView(object sender, EventArgs e);

    public delegate void SViewBase_LeftMouseDown(object sender, string x, string y);

    public delegate void SViewBase_FullScreen(bool isFullScreen);

    public delegate void SViewBase_LeftMouseDoubleClick(object sender, string x, string y);

    public delegate void SViewBase_RightMouseDoubleClick(object sender, string x, string y);

    public delegate void SViewBase_MiddleMouseDoubleClick(object sender, string x, string y);

    /// <summary>
    /// filePath：读取的文件路径
    /// </summary>
    public delegate void SViewBase_ReadEndEventHandler(object sender, string filePath);

    public delegate void SViewBase_CreateCompNameBeginHandler(object sender);

    public delegate void SViewBase_CreateSerilNumberBeginHandler(object sender);

    public delegate void SViewBase_CreateMeasureEndHandler(object sender, string strGUID);

    public delegate void SViewBase_PlayBeginHandler(object sender, int iProcessID, int iStepID);
}
