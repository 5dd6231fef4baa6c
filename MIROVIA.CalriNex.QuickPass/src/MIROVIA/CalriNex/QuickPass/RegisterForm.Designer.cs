namespace MIROVIA.CalriNex.QuickPass
{
    partial class RegisterForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_phone = new System.Windows.Forms.TabPage();
            this.groupBox_phone = new System.Windows.Forms.GroupBox();
            this.radioBtnPhonePersonal = new System.Windows.Forms.RadioButton();
            this.radioBtnPhoneCompany = new System.Windows.Forms.RadioButton();
            this.BtnMessage = new System.Windows.Forms.Button();
            this.buttonPhoneRegister = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxMegCode = new System.Windows.Forms.TextBox();
            this.textBoxPhoneCodeConfirm = new System.Windows.Forms.TextBox();
            this.textBoxPhoneCode = new System.Windows.Forms.TextBox();
            this.textBoxphoneNum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_phoneNum = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage_mail = new System.Windows.Forms.TabPage();
            this.buttonMailRegister = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.radioBtnMailCompany = new System.Windows.Forms.RadioButton();
            this.radioBtnMailPersonal = new System.Windows.Forms.RadioButton();
            this.textBoxMailCodeConfirm = new System.Windows.Forms.TextBox();
            this.textBoxMailCode = new System.Windows.Forms.TextBox();
            this.textBoxMailAddress = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tabPage_normal = new System.Windows.Forms.TabPage();
            this.buttonNormalRegister = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.radioBtnNormalCompany = new System.Windows.Forms.RadioButton();
            this.radioBtnNormalPer = new System.Windows.Forms.RadioButton();
            this.textBoxNormalCodeConfirm = new System.Windows.Forms.TextBox();
            this.textBoxNormalCode = new System.Windows.Forms.TextBox();
            this.textBoxNorUser = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.labelNormal = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage_phone.SuspendLayout();
            this.groupBox_phone.SuspendLayout();
            this.tabPage_mail.SuspendLayout();
            this.tabPage_normal.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_phone);
            this.tabControl1.Controls.Add(this.tabPage_mail);
            this.tabControl1.Controls.Add(this.tabPage_normal);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(431, 383);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage_phone
            // 
            this.tabPage_phone.Controls.Add(this.groupBox_phone);
            this.tabPage_phone.Controls.Add(this.BtnMessage);
            this.tabPage_phone.Controls.Add(this.buttonPhoneRegister);
            this.tabPage_phone.Controls.Add(this.label5);
            this.tabPage_phone.Controls.Add(this.label4);
            this.tabPage_phone.Controls.Add(this.label3);
            this.tabPage_phone.Controls.Add(this.textBoxMegCode);
            this.tabPage_phone.Controls.Add(this.textBoxPhoneCodeConfirm);
            this.tabPage_phone.Controls.Add(this.textBoxPhoneCode);
            this.tabPage_phone.Controls.Add(this.textBoxphoneNum);
            this.tabPage_phone.Controls.Add(this.label2);
            this.tabPage_phone.Controls.Add(this.textBox_phoneNum);
            this.tabPage_phone.Controls.Add(this.label1);
            this.tabPage_phone.Location = new System.Drawing.Point(4, 22);
            this.tabPage_phone.Name = "tabPage_phone";
            this.tabPage_phone.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_phone.Size = new System.Drawing.Size(423, 357);
            this.tabPage_phone.TabIndex = 0;
            this.tabPage_phone.Text = "手机注册";
            this.tabPage_phone.UseVisualStyleBackColor = true;
            // 
            // groupBox_phone
            // 
            this.groupBox_phone.Controls.Add(this.radioBtnPhonePersonal);
            this.groupBox_phone.Controls.Add(this.radioBtnPhoneCompany);
            this.groupBox_phone.Location = new System.Drawing.Point(168, 88);
            this.groupBox_phone.Name = "groupBox_phone";
            this.groupBox_phone.Size = new System.Drawing.Size(148, 48);
            this.groupBox_phone.TabIndex = 7;
            this.groupBox_phone.TabStop = false;
            // 
            // radioBtnPhonePersonal
            // 
            this.radioBtnPhonePersonal.AutoSize = true;
            this.radioBtnPhonePersonal.Location = new System.Drawing.Point(18, 19);
            this.radioBtnPhonePersonal.Name = "radioBtnPhonePersonal";
            this.radioBtnPhonePersonal.Size = new System.Drawing.Size(47, 16);
            this.radioBtnPhonePersonal.TabIndex = 3;
            this.radioBtnPhonePersonal.TabStop = true;
            this.radioBtnPhonePersonal.Text = "个人";
            this.radioBtnPhonePersonal.UseVisualStyleBackColor = true;
            // 
            // radioBtnPhoneCompany
            // 
            this.radioBtnPhoneCompany.AutoSize = true;
            this.radioBtnPhoneCompany.Location = new System.Drawing.Point(86, 19);
            this.radioBtnPhoneCompany.Name = "radioBtnPhoneCompany";
            this.radioBtnPhoneCompany.Size = new System.Drawing.Size(47, 16);
            this.radioBtnPhoneCompany.TabIndex = 3;
            this.radioBtnPhoneCompany.TabStop = true;
            this.radioBtnPhoneCompany.Text = "企业";
            this.radioBtnPhoneCompany.UseVisualStyleBackColor = true;
            // 
            // BtnMessage
            // 
            this.BtnMessage.Location = new System.Drawing.Point(178, 65);
            this.BtnMessage.Name = "BtnMessage";
            this.BtnMessage.Size = new System.Drawing.Size(99, 23);
            this.BtnMessage.TabIndex = 2;
            this.BtnMessage.Text = "获取短信验证码";
            this.BtnMessage.UseVisualStyleBackColor = true;
            this.BtnMessage.Click += new System.EventHandler(this.BtnMessage_Click);
            // 
            // buttonPhoneRegister
            // 
            this.buttonPhoneRegister.Location = new System.Drawing.Point(155, 284);
            this.buttonPhoneRegister.Name = "buttonPhoneRegister";
            this.buttonPhoneRegister.Size = new System.Drawing.Size(113, 23);
            this.buttonPhoneRegister.TabIndex = 7;
            this.buttonPhoneRegister.Text = "提交注册";
            this.buttonPhoneRegister.UseVisualStyleBackColor = true;
            this.buttonPhoneRegister.Click += new System.EventHandler(this.buttonPhoneRegister_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(108, 226);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "短信验证码";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(108, 191);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 4;
            this.label4.Text = "确认密码";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(108, 151);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "密码";
            // 
            // textBoxMegCode
            // 
            this.textBoxMegCode.Location = new System.Drawing.Point(178, 222);
            this.textBoxMegCode.Name = "textBoxMegCode";
            this.textBoxMegCode.Size = new System.Drawing.Size(131, 21);
            this.textBoxMegCode.TabIndex = 6;
            // 
            // textBoxPhoneCodeConfirm
            // 
            this.textBoxPhoneCodeConfirm.ImeMode = System.Windows.Forms.ImeMode.Close;
            this.textBoxPhoneCodeConfirm.Location = new System.Drawing.Point(178, 186);
            this.textBoxPhoneCodeConfirm.MaxLength = 10;
            this.textBoxPhoneCodeConfirm.Name = "textBoxPhoneCodeConfirm";
            this.textBoxPhoneCodeConfirm.Size = new System.Drawing.Size(131, 21);
            this.textBoxPhoneCodeConfirm.TabIndex = 5;
            this.textBoxPhoneCodeConfirm.UseSystemPasswordChar = true;
            // 
            // textBoxPhoneCode
            // 
            this.textBoxPhoneCode.ImeMode = System.Windows.Forms.ImeMode.Close;
            this.textBoxPhoneCode.Location = new System.Drawing.Point(178, 148);
            this.textBoxPhoneCode.MaxLength = 10;
            this.textBoxPhoneCode.Name = "textBoxPhoneCode";
            this.textBoxPhoneCode.Size = new System.Drawing.Size(131, 21);
            this.textBoxPhoneCode.TabIndex = 4;
            this.textBoxPhoneCode.UseSystemPasswordChar = true;
            this.textBoxPhoneCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPhoneCode_KeyPress);
            // 
            // textBoxphoneNum
            // 
            this.textBoxphoneNum.Location = new System.Drawing.Point(178, 38);
            this.textBoxphoneNum.Name = "textBoxphoneNum";
            this.textBoxphoneNum.Size = new System.Drawing.Size(131, 21);
            this.textBoxphoneNum.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(108, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "用户类型:";
            // 
            // textBox_phoneNum
            // 
            this.textBox_phoneNum.Location = new System.Drawing.Point(178, 38);
            this.textBox_phoneNum.Name = "textBox_phoneNum";
            this.textBox_phoneNum.Size = new System.Drawing.Size(131, 21);
            this.textBox_phoneNum.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(106, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "手机号";
            // 
            // tabPage_mail
            // 
            this.tabPage_mail.Controls.Add(this.buttonMailRegister);
            this.tabPage_mail.Controls.Add(this.label7);
            this.tabPage_mail.Controls.Add(this.label8);
            this.tabPage_mail.Controls.Add(this.radioBtnMailCompany);
            this.tabPage_mail.Controls.Add(this.radioBtnMailPersonal);
            this.tabPage_mail.Controls.Add(this.textBoxMailCodeConfirm);
            this.tabPage_mail.Controls.Add(this.textBoxMailCode);
            this.tabPage_mail.Controls.Add(this.textBoxMailAddress);
            this.tabPage_mail.Controls.Add(this.label9);
            this.tabPage_mail.Controls.Add(this.textBox5);
            this.tabPage_mail.Controls.Add(this.label10);
            this.tabPage_mail.Location = new System.Drawing.Point(4, 22);
            this.tabPage_mail.Name = "tabPage_mail";
            this.tabPage_mail.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_mail.Size = new System.Drawing.Size(423, 357);
            this.tabPage_mail.TabIndex = 1;
            this.tabPage_mail.Text = "邮箱注册";
            this.tabPage_mail.UseVisualStyleBackColor = true;
            // 
            // buttonMailRegister
            // 
            this.buttonMailRegister.Location = new System.Drawing.Point(134, 272);
            this.buttonMailRegister.Name = "buttonMailRegister";
            this.buttonMailRegister.Size = new System.Drawing.Size(113, 23);
            this.buttonMailRegister.TabIndex = 5;
            this.buttonMailRegister.Text = "提交注册";
            this.buttonMailRegister.UseVisualStyleBackColor = true;
            this.buttonMailRegister.Click += new System.EventHandler(this.buttonMailRegister_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(87, 179);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 17;
            this.label7.Text = "确认密码";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(87, 139);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 16;
            this.label8.Text = "密码";
            // 
            // radioBtnMailCompany
            // 
            this.radioBtnMailCompany.AutoSize = true;
            this.radioBtnMailCompany.Location = new System.Drawing.Point(223, 94);
            this.radioBtnMailCompany.Name = "radioBtnMailCompany";
            this.radioBtnMailCompany.Size = new System.Drawing.Size(47, 16);
            this.radioBtnMailCompany.TabIndex = 14;
            this.radioBtnMailCompany.TabStop = true;
            this.radioBtnMailCompany.Text = "企业";
            this.radioBtnMailCompany.UseVisualStyleBackColor = true;
            // 
            // radioBtnMailPersonal
            // 
            this.radioBtnMailPersonal.AutoSize = true;
            this.radioBtnMailPersonal.Location = new System.Drawing.Point(157, 94);
            this.radioBtnMailPersonal.Name = "radioBtnMailPersonal";
            this.radioBtnMailPersonal.Size = new System.Drawing.Size(47, 16);
            this.radioBtnMailPersonal.TabIndex = 2;
            this.radioBtnMailPersonal.TabStop = true;
            this.radioBtnMailPersonal.Text = "个人";
            this.radioBtnMailPersonal.UseVisualStyleBackColor = true;
            // 
            // textBoxMailCodeConfirm
            // 
            this.textBoxMailCodeConfirm.Location = new System.Drawing.Point(157, 174);
            this.textBoxMailCodeConfirm.Name = "textBoxMailCodeConfirm";
            this.textBoxMailCodeConfirm.Size = new System.Drawing.Size(176, 21);
            this.textBoxMailCodeConfirm.TabIndex = 4;
            this.textBoxMailCodeConfirm.UseSystemPasswordChar = true;
            // 
            // textBoxMailCode
            // 
            this.textBoxMailCode.Location = new System.Drawing.Point(157, 136);
            this.textBoxMailCode.Name = "textBoxMailCode";
            this.textBoxMailCode.Size = new System.Drawing.Size(176, 21);
            this.textBoxMailCode.TabIndex = 3;
            this.textBoxMailCode.UseSystemPasswordChar = true;
            this.textBoxMailCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMailCode_KeyPress);
            // 
            // textBoxMailAddress
            // 
            this.textBoxMailAddress.Location = new System.Drawing.Point(157, 46);
            this.textBoxMailAddress.Name = "textBoxMailAddress";
            this.textBoxMailAddress.Size = new System.Drawing.Size(176, 21);
            this.textBoxMailAddress.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(87, 94);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 12);
            this.label9.TabIndex = 12;
            this.label9.Text = "企业类型:";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(157, 46);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(131, 21);
            this.textBox5.TabIndex = 10;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(85, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 12);
            this.label10.TabIndex = 6;
            this.label10.Text = "邮箱";
            // 
            // tabPage_normal
            // 
            this.tabPage_normal.Controls.Add(this.buttonNormalRegister);
            this.tabPage_normal.Controls.Add(this.label6);
            this.tabPage_normal.Controls.Add(this.label11);
            this.tabPage_normal.Controls.Add(this.radioBtnNormalCompany);
            this.tabPage_normal.Controls.Add(this.radioBtnNormalPer);
            this.tabPage_normal.Controls.Add(this.textBoxNormalCodeConfirm);
            this.tabPage_normal.Controls.Add(this.textBoxNormalCode);
            this.tabPage_normal.Controls.Add(this.textBoxNorUser);
            this.tabPage_normal.Controls.Add(this.label12);
            this.tabPage_normal.Controls.Add(this.textBox4);
            this.tabPage_normal.Controls.Add(this.labelNormal);
            this.tabPage_normal.Location = new System.Drawing.Point(4, 22);
            this.tabPage_normal.Name = "tabPage_normal";
            this.tabPage_normal.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_normal.Size = new System.Drawing.Size(423, 357);
            this.tabPage_normal.TabIndex = 2;
            this.tabPage_normal.Text = "普通注册";
            this.tabPage_normal.UseVisualStyleBackColor = true;
            // 
            // buttonNormalRegister
            // 
            this.buttonNormalRegister.Location = new System.Drawing.Point(136, 280);
            this.buttonNormalRegister.Name = "buttonNormalRegister";
            this.buttonNormalRegister.Size = new System.Drawing.Size(119, 23);
            this.buttonNormalRegister.TabIndex = 5;
            this.buttonNormalRegister.Text = "提交注册";
            this.buttonNormalRegister.UseVisualStyleBackColor = true;
            this.buttonNormalRegister.Click += new System.EventHandler(this.buttonNormalRegister_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(89, 187);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 28;
            this.label6.Text = "确认密码";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(89, 147);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 12);
            this.label11.TabIndex = 27;
            this.label11.Text = "密码";
            // 
            // radioBtnNormalCompany
            // 
            this.radioBtnNormalCompany.AutoSize = true;
            this.radioBtnNormalCompany.Location = new System.Drawing.Point(225, 102);
            this.radioBtnNormalCompany.Name = "radioBtnNormalCompany";
            this.radioBtnNormalCompany.Size = new System.Drawing.Size(47, 16);
            this.radioBtnNormalCompany.TabIndex = 26;
            this.radioBtnNormalCompany.TabStop = true;
            this.radioBtnNormalCompany.Text = "企业";
            this.radioBtnNormalCompany.UseVisualStyleBackColor = true;
            // 
            // radioBtnNormalPer
            // 
            this.radioBtnNormalPer.AutoSize = true;
            this.radioBtnNormalPer.Location = new System.Drawing.Point(159, 102);
            this.radioBtnNormalPer.Name = "radioBtnNormalPer";
            this.radioBtnNormalPer.Size = new System.Drawing.Size(47, 16);
            this.radioBtnNormalPer.TabIndex = 2;
            this.radioBtnNormalPer.TabStop = true;
            this.radioBtnNormalPer.Text = "个人";
            this.radioBtnNormalPer.UseVisualStyleBackColor = true;
            // 
            // textBoxNormalCodeConfirm
            // 
            this.textBoxNormalCodeConfirm.Location = new System.Drawing.Point(159, 182);
            this.textBoxNormalCodeConfirm.Name = "textBoxNormalCodeConfirm";
            this.textBoxNormalCodeConfirm.Size = new System.Drawing.Size(182, 21);
            this.textBoxNormalCodeConfirm.TabIndex = 4;
            this.textBoxNormalCodeConfirm.UseSystemPasswordChar = true;
            // 
            // textBoxNormalCode
            // 
            this.textBoxNormalCode.Location = new System.Drawing.Point(159, 144);
            this.textBoxNormalCode.Name = "textBoxNormalCode";
            this.textBoxNormalCode.Size = new System.Drawing.Size(182, 21);
            this.textBoxNormalCode.TabIndex = 3;
            this.textBoxNormalCode.UseSystemPasswordChar = true;
            this.textBoxNormalCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxNormalCode_KeyPress);
            // 
            // textBoxNorUser
            // 
            this.textBoxNorUser.Location = new System.Drawing.Point(159, 54);
            this.textBoxNorUser.Name = "textBoxNorUser";
            this.textBoxNorUser.Size = new System.Drawing.Size(182, 21);
            this.textBoxNorUser.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(89, 102);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(59, 12);
            this.label12.TabIndex = 24;
            this.label12.Text = "企业类型:";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(159, 54);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(137, 21);
            this.textBox4.TabIndex = 22;
            // 
            // labelNormal
            // 
            this.labelNormal.AutoSize = true;
            this.labelNormal.Location = new System.Drawing.Point(87, 57);
            this.labelNormal.Name = "labelNormal";
            this.labelNormal.Size = new System.Drawing.Size(41, 12);
            this.labelNormal.TabIndex = 19;
            this.labelNormal.Text = "用户名";
            // 
            // RegisterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 383);
            this.Controls.Add(this.tabControl1);
            this.Name = "RegisterForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "用户注册";
            this.Load += new System.EventHandler(this.RegisterForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_phone.ResumeLayout(false);
            this.tabPage_phone.PerformLayout();
            this.groupBox_phone.ResumeLayout(false);
            this.groupBox_phone.PerformLayout();
            this.tabPage_mail.ResumeLayout(false);
            this.tabPage_mail.PerformLayout();
            this.tabPage_normal.ResumeLayout(false);
            this.tabPage_normal.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_phone;
        private System.Windows.Forms.TabPage tabPage_mail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage_normal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioBtnPhoneCompany;
        private System.Windows.Forms.RadioButton radioBtnPhonePersonal;
        private System.Windows.Forms.TextBox textBoxPhoneCodeConfirm;
        private System.Windows.Forms.TextBox textBoxPhoneCode;
        private System.Windows.Forms.TextBox textBoxphoneNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_phoneNum;
        private System.Windows.Forms.Button buttonPhoneRegister;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxMegCode;
        private System.Windows.Forms.Button buttonMailRegister;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton radioBtnMailCompany;
        private System.Windows.Forms.RadioButton radioBtnMailPersonal;
        private System.Windows.Forms.TextBox textBoxMailCodeConfirm;
        private System.Windows.Forms.TextBox textBoxMailCode;
        private System.Windows.Forms.TextBox textBoxMailAddress;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button buttonNormalRegister;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.RadioButton radioBtnNormalCompany;
        private System.Windows.Forms.RadioButton radioBtnNormalPer;
        private System.Windows.Forms.TextBox textBoxNormalCodeConfirm;
        private System.Windows.Forms.TextBox textBoxNormalCode;
        private System.Windows.Forms.TextBox textBoxNorUser;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Label labelNormal;
        private System.Windows.Forms.Button BtnMessage;
        private System.Windows.Forms.GroupBox groupBox_phone;
    }
}
