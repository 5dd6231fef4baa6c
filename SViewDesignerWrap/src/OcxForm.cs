/*
 * The Windows Forms control through which an ActiveX host shows the designer: an ElementHost
 * filling the control holds the WPF designer frame (SViewDesignerFrame). The host places it in
 * its window and hands it to CSViewDesignerWrap (SetMainFrame, SetSViewDesignerFrame), which
 * moves and sizes it (SetSize).
 */
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using MIROVIA.SViewDesigner;

public class OcxForm : UserControl
{
	private ElementHost m_elementHost;
	private SViewDesignerFrame m_sviewDesignerFrame;

	public OcxForm()
	{
		// A host has no WPF Application; the frame's start merges its language dictionaries into
		// Application.Current's resources. Shut down only explicitly, so closing a dialog keeps the frame.
		if (System.Windows.Application.Current == null)
		{
			new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
		}
		m_sviewDesignerFrame = new SViewDesignerFrame();

		m_elementHost = new ElementHost();
		m_elementHost.Dock = DockStyle.Fill;
		m_elementHost.Child = m_sviewDesignerFrame;
		Controls.Add(m_elementHost);
	}

	/// <summary>
	/// The designer frame this control shows.
	/// </summary>
	public SViewDesignerFrame GetSViewDesignerFrame()
	{
		return m_sviewDesignerFrame;
	}
}
