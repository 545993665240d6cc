/*
 * Dialog for choosing a volume level and whether it applies to all slides or only the current one;
 * after an OK result the caller reads m_nApplyVol and m_bApplyAll.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PowerCam;

namespace Editor
{
    public partial class frmSetVol2 : Form
    {
        public frmSetVol2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Combo entry pairing display text with a volume value; ToString supplies the text the
        /// combo box shows.
        /// </summary>
        private class SetVol2CmbItem
        {
            public SetVol2CmbItem(string strText, int nValue)
            {
                this.Text = strText;
                this.Value = nValue;
            }

            public String Text { get; set; }
            public int Value { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }

        public bool m_bApplyAll = true;
        /// <summary>
        /// -1 is the automatic choice added first to the list; other values are percentages from
        /// the fixed list.
        /// </summary>
        public int m_nApplyVol = -1;

        private void frmSetVol2_Load(object sender, EventArgs e)
        {
            Lang.FormCultureLanguage(this);
            cmbVol.Items.Add(new SetVol2CmbItem(Lang.GetResource(Name, "msgAuto", ""), -1));

            List<int> listVol = new List<int>(new int[] {
                25, 50, 75,
                125, 150, 175, 200, 250, 300, 350, 400, 500                
            });            
            foreach (int nVol in listVol)
            {
                cmbVol.Items.Add(new SetVol2CmbItem(nVol.ToString()+"%", nVol));
            }
            

            cmbVol.SelectedIndex = 0;
        }

        private void cmdSet_Click(object sender, EventArgs e)
        {
            m_nApplyVol = ((SetVol2CmbItem)cmbVol.SelectedItem).Value;
            m_bApplyAll = optApplyAllSlide.Checked;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closes without updating either field, so a modal caller gets a Cancel result.
            Close();
        }
    }
}
