/*
 * Dialog for choosing a noise suppression level; the caller sets m_nAudioNSLevel before showing it
 * and reads the chosen index back after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using PowerCam;

namespace Editor
{
    public partial class frmSetNSLevel : Form
    {
        public int m_nAudioNSLevel;

        public frmSetNSLevel()
        {
            InitializeComponent();
        }

        private void frmSetNSLevel_Load(object sender, EventArgs e)
        {
            Lang.FormCultureLanguage(this);

            string strLevelList = Lang.GetResource(this.Name, "audioNoiseSuppressionList", "None\nLow\nMedium\nHigh\nVery High");
            string[] items = strLevelList.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // A localized list that does not split into exactly five entries is replaced by the
            // English names, keeping indexes 0 to 4.
            if (items.Length != 5) items = new string[] { "None", "Low", "Medium", "High", "Very High" };            
            this.cmbAudioNoiseSuppressionLevel.Items.AddRange(items);
            // Values outside -1 to 4 make this setter throw.
            this.cmbAudioNoiseSuppressionLevel.SelectedIndex = m_nAudioNSLevel;
        }

        private void cmdSet_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            m_nAudioNSLevel = this.cmbAudioNoiseSuppressionLevel.SelectedIndex;
            this.Close();
        }
    }
}
