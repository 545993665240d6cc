namespace Editor
{
    partial class frmInteType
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
            this.cmdOK = new System.Windows.Forms.Button();
            this.txtKeywords = new System.Windows.Forms.TextBox();
            this.lFakeTextbox = new System.Windows.Forms.Label();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.lType = new System.Windows.Forms.Label();
            this.lKeywords = new System.Windows.Forms.Label();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.lTip = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(224, 200);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(65, 25);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "確定";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // txtKeywords
            // 
            this.txtKeywords.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtKeywords.Location = new System.Drawing.Point(11, 75);
            this.txtKeywords.Name = "txtKeywords";
            this.txtKeywords.Size = new System.Drawing.Size(347, 15);
            this.txtKeywords.TabIndex = 1;
            this.txtKeywords.TextChanged += new System.EventHandler(this.txtKeywords_TextChanged);
            // 
            // lFakeTextbox
            // 
            this.lFakeTextbox.BackColor = System.Drawing.Color.White;
            this.lFakeTextbox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lFakeTextbox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.lFakeTextbox.Location = new System.Drawing.Point(8, 72);
            this.lFakeTextbox.Name = "lFakeTextbox";
            this.lFakeTextbox.Size = new System.Drawing.Size(353, 105);
            this.lFakeTextbox.TabIndex = 2;
            this.lFakeTextbox.Click += new System.EventHandler(this.lFakeTextbox_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.Location = new System.Drawing.Point(256, 24);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(49, 21);
            this.cmdAdd.TabIndex = 3;
            this.cmdAdd.Text = "新增";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // lType
            // 
            this.lType.AutoSize = true;
            this.lType.ForeColor = System.Drawing.Color.Teal;
            this.lType.Location = new System.Drawing.Point(8, 8);
            this.lType.Name = "lType";
            this.lType.Size = new System.Drawing.Size(29, 12);
            this.lType.TabIndex = 4;
            this.lType.Text = "類型";
            // 
            // lKeywords
            // 
            this.lKeywords.AutoSize = true;
            this.lKeywords.ForeColor = System.Drawing.Color.Teal;
            this.lKeywords.Location = new System.Drawing.Point(8, 56);
            this.lKeywords.Name = "lKeywords";
            this.lKeywords.Size = new System.Drawing.Size(41, 12);
            this.lKeywords.TabIndex = 5;
            this.lKeywords.Text = "關鍵字";
            // 
            // cmdRemove
            // 
            this.cmdRemove.Location = new System.Drawing.Point(312, 24);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(49, 21);
            this.cmdRemove.TabIndex = 6;
            this.cmdRemove.Text = "移除";
            this.cmdRemove.UseVisualStyleBackColor = true;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(296, 200);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(65, 25);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "取消";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lTip
            // 
            this.lTip.ForeColor = System.Drawing.Color.Red;
            this.lTip.Location = new System.Drawing.Point(8, 180);
            this.lTip.Name = "lTip";
            this.lTip.Size = new System.Drawing.Size(353, 14);
            this.lTip.TabIndex = 8;
            this.lTip.Text = "* 請用逗號分隔關鍵字";
            this.lTip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(8, 24);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(241, 20);
            this.cmbType.TabIndex = 9;
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // frmInteType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 231);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.lTip);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.lKeywords);
            this.Controls.Add(this.lType);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.txtKeywords);
            this.Controls.Add(this.lFakeTextbox);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInteType";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmInteType";
            this.Load += new System.EventHandler(this.frmInteType_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.TextBox txtKeywords;
        private System.Windows.Forms.Label lFakeTextbox;
        private System.Windows.Forms.Button cmdAdd;
        private System.Windows.Forms.Label lType;
        private System.Windows.Forms.Label lKeywords;
        private System.Windows.Forms.Button cmdRemove;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label lTip;
        private System.Windows.Forms.ComboBox cmbType;
    }
}
