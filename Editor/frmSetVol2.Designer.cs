namespace Editor
{
    partial class frmSetVol2
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lVolAdj = new System.Windows.Forms.Label();
            this.lApplyScope = new System.Windows.Forms.Label();
            this.cmbVol = new System.Windows.Forms.ComboBox();
            this.optApplyCurSlide = new System.Windows.Forms.RadioButton();
            this.optApplyAllSlide = new System.Windows.Forms.RadioButton();
            this.cmdSet = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lVolAdj
            // 
            this.lVolAdj.AutoSize = true;
            this.lVolAdj.Location = new System.Drawing.Point(9, 14);
            this.lVolAdj.Name = "lVolAdj";
            this.lVolAdj.Size = new System.Drawing.Size(53, 12);
            this.lVolAdj.TabIndex = 0;
            this.lVolAdj.Text = "音量調整";
            // 
            // lApplyScope
            // 
            this.lApplyScope.AutoSize = true;
            this.lApplyScope.Location = new System.Drawing.Point(9, 65);
            this.lApplyScope.Name = "lApplyScope";
            this.lApplyScope.Size = new System.Drawing.Size(53, 12);
            this.lApplyScope.TabIndex = 1;
            this.lApplyScope.Text = "套用範圍";
            // 
            // cmbVol
            // 
            this.cmbVol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVol.FormattingEnabled = true;
            this.cmbVol.Location = new System.Drawing.Point(83, 11);
            this.cmbVol.Name = "cmbVol";
            this.cmbVol.Size = new System.Drawing.Size(80, 20);
            this.cmbVol.TabIndex = 2;
            // 
            // optApplyCurSlide
            // 
            this.optApplyCurSlide.AutoSize = true;
            this.optApplyCurSlide.Location = new System.Drawing.Point(83, 63);
            this.optApplyCurSlide.Name = "optApplyCurSlide";
            this.optApplyCurSlide.Size = new System.Drawing.Size(59, 16);
            this.optApplyCurSlide.TabIndex = 3;
            this.optApplyCurSlide.Text = "本段落";
            this.optApplyCurSlide.UseVisualStyleBackColor = true;
            // 
            // optApplyAllSlide
            // 
            this.optApplyAllSlide.AutoSize = true;
            this.optApplyAllSlide.Checked = true;
            this.optApplyAllSlide.Location = new System.Drawing.Point(83, 85);
            this.optApplyAllSlide.Name = "optApplyAllSlide";
            this.optApplyAllSlide.Size = new System.Drawing.Size(71, 16);
            this.optApplyAllSlide.TabIndex = 4;
            this.optApplyAllSlide.TabStop = true;
            this.optApplyAllSlide.Text = "全部段落";
            this.optApplyAllSlide.UseVisualStyleBackColor = true;
            // 
            // cmdSet
            // 
            this.cmdSet.Location = new System.Drawing.Point(56, 134);
            this.cmdSet.Name = "cmdSet";
            this.cmdSet.Size = new System.Drawing.Size(68, 28);
            this.cmdSet.TabIndex = 5;
            this.cmdSet.Text = "設定";
            this.cmdSet.UseVisualStyleBackColor = true;
            this.cmdSet.Click += new System.EventHandler(this.cmdSet_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(137, 134);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(68, 28);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "取消";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // frmSetVol2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(227, 176);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdSet);
            this.Controls.Add(this.optApplyAllSlide);
            this.Controls.Add(this.optApplyCurSlide);
            this.Controls.Add(this.cmbVol);
            this.Controls.Add(this.lApplyScope);
            this.Controls.Add(this.lVolAdj);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSetVol2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "調整音量";
            this.Load += new System.EventHandler(this.frmSetVol2_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lVolAdj;
        private System.Windows.Forms.Label lApplyScope;
        private System.Windows.Forms.ComboBox cmbVol;
        private System.Windows.Forms.RadioButton optApplyCurSlide;
        private System.Windows.Forms.RadioButton optApplyAllSlide;
        private System.Windows.Forms.Button cmdSet;
        private System.Windows.Forms.Button cmdCancel;
    }
}
