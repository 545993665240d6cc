namespace Editor
{
    partial class frmCursorSetting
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
            this.chkDefaultCursor = new System.Windows.Forms.CheckBox();
            this.btnChangeCursorPic = new System.Windows.Forms.Button();
            this.btnResetCursorPic = new System.Windows.Forms.Button();
            this.chkYellowBG = new System.Windows.Forms.CheckBox();
            this.chkClickRedBorder = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkDefaultCursor
            // 
            this.chkDefaultCursor.AutoSize = true;
            this.chkDefaultCursor.Location = new System.Drawing.Point(16, 16);
            this.chkDefaultCursor.Name = "chkDefaultCursor";
            this.chkDefaultCursor.Size = new System.Drawing.Size(113, 16);
            this.chkDefaultCursor.TabIndex = 0;
            this.chkDefaultCursor.Text = "Use Default Cursor";
            this.chkDefaultCursor.UseVisualStyleBackColor = true;
            this.chkDefaultCursor.CheckedChanged += new System.EventHandler(this.chkDefaultCursor_CheckedChanged);
            // 
            // btnChangeCursorPic
            // 
            this.btnChangeCursorPic.Location = new System.Drawing.Point(16, 82);
            this.btnChangeCursorPic.Name = "btnChangeCursorPic";
            this.btnChangeCursorPic.Size = new System.Drawing.Size(193, 20);
            this.btnChangeCursorPic.TabIndex = 1;
            this.btnChangeCursorPic.Text = "Change Cursor Picture";
            this.btnChangeCursorPic.UseVisualStyleBackColor = true;
            this.btnChangeCursorPic.Click += new System.EventHandler(this.btnChangeCursorPic_Click);
            // 
            // btnResetCursorPic
            // 
            this.btnResetCursorPic.Location = new System.Drawing.Point(16, 114);
            this.btnResetCursorPic.Name = "btnResetCursorPic";
            this.btnResetCursorPic.Size = new System.Drawing.Size(193, 20);
            this.btnResetCursorPic.TabIndex = 2;
            this.btnResetCursorPic.Text = "Reset Cursor Picture";
            this.btnResetCursorPic.UseVisualStyleBackColor = true;
            this.btnResetCursorPic.Click += new System.EventHandler(this.btnResetCursorPic_Click);
            // 
            // chkYellowBG
            // 
            this.chkYellowBG.AutoSize = true;
            this.chkYellowBG.Location = new System.Drawing.Point(16, 38);
            this.chkYellowBG.Name = "chkYellowBG";
            this.chkYellowBG.Size = new System.Drawing.Size(77, 16);
            this.chkYellowBG.TabIndex = 3;
            this.chkYellowBG.Text = "checkBox1";
            this.chkYellowBG.UseVisualStyleBackColor = true;
            this.chkYellowBG.CheckedChanged += new System.EventHandler(this.chkYellowBG_CheckedChanged);
            // 
            // chkClickRedBorder
            // 
            this.chkClickRedBorder.AutoSize = true;
            this.chkClickRedBorder.Location = new System.Drawing.Point(16, 60);
            this.chkClickRedBorder.Name = "chkClickRedBorder";
            this.chkClickRedBorder.Size = new System.Drawing.Size(77, 16);
            this.chkClickRedBorder.TabIndex = 4;
            this.chkClickRedBorder.Text = "checkBox2";
            this.chkClickRedBorder.UseVisualStyleBackColor = true;
            this.chkClickRedBorder.CheckedChanged += new System.EventHandler(this.chkClickRedBorder_CheckedChanged);
            // 
            // frmCursorSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(226, 151);
            this.Controls.Add(this.chkClickRedBorder);
            this.Controls.Add(this.chkYellowBG);
            this.Controls.Add(this.btnResetCursorPic);
            this.Controls.Add(this.btnChangeCursorPic);
            this.Controls.Add(this.chkDefaultCursor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCursorSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmCursorSetting";
            this.Load += new System.EventHandler(this.frmCursorSetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkDefaultCursor;
        private System.Windows.Forms.Button btnChangeCursorPic;
        private System.Windows.Forms.Button btnResetCursorPic;
        private System.Windows.Forms.CheckBox chkYellowBG;
        private System.Windows.Forms.CheckBox chkClickRedBorder;
    }
}
