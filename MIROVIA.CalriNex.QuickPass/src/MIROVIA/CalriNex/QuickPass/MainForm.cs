/*
 * Main window of the tool: it shows the upload log in a grid and hosts the menus that lead to the
 * other dialogs. BindGrid is the single refresh path. It runs on load, after each upload dialog
 * closes, from both Refresh items and after a successful delete. Each run reads all entries from
 * DBManager, attaches a cached thumbnail and a QR code for the download link, and rebinds the
 * grid. Double-clicking a row opens the entry in UploadWithLink, and the User menu opens the
 * sign-in and account dialogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using MIROVIA.CalriNex.QuickPass.Properties;

namespace MIROVIA.CalriNex.QuickPass
{
	public class MainForm : Form
	{
		private IContainer components;
		/// <summary>
		/// List bound to the grid and replaced by every BindGrid call; handlers reach single
		/// entries through each row's DataBoundItem rather than by indexing into it.
		/// </summary>
		private List<PassModel> curModelList = new List<PassModel>();
		private MenuStrip menuStrip1;
		private ToolStripMenuItem tsmiUpload;
		private ToolStripMenuItem tsmiUploadFileMenu;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem tsmiUploadFile;
		private ToolStripMenuItem tsmiRefresh;
		private ToolStripMenuItem tsmiRefreashMenu;
		private SplitContainer splitContainer1;
		private DataGridView dgvFileUpdateLog;
		private StatusStrip statusStrip1;
		private ToolStripMenuItem tsmiQuit;
		private ToolStripMenuItem AboutToolStripMenuItem;
		private ToolStripMenuItem tsmiContextDelete;
		private ToolStripMenuItem UserToolStripMenuItem;
		private ToolStripMenuItem Login_ToolStripMenuItem;
		private ToolStripMenuItem UserInfo_ToolStripMenuItem;
		private DataGridViewImageColumn Column5;
		private DataGridViewTextBoxColumn Column2;
		private DataGridViewTextBoxColumn Column3;
		private DataGridViewTextBoxColumn Column4;
		private DataGridViewTextBoxColumn Column6;
		private DataGridViewTextBoxColumn Column8;

		public MainForm()
		{
			// When GetLanguage returns "1" the culture is set before InitializeComponent, so the
			// ApplyResources calls made there load the en-US resources.
			if (Utility.GetLanguage() == "1")
			{
				this.SetUILanguage();
			}
			this.InitializeComponent();
			// Only the designer columns appear; they map by DataPropertyName to thumbnailImg,
			// Name, FileName, FileSize, CreateTime and ExpirationTime.
			this.dgvFileUpdateLog.AutoGenerateColumns = false;
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			this.BindGrid();
		}

		public void BindGrid()
		{
			DBManager dbManager = new DBManager();
			List<PassModel> oldModelList = this.curModelList;
			this.curModelList = dbManager.getAllUploadFileLogList();
			foreach (PassModel model in this.curModelList)
			{
				// Cache layout is <cache path><Id>\<Name>.jpg; for example, Id "7" with Name
				// "plan" gives <cache>7\plan.jpg. When the file is missing, the thumbnail stays
				// null and its cell is blank.
				string thumbnailPath = Utility.GetUserCachePath() + model.Id + "\\" + model.Name + ".jpg";
				if ((model.thumbnailImg == null) && (!string.IsNullOrEmpty(thumbnailPath) && File.Exists(thumbnailPath)))
				{
					model.thumbnailImg = Utility.GetImage(thumbnailPath);
				}
				// The QR code is generated only when the entry lacks one; it encodes the URL built
				// from the entry's Id.
				if (model.QRCodeImg == null)
				{
					model.QRCodeImg = Utility.GenQRCodeImg(Utility.GetModelDownlaodUrl(model.Id), 80);
				}
			}
			this.dgvFileUpdateLog.DataSource = this.curModelList;
			foreach (PassModel old in oldModelList)
			{
				if (this.curModelList.Contains(old))
				{
					continue;
				}
				if (old.thumbnailImg != null)
				{
					old.thumbnailImg.Dispose();
					old.thumbnailImg = null;
				}
				if (old.QRCodeImg != null)
				{
					old.QRCodeImg.Dispose();
					old.QRCodeImg = null;
				}
			}
		}

		private void dgvFileUpdateLog_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && e.RowIndex > -1)
			{
				this.dgvFileUpdateLog.ClearSelection();
				this.dgvFileUpdateLog.Rows[e.RowIndex].Selected = true;
			}
		}

		private void tsmiUploadFile_Click(object sender, EventArgs e)
		{
			UploadForm form = new UploadForm();
			// ShowDialog blocks until the upload dialog closes, so the BindGrid that follows picks
			// up whatever the upload added.
			form.ShowDialog();
			this.BindGrid();
		}

		private void tsmiUploadFileMenu_Click(object sender, EventArgs e)
		{
			// Same steps as the context-menu upload item; the menu bar and the context menu each
			// carry their own item.
			UploadForm form = new UploadForm();
			form.ShowDialog();
			this.BindGrid();
		}

		private void tsmiRefreashMenu_Click(object sender, EventArgs e)
		{
			this.BindGrid();
		}

		private void tsmiRefresh_Click(object sender, EventArgs e)
		{
			this.BindGrid();
		}

		private void dgvFileUpdateLog_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo hitTest = this.dgvFileUpdateLog.HitTest(e.X, e.Y);
			// RowIndex is -1 for headers and blank space, so only data rows open UploadWithLink.
			if (hitTest.RowIndex > -1)
			{
				DataGridViewRow row = this.dgvFileUpdateLog.Rows[hitTest.RowIndex];
				PassModel model = row.DataBoundItem as PassModel;
				if (model != null)
				{
					UploadWithLink form = new UploadWithLink(model);
					form.ShowDialog();
					form.Dispose();
				}
			}
		}

		private void tsmiQuit_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void tsmiAbout_Click(object sender, EventArgs e)
		{
			AboutForm form = new AboutForm();
			form.ShowDialog();
		}

		private void tsmiContextDelete_Click(object sender, EventArgs e)
		{
			// With FullRowSelect, clicking any cell selects its row; only the first selected row
			// is deleted, even when several are selected.
			if (this.dgvFileUpdateLog.SelectedRows.Count > 0)
			{
				DataGridViewRow row = this.dgvFileUpdateLog.SelectedRows[0];
				PassModel model = row.DataBoundItem as PassModel;
				if (model != null)
				{
					DBManager dbManager = new DBManager();
					string error = dbManager.DelUploadFileLog(model.Id);
					// A non-empty result is an error message; returning here leaves the grid and
					// the cache folder untouched.
					if (!string.IsNullOrEmpty(error))
					{
						MessageBox.Show(error, Resources.MainForm_DeleteError);
						return;
					}
					this.BindGrid();
					// The cache folder is removed only after the database delete has succeeded,
					// and Id comes from the local entry, so the reload does not affect it.
					this.DeleteFolders(model.Id);
					MessageBox.Show(Resources.MainForm_DeleteSuccess, Resources.MainForm_DeletePrompt);
				}
			}
		}

		private void DeleteFolders(string Id)
		{
			string folderPath = Utility.GetUserCachePath() + Id;
			if (Directory.Exists(folderPath))
			{
				Directory.Delete(folderPath, true);
			}
		}

		private void Login_ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Nothing is refreshed after the sign-in dialog closes.
			RegisterForm form = new RegisterForm();
			form.ShowDialog();
		}

		private void UserInfo_ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			UserInfoForm form = new UserInfoForm();
			form.ShowDialog();
		}

		private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AboutForm form = new AboutForm();
			form.ShowDialog();
		}

		private void SetUILanguage()
		{
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
			this.ApplyResource();
		}

		private void ApplyResource()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MainForm));
			foreach (Control control in this.Controls)
			{
				componentResourceManager.ApplyResources(control, control.Name);
			}
			foreach (Control control2 in this.Controls)
			{
				if (control2 is Label)
				{
					Label label = (Label)control2;
					label.AllowDrop = true;
					componentResourceManager.ApplyResources(label, label.Name);
				}
			}
			componentResourceManager.ApplyResources(this, "$this");
		}

		/// <summary>
		/// components owns the context menu strip, so disposing it releases the menu together with
		/// the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid sits in the split container's first panel and the status strip in the second.
		/// The grid is read-only, uses full-row selection and 40-pixel rows, and carries the
		/// Upload, Refresh and Delete context menu.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MainForm));
			this.splitContainer1 = new SplitContainer();
			this.dgvFileUpdateLog = new DataGridView();
			this.Column5 = new DataGridViewImageColumn();
			this.Column2 = new DataGridViewTextBoxColumn();
			this.Column3 = new DataGridViewTextBoxColumn();
			this.Column4 = new DataGridViewTextBoxColumn();
			this.Column6 = new DataGridViewTextBoxColumn();
			this.Column8 = new DataGridViewTextBoxColumn();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.tsmiUploadFile = new ToolStripMenuItem();
			this.tsmiRefresh = new ToolStripMenuItem();
			this.tsmiContextDelete = new ToolStripMenuItem();
			this.statusStrip1 = new StatusStrip();
			this.menuStrip1 = new MenuStrip();
			this.tsmiUpload = new ToolStripMenuItem();
			this.tsmiUploadFileMenu = new ToolStripMenuItem();
			this.tsmiRefreashMenu = new ToolStripMenuItem();
			this.tsmiQuit = new ToolStripMenuItem();
			this.AboutToolStripMenuItem = new ToolStripMenuItem();
			this.UserToolStripMenuItem = new ToolStripMenuItem();
			this.Login_ToolStripMenuItem = new ToolStripMenuItem();
			this.UserInfo_ToolStripMenuItem = new ToolStripMenuItem();
			((ISupportInitialize)this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((ISupportInitialize)this.dgvFileUpdateLog).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.dgvFileUpdateLog);
			this.splitContainer1.Panel2.Controls.Add(this.statusStrip1);
			this.dgvFileUpdateLog.AllowUserToAddRows = false;
			this.dgvFileUpdateLog.AllowUserToDeleteRows = false;
			this.dgvFileUpdateLog.AllowUserToOrderColumns = true;
			this.dgvFileUpdateLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvFileUpdateLog.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgvFileUpdateLog.BackgroundColor = SystemColors.ButtonHighlight;
			this.dgvFileUpdateLog.BorderStyle = BorderStyle.None;
			this.dgvFileUpdateLog.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvFileUpdateLog.Columns.AddRange(new DataGridViewColumn[]
			{
				this.Column5,
				this.Column2,
				this.Column3,
				this.Column4,
				this.Column6,
				this.Column8
			});
			this.dgvFileUpdateLog.ContextMenuStrip = this.contextMenuStrip1;
			componentResourceManager.ApplyResources(this.dgvFileUpdateLog, "dgvFileUpdateLog");
			this.dgvFileUpdateLog.Name = "dgvFileUpdateLog";
			this.dgvFileUpdateLog.ReadOnly = true;
			this.dgvFileUpdateLog.RowTemplate.Height = 40;
			this.dgvFileUpdateLog.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvFileUpdateLog.MouseDoubleClick += new MouseEventHandler(this.dgvFileUpdateLog_MouseDoubleClick);
			this.dgvFileUpdateLog.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvFileUpdateLog_CellMouseDown);
			this.Column5.DataPropertyName = "thumbnailImg";
			componentResourceManager.ApplyResources(this.Column5, "Column5");
			this.Column5.ImageLayout = DataGridViewImageCellLayout.Zoom;
			this.Column5.Name = "Column5";
			this.Column5.ReadOnly = true;
			this.Column5.SortMode = DataGridViewColumnSortMode.Automatic;
			this.Column2.DataPropertyName = "Name";
			componentResourceManager.ApplyResources(this.Column2, "Column2");
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column3.DataPropertyName = "FileName";
			componentResourceManager.ApplyResources(this.Column3, "Column3");
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			this.Column4.DataPropertyName = "FileSize";
			componentResourceManager.ApplyResources(this.Column4, "Column4");
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			this.Column6.DataPropertyName = "CreateTime";
			componentResourceManager.ApplyResources(this.Column6, "Column6");
			this.Column6.Name = "Column6";
			this.Column6.ReadOnly = true;
			this.Column6.Resizable = DataGridViewTriState.True;
			this.Column6.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.Column8.DataPropertyName = "ExpirationTime";
			componentResourceManager.ApplyResources(this.Column8, "Column8");
			this.Column8.Name = "Column8";
			this.Column8.ReadOnly = true;
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.tsmiUploadFile,
				this.tsmiRefresh,
				this.tsmiContextDelete
			});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			componentResourceManager.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.tsmiUploadFile.Name = "tsmiUploadFile";
			componentResourceManager.ApplyResources(this.tsmiUploadFile, "tsmiUploadFile");
			this.tsmiUploadFile.Click += new EventHandler(this.tsmiUploadFile_Click);
			this.tsmiRefresh.Name = "tsmiRefresh";
			componentResourceManager.ApplyResources(this.tsmiRefresh, "tsmiRefresh");
			this.tsmiRefresh.Click += new EventHandler(this.tsmiRefresh_Click);
			this.tsmiContextDelete.Name = "tsmiContextDelete";
			componentResourceManager.ApplyResources(this.tsmiContextDelete, "tsmiContextDelete");
			this.tsmiContextDelete.Click += new EventHandler(this.tsmiContextDelete_Click);
			componentResourceManager.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			this.menuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.tsmiUpload,
				this.AboutToolStripMenuItem,
				this.UserToolStripMenuItem
			});
			componentResourceManager.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			this.tsmiUpload.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.tsmiUploadFileMenu,
				this.tsmiRefreashMenu,
				this.tsmiQuit
			});
			this.tsmiUpload.Name = "tsmiUpload";
			componentResourceManager.ApplyResources(this.tsmiUpload, "tsmiUpload");
			this.tsmiUploadFileMenu.Name = "tsmiUploadFileMenu";
			componentResourceManager.ApplyResources(this.tsmiUploadFileMenu, "tsmiUploadFileMenu");
			this.tsmiUploadFileMenu.Click += new EventHandler(this.tsmiUploadFileMenu_Click);
			this.tsmiRefreashMenu.Name = "tsmiRefreashMenu";
			componentResourceManager.ApplyResources(this.tsmiRefreashMenu, "tsmiRefreashMenu");
			this.tsmiRefreashMenu.Click += new EventHandler(this.tsmiRefreashMenu_Click);
			this.tsmiQuit.Name = "tsmiQuit";
			componentResourceManager.ApplyResources(this.tsmiQuit, "tsmiQuit");
			this.tsmiQuit.Click += new EventHandler(this.tsmiQuit_Click);
			this.AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
			componentResourceManager.ApplyResources(this.AboutToolStripMenuItem, "AboutToolStripMenuItem");
			this.AboutToolStripMenuItem.Click += new EventHandler(this.AboutToolStripMenuItem_Click);
			this.UserToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.Login_ToolStripMenuItem,
				this.UserInfo_ToolStripMenuItem
			});
			this.UserToolStripMenuItem.Name = "UserToolStripMenuItem";
			componentResourceManager.ApplyResources(this.UserToolStripMenuItem, "UserToolStripMenuItem");
			this.Login_ToolStripMenuItem.Name = "Login_ToolStripMenuItem";
			componentResourceManager.ApplyResources(this.Login_ToolStripMenuItem, "Login_ToolStripMenuItem");
			this.Login_ToolStripMenuItem.Click += new EventHandler(this.Login_ToolStripMenuItem_Click);
			this.UserInfo_ToolStripMenuItem.Name = "UserInfo_ToolStripMenuItem";
			componentResourceManager.ApplyResources(this.UserInfo_ToolStripMenuItem, "UserInfo_ToolStripMenuItem");
			this.UserInfo_ToolStripMenuItem.Click += new EventHandler(this.UserInfo_ToolStripMenuItem_Click);
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.splitContainer1);
			base.Controls.Add(this.menuStrip1);
			base.MainMenuStrip = this.menuStrip1;
			base.Name = "MainForm";
			base.Load += new EventHandler(this.MainForm_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((ISupportInitialize)this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((ISupportInitialize)this.dgvFileUpdateLog).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
