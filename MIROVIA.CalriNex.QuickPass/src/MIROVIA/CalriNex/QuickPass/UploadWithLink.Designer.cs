namespace MIROVIA.CalriNex.QuickPass
{
    partial class UploadWithLink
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
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_link = new System.Windows.Forms.TextBox();
            this.pictureBox_qrcode = new System.Windows.Forms.PictureBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnCheckHistory = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_qrcode)).BeginInit();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(20, 18);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(0, 12);
            this.label_name.TabIndex = 0;
            // 
            // textBox_link
            // 
            this.textBox_link.Location = new System.Drawing.Point(20, 42);
            this.textBox_link.Name = "textBox_link";
            this.textBox_link.ReadOnly = true;
            this.textBox_link.Size = new System.Drawing.Size(300, 21);
            this.textBox_link.TabIndex = 1;
            // 
            // pictureBox_qrcode
            // 
            this.pictureBox_qrcode.Location = new System.Drawing.Point(80, 76);
            this.pictureBox_qrcode.Name = "pictureBox_qrcode";
            this.pictureBox_qrcode.Size = new System.Drawing.Size(200, 200);
            this.pictureBox_qrcode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_qrcode.TabIndex = 2;
            this.pictureBox_qrcode.TabStop = false;
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(330, 41);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 23);
            this.btnCopy.TabIndex = 3;
            this.btnCopy.Text = "复制链接";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnCheckHistory
            // 
            this.btnCheckHistory.Location = new System.Drawing.Point(330, 253);
            this.btnCheckHistory.Name = "btnCheckHistory";
            this.btnCheckHistory.Size = new System.Drawing.Size(75, 23);
            this.btnCheckHistory.TabIndex = 4;
            this.btnCheckHistory.Text = "上传记录";
            this.btnCheckHistory.UseVisualStyleBackColor = true;
            this.btnCheckHistory.Click += new System.EventHandler(this.btnCheckHistory_Click);
            // 
            // UploadWithLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 292);
            this.Controls.Add(this.btnCheckHistory);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.pictureBox_qrcode);
            this.Controls.Add(this.textBox_link);
            this.Controls.Add(this.label_name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadWithLink";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "模型下载链接";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_qrcode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_link;
        private System.Windows.Forms.PictureBox pictureBox_qrcode;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnCheckHistory;
    }
}
