/*
 * Connects a host document to an embedded 3D viewer and designer frame, in both directions. The
 * host first hands over its parent window, form, document pointer and size, which are stored in
 * fields. Most commands go straight to static OcxHelper calls, while some are guarded by checks
 * that the frame and its view control exist. AddEvents builds the delegates once, keeps them in
 * fields and subscribes them to the view control, OcxHelper and the frame. Each handler passes the
 * event to the host through CSViewDesignerOLE, using m_pDoc, and only when a document pointer has
 * been set.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;

using Microsoft.VisualC;

using MIROVIA.SView.Base;
using static MIROVIA.SView.Base.Selector;

using MIROVIA.SViewDesigner;
using MIROVIA.SViewDesigner.Frame;

#region CSViewDesignerWrap class

partial class CSViewDesignerWrap : IDisposable
{
	/// <summary>
	/// Runs only managed cleanup: with disposing false nothing happens, and the stored host
	/// pointers m_hParent and m_pDoc are never released here.
	/// </summary>
	protected virtual void Dispose(bool disposing) {
		if (disposing) {
			// get rid of managed resources
			OcxHelper.DownloadFinishEvent -= downloadFinishEvent;
			CloseFile();
		}
	}
	
	/// <summary>
	/// Standard dispose pattern: does the managed cleanup, then tells the GC no finalization pass
	/// is needed for this instance.
	/// </summary>
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	
    public CSViewDesignerWrap()
    {
		// Every field starts empty, so the null and IntPtr.Zero checks in later members treat the
		// wrapper as not yet attached to a frame, form or document.
		m_sviewDesignerFrame = null;
		m_hParent = IntPtr.Zero;
		m_ocxForm = null;
		m_pDoc = IntPtr.Zero;
		m_nWidth = 0;
		m_nHeight = 0;

		leftMouseDownEvent = null;
		leftMouseDoubleEvent = null;
		rightMouseDownEvent = null;
		rightMouseDoubleEvent = null;

		fileLoadEndEvent = null;
		readEndEvent = null;

		fullScreenDelegate = null;

		actionExecuteAfter = null;
		actionExecuteBefore = null;
		commandExecuteAfter = null;
		commandExecuteBefore = null;
	}

	private void CloseFile()
	{
		// Copies the field to a local so the null check and the call use the same reference.
		// Dispose uses this overload, which calls CloseControl; it is separate from the public
		// CloseFile(bool).
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;

		if (sviewDesignerFrame != null){
			sviewDesignerFrame.CloseControl();
		}
	}

	public int LoadForm(IntPtr hParent)
	{
		// Only records the handle and always returns 0; no window or form is created here.
		m_hParent = hParent;

		return 0;
	}

	public void SetMainFrame(OcxForm mainFrame)
	{
		m_ocxForm = mainFrame;
	}

	public void SetDocument(IntPtr document)
	{
		m_pDoc = document;
	}

	public void SetSize(IntPtr point, int cx, int cy)
	{
		// Width and height are stored even when no form is set, so the last requested size is kept
		// either way.
		m_nWidth = cx;
		m_nHeight = cy;

		if (m_ocxForm != null){
			// point must address two consecutive 32-bit ints, x at offset 0 and y at offset 4; for
			// example, ints 10 and 20 move the form to (10, 20). The pointer is read only when a
			// form is set.
			int x = Marshal.ReadInt32(point);
			int y = Marshal.ReadInt32(point + 4);

			m_ocxForm.Location = new System.Drawing.Point(x, y);

			m_ocxForm.Size = new System.Drawing.Size(cx, cy);
		}
	}

	public void OpenFile(IntPtr fileName)
	{
		if (m_sviewDesignerFrame != null){
			// fileName is read as a native wide-character string through ATLHelper. Opening goes
			// through OcxHelper, but is skipped silently when no frame is attached.
			string strFile = new string(ATLHelper.ToWCharArray(fileName));

			OcxHelper.OpenFilesByPath(strFile);
		}
	}

	public void CloseFile(bool bSaveFile)
	{
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;
        // Needs both the frame and its view control; bSaveFile is passed on unchanged.
        if (sviewDesignerFrame != null && sviewDesignerFrame.GetViewControl() != null){
			m_sviewDesignerFrame.CloseFile(bSaveFile);
        }
	}

	/// <summary>
	/// 播放模视图漫游
	/// </summary>	
	public void PlayModelView()
	{
		// Forwards straight to OcxHelper with no check for an attached frame, as do most of the
		// pass-through commands below.
		OcxHelper.ModelViewPlayView();
	}

	/// <summary>
	/// 停止播放漫游
	/// </summary>
        public void StopModelView()
        {
            OcxHelper.ModelViewStopView(); 
        }

	 /// <summary>
        /// 模视图最佳视觉范围
        /// </summary>
        public void FitModelViewZoom()
        {
            OcxHelper.ModelViewFitZoom();
        }

        /// <summary>
        /// 撤消
        /// </summary>
        public void Undo()
        {
            OcxHelper.Undo();
        }

        /// <summary>
        /// 重做
        /// </summary>
        public void Redo()
        {
            OcxHelper.Redo();
        }

        /// <summary>
        /// 动画暂停
        /// </summary>
        public void PauseAnimation()
        {
            OcxHelper.AnimationPause();
        }

        /// <summary>
        /// 动画继续
        /// </summary>
        public void ContinueAnimation()
        {
            OcxHelper.AnimationContinue();
        }

        /// <summary>
        /// 动画重播
        /// </summary>
        public void RewindAnimation()
        {
            OcxHelper.AnimationRewind();
        }

        /// <summary>
        /// 动画是否正在播放
        /// </summary>
        public bool IsAnimationPlaying()
        {
            return OcxHelper.AnimationIsPlaying();
        }

        /// <summary>
        /// 是否存在动画
        /// </summary>
	public bool ExistAnimation()
	{
		return OcxHelper.AnimationExistAnimation();
	}

	/// <summary>
	/// 获取当前动画步骤
	/// </summary>
	public string GetCurAnimationStep()
	{
		return OcxHelper.GetCurStep();
	}

	/// <summary>
	/// 获取漫游参数
	/// </summary>
	public string GetWalkThroughParameters()
	{
		return OcxHelper.GetWalkThroughParameters();
	}

	/// <summary>
	/// 取消漫游
	/// </summary>
	public void CancelWalkThrough()
	{
		OcxHelper.CancelWalkThrough();
	}

	/// <summary>
	///获取摄像机状态
	/// </summary>
	public string GetCameraState(short cameraID)
	{
		return OcxHelper.GetCameraState(cameraID);
	}

	/// <summary>
	///设置背景类型
	/// </summary>
	public void SetBackgroundType(short type)
	{
		OcxHelper.SetBackgroundType(type);
	}

	/// <summary>
	///获取背景类型
	/// </summary>
	public short GetBackgroundType()
	{
		return OcxHelper.GetBackgroundType();
	}

	/// <summary>
	///获取背景颜色
	/// </summary>
	public string GetBackgroundColor()
	{
		return OcxHelper.GetBackgroundColor();
	}

	/// <summary>
	///获取背景图片
	/// </summary>
	public string GetBackgroundImage()
	{
		return OcxHelper.GetBackgroundImage();
	}

	/// <summary>
	/// 视图全屏
	/// </summary>
	public void FullScreen(bool bFullScreen)
	{
		OcxHelper.FullScreen(bFullScreen);
	}

	/// <summary>
	/// 获取版本
	/// </summary>
	public string GetVersion(short type)
	{
		return OcxHelper.GetVersion(type);
	}

	/// <summary>
	///获取参数
	/// </summary>
	public string GetParameters()
	{
		return OcxHelper.GetParameters();
	}

	/// <summary>
	///获取视角参数
	/// </summary>
	public string GetViewParameters(short viewID)
	{
		return null;
	}

	/// <summary>
	///删除剖面
	/// </summary>
	public bool RemoveClip(int iClipID)
	{
		// DeleteClipPlane takes a list of IDs, so the single ID is wrapped. For example, 3 becomes
		// a one-element ArrayList holding a boxed 3, and the helper's result is returned.
		ArrayList alIDs = new ArrayList();
		alIDs.Add(iClipID);
		return OcxHelper.DeleteClipPlane(alIDs);
	}

	/// <summary>
	///设置选择图形
	/// </summary>
	public bool SelectShape(float x, float y, short type)
	{
		return OcxHelper.SelectShape(x, y, type);
	}

	/// <summary>
	///取消剖面
	/// </summary>
	public bool CancelClip()
	{
		// Clears the clip planes directly on the view control. Returns true whether or not a
		// control existed to clear.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;
        if (sviewDesignerFrame != null && sviewDesignerFrame.GetViewControl() != null){
			m_sviewDesignerFrame.GetViewControl().ClearClipPlane();
        }

		return true;
	}

	/// <summary>
	///随机颜色
	/// </summary>
	public bool SetModelRandomColor()
	{
		return OcxHelper.RandomColor();
	}

	/// <summary>
	///设置上方向
	/// </summary>
	public void SetUpDirection(short axis)
	{
		OcxHelper.SetUpDirection(axis);
	}

	/// <summary>
	///滚轮缩放方向
	/// </summary>
	public void SetWheelDirection(short direction)
	{
		OcxHelper.SetWheelDirection(direction);
	}

	public string GetSkyboxImages()
	{
		// Pass-through to OcxHelper; the string comes back unchanged.
		return OcxHelper.GetSkyboxImages();
	}

	/// <summary>
	///获取选择图形
	/// </summary>
	public string GetSelectedShapes(short objType)
	{
		return OcxHelper.GetSelectedShapes(objType);
	}

	/// <summary>
	///设置视锥
	/// </summary>
        public void SetPerspective(short viewType)
        {
            OcxHelper.SetPerspective(viewType);
        }

	/// <summary>
	///设置环视模式
	/// </summary>
        public void SetOrbitMode(short mode)
        {
            OcxHelper.SetOrbitMode(mode);
        }

	/// <summary>
        ///复原视图
        /// </summary>
        public void RestoreView()
        {
            OcxHelper.RestoreView();
        }

	/// <summary>
        ///拾取图形
        /// </summary>
        public string PickShape(short x, short y, short pickType)
        {
            return OcxHelper.PickShape(x, y, pickType);
        }

	/// <summary>
	///设置默认模视图
	/// </summary>
	public void SetDefaultModelView(int modelviewID)
	{
		OcxHelper.SetDefaultModelView(modelviewID);
	}

	public int GetDefaultModelView()
	{
		// The helper's value is cast to int for the host interface.
		return (int)OcxHelper.GetDefaultModelView();
	}
	/// <summary>
	///获取模视图文字标注
	/// </summary>
	public string GetModelViewPMIs(int modelviewID)
	{
		return OcxHelper.ModelViewGetPMIs(modelviewID);
	}

	/// <summary>
	///获取模视图剖面
	/// </summary>
	public string GetModelViewClips(int modelviewID)
	{
		return OcxHelper.ModelViewGetClips(modelviewID);
	}

	/// <summary>
	///获取模视图批注
	/// </summary>
	public string GetModelViewNotes(int modelviewID)
	{
		return OcxHelper.ModelViewGetNotes(modelviewID);
	}

	/// <summary>
	///获取模视图部件
	/// </summary>
	public string GetModelViewModels(int modelviewID)
	{
		return OcxHelper.ModelViewGetModels(modelviewID);
	}

	/// <summary>
	///添加选择监听器
	/// </summary>
	public void AddSelListener(Listener selListener)
	{
		// Adds the listener to the selector of the frame's view control. The call is ignored when
		// no frame is attached.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;
		if (null != sviewDesignerFrame && sviewDesignerFrame.GetViewControl() != null){
			sviewDesignerFrame.GetViewControl().Selector.AddListener(selListener);
		}
	}

	/// <summary>
	///获取选择部件
	/// </summary>
	public string GetSelectModels()
	{
		return OcxHelper.GetSelectModels();        
	}

	/// <summary>
	///获取视图
	/// </summary>
	public string GetModelViews()
	{
		return OcxHelper.GetModelViewList();        
	}


	/// <summary>
	///按ID设置当前视图
	/// </summary>
	public void ModelViewSetCurrentViewByID(int viewID)
	{
		SViewDesignerFrame sviewDesignerFrame =m_sviewDesignerFrame;
		// The frame is checked even though the switch goes through OcxHelper, so with no frame the
		// request is dropped.
		if (sviewDesignerFrame != null)
		{
			OcxHelper.SetModelViewByID(viewID);
		}
	}

	/// <summary>
	///获取当前视图ID
	/// </summary>
	public int ModelViewGetCurrentView()
	{
		// Returns 0 when no frame is attached. Otherwise it returns the helper's view ID, already an
		// int.
		if (m_sviewDesignerFrame == null)
		{
			return 0;
		}
		return OcxHelper.GetModelViewID();
        }

	/// <summary>
	///显示默认视图
	/// </summary>
	public void ShowDefaultModelView()
	{
		OcxHelper.ShowDefaultView();
        }

	/// <summary>
	///播放动画
	/// </summary>
	public void PlayAnimationStep(int playMode, bool bReverse)
	{
		OcxHelper.PlayStep(playMode, bReverse);
	}

	/// <summary>
	///获取选择的PMI
	/// </summary>
	public string GetSelectPMI()
	{
		return OcxHelper.GetSelectPMI();
	}

	/// <summary>
	///设置所有PMI可见性
	/// </summary>
	public void PMISetAllVisible(bool bShow)
	{
		OcxHelper.ShowHideAllPMI(bShow);
	}

	/// <summary>
	///获取用户信息
	/// </summary>
	public string UserInfoGet()
	{
		// Starts empty so the host always receives a non-null string. The user info is fetched
		// only when both the frame and its view control exist.
		string resultJson = "";
        SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;
        if (sviewDesignerFrame == null)
		{
			return resultJson;
		}

        if (sviewDesignerFrame.GetViewControl() == null){
			return resultJson;
		}

        return OcxHelper.GetUserInfo();
	}

	/// <summary>
	///获取选择批注
	/// </summary>
	public string GetSelectedNotes()
	{
		return OcxHelper.GetSelectUserNotes();
	}
        
	/// <summary>
	///刷新
	/// </summary>
	public void RefreshWindow()
	{
		OcxHelper.RefreshView();
	}

	/// <summary>
	///导出BOM
	/// </summary>
	public string ToBomJson()
	{
		return OcxHelper.ExportBOM();
	}
       
	/// <summary>
	///显示或隐藏工具栏
	/// </summary>
	public void SetToolBarVisible(bool bVisible)
	{
		// Toolbar visibility is set on the frame itself; with no frame the call does nothing.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;

		if (sviewDesignerFrame != null)
		{
			sviewDesignerFrame.SetToolBarVisible(bVisible);
		}
	}
        
	/// <summary>
	///设置渲染模式
	/// </summary>
	public void SetRenderMode(int nMode)
	{
		// Walks frame, then view control, then designer parameters, and stops silently at any null
		// level. nMode is stored without range checks.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;

		if (sviewDesignerFrame != null)
		{
			SViewControl sviewControl = sviewDesignerFrame.GetViewControl();

			if (sviewControl != null)
			{
				SViewDesignerParameters sviewDesignerParameters = sviewControl.GetDesignerParameters();

				if (sviewDesignerParameters != null)
				{
					sviewDesignerParameters.RenderMode = nMode;
				}
			}
		}
	}

	/// <summary>
	///显示或隐藏包围盒
	/// </summary>
	public void SetBoundingBoxVisible(bool bShow)
	{
		// Same null-guarded chain as SetRenderMode; it writes the bounding-box flag on the
		// designer parameters.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;

		if (sviewDesignerFrame != null)
		{
			SViewControl sviewControl = sviewDesignerFrame.GetViewControl();

			if (sviewControl != null)
			{
				SViewDesignerParameters sviewDesignerParameters = sviewControl.GetDesignerParameters();

				if (sviewDesignerParameters != null)
				{
					sviewDesignerParameters.ShowBoundingBox = bShow;
				}
			}
		}
	}

	/// <summary>
	///取消选择
	/// </summary>
	public void DeselectAll()
	{
		// Empties the view control's selector. Nothing happens when the frame or control is
		// missing.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;

		if (sviewDesignerFrame != null)
		{
			SViewControl sviewControl = sviewDesignerFrame.GetViewControl();

			if (sviewControl != null){
				sviewControl.Selector.Clear();
			}
		}
	}

	private void AddEvents()
	{
		// Runs only with both frame and view control present. Each delegate is created once and
		// cached in its field, so later calls reuse the same instance. The subscriptions below
		// still run on every call, so calling twice attaches each handler twice and it fires
		// twice.
		SViewDesignerFrame sviewDesignerFrame = m_sviewDesignerFrame;
		if (null != sviewDesignerFrame && sviewDesignerFrame.GetViewControl() != null){
			if (leftMouseDownEvent == null){
				leftMouseDownEvent = new SViewBase_LeftMouseDown(SViewControl_LeftMouseDownEvent);
			}

			if (rightMouseDownEvent == null){
   				rightMouseDownEvent = new SViewBase_RightMouseDown(SViewControl_RightMouseDownEvent);
			}

			if (leftMouseDoubleEvent == null){
   				leftMouseDoubleEvent = new SViewBase_LeftMouseDoubleClick(SViewControl_LeftMouseDoubleEvent);
			}

			if (rightMouseDoubleEvent == null){
   				rightMouseDoubleEvent = new SViewBase_RightMouseDoubleClick(SViewControl_RightMouseDoubleEvent);
			}

			if (fileLoadEndEvent == null){
   				fileLoadEndEvent = new SViewBase_FileLoadEnd(SViewControl_FileLoadEndEvent);
			}

			if (readEndEvent == null){
				readEndEvent = new SViewBase_ReadEndEventHandler(SViewControl_ReadEndEvent);
			}

			if (createCompNameBeginEvent == null){
				createCompNameBeginEvent = new SViewBase_CreateCompNameBeginHandler(SViewControl_CreateCompNameBeginEvent);
			}

			if (createSerialNumberBeginEvent == null){
				createSerialNumberBeginEvent = new SViewBase_CreateSerilNumberBeginHandler(SViewControl_CreateSerialNumberBeginEvent);
			}

			if (createMeasureEndEvent == null){
				createMeasureEndEvent = new SViewBase_CreateMeasureEndHandler(SViewControl_CreateMeasureEndEvent);
			}

			if (playBeginEvent == null){
				playBeginEvent = new SViewBase_PlayBeginHandler(SViewControl_PlayBeginEvent);
			}

			if (downloadFinishEvent == null){
				downloadFinishEvent = new SViewDesigner_DownloadFinish(SViewControl_DownloadFinishEvent);
			}

			if (fullScreenDelegate == null){
				fullScreenDelegate = new FullScreenDelegate(FullScreenEvent);
			}

			if (actionExecuteAfter == null){
				actionExecuteAfter = new MIROVIA.SView.JsonScript.Action_ExecuteAfter(ActionExecuteAfter);
			}

			if (actionExecuteBefore == null){
				actionExecuteBefore = new MIROVIA.SView.JsonScript.Action_ExecuteBefore(ActionExecuteBefore);
			}

			if (commandExecuteBefore == null){
				commandExecuteBefore = new MIROVIA.SView.JsonScript.Command_ExecuteBefore(CommandExecuteBefore);
			}

			if (commandExecuteAfter == null){
				commandExecuteAfter = new MIROVIA.SView.JsonScript.Command_ExecuteAfter(CommandExecuteAfter);
			}

			// Subscriptions come after creation, so a null delegate is never attached. Mouse,
			// file, naming, measuring and playback events come from the view control.
			m_sviewDesignerFrame.GetViewControl().LeftMouseDownEvent += leftMouseDownEvent;
			m_sviewDesignerFrame.GetViewControl().RightMouseDownEvent += rightMouseDownEvent;

			m_sviewDesignerFrame.GetViewControl().LeftMouseDoubleClickEvent += leftMouseDoubleEvent;
			m_sviewDesignerFrame.GetViewControl().RightMouseDoubleClickEvent += rightMouseDoubleEvent;

			m_sviewDesignerFrame.GetViewControl().FileLoadEndEvent += fileLoadEndEvent;
			m_sviewDesignerFrame.GetViewControl().ReadEndEvent += readEndEvent;

			m_sviewDesignerFrame.GetViewControl().CreateCompNameBeginEvent += createCompNameBeginEvent;
			m_sviewDesignerFrame.GetViewControl().CreateSerialNumberBeginEvent += createSerialNumberBeginEvent;
			m_sviewDesignerFrame.GetViewControl().CreateMeasureEndEvent += createMeasureEndEvent;
			m_sviewDesignerFrame.GetViewControl().PlayBeginEvent += playBeginEvent;

			// Download completion is subscribed on the static OcxHelper rather than the view
			// control, and full-screen changes on the frame.
			OcxHelper.DownloadFinishEvent += downloadFinishEvent;
			m_sviewDesignerFrame.FullScreenEvent += fullScreenDelegate;
		}
	}

	private void SViewControl_LeftMouseDownEvent(Object sender, string x, string y)
	{
		// Reads m_pDoc into a local and skips firing while it is IntPtr.Zero, which is the case
		// before SetDocument. The x and y coordinates are dropped; only click code 1 reaches the
		// host.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireClickEvent(document, /*CLICK_LEFTMOUSEDOWN*/1);
		}
	}

	private void SViewControl_RightMouseDownEvent(Object sender, string x, string y)
	{
		// Same pattern as the left-click handler: the coordinates are dropped and only click code
		// 2 is passed on.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireClickEvent(document, /*CLICK_RIGHTMOUSEDOWN*/2);
		}
	}

	private void SViewControl_LeftMouseDoubleEvent(Object sender, string x, string y)
	{
		// Double-clicks are told apart from single clicks only by the code passed to the host,
		// here 3.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireClickEvent(document, /*CLICK_LEFTMOUSEDBCLICK*/3);
		}
	}

	private void SViewControl_RightMouseDoubleEvent(Object sender, string x, string y)
	{
		// Right double-click is reported as code 4, and the coordinates are dropped as in the
		// other mouse handlers.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireClickEvent(document, /*CLICK_RIGHTMOUSEDBCLICK*/4);
		}
	}

	private void SViewControl_CreateCompNameBeginEvent(Object sender)
	{
		// Fires with no arguments besides the document pointer, and only when one has been set.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireCreateCompNameBeginEvent(document);
		}
	}

	private void SViewControl_CreateSerialNumberBeginEvent(Object sender)
	{
		// Same guard as the other handlers; the host receives no data beyond the event itself.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireCreateSerialNumberBeginEvent(document);
		}
	}

	private void SViewControl_PlayBeginEvent(Object sender, int iProcessID, int iStepID)
	{
		// Process and step IDs are passed on unchanged, so the host sees the step being played.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFirePlayBeginEvent(document, iProcessID, iStepID);
		}
	}

	private void SViewControl_DownloadFinishEvent(Object sender)
	{
		// Raised from OcxHelper's static event, not from the view control. It fires only while a
		// document pointer is set.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireDownloadFinishEvent(document);
		}
	}

	private void FullScreenEvent(Object sender, bool bFullScreen)
	{
		// The new full-screen state is forwarded as given by the frame.
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireFullScreenEvent(document, bFullScreen);
		}
	}

	/// <summary>
	/// Parent window handle recorded by LoadForm.
	/// </summary>
	private System.IntPtr m_hParent;
	/// <summary>
	/// Form positioned and sized by SetSize; while it is null, SetSize only records the dimensions.
	/// </summary>
	private OcxForm m_ocxForm;
	/// <summary>
	/// Native host document pointer set by SetDocument. IntPtr.Zero means no host, and every event
	/// handler checks it before firing.
	/// </summary>
	private System.IntPtr m_pDoc;

	/// <summary>
	/// Last width and height passed to SetSize, kept whether or not a form is present.
	/// </summary>
	private int m_nWidth;
	private int m_nHeight;
	
	/// <summary>
	/// The viewer frame. While it is null, the guarded commands do nothing and AddEvents subscribes
	/// nothing.
	/// </summary>
	private SViewDesignerFrame m_sviewDesignerFrame;

	/// <summary>
	/// Cached handler delegates created lazily by AddEvents, so each event is bound to a single
	/// reusable instance.
	/// </summary>
	private MIROVIA.SView.Base.SViewBase_LeftMouseDown leftMouseDownEvent;
	private MIROVIA.SView.Base.SViewBase_LeftMouseDoubleClick leftMouseDoubleEvent;
	private MIROVIA.SView.Base.SViewBase_RightMouseDown rightMouseDownEvent;
	private MIROVIA.SView.Base.SViewBase_RightMouseDoubleClick rightMouseDoubleEvent;

	private MIROVIA.SView.Base.SViewBase_FileLoadEnd fileLoadEndEvent;
	private MIROVIA.SView.Base.SViewBase_ReadEndEventHandler readEndEvent;

	private MIROVIA.SView.Base.SViewBase_CreateCompNameBeginHandler createCompNameBeginEvent;
	private MIROVIA.SView.Base.SViewBase_CreateSerilNumberBeginHandler createSerialNumberBeginEvent;
	private MIROVIA.SView.Base.SViewBase_CreateMeasureEndHandler createMeasureEndEvent;

	private MIROVIA.SView.Base.SViewBase_PlayBeginHandler playBeginEvent;

	private MIROVIA.SViewDesigner.Frame.SViewDesigner_DownloadFinish downloadFinishEvent;

	private MIROVIA.SViewDesigner.FullScreenDelegate fullScreenDelegate;

	/// <summary>
	/// Action and command delegates, built in AddEvents alongside the viewer event handlers.
	/// </summary>
	private MIROVIA.SView.JsonScript.Action_ExecuteAfter actionExecuteAfter;
	private MIROVIA.SView.JsonScript.Action_ExecuteBefore actionExecuteBefore;
	private MIROVIA.SView.JsonScript.Command_ExecuteBefore commandExecuteBefore;
	private MIROVIA.SView.JsonScript.Command_ExecuteAfter commandExecuteAfter;
}

#endregion
