namespace MIROVIA.CalriNex.QuickPass
{
    partial class UserInfoForm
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
            this.label_recent = new System.Windows.Forms.Label();
            this.listView_login = new System.Windows.Forms.ListView();
            this.columnHeader_name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_type = new System.Windows.Forms.ColumnHeader();
            this.btnLinkPhone = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_recent
            // 
            this.label_recent.AutoSize = true;
            this.label_recent.Location = new System.Drawing.Point(20, 20);
            this.label_recent.Name = "label_recent";
            this.label_recent.Size = new System.Drawing.Size(65, 12);
            this.label_recent.TabIndex = 0;
            // 
            // listView_login
            // 
            this.listView_login.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_name,
            this.columnHeader_time,
            this.columnHeader_type});
            this.listView_login.FullRowSelect = true;
            this.listView_login.Location = new System.Drawing.Point(20, 45);
            this.listView_login.Name = "listView_login";
            this.listView_login.Size = new System.Drawing.Size(380, 180);
            this.listView_login.TabIndex = 1;
            this.listView_login.UseCompatibleStateImageBehavior = false;
            this.listView_login.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_name
            // 
            this.columnHeader_name.Text = "用户名";
            this.columnHeader_name.Width = 140;
            // 
            // columnHeader_time
            // 
            this.columnHeader_time.Text = "登录时间";
            this.columnHeader_time.Width = 140;
            // 
            // columnHeader_type
            // 
            this.columnHeader_type.Text = "登录方式";
            this.columnHeader_type.Width = 80;
            // 
            // btnLinkPhone
            // 
            this.btnLinkPhone.Location = new System.Drawing.Point(165, 240);
            this.btnLinkPhone.Name = "btnLinkPhone";
            this.btnLinkPhone.Size = new System.Drawing.Size(90, 23);
            this.btnLinkPhone.TabIndex = 2;
            this.btnLinkPhone.Text = "关联手机号";
            this.btnLinkPhone.UseVisualStyleBackColor = true;
            this.btnLinkPhone.Click += new System.EventHandler(this.btnLinkPhone_Click);
            // 
            // UserInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 280);
            this.Controls.Add(this.btnLinkPhone);
            this.Controls.Add(this.listView_login);
            this.Controls.Add(this.label_recent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "用户信息";
            this.Load += new System.EventHandler(this.UserInfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_recent;
        private System.Windows.Forms.ListView listView_login;
        private System.Windows.Forms.ColumnHeader columnHeader_name;
        private System.Windows.Forms.ColumnHeader columnHeader_time;
        private System.Windows.Forms.ColumnHeader columnHeader_type;
        private System.Windows.Forms.Button btnLinkPhone;
    }
}
