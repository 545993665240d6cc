namespace Editor
{
    partial class frmSubTitleSetting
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
            this.lFontSize = new System.Windows.Forms.Label();
            this.lSubTitleType = new System.Windows.Forms.Label();
            this.lSubTitleColor = new System.Windows.Forms.Label();
            this.cmbFontSize = new System.Windows.Forms.ComboBox();
            this.cmbSubTitleType = new System.Windows.Forms.ComboBox();
            this.cmbSubTitleColor = new System.Windows.Forms.ComboBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lFontSize
            // 
            this.lFontSize.Location = new System.Drawing.Point(12, 14);
            this.lFontSize.Name = "lFontSize";
            this.lFontSize.Size = new System.Drawing.Size(100, 24);
            this.lFontSize.TabIndex = 0;
            this.lFontSize.Text = "字體大小:";
            this.lFontSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lSubTitleType
            // 
            this.lSubTitleType.Location = new System.Drawing.Point(12, 47);
            this.lSubTitleType.Name = "lSubTitleType";
            this.lSubTitleType.Size = new System.Drawing.Size(100, 24);
            this.lSubTitleType.TabIndex = 1;
            this.lSubTitleType.Text = "樣式:";
            this.lSubTitleType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lSubTitleColor
            // 
            this.lSubTitleColor.Location = new System.Drawing.Point(12, 80);
            this.lSubTitleColor.Name = "lSubTitleColor";
            this.lSubTitleColor.Size = new System.Drawing.Size(100, 24);
            this.lSubTitleColor.TabIndex = 2;
            this.lSubTitleColor.Text = "顏色:";
            this.lSubTitleColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbFontSize
            // 
            this.cmbFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontSize.FormattingEnabled = true;
            this.cmbFontSize.Location = new System.Drawing.Point(118, 17);
            this.cmbFontSize.Name = "cmbFontSize";
            this.cmbFontSize.Size = new System.Drawing.Size(121, 20);
            this.cmbFontSize.TabIndex = 3;
            // 
            // cmbSubTitleType
            // 
            this.cmbSubTitleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubTitleType.FormattingEnabled = true;
            this.cmbSubTitleType.Location = new System.Drawing.Point(118, 50);
            this.cmbSubTitleType.Name = "cmbSubTitleType";
            this.cmbSubTitleType.Size = new System.Drawing.Size(121, 20);
            this.cmbSubTitleType.TabIndex = 4;
            this.cmbSubTitleType.SelectedIndexChanged += new System.EventHandler(this.cmbSubTitleType_SelectedIndexChanged);
            // 
            // cmbSubTitleColor
            // 
            this.cmbSubTitleColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSubTitleColor.FormattingEnabled = true;
            this.cmbSubTitleColor.Location = new System.Drawing.Point(118, 83);
            this.cmbSubTitleColor.Name = "cmbSubTitleColor";
            this.cmbSubTitleColor.Size = new System.Drawing.Size(121, 20);
            this.cmbSubTitleColor.TabIndex = 5;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(257, 109);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(176, 109);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // frmSubTitleSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 140);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmbSubTitleColor);
            this.Controls.Add(this.cmbSubTitleType);
            this.Controls.Add(this.cmbFontSize);
            this.Controls.Add(this.lSubTitleColor);
            this.Controls.Add(this.lSubTitleType);
            this.Controls.Add(this.lFontSize);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSubTitleSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSubTitleSetting";
            this.Load += new System.EventHandler(this.frmSubTitleSetting_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lFontSize;
        private System.Windows.Forms.Label lSubTitleType;
        private System.Windows.Forms.Label lSubTitleColor;
        private System.Windows.Forms.ComboBox cmbFontSize;
        private System.Windows.Forms.ComboBox cmbSubTitleType;
        private System.Windows.Forms.ComboBox cmbSubTitleColor;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
    }
}
