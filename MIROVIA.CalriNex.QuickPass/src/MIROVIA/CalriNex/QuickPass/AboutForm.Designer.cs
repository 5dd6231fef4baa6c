namespace MIROVIA.CalriNex.QuickPass
{
    partial class AboutForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_title = new System.Windows.Forms.Label();
            this.label_version = new System.Windows.Forms.Label();
            this.label_desc = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_title
            // 
            this.label_title.AutoSize = true;
            this.label_title.Location = new System.Drawing.Point(30, 25);
            this.label_title.Name = "label_title";
            this.label_title.Size = new System.Drawing.Size(101, 12);
            this.label_title.TabIndex = 0;
            this.label_title.Text = "QuickPass 模型快传";
            // 
            // label_version
            // 
            this.label_version.AutoSize = true;
            this.label_version.Location = new System.Drawing.Point(30, 50);
            this.label_version.Name = "label_version";
            this.label_version.Size = new System.Drawing.Size(29, 12);
            this.label_version.TabIndex = 1;
            // 
            // label_desc
            // 
            this.label_desc.Location = new System.Drawing.Point(30, 75);
            this.label_desc.Name = "label_desc";
            this.label_desc.Size = new System.Drawing.Size(260, 40);
            this.label_desc.TabIndex = 2;
            this.label_desc.Text = "上传模型文件，获取下载链接和二维码；本地保存上传记录。";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(117, 125);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(310, 165);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label_desc);
            this.Controls.Add(this.label_version);
            this.Controls.Add(this.label_title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "关于";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_title;
        private System.Windows.Forms.Label label_version;
        private System.Windows.Forms.Label label_desc;
        private System.Windows.Forms.Button btnOK;
    }
}
