/*
 * A small fixed dialog for marking a start and an end point and removing the segment between them,
 * where all the work goes to the frmEditor passed to the constructor. After each button's editor
 * call, the remove button's enabled state is refreshed from CanRemoveSegment. Removing a segment
 * also closes the dialog, and every close reports back through OnTrimSettingClose.
 * UpdateRemoveSegmentBtn lets the editor refresh that button from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NoteEditEngine.Notes;

namespace Editor
{
    public class frmTrimSetting : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdTrimBegin;
        private System.Windows.Forms.Button cmdTrimEnd;
        private System.Windows.Forms.Button cmdRemoveSegment;
        private System.Windows.Forms.Button cmdClose;

        /// <summary>
        /// Disposes the designer's component container only on an explicit dispose, not from
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.cmdTrimBegin = new System.Windows.Forms.Button();
            this.cmdTrimEnd = new System.Windows.Forms.Button();
            this.cmdRemoveSegment = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdTrimBegin
            // 
            this.cmdTrimBegin.Location = new System.Drawing.Point(16, 16);
            this.cmdTrimBegin.Name = "cmdTrimBegin";
            this.cmdTrimBegin.Size = new System.Drawing.Size(105, 33);
            this.cmdTrimBegin.TabIndex = 0;
            this.cmdTrimBegin.Text = "設定刪除起點";
            this.cmdTrimBegin.UseVisualStyleBackColor = true;
            this.cmdTrimBegin.Click += new System.EventHandler(this.cmdTrimBegin_Click);
            // 
            // cmdTrimEnd
            // 
            this.cmdTrimEnd.Location = new System.Drawing.Point(136, 16);
            this.cmdTrimEnd.Name = "cmdTrimEnd";
            this.cmdTrimEnd.Size = new System.Drawing.Size(105, 33);
            this.cmdTrimEnd.TabIndex = 1;
            this.cmdTrimEnd.Text = "設定刪除終點";
            this.cmdTrimEnd.UseVisualStyleBackColor = true;
            this.cmdTrimEnd.Click += new System.EventHandler(this.cmdTrimEnd_Click);
            // 
            // cmdRemoveSegment
            // 
            this.cmdRemoveSegment.Location = new System.Drawing.Point(88, 64);
            this.cmdRemoveSegment.Name = "cmdRemoveSegment";
            this.cmdRemoveSegment.Size = new System.Drawing.Size(81, 33);
            this.cmdRemoveSegment.TabIndex = 2;
            this.cmdRemoveSegment.Text = "刪除區間";
            this.cmdRemoveSegment.UseVisualStyleBackColor = true;
            this.cmdRemoveSegment.Click += new System.EventHandler(this.cmdRemoveSegment_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(184, 64);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(57, 33);
            this.cmdClose.TabIndex = 3;
            this.cmdClose.Text = "關閉";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // frmTrimSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(258, 112);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdRemoveSegment);
            this.Controls.Add(this.cmdTrimEnd);
            this.Controls.Add(this.cmdTrimBegin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTrimSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "剪裁影片";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTrimSetting_FormClosed);
            this.Load += new System.EventHandler(this.frmTrimSetting_Load);
            this.ResumeLayout(false);

        }
        #endregion
        private frmEditor m_frmEditor;

        /// <summary>
        /// FrmEditor must be non-null, because every handler calls into it.
        /// </summary>
        public frmTrimSetting(frmEditor FrmEditor)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_frmEditor = FrmEditor;
        }

        private void cmdClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void cmdRemoveSegment_Click(object sender, System.EventArgs e)
        {
            // The enabled state is refreshed even though the dialog closes right after.
            m_frmEditor.RemoveTrimSegment();
            cmdRemoveSegment.Enabled = m_frmEditor.CanRemoveSegment();
            this.Close();
        }

        private void cmdTrimBegin_Click(object sender, System.EventArgs e)
        {
            m_frmEditor.AddTrimBegin();
            cmdRemoveSegment.Enabled = m_frmEditor.CanRemoveSegment();
        }

        private void cmdTrimEnd_Click(object sender, System.EventArgs e)
        {
            m_frmEditor.AddTrimEnd();
            cmdRemoveSegment.Enabled = m_frmEditor.CanRemoveSegment();
        }

        private void frmTrimSetting_Load(object sender, System.EventArgs e)
        {
            // Applies the current language to the form's controls once it loads.
            PowerCam.Lang.FormCultureLanguage(this);
        }

        private void frmTrimSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This runs on every close path, whether from cmdClose, segment removal or the window
            // frame.
            m_frmEditor.OnTrimSettingClose();
        }

        public void UpdateRemoveSegmentBtn()
        {
            cmdRemoveSegment.Enabled = m_frmEditor.CanRemoveSegment();
        }
    }
}
