using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// A message shown while the caller works on the UI thread; the caller shows it, refreshes it
    /// and closes it when done.
    /// </summary>
    public class frmStatus : Form
    {
        public frmStatus(string strMessage)
        {
            Name = "frmStatus";
            Text = Global.MsgTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 60);

            Label lMessage = new Label();
            lMessage.Name = "lMessage";
            lMessage.AutoSize = false;
            lMessage.Dock = DockStyle.Fill;
            lMessage.TextAlign = ContentAlignment.MiddleCenter;
            lMessage.Text = strMessage;
            Controls.Add(lMessage);
        }
    }
}
