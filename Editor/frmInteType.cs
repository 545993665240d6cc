/*
 * Dialog that edits two parallel lists, type names and their keyword strings, where index i in one
 * list matches index i in the other and in the combo box. The constructor copies the caller's
 * lists into working lists, and the load handler fills the combo box from them. Edits touch only
 * the copies until OK writes them back into the caller's own list objects, and Cancel leaves those
 * lists untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Editor
{
    public partial class frmInteType : Form
    {
        /// <summary>
        /// Working copies, which must stay the same length as cmbType.Items so that one index
        /// addresses all three.
        /// </summary>
        List<string> m_listInteType = new List<string>();
        List<string> m_listInteKeywords = new List<string>();

        /// <summary>
        /// The caller's lists, kept by reference so that OK can refill them in place.
        /// </summary>
        List<string> m_listOriInteType;
        List<string> m_listOriInteKeywords;

        public frmInteType(List<string> listInteType, List<string> listInteKeywords)
        {
            InitializeComponent();

            m_listOriInteType = listInteType;
            m_listOriInteKeywords = listInteKeywords;

            foreach (string strType in m_listOriInteType)
            {
                m_listInteType.Add(strType);
            }

            foreach (string strKeyword in m_listOriInteKeywords)
            {
                m_listInteKeywords.Add(strKeyword);
            }
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbType.SelectedIndex < 0)
                return;
            // Setting the text fires txtKeywords_TextChanged, which writes the same value back
            // into the same slot.
            txtKeywords.Text = m_listInteKeywords[cmbType.SelectedIndex];

            // Entry 0 is read-only: its keywords can't be edited and it can't be removed, which
            // also stops removal from ever emptying the list.
            if (0 == cmbType.SelectedIndex)
            {
                lKeywords.Enabled = false;
                txtKeywords.Enabled = false;
                cmdRemove.Enabled = false;
            }
            else
            {
                lKeywords.Enabled = true;
                txtKeywords.Enabled = true;
                cmdRemove.Enabled = true;

            }

        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            string strType = PowerCam.frmInputBox.InputBox(PowerCam.Lang.GetResource(this.Name, "msgEnterType", ""), this.Text);
            // An empty answer cancels the add. Otherwise the new type starts with no keywords and
            // becomes the selection.
            if ("" == strType)
            {
                return;
            }

            m_listInteType.Add(strType);
            m_listInteKeywords.Add("");

            cmbType.Items.Add(strType);
            cmbType.SelectedIndex = cmbType.Items.Count - 1;
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            int nTypeIndex = cmbType.SelectedIndex;
            m_listInteType.RemoveAt(nTypeIndex);
            m_listInteKeywords.RemoveAt(nTypeIndex);
            cmbType.Items.RemoveAt(nTypeIndex);

            // Selection moves to the first removable entry if one is left, else to entry 0. For
            // example, with 3 entries, removing index 2 leaves 2 entries and selects index 1.
            if (cmbType.Items.Count > 1)
            {
                cmbType.SelectedIndex = 1;
            }
            else
            {
                cmbType.SelectedIndex = 0;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Clears and refills rather than replacing the lists, so holders of the caller's
            // references see the result.
            m_listOriInteType.Clear();
            foreach (string strType in m_listInteType)
            {
                m_listOriInteType.Add(strType);
            }

            m_listOriInteKeywords.Clear();
            foreach (string strKeyword in m_listInteKeywords)
            {
                m_listOriInteKeywords.Add(strKeyword);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void frmInteType_Load(object sender, EventArgs e)
        {
            PowerCam.Lang.FormCultureLanguage(this);

            foreach (string strType in m_listInteType)
            {
                cmbType.Items.Add(strType);
            }

            // Opens on index 1 so that an editable entry is shown, falling back to entry 0 when it
            // is the only one.
            if (cmbType.Items.Count > 1)
            {
                cmbType.SelectedIndex = 1;
            }
            else
            {
                cmbType.SelectedIndex = 0;
            }
        }

        private void txtKeywords_TextChanged(object sender, EventArgs e)
        {
            if (cmbType.SelectedIndex < 0)
                return;
            // Keeps the keyword string of the selected type in step with every edit of the text.
            m_listInteKeywords[cmbType.SelectedIndex] = txtKeywords.Text;
        }

        private void lFakeTextbox_Click(object sender, EventArgs e)
        {
            // The label draws the frame around the borderless text box, so a click anywhere on it
            // passes focus to the text box.
            txtKeywords.Focus();
        }
    }
}
