namespace Editor
{
    partial class frmQuizEditor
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.frameQuiz = new System.Windows.Forms.GroupBox();
            this.Chk_E = new System.Windows.Forms.CheckBox();
            this.Chk_D = new System.Windows.Forms.CheckBox();
            this.Chk_C = new System.Windows.Forms.CheckBox();
            this.Chk_B = new System.Windows.Forms.CheckBox();
            this.Chk_A = new System.Windows.Forms.CheckBox();
            this.TxtQuizComment = new System.Windows.Forms.TextBox();
            this.QuizCommentLbl = new System.Windows.Forms.Label();
            this.Txt_E = new System.Windows.Forms.TextBox();
            this.Rdo_E = new System.Windows.Forms.RadioButton();
            this.Txt_D = new System.Windows.Forms.TextBox();
            this.Rdo_D = new System.Windows.Forms.RadioButton();
            this.Txt_C = new System.Windows.Forms.TextBox();
            this.Rdo_C = new System.Windows.Forms.RadioButton();
            this.Txt_B = new System.Windows.Forms.TextBox();
            this.Rdo_B = new System.Windows.Forms.RadioButton();
            this.Txt_A = new System.Windows.Forms.TextBox();
            this.Rdo_A = new System.Windows.Forms.RadioButton();
            this.SetAnswerPromoteLbl = new System.Windows.Forms.Label();
            this.OptionLbl = new System.Windows.Forms.Label();
            this.TxtQuizTitle = new System.Windows.Forms.TextBox();
            this.QuizTitleLbl = new System.Windows.Forms.Label();
            this.QuizTypeCmb = new System.Windows.Forms.ComboBox();
            this.frameConfig = new System.Windows.Forms.GroupBox();
            this.QuizDirectionCmb = new System.Windows.Forms.ComboBox();
            this.LblQuizDirection = new System.Windows.Forms.Label();
            this.RdoQuizPositionCustom = new System.Windows.Forms.RadioButton();
            this.RdoQuizPositionTop = new System.Windows.Forms.RadioButton();
            this.LblQuizPosition = new System.Windows.Forms.Label();
            this.LblQuizTime = new System.Windows.Forms.Label();
            this.QuizTimeSpinEdit = new BasicUtility.TimespanSelector();
            this.ChkCanPass = new System.Windows.Forms.CheckBox();
            this.BtnDelete = new System.Windows.Forms.Button();
            this.BtnEdit = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.frameQuiz.SuspendLayout();
            this.frameConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // frameQuiz
            // 
            this.frameQuiz.Controls.Add(this.Chk_E);
            this.frameQuiz.Controls.Add(this.Chk_D);
            this.frameQuiz.Controls.Add(this.Chk_C);
            this.frameQuiz.Controls.Add(this.Chk_B);
            this.frameQuiz.Controls.Add(this.Chk_A);
            this.frameQuiz.Controls.Add(this.TxtQuizComment);
            this.frameQuiz.Controls.Add(this.QuizCommentLbl);
            this.frameQuiz.Controls.Add(this.Txt_E);
            this.frameQuiz.Controls.Add(this.Rdo_E);
            this.frameQuiz.Controls.Add(this.Txt_D);
            this.frameQuiz.Controls.Add(this.Rdo_D);
            this.frameQuiz.Controls.Add(this.Txt_C);
            this.frameQuiz.Controls.Add(this.Rdo_C);
            this.frameQuiz.Controls.Add(this.Txt_B);
            this.frameQuiz.Controls.Add(this.Rdo_B);
            this.frameQuiz.Controls.Add(this.Txt_A);
            this.frameQuiz.Controls.Add(this.Rdo_A);
            this.frameQuiz.Controls.Add(this.SetAnswerPromoteLbl);
            this.frameQuiz.Controls.Add(this.OptionLbl);
            this.frameQuiz.Controls.Add(this.TxtQuizTitle);
            this.frameQuiz.Controls.Add(this.QuizTitleLbl);
            this.frameQuiz.Controls.Add(this.QuizTypeCmb);
            this.frameQuiz.Location = new System.Drawing.Point(12, 12);
            this.frameQuiz.Name = "frameQuiz";
            this.frameQuiz.Size = new System.Drawing.Size(325, 485);
            this.frameQuiz.TabIndex = 0;
            this.frameQuiz.TabStop = false;
            this.frameQuiz.Text = "Quiz";
            // 
            // Chk_E
            // 
            this.Chk_E.AutoSize = true;
            this.Chk_E.Location = new System.Drawing.Point(281, 320);
            this.Chk_E.Name = "Chk_E";
            this.Chk_E.Size = new System.Drawing.Size(34, 16);
            this.Chk_E.TabIndex = 53;
            this.Chk_E.Text = "E.";
            this.Chk_E.UseVisualStyleBackColor = true;
            // 
            // Chk_D
            // 
            this.Chk_D.AutoSize = true;
            this.Chk_D.Location = new System.Drawing.Point(281, 292);
            this.Chk_D.Name = "Chk_D";
            this.Chk_D.Size = new System.Drawing.Size(35, 16);
            this.Chk_D.TabIndex = 52;
            this.Chk_D.Text = "D.";
            this.Chk_D.UseVisualStyleBackColor = true;
            // 
            // Chk_C
            // 
            this.Chk_C.AutoSize = true;
            this.Chk_C.Location = new System.Drawing.Point(281, 264);
            this.Chk_C.Name = "Chk_C";
            this.Chk_C.Size = new System.Drawing.Size(35, 16);
            this.Chk_C.TabIndex = 51;
            this.Chk_C.Text = "C.";
            this.Chk_C.UseVisualStyleBackColor = true;
            // 
            // Chk_B
            // 
            this.Chk_B.AutoSize = true;
            this.Chk_B.Location = new System.Drawing.Point(281, 236);
            this.Chk_B.Name = "Chk_B";
            this.Chk_B.Size = new System.Drawing.Size(35, 16);
            this.Chk_B.TabIndex = 50;
            this.Chk_B.Text = "B.";
            this.Chk_B.UseVisualStyleBackColor = true;
            // 
            // Chk_A
            // 
            this.Chk_A.AutoSize = true;
            this.Chk_A.Location = new System.Drawing.Point(281, 208);
            this.Chk_A.Name = "Chk_A";
            this.Chk_A.Size = new System.Drawing.Size(35, 16);
            this.Chk_A.TabIndex = 49;
            this.Chk_A.Text = "A.";
            this.Chk_A.UseVisualStyleBackColor = true;
            // 
            // TxtQuizComment
            // 
            this.TxtQuizComment.Location = new System.Drawing.Point(12, 372);
            this.TxtQuizComment.Multiline = true;
            this.TxtQuizComment.Name = "TxtQuizComment";
            this.TxtQuizComment.Size = new System.Drawing.Size(301, 103);
            this.TxtQuizComment.TabIndex = 48;
            // 
            // QuizCommentLbl
            // 
            this.QuizCommentLbl.AutoSize = true;
            this.QuizCommentLbl.Location = new System.Drawing.Point(10, 357);
            this.QuizCommentLbl.Name = "QuizCommentLbl";
            this.QuizCommentLbl.Size = new System.Drawing.Size(29, 12);
            this.QuizCommentLbl.TabIndex = 47;
            this.QuizCommentLbl.Text = "解說";
            // 
            // Txt_E
            // 
            this.Txt_E.Location = new System.Drawing.Point(52, 318);
            this.Txt_E.Name = "Txt_E";
            this.Txt_E.Size = new System.Drawing.Size(219, 22);
            this.Txt_E.TabIndex = 46;
            // 
            // Rdo_E
            // 
            this.Rdo_E.AutoSize = true;
            this.Rdo_E.Location = new System.Drawing.Point(12, 319);
            this.Rdo_E.Name = "Rdo_E";
            this.Rdo_E.Size = new System.Drawing.Size(33, 16);
            this.Rdo_E.TabIndex = 45;
            this.Rdo_E.TabStop = true;
            this.Rdo_E.Text = "E.";
            this.Rdo_E.UseVisualStyleBackColor = true;
            // 
            // Txt_D
            // 
            this.Txt_D.Location = new System.Drawing.Point(52, 290);
            this.Txt_D.Name = "Txt_D";
            this.Txt_D.Size = new System.Drawing.Size(219, 22);
            this.Txt_D.TabIndex = 44;
            // 
            // Rdo_D
            // 
            this.Rdo_D.AutoSize = true;
            this.Rdo_D.Location = new System.Drawing.Point(12, 291);
            this.Rdo_D.Name = "Rdo_D";
            this.Rdo_D.Size = new System.Drawing.Size(34, 16);
            this.Rdo_D.TabIndex = 43;
            this.Rdo_D.TabStop = true;
            this.Rdo_D.Text = "D.";
            this.Rdo_D.UseVisualStyleBackColor = true;
            // 
            // Txt_C
            // 
            this.Txt_C.Location = new System.Drawing.Point(52, 262);
            this.Txt_C.Name = "Txt_C";
            this.Txt_C.Size = new System.Drawing.Size(219, 22);
            this.Txt_C.TabIndex = 42;
            // 
            // Rdo_C
            // 
            this.Rdo_C.AutoSize = true;
            this.Rdo_C.Location = new System.Drawing.Point(12, 263);
            this.Rdo_C.Name = "Rdo_C";
            this.Rdo_C.Size = new System.Drawing.Size(34, 16);
            this.Rdo_C.TabIndex = 41;
            this.Rdo_C.TabStop = true;
            this.Rdo_C.Text = "C.";
            this.Rdo_C.UseVisualStyleBackColor = true;
            // 
            // Txt_B
            // 
            this.Txt_B.Location = new System.Drawing.Point(52, 234);
            this.Txt_B.Name = "Txt_B";
            this.Txt_B.Size = new System.Drawing.Size(219, 22);
            this.Txt_B.TabIndex = 40;
            // 
            // Rdo_B
            // 
            this.Rdo_B.AutoSize = true;
            this.Rdo_B.Location = new System.Drawing.Point(12, 235);
            this.Rdo_B.Name = "Rdo_B";
            this.Rdo_B.Size = new System.Drawing.Size(34, 16);
            this.Rdo_B.TabIndex = 39;
            this.Rdo_B.TabStop = true;
            this.Rdo_B.Text = "B.";
            this.Rdo_B.UseVisualStyleBackColor = true;
            // 
            // Txt_A
            // 
            this.Txt_A.Location = new System.Drawing.Point(52, 206);
            this.Txt_A.Name = "Txt_A";
            this.Txt_A.Size = new System.Drawing.Size(219, 22);
            this.Txt_A.TabIndex = 38;
            // 
            // Rdo_A
            // 
            this.Rdo_A.AutoSize = true;
            this.Rdo_A.Location = new System.Drawing.Point(12, 207);
            this.Rdo_A.Name = "Rdo_A";
            this.Rdo_A.Size = new System.Drawing.Size(34, 16);
            this.Rdo_A.TabIndex = 37;
            this.Rdo_A.TabStop = true;
            this.Rdo_A.Text = "A.";
            this.Rdo_A.UseVisualStyleBackColor = true;
            // 
            // SetAnswerPromoteLbl
            // 
            this.SetAnswerPromoteLbl.AutoSize = true;
            this.SetAnswerPromoteLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(178)))), ((int)(((byte)(178)))));
            this.SetAnswerPromoteLbl.Location = new System.Drawing.Point(53, 183);
            this.SetAnswerPromoteLbl.Name = "SetAnswerPromoteLbl";
            this.SetAnswerPromoteLbl.Size = new System.Drawing.Size(73, 12);
            this.SetAnswerPromoteLbl.TabIndex = 36;
            this.SetAnswerPromoteLbl.Text = "(請設定答案)";
            // 
            // OptionLbl
            // 
            this.OptionLbl.AutoSize = true;
            this.OptionLbl.Location = new System.Drawing.Point(10, 183);
            this.OptionLbl.Name = "OptionLbl";
            this.OptionLbl.Size = new System.Drawing.Size(29, 12);
            this.OptionLbl.TabIndex = 35;
            this.OptionLbl.Text = "選項";
            // 
            // TxtQuizTitle
            // 
            this.TxtQuizTitle.Location = new System.Drawing.Point(12, 68);
            this.TxtQuizTitle.Multiline = true;
            this.TxtQuizTitle.Name = "TxtQuizTitle";
            this.TxtQuizTitle.Size = new System.Drawing.Size(301, 103);
            this.TxtQuizTitle.TabIndex = 34;
            // 
            // QuizTitleLbl
            // 
            this.QuizTitleLbl.AutoSize = true;
            this.QuizTitleLbl.Location = new System.Drawing.Point(10, 53);
            this.QuizTitleLbl.Name = "QuizTitleLbl";
            this.QuizTitleLbl.Size = new System.Drawing.Size(53, 12);
            this.QuizTitleLbl.TabIndex = 33;
            this.QuizTitleLbl.Text = "題目設定";
            // 
            // QuizTypeCmb
            // 
            this.QuizTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.QuizTypeCmb.FormattingEnabled = true;
            this.QuizTypeCmb.Location = new System.Drawing.Point(12, 21);
            this.QuizTypeCmb.Name = "QuizTypeCmb";
            this.QuizTypeCmb.Size = new System.Drawing.Size(102, 20);
            this.QuizTypeCmb.TabIndex = 32;
            this.QuizTypeCmb.SelectedIndexChanged += new System.EventHandler(this.QuizTypeCmb_SelectedIndexChanged);
            // 
            // frameConfig
            // 
            this.frameConfig.Controls.Add(this.QuizDirectionCmb);
            this.frameConfig.Controls.Add(this.LblQuizDirection);
            this.frameConfig.Controls.Add(this.RdoQuizPositionCustom);
            this.frameConfig.Controls.Add(this.RdoQuizPositionTop);
            this.frameConfig.Controls.Add(this.LblQuizPosition);
            this.frameConfig.Controls.Add(this.LblQuizTime);
            this.frameConfig.Controls.Add(this.QuizTimeSpinEdit);
            this.frameConfig.Controls.Add(this.ChkCanPass);
            this.frameConfig.Location = new System.Drawing.Point(343, 12);
            this.frameConfig.Name = "frameConfig";
            this.frameConfig.Size = new System.Drawing.Size(318, 191);
            this.frameConfig.TabIndex = 1;
            this.frameConfig.TabStop = false;
            this.frameConfig.Text = "Setting";
            // 
            // QuizDirectionCmb
            // 
            this.QuizDirectionCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.QuizDirectionCmb.FormattingEnabled = true;
            this.QuizDirectionCmb.Location = new System.Drawing.Point(12, 137);
            this.QuizDirectionCmb.Name = "QuizDirectionCmb";
            this.QuizDirectionCmb.Size = new System.Drawing.Size(80, 20);
            this.QuizDirectionCmb.TabIndex = 49;
            this.QuizDirectionCmb.SelectedIndexChanged += new System.EventHandler(this.QuizDirectionCmb_SelectedIndexChanged);
            // 
            // LblQuizDirection
            // 
            this.LblQuizDirection.AutoSize = true;
            this.LblQuizDirection.Location = new System.Drawing.Point(12, 122);
            this.LblQuizDirection.Name = "LblQuizDirection";
            this.LblQuizDirection.Size = new System.Drawing.Size(53, 12);
            this.LblQuizDirection.TabIndex = 48;
            this.LblQuizDirection.Text = "題目方向";
            // 
            // RdoQuizPositionCustom
            // 
            this.RdoQuizPositionCustom.AutoSize = true;
            this.RdoQuizPositionCustom.Location = new System.Drawing.Point(118, 96);
            this.RdoQuizPositionCustom.Name = "RdoQuizPositionCustom";
            this.RdoQuizPositionCustom.Size = new System.Drawing.Size(85, 16);
            this.RdoQuizPositionCustom.TabIndex = 47;
            this.RdoQuizPositionCustom.TabStop = true;
            this.RdoQuizPositionCustom.Text = "radioButton2";
            this.RdoQuizPositionCustom.UseVisualStyleBackColor = true;
            this.RdoQuizPositionCustom.Click += new System.EventHandler(this.RdoQuizPositionCustom_Click);
            // 
            // RdoQuizPositionTop
            // 
            this.RdoQuizPositionTop.AutoSize = true;
            this.RdoQuizPositionTop.Location = new System.Drawing.Point(14, 96);
            this.RdoQuizPositionTop.Name = "RdoQuizPositionTop";
            this.RdoQuizPositionTop.Size = new System.Drawing.Size(85, 16);
            this.RdoQuizPositionTop.TabIndex = 46;
            this.RdoQuizPositionTop.TabStop = true;
            this.RdoQuizPositionTop.Text = "radioButton1";
            this.RdoQuizPositionTop.UseVisualStyleBackColor = true;
            this.RdoQuizPositionTop.Click += new System.EventHandler(this.RdoQuizPositionTop_Click);
            // 
            // LblQuizPosition
            // 
            this.LblQuizPosition.AutoSize = true;
            this.LblQuizPosition.Location = new System.Drawing.Point(12, 81);
            this.LblQuizPosition.Name = "LblQuizPosition";
            this.LblQuizPosition.Size = new System.Drawing.Size(53, 12);
            this.LblQuizPosition.TabIndex = 45;
            this.LblQuizPosition.Text = "出現位置";
            // 
            // LblQuizTime
            // 
            this.LblQuizTime.AutoSize = true;
            this.LblQuizTime.Location = new System.Drawing.Point(12, 26);
            this.LblQuizTime.Name = "LblQuizTime";
            this.LblQuizTime.Size = new System.Drawing.Size(65, 12);
            this.LblQuizTime.TabIndex = 44;
            this.LblQuizTime.Text = "出現時間：";
            // 
            // QuizTimeSpinEdit
            // 
            this.QuizTimeSpinEdit.ChangeUnit = 1;
            this.QuizTimeSpinEdit.Location = new System.Drawing.Point(12, 43);
            this.QuizTimeSpinEdit.Margin = new System.Windows.Forms.Padding(0);
            this.QuizTimeSpinEdit.Maximum = 359999900;
            this.QuizTimeSpinEdit.Minimum = 0;
            this.QuizTimeSpinEdit.Name = "QuizTimeSpinEdit";
            this.QuizTimeSpinEdit.Size = new System.Drawing.Size(96, 22);
            this.QuizTimeSpinEdit.TabIndex = 43;
            this.QuizTimeSpinEdit.TimespanInMs = 0;
            // 
            // ChkCanPass
            // 
            this.ChkCanPass.AutoSize = true;
            this.ChkCanPass.Location = new System.Drawing.Point(12, 163);
            this.ChkCanPass.Name = "ChkCanPass";
            this.ChkCanPass.Size = new System.Drawing.Size(108, 16);
            this.ChkCanPass.TabIndex = 42;
            this.ChkCanPass.Text = "可以略過此題目";
            this.ChkCanPass.UseVisualStyleBackColor = true;
            // 
            // BtnDelete
            // 
            this.BtnDelete.Location = new System.Drawing.Point(424, 209);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(75, 23);
            this.BtnDelete.TabIndex = 37;
            this.BtnDelete.Text = "Delete";
            this.BtnDelete.UseVisualStyleBackColor = true;
            this.BtnDelete.Visible = false;
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnEdit
            // 
            this.BtnEdit.Location = new System.Drawing.Point(343, 209);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(75, 23);
            this.BtnEdit.TabIndex = 36;
            this.BtnEdit.Text = "Edit";
            this.BtnEdit.UseVisualStyleBackColor = true;
            this.BtnEdit.Visible = false;
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(586, 209);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 35;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(505, 209);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 34;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // frmQuizEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(673, 507);
            this.Controls.Add(this.BtnDelete);
            this.Controls.Add(this.BtnEdit);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.frameConfig);
            this.Controls.Add(this.frameQuiz);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmQuizEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "frmQuizEditor";
            this.frameQuiz.ResumeLayout(false);
            this.frameQuiz.PerformLayout();
            this.frameConfig.ResumeLayout(false);
            this.frameConfig.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox frameQuiz;
        private System.Windows.Forms.CheckBox Chk_E;
        private System.Windows.Forms.CheckBox Chk_D;
        private System.Windows.Forms.CheckBox Chk_C;
        private System.Windows.Forms.CheckBox Chk_B;
        private System.Windows.Forms.CheckBox Chk_A;
        private System.Windows.Forms.TextBox TxtQuizComment;
        private System.Windows.Forms.Label QuizCommentLbl;
        private System.Windows.Forms.TextBox Txt_E;
        private System.Windows.Forms.RadioButton Rdo_E;
        private System.Windows.Forms.TextBox Txt_D;
        private System.Windows.Forms.RadioButton Rdo_D;
        private System.Windows.Forms.TextBox Txt_C;
        private System.Windows.Forms.RadioButton Rdo_C;
        private System.Windows.Forms.TextBox Txt_B;
        private System.Windows.Forms.RadioButton Rdo_B;
        private System.Windows.Forms.TextBox Txt_A;
        private System.Windows.Forms.RadioButton Rdo_A;
        private System.Windows.Forms.Label SetAnswerPromoteLbl;
        private System.Windows.Forms.Label OptionLbl;
        private System.Windows.Forms.TextBox TxtQuizTitle;
        private System.Windows.Forms.Label QuizTitleLbl;
        private System.Windows.Forms.ComboBox QuizTypeCmb;
        private System.Windows.Forms.GroupBox frameConfig;
        private System.Windows.Forms.Label LblQuizTime;
        private BasicUtility.TimespanSelector QuizTimeSpinEdit;
        private System.Windows.Forms.CheckBox ChkCanPass;
        private System.Windows.Forms.ComboBox QuizDirectionCmb;
        private System.Windows.Forms.Label LblQuizDirection;
        private System.Windows.Forms.RadioButton RdoQuizPositionCustom;
        private System.Windows.Forms.RadioButton RdoQuizPositionTop;
        private System.Windows.Forms.Label LblQuizPosition;
        private System.Windows.Forms.Button BtnDelete;
        private System.Windows.Forms.Button BtnEdit;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnOK;
    }
}
