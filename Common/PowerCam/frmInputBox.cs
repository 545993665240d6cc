/*
 * Shows a small modal dialog with a prompt, one text box and OK/Cancel buttons. The private
 * constructor lays it out, and InputBox is the only way to create and show it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Asks for one line of text.
    /// </summary>
    public class frmInputBox : Form
    {
        private TextBox m_txtInput;

        private frmInputBox(string strPrompt, string strCaption)
        {
            Name = "frmInputBox";
            Text = strCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);

            Label lPrompt = new Label();
            lPrompt.Name = "lPrompt";
            // AutoSize is off, so the prompt keeps its fixed 336 by 20 area and does not widen the
            // dialog.
            lPrompt.AutoSize = false;
            lPrompt.SetBounds(12, 10, 336, 20);
            lPrompt.Text = strPrompt;

            m_txtInput = new TextBox();
            m_txtInput.Name = "txtInput";
            m_txtInput.SetBounds(12, 36, 336, 22);

            Button cmdOK = new Button();
            cmdOK.Name = "cmdOK";
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
            // This DialogResult closes the dialog when OK is pressed. Being the AcceptButton, OK
            // is also pressed by Enter.
            cmdOK.DialogResult = DialogResult.OK;
            cmdOK.SetBounds(188, 72, 76, 26);

            Button cmdCancel = new Button();
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "Cancel");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.SetBounds(272, 72, 76, 26);

            Controls.Add(lPrompt);
            Controls.Add(m_txtInput);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
        }

        /// <summary>
        /// Returns the text typed, trimmed, or "" when the user cancels.
        /// </summary>
        public static string InputBox(string strPrompt, string strCaption)
        {
            using (frmInputBox dlg = new frmInputBox(strPrompt, strCaption))
            {
                // Any result other than OK gives "", including Escape and closing the window. An
                // empty entry confirmed with OK also gives "", so callers cannot tell the two
                // apart.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return "";
                // The text is read after ShowDialog returns but before the using block disposes
                // the dialog.
                return dlg.m_txtInput.Text.Trim();
            }
        }
    }
}
