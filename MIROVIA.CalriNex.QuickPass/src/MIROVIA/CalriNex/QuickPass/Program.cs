/*
 * Start of the tool: opens the main window with the upload log.
 */
using System;
using System.Windows.Forms;

namespace MIROVIA.CalriNex.QuickPass
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
