/*
 * Builds a fixed message box in code: a wrapping label with the localized text and a single OK
 * button. The caller shows it and gets nothing back but OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Tells the user that the project could not be packed and the previous project file was
    /// kept.
    /// </summary>
    public class frmZipFail : Form
    {
        public frmZipFail()
        {
            Name = "frmZipFail";
            Text = Global.MsgTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 110);

            Label lMessage = new Label();
            lMessage.Name = "lMessage";
            lMessage.AutoSize = false;
            lMessage.SetBounds(12, 12, 356, 50);
            lMessage.Text = Lang.GetResource(Name, "msgZipFail",
                "The project could not be saved into its file. The previous version of the project file was kept.");

            Button cmdOK = new Button();
            cmdOK.Name = "cmdOK";
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
            cmdOK.SetBounds(292, 72, 76, 26);
            cmdOK.DialogResult = DialogResult.OK;

            Controls.Add(lMessage);
            Controls.Add(cmdOK);
            AcceptButton = cmdOK;
            // OK is both the accept and the cancel button, so Enter and Escape each close the box
            // with DialogResult.OK, just as a click does through the button's DialogResult.
            CancelButton = cmdOK;
        }
    }
}
