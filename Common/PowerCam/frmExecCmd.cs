using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Runs another program and waits for it to end, with a plain "please wait" window once the
    /// wait becomes noticeable. The calling window keeps painting meanwhile.
    /// </summary>
    public class frmExecCmd : Form
    {
        /// <summary>
        /// How long the program may run before the wait window shows, in ms.
        /// </summary>
        private const int SHOW_WAIT_AFTER_MS = 500;

        private frmExecCmd()
        {
            Name = "frmExecCmd";
            Text = Global.MsgTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(280, 60);

            Label lWait = new Label();
            lWait.Name = "lWait";
            lWait.Dock = DockStyle.Fill;
            lWait.TextAlign = ContentAlignment.MiddleCenter;
            lWait.Text = Lang.GetResource(Name, "lWait", "Please wait...");
            Controls.Add(lWait);
        }

        /// <summary>
        /// Starts strExe with strArgs and returns when it has ended. A program that cannot be
        /// started returns at once.
        /// </summary>
        public static void Start(string strExe, string strArgs)
        {
            Process process;
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(strExe, strArgs);
                info.UseShellExecute = false;
                process = Process.Start(info);
            }
            catch (Exception)
            {
                return;
            }
            if (process == null)
                return;

            using (process)
            {
                if (process.WaitForExit(SHOW_WAIT_AFTER_MS))
                    return;

                using (frmExecCmd frm = new frmExecCmd())
                {
                    frm.Show();
                    while (!process.WaitForExit(100))
                    {
                        Application.DoEvents();
                    }
                    frm.Close();
                }
            }
        }
    }
}
