/*
 * Upload dialog: the user picks a file and may change its display name and add a description.
 * Upload posts the file with HttpUploader to the service's upload path, reads the id from the
 * reply, logs the entry through DBManager.AddUploadFileLog and shows the entry with its download
 * link and QR code in UploadWithLink. The dialog closes after a logged upload, so the caller's
 * BindGrid shows the new row.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MIROVIA.CalriNex.QuickPass.Properties;

namespace MIROVIA.CalriNex.QuickPass
{
	public class UploadForm : Form
	{
		private IContainer components;
		private Label lblFile;
		private TextBox txtFilePath;
		private Button btnBrowse;
		private Label lblName;
		private TextBox txtName;
		private Label lblDescription;
		private TextBox txtDescription;
		private Button btnUpload;

		public UploadForm()
		{
			// The UI culture set by MainForm stays on the thread, so the resources below follow it.
			this.InitializeComponent();
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.txtFilePath.Text = dialog.FileName;
				if (string.IsNullOrEmpty(this.txtName.Text.Trim()))
				{
					this.txtName.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
				}
			}
		}

		private void btnUpload_Click(object sender, EventArgs e)
		{
			string path = this.txtFilePath.Text.Trim();
			if (!File.Exists(path))
			{
				MessageBox.Show(Resources.UploadForm_NoFile, Resources.MainForm_DeletePrompt);
				return;
			}
			string name = this.txtName.Text.Trim();
			if (string.IsNullOrEmpty(name))
			{
				name = Path.GetFileNameWithoutExtension(path);
			}
			string description = this.txtDescription.Text.Trim();
			HttpUploader uploader = new HttpUploader();
			uploader.SetFieldValue("name", name);
			uploader.SetFieldValue("description", description);
			uploader.SetFieldValue("online_id", LoginUserGlobal.OnlineId);
			uploader.SetFile("file", path);
			string responseText;
			if (!uploader.Upload(Utility.GetServerUrl() + "upload", out responseText))
			{
				MessageBox.Show(responseText, Resources.UploadForm_UploadError);
				return;
			}
			UploadFileJson result = JsonHelper.ParseFromJson<UploadFileJson>(responseText);
			if (result.ResponseFlag != "0")
			{
				MessageBox.Show(result.FailureMsg, Resources.UploadForm_UploadError);
				return;
			}
			// ExpirationTime stays 0: the service keeps files without a time limit.
			PassModel model = new PassModel();
			model.Id = result.id;
			model.Name = name;
			model.Description = description;
			model.FileName = Path.GetFileName(path);
			model.FileSize = (int)new FileInfo(path).Length;
			model.ImagePath = "";
			model.CreaterId = LoginUserGlobal.OnlineId;
			model.CreaterName = "";
			model.QRCodeStr = Utility.GetModelDownlaodUrl(result.id);
			model.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			string error = new DBManager().AddUploadFileLog(model);
			if (!string.IsNullOrEmpty(error))
			{
				MessageBox.Show(error, Resources.UploadForm_UploadError);
				return;
			}
			UploadWithLink form = new UploadWithLink(model);
			form.ShowDialog();
			base.Close();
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(UploadForm));
			this.lblFile = new Label();
			this.txtFilePath = new TextBox();
			this.btnBrowse = new Button();
			this.lblName = new Label();
			this.txtName = new TextBox();
			this.lblDescription = new Label();
			this.txtDescription = new TextBox();
			this.btnUpload = new Button();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.lblFile, "lblFile");
			this.lblFile.Name = "lblFile";
			componentResourceManager.ApplyResources(this.txtFilePath, "txtFilePath");
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.ReadOnly = true;
			componentResourceManager.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			componentResourceManager.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			componentResourceManager.ApplyResources(this.txtName, "txtName");
			this.txtName.Name = "txtName";
			componentResourceManager.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.Name = "lblDescription";
			componentResourceManager.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			componentResourceManager.ApplyResources(this.btnUpload, "btnUpload");
			this.btnUpload.Name = "btnUpload";
			this.btnUpload.UseVisualStyleBackColor = true;
			this.btnUpload.Click += new EventHandler(this.btnUpload_Click);
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btnUpload);
			base.Controls.Add(this.txtDescription);
			base.Controls.Add(this.lblDescription);
			base.Controls.Add(this.txtName);
			base.Controls.Add(this.lblName);
			base.Controls.Add(this.btnBrowse);
			base.Controls.Add(this.txtFilePath);
			base.Controls.Add(this.lblFile);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "UploadForm";
			base.ShowInTaskbar = false;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
