/*
 * Shows the upload log in a grid inside a dialog-style window. On load and on Refresh, BindGrid
 * reads every entry from DBManager, attaches a cached thumbnail and a generated QR code to each,
 * and binds the list to the grid. Double-clicking a row opens that entry's details. Delete removes
 * the entry from the database, rebinds the grid and then removes the entry's cache folder. The UI
 * language is chosen in the constructor, before the controls are built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MIROVIA.CalriNex.QuickPass.Properties;

namespace MIROVIA.CalriNex.QuickPass
{
	public class UploadList : Form
	{
		private IContainer components;
		/// <summary>
		/// Entries currently bound to the grid; BindGrid replaces it on each call, and the row
		/// handlers read single entries back through each row's DataBoundItem.
		/// </summary>
		private List<PassModel> curModelList = new List<PassModel>();
		private SplitContainer splitContainer1;
		private DataGridView dgvFileUpdateLog;
		private DataGridViewImageColumn Column5;
		private DataGridViewTextBoxColumn Column2;
		private DataGridViewTextBoxColumn Column3;
		private DataGridViewTextBoxColumn Column4;
		private DataGridViewTextBoxColumn Column6;
		private DataGridViewTextBoxColumn Column8;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem tsmiUploadFile;
		private ToolStripMenuItem tsmiRefresh;
		private ToolStripMenuItem tsmiContextDelete;
		private StatusStrip statusStrip1;

		public UploadList()
		{
			// When GetLanguage returns "1" the UI culture is switched before InitializeComponent
			// runs, so the resource lookups made there load the en-US resources.
			if (Utility.GetLanguage() == "1")
			{
				this.SetUILanguage();
			}
			this.InitializeComponent();
			// Keeps the grid to the six designer columns, which bind to PassModel properties by
			// DataPropertyName, instead of adding a column for every property.
			this.dgvFileUpdateLog.AutoGenerateColumns = false;
		}

		private void UploadList_Load(object sender, EventArgs e)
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
				// The thumbnail is expected at cache path + Id + "\" + Name + ".jpg"; for example,
				// Id "7" and Name "plan" give <cache>7\plan.jpg. When that file is absent,
				// thumbnailImg stays null and the image cell stays empty.
				string thumbnailPath = Utility.GetUserCachePath() + model.Id + "\\" + model.Name + ".jpg";
				if ((model.thumbnailImg == null) && (!string.IsNullOrEmpty(thumbnailPath) && File.Exists(thumbnailPath)))
				{
					model.thumbnailImg = Utility.GetImage(thumbnailPath);
				}
				// The QR code encodes the entry's download URL and is generated only when the
				// entry has none attached yet.
				if (model.QRCodeImg == null)
				{
					model.QRCodeImg = Utility.GenQRCodeImg(Utility.GetModelDownlaodUrl(model.Id), 80);
				}
			}
			this.dgvFileUpdateLog.DataSource = this.curModelList;
			foreach (PassModel old in oldModelList)
			{
				if (old.thumbnailImg != null)
				{
					old.thumbnailImg.Dispose();
				}
				if (old.QRCodeImg != null)
				{
					old.QRCodeImg.Dispose();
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

		private void tsmiRefresh_Click(object sender, EventArgs e)
		{
			this.BindGrid();
		}

		private void dgvFileUpdateLog_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo hitTest = this.dgvFileUpdateLog.HitTest(e.X, e.Y);
			// HitTest reports RowIndex -1 for column headers and empty space, so only a
			// double-click on a data row opens the details dialog.
			if (hitTest.RowIndex > -1)
			{
				DataGridViewRow row = this.dgvFileUpdateLog.Rows[hitTest.RowIndex];
				PassModel model = row.DataBoundItem as PassModel;
				if (model != null)
				{
					UploadWithLink form = new UploadWithLink(model);
					form.setBtnCheckHistoryVisible(false);
					form.ShowDialog();
					form.Dispose();
				}
			}
		}

		private void tsmiContextDelete_Click(object sender, EventArgs e)
		{
			if (this.dgvFileUpdateLog.SelectedRows.Count > 0)
			{
				DataGridViewRow row = this.dgvFileUpdateLog.SelectedRows[0];
				PassModel model = row.DataBoundItem as PassModel;
				if (model != null)
				{
					DBManager dbManager = new DBManager();
					// A non-empty string from DelUploadFileLog is an error message; it is shown
					// and the method returns before the grid or the cache folder is touched.
					string error = dbManager.DelUploadFileLog(model.Id);
					if (!string.IsNullOrEmpty(error))
					{
						MessageBox.Show(error, Resources.MainForm_DeleteError);
						return;
					}
					this.BindGrid();
					// Id is read from the local entry, so the folder is still found after BindGrid
					// has reloaded the list.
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
				// The recursive delete removes the thumbnail together with everything else in the
				// entry's folder.
				Directory.Delete(folderPath, true);
			}
		}

		private void SetUILanguage()
		{
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
			this.ApplyResource();
		}

		private void ApplyResource()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UploadList));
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

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UploadList));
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
			((ISupportInitialize)this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((ISupportInitialize)this.dgvFileUpdateLog).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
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
			this.tsmiRefresh.Name = "tsmiRefresh";
			componentResourceManager.ApplyResources(this.tsmiRefresh, "tsmiRefresh");
			this.tsmiRefresh.Click += new EventHandler(this.tsmiRefresh_Click);
			this.tsmiContextDelete.Name = "tsmiContextDelete";
			componentResourceManager.ApplyResources(this.tsmiContextDelete, "tsmiContextDelete");
			this.tsmiContextDelete.Click += new EventHandler(this.tsmiContextDelete_Click);
			componentResourceManager.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.splitContainer1);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "UploadList";
			base.ShowInTaskbar = false;
			base.Load += new EventHandler(this.UploadList_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((ISupportInitialize)this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((ISupportInitialize)this.dgvFileUpdateLog).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
