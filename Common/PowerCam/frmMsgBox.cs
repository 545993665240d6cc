using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// A message box with a check box under the message, such as "Do not show this again".
    /// </summary>
    public class frmMsgBox : Form
    {
        private CheckBox m_chkOption;

        private frmMsgBox()
        {
            Name = "frmMsgBox";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Shows strText modally and returns the button pressed. bChecked gives the initial state
        /// of the check box and takes its state when the box closes. The check box shows only with
        /// bShowCheck and a non-empty strCheckText. strButton1Text and strButton2Text, when not
        /// empty, replace the captions of the first and second button of buttons (OK, Yes, Abort /
        /// Cancel, No, Retry). bDefaultButton2 makes the second button the default, image is shown
        /// left of the message when not null, and bTopMost keeps the box above other windows.
        /// </summary>
        public static DialogResult ShowEx(string strText, ref bool bChecked, MessageBoxButtons buttons, string strCaption,
            string strCheckText, bool bDefaultButton2, bool bShowCheck, Image image, string strButton1Text,
            string strButton2Text, bool bTopMost)
        {
            using (frmMsgBox dlg = new frmMsgBox())
            {
                dlg.Text = string.IsNullOrEmpty(strCaption) ? Global.MsgTitle : strCaption;
                dlg.TopMost = bTopMost;
                dlg.Build(strText, bChecked, buttons, strCheckText, bDefaultButton2, bShowCheck, image,
                    strButton1Text, strButton2Text);

                DialogResult result = dlg.ShowDialog();
                // A check box that was not shown keeps the state it was given.
                bChecked = dlg.m_chkOption.Checked;
                return result;
            }
        }

        private void Build(string strText, bool bChecked, MessageBoxButtons buttons, string strCheckText,
            bool bDefaultButton2, bool bShowCheck, Image image, string strButton1Text, string strButton2Text)
        {
            const int nMargin = 12;
            int nLeft = nMargin;
            int nTop = nMargin;

            if (image != null)
            {
                PictureBox picIcon = new PictureBox();
                picIcon.Name = "picIcon";
                picIcon.SizeMode = PictureBoxSizeMode.AutoSize;
                picIcon.Image = image;
                picIcon.Location = new Point(nMargin, nMargin);
                Controls.Add(picIcon);
                nLeft += picIcon.Width + nMargin;
            }

            Label lMessage = new Label();
            lMessage.Name = "lMessage";
            lMessage.Text = strText;
            // Sized to the text wrapped at 420 pixels: under Mono an AutoSize label keeps one line.
            lMessage.Size = lMessage.GetPreferredSize(new Size(420, 0));
            lMessage.Location = new Point(nLeft, nTop);
            Controls.Add(lMessage);
            nTop += lMessage.Height + nMargin;

            m_chkOption = new CheckBox();
            m_chkOption.Name = "chkOption";
            m_chkOption.AutoSize = true;
            m_chkOption.Text = strCheckText;
            m_chkOption.Checked = bChecked;
            m_chkOption.Location = new Point(nLeft, nTop);
            bool bShowOption = bShowCheck && !string.IsNullOrEmpty(strCheckText);
            m_chkOption.Visible = bShowOption;
            Controls.Add(m_chkOption);
            if (bShowOption)
                nTop += m_chkOption.PreferredSize.Height + nMargin;

            DialogResult[] results;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case MessageBoxButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case MessageBoxButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case MessageBoxButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                default: results = new[] { DialogResult.OK }; break;
            }

            int nWidth = Math.Max(nLeft + lMessage.Width, nLeft + m_chkOption.PreferredSize.Width);
            nWidth = Math.Max(nWidth + nMargin, results.Length * 88 + nMargin);
            int nButtonLeft = nWidth - results.Length * 88;
            Button[] cmdButtons = new Button[results.Length];
            for (int i = 0; i < results.Length; ++i)
            {
                Button cmd = new Button();
                cmd.Name = "cmdButton" + (i + 1).ToString();
                cmd.DialogResult = results[i];
                cmd.Text = results[i].ToString();
                if (i == 0 && !string.IsNullOrEmpty(strButton1Text))
                    cmd.Text = strButton1Text;
                else if (i == 1 && !string.IsNullOrEmpty(strButton2Text))
                    cmd.Text = strButton2Text;
                else if (results[i] == DialogResult.OK)
                    cmd.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
                else if (results[i] == DialogResult.Cancel)
                    cmd.Text = Lang.GetResource("frmCommon", "btnCancel", "Cancel");
                cmd.SetBounds(nButtonLeft + i * 88, nTop, 80, 26);
                Controls.Add(cmd);
                cmdButtons[i] = cmd;
            }

            AcceptButton = cmdButtons[(bDefaultButton2 && cmdButtons.Length > 1) ? 1 : 0];
            CancelButton = cmdButtons[cmdButtons.Length - 1];
            ClientSize = new Size(nWidth, nTop + 26 + nMargin);
        }
    }
}
