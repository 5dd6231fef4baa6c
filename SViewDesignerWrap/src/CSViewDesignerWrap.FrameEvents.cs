/*
 * The other half of CSViewDesignerWrap: the frame assignment, which hooks the events up
 * (AddEvents), and the handlers that pass file-load end, read end, measure end and the JSON
 * script's before/after notices to the host through CSViewDesignerOLE, like the handlers in
 * the first half: only while a document pointer is set.
 */
using System;

using MIROVIA.SViewDesigner;

partial class CSViewDesignerWrap
{
	/// <summary>
	/// 设置设计器框架（OcxForm中的框架），并挂接其事件
	/// </summary>
	public void SetSViewDesignerFrame(SViewDesignerFrame sviewDesignerFrame)
	{
		m_sviewDesignerFrame = sviewDesignerFrame;

		AddEvents();
	}

	private void SViewControl_FileLoadEndEvent(Object sender, string info)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireFileLoadEndEvent(document, info);
		}
	}

	private void SViewControl_ReadEndEvent(Object sender, string filePath)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireReadEndEvent(document, filePath);
		}
	}

	private void SViewControl_CreateMeasureEndEvent(Object sender, string strGUID)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireCreateMeasureEndEvent(document, strGUID);
		}
	}

	private void ActionExecuteBefore(Object sender, string strAction)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireActionExecuteBeforeEvent(document, strAction);
		}
	}

	private void ActionExecuteAfter(Object sender, string strAction)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireActionExecuteAfterEvent(document, strAction);
		}
	}

	private void CommandExecuteBefore(Object sender, string strCommand)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireCommandExecuteBeforeEvent(document, strCommand);
		}
	}

	private void CommandExecuteAfter(Object sender, string strCommand)
	{
		IntPtr document = m_pDoc;

		if (document != IntPtr.Zero)
		{
			CSViewDesignerOLE.ComFireCommandExecuteAfterEvent(document, strCommand);
		}
	}
}
