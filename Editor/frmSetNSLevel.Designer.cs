namespace Editor
{
    partial class frmSetNSLevel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdSet = new System.Windows.Forms.Button();
            this.lNote = new System.Windows.Forms.Label();
            this.lAudioNoiseSuppressionLevel = new System.Windows.Forms.Label();
            this.cmbAudioNoiseSuppressionLevel = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmdSet
            // 
            this.cmdSet.Location = new System.Drawing.Point(187, 11);
            this.cmdSet.Name = "cmdSet";
            this.cmdSet.Size = new System.Drawing.Size(49, 22);
            this.cmdSet.TabIndex = 1;
            this.cmdSet.Text = "Set";
            this.cmdSet.UseVisualStyleBackColor = true;
            this.cmdSet.Click += new System.EventHandler(this.cmdSet_Click);
            // 
            // lNote
            // 
            this.lNote.AutoSize = true;
            this.lNote.Location = new System.Drawing.Point(12, 48);
            this.lNote.Name = "lNote";
            this.lNote.Size = new System.Drawing.Size(149, 12);
            this.lNote.TabIndex = 3;
            this.lNote.Text = "此設定會套用到全部的段落";
            // 
            // lAudioNoiseSuppressionLevel
            // 
            this.lAudioNoiseSuppressionLevel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lAudioNoiseSuppressionLevel.Location = new System.Drawing.Point(8, 14);
            this.lAudioNoiseSuppressionLevel.Name = "lAudioNoiseSuppressionLevel";
            this.lAudioNoiseSuppressionLevel.Size = new System.Drawing.Size(90, 16);
            this.lAudioNoiseSuppressionLevel.TabIndex = 30;
            this.lAudioNoiseSuppressionLevel.Text = "Noise Cancelling:";
            this.lAudioNoiseSuppressionLevel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbAudioNoiseSuppressionLevel
            // 
            this.cmbAudioNoiseSuppressionLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAudioNoiseSuppressionLevel.FormattingEnabled = true;
            this.cmbAudioNoiseSuppressionLevel.Location = new System.Drawing.Point(101, 12);
            this.cmbAudioNoiseSuppressionLevel.Name = "cmbAudioNoiseSuppressionLevel";
            this.cmbAudioNoiseSuppressionLevel.Size = new System.Drawing.Size(80, 20);
            this.cmbAudioNoiseSuppressionLevel.TabIndex = 29;
            // 
            // frmSetNSLevel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 85);
            this.Controls.Add(this.lAudioNoiseSuppressionLevel);
            this.Controls.Add(this.cmbAudioNoiseSuppressionLevel);
            this.Controls.Add(this.lNote);
            this.Controls.Add(this.cmdSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmSetNSLevel";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmSetNSLevel";
            this.Load += new System.EventHandler(this.frmSetNSLevel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button cmdSet;        
        private System.Windows.Forms.Label lNote;
        private System.Windows.Forms.Label lAudioNoiseSuppressionLevel;
        private System.Windows.Forms.ComboBox cmbAudioNoiseSuppressionLevel;
    }
}
