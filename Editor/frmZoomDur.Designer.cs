namespace Editor
{
    partial class frmZoomDur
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
            this.cmdCancel = new System.Windows.Forms.Button();
            this.ZoomDurTimespan = new BasicUtility.TimespanSelector();
            this.LblSecond = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(12, 40);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(65, 25);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(83, 40);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(65, 25);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // ZoomDurTimespan
            // 
            this.ZoomDurTimespan.ChangeUnit = 1;
            this.ZoomDurTimespan.Location = new System.Drawing.Point(12, 12);
            this.ZoomDurTimespan.Margin = new System.Windows.Forms.Padding(0);
            this.ZoomDurTimespan.Maximum = 359999900;
            this.ZoomDurTimespan.Minimum = 0;
            this.ZoomDurTimespan.Name = "ZoomDurTimespan";
            this.ZoomDurTimespan.Size = new System.Drawing.Size(96, 22);
            this.ZoomDurTimespan.TabIndex = 0;
            this.ZoomDurTimespan.TimespanInMs = 0;
            // 
            // LblSecond
            // 
            this.LblSecond.AutoSize = true;
            this.LblSecond.Location = new System.Drawing.Point(73, 17);
            this.LblSecond.Name = "LblSecond";
            this.LblSecond.Size = new System.Drawing.Size(17, 12);
            this.LblSecond.TabIndex = 3;
            this.LblSecond.Text = "秒";
            // 
            // frmZoomDur
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(157, 77);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.ZoomDurTimespan);
            this.Controls.Add(this.LblSecond);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmZoomDur";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmZoomDur";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BasicUtility.TimespanSelector ZoomDurTimespan;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label LblSecond;
    }
}
