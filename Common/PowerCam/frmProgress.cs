using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Shows the progress of work that the caller polls: the caller shows it, then calls
    /// SetProgress and SetStatus between Application.DoEvents calls, and closes it at the end.
    /// </summary>
    public class frmProgress : Form
    {
        private ProgressBar m_progressBar;
        private Label m_lStatus;

        public frmProgress(string strCaption, string strStatus)
        {
            Name = "frmProgress";
            Text = strCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 80);

            m_lStatus = new Label();
            m_lStatus.Name = "lStatus";
            m_lStatus.AutoSize = false;
            m_lStatus.SetBounds(12, 10, 336, 20);
            m_lStatus.Text = strStatus;

            m_progressBar = new ProgressBar();
            m_progressBar.Name = "progressBar";
            m_progressBar.SetBounds(12, 40, 336, 24);
            m_progressBar.Minimum = 0;
            m_progressBar.Maximum = 100;

            Controls.Add(m_lStatus);
            Controls.Add(m_progressBar);
        }

        /// <summary>
        /// nPercent is 0 to 100; values outside are clamped.
        /// </summary>
        public void SetProgress(int nPercent)
        {
            m_progressBar.Value = Math.Max(0, Math.Min(100, nPercent));
        }

        public void SetStatus(string strStatus)
        {
            m_lStatus.Text = strStatus;
            m_lStatus.Refresh();
        }
    }
}
