/*
 * Shows an about dialog listing the file versions of two DLLs in the application's base directory,
 * read once at construction, and opens a web page when its hyperlink is clicked.
 */
using System;
using System.Windows;
using System.ComponentModel;        // 包含接口INotifyPropertyChanged
using System.Windows.Controls;
using MIROVIA.SView;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.FileCommand {
	/// <summary>
	/// AboutWindow.xaml 的交互逻辑
	/// </summary>
	public partial class AboutWindow : Window {
		private SViewControl _sviewControl = null;
		public AboutWindow (SViewControl viewControl) {
			this._sviewControl = viewControl;
			this.InitializeComponent ();
			// Must follow InitializeComponent, because SetVersion writes to labels that call
			// creates.
			this.SetVersion ();
		}

		private void Hyperlink_Click (object sender, RoutedEventArgs e) {
			System.Diagnostics.Process.Start("http://www.vendor.example");
		}

		private void SetVersion () {
			// FileVersion can be null when a DLL has no version resource.
			string m3dVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "\\M3D.dll").FileVersion;
			string SVLVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "\\SVLLib.dll").FileVersion;
			m3dlabel.Content = m3dVersion;
			svlliblabel.Content = SVLVersion;
		}
	}
}
