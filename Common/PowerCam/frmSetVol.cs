/*
 * Builds the volume dialog in code. The constructor clamps the given percent into the box's range
 * of 0 to MAX_VOL_PERCENT, and hides the apply-to-all box when the dialog is about one segment. OK
 * packs the chosen volume, the starting volume and the apply-to-all choice into SetVolEventArgs
 * and hands them to OnSetVol. Cancel closes through its own DialogResult and raises nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Asks for a volume in percent. OK raises OnSetVol; the dialog closes with OK when the
    /// handler sets bWantCloseForm (or when nothing handles the event), and stays open otherwise.
    /// </summary>
    public class frmSetVol : Form
    {
        /// <summary>
        /// Upper limit of the box, so volumes above 100 percent can be chosen; a caller's 1500
        /// shows as 1000.
        /// </summary>
        private const int MAX_VOL_PERCENT = 1000;

        private NumericUpDown m_nudVol;
        private CheckBox m_chkApplyAll;
        /// <summary>
        /// The volume given to the constructor, passed back unchanged as InitVol beside the chosen
        /// Vol.
        /// </summary>
        private int m_nInitVol;

        public event EventHandler<SetVolEventArgs> OnSetVol;

        /// <summary>
        /// nVol is the current volume in percent. bOneSegment hides "apply to all", for a dialog
        /// about one wave segment.
        /// </summary>
        public frmSetVol(int nVol, bool bOneSegment)
        {
            m_nInitVol = nVol;

            Name = "frmSetVol";
            Text = Lang.GetResource(Name, "$this", "Volume");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 104);

            Label lVol = new Label();
            lVol.Name = "lVol";
            lVol.Text = Lang.GetResource(Name, "lVol", "Volume (%):");
            lVol.AutoSize = false;
            lVol.SetBounds(12, 14, 90, 20);

            m_nudVol = new NumericUpDown();
            m_nudVol.Name = "nudVol";
            m_nudVol.Minimum = 0;
            m_nudVol.Maximum = MAX_VOL_PERCENT;
            m_nudVol.Increment = 5;
            m_nudVol.SetBounds(106, 12, 80, 22);
            // NumericUpDown throws when Value lies outside Minimum and Maximum, so both are set
            // above and the caller's value is clamped first: -20 shows as 0 and 1500 as 1000.
            m_nudVol.Value = Math.Max(0, Math.Min(MAX_VOL_PERCENT, nVol));

            m_chkApplyAll = new CheckBox();
            m_chkApplyAll.Name = "chkApplyAll";
            m_chkApplyAll.Text = Lang.GetResource(Name, "chkApplyAll", "Apply to all slides");
            m_chkApplyAll.SetBounds(12, 40, 236, 22);
            // When hidden, cmdOK_Click reports ApplyAll false even if the box was checked.
            m_chkApplyAll.Visible = !bOneSegment;

            Button cmdOK = new Button();
            cmdOK.Name = "cmdOK";
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
            cmdOK.SetBounds(92, 70, 76, 26);
            cmdOK.Click += cmdOK_Click;

            Button cmdCancel = new Button();
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "Cancel");
            // The button's DialogResult closes the form with Cancel when it is shown with
            // ShowDialog; CancelButton also sends Escape to this button.
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.SetBounds(174, 70, 76, 26);

            Controls.Add(lVol);
            Controls.Add(m_nudVol);
            Controls.Add(m_chkApplyAll);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            SetVolEventArgs args = new SetVolEventArgs();
            args.Vol = (int)m_nudVol.Value;
            args.InitVol = m_nInitVol;
            args.ApplyAll = m_chkApplyAll.Visible && m_chkApplyAll.Checked;

            if (OnSetVol == null)
            {
                args.bWantCloseForm = true;
            }
            else
            {
                OnSetVol(this, args);
            }

            // DialogResult is set before Close, so ShowDialog returns OK rather than Cancel.
            if (args.bWantCloseForm)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
