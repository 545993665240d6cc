/*
 * Dialog for editing a duration in milliseconds through a seconds-style time selector. OK stores
 * the selector's value, while Cancel leaves the constructor's value in place. GetZoomDuration
 * therefore returns the original value unless OK was pressed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PowerCam;

namespace Editor
{
    public partial class frmZoomDur : Form
    {
        private int m_nZoomDuration;

        public frmZoomDur(int nZoomDuration)
        {
            InitializeComponent();
            Lang.FormCultureLanguage(this);
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "");
            cmdCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "");
            ZoomDurTimespan.SetSecondsForm();
            ZoomDurTimespan.TimespanInMs = nZoomDuration;
            m_nZoomDuration = nZoomDuration;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            m_nZoomDuration = ZoomDurTimespan.TimespanInMs;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public int GetZoomDuration()
        {
            return m_nZoomDuration;
        }
    }
}
