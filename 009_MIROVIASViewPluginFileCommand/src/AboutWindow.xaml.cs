using System;
using System.Windows;
using System.ComponentModel;        // 包含接口INotifyPropertyChanged
using System.Windows.Controls;
using M3D;
using M3D.IO;
using M3D.Geometry;
using M3D.Graphics;
using MIROVIA.SView.BaseExtension;
using M3DEX;
using SView;
using M3D.Spatial.Animation;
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
			this.SetVersion ();
		}

		private void Hyperlink_Click (object sender, RoutedEventArgs e) {
			System.Diagnostics.Process.Start("http://www.vendor.example");
		}

		private void SetVersion () {
			string m3dVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "\\M3D.dll").FileVersion;
			string SVLVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "\\SVLLib.dll").FileVersion;
			m3dlabel.Content = m3dVersion;
			svlliblabel.Content = SVLVersion;
		}
	}
}
