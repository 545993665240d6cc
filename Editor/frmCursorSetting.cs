/*
 * Edits the cursor options of an frmEditor. On Load it copies the editor's current state into the
 * check boxes. Every later change is passed straight to the matching editor setter. m_bInit stays
 * true during Load so the CheckedChanged handlers do not echo those initial values back to the
 * editor. The picture buttons are enabled only while the default-cursor box is checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PowerCam;

namespace Editor
{
    public partial class frmCursorSetting : Form
    {
        /// <summary>
        /// Set only while Load fills the check boxes; the handlers return early while it is set.
        /// </summary>
        bool m_bInit;
        frmEditor m_frmEditor;
        public frmCursorSetting(frmEditor editor)
        {
            InitializeComponent();
            m_frmEditor = editor;
        }

        private void btnChangeCursorPic_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "";
            dlg.Filter = "EverCam Cursor (*.gif)|*.gif";
            dlg.Title = "Select a cursor file";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                m_frmEditor.SetCursorPicture(dlg.FileName);
            }
        }

        private void btnResetCursorPic_Click(object sender, EventArgs e)
        {
            // The cursor.gif from the current template is used, with a fallback to the default
            // template when that file does not exist.
            string strCursorPic = Global.AppPath + "/template/" + Global.Fsp.Template + "/icons/cursor.gif";
            if (!System.IO.File.Exists(strCursorPic))
            {
                strCursorPic = Global.AppPath + "/template/default/icons/cursor.gif";
            }

            m_frmEditor.SetCursorPicture(strCursorPic);
        }

        private void chkDefaultCursor_CheckedChanged(object sender, EventArgs e)
        {
            // Neither UpdateUI nor the setter runs during Load; Load calls UpdateUI itself.
            if (m_bInit) return;

            UpdateUI();

            m_frmEditor.SetDefaultCursor(chkDefaultCursor.Checked);
        }

        private void frmCursorSetting_Load(object sender, EventArgs e)
        {
            m_bInit = true;

            // Localises the controls before their values are set.
            Lang.FormCultureLanguage(this);

            chkDefaultCursor.Checked = m_frmEditor.IsDefaultCursor();
            chkYellowBG.Checked = m_frmEditor.IsCursorYellowBG();
            chkClickRedBorder.Checked = m_frmEditor.IsCursorClickRedBorder();

            // Called explicitly because the suppressed handler did not update the buttons.
            UpdateUI();

            m_bInit = false;
        }

        void UpdateUI()
        {
            // Both picture buttons follow the default-cursor box.
            btnChangeCursorPic.Enabled = chkDefaultCursor.Checked;
            btnResetCursorPic.Enabled = chkDefaultCursor.Checked;
        }

        private void chkYellowBG_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bInit)
                return;

            m_frmEditor.SetCursorYellowBG(chkYellowBG.Checked);
        }

        private void chkClickRedBorder_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bInit)
                return;
            m_frmEditor.SetCursorClickRedBorder(chkClickRedBorder.Checked);
        }
    }
}
