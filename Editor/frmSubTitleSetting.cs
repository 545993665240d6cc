/*
 * Edits subtitle font size, style and colours in a dialog. The constructor stores the incoming
 * values in public fields, Load fills three combo boxes from language resources and selects the
 * entries that match those fields, and the OK handler turns the chosen indexes back into field
 * values. UpdateControl ties the style choice to the colour combo; it runs at the end of Load and
 * whenever the style changes. Only the OK handler writes the fields after construction, so after
 * Cancel they still hold the values passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerCam;

namespace Editor
{
    public partial class frmSubTitleSetting : Form
    {
        public int m_nFontSize;
        public SubTitleInfo.SubTitleType m_nType;
        public Color m_clrFill;
        /// <summary>
        /// The border colour is never offered as a choice of its own. OK derives it from the fill
        /// choice: Black for White or Yellow, and White for Black.
        /// </summary>
        public Color m_clrBorder;
        /// <summary>
        /// The caller reads the public fields back after DialogResult.OK.
        /// </summary>
        public frmSubTitleSetting(int nFontSize, SubTitleInfo.SubTitleType nType, Color clrFill, Color clrBorder)
        {
            InitializeComponent();
            m_nFontSize = nFontSize;
            m_nType = nType;
            m_clrFill = clrFill;
            m_clrBorder = clrBorder;
        }

        /// <summary>
        /// Combo items come from language resources split on newlines. Their order must match the
        /// index mapping here and in cmdOK_Click: sizes 40, 32, 27; styles Transparent, Border;
        /// fills White, Yellow, Black.
        /// </summary>
        private void frmSubTitleSetting_Load(object sender, EventArgs e)
        {
            Lang.FormCultureLanguage(this);

            string[] items;

            // The SelectedIndex assignments below need at least three size items, two style items
            // and three colour items. A shorter resource text makes ComboBox throw
            // ArgumentOutOfRangeException.
            string strItems = Lang.GetResource(this.Name, "cmbFontSize", "");
            // RemoveEmptyEntries drops blank lines, such as the one a trailing newline would
            // leave, so they do not shift the item indexes.
            items = strItems.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            cmbFontSize.Items.AddRange(items);

            strItems = Lang.GetResource(this.Name, "cmbSubTitleType", "");
            items = strItems.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            cmbSubTitleType.Items.AddRange(items);

            strItems = Lang.GetResource(this.Name, "cmbSubTitleColor", "");
            items = strItems.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            cmbSubTitleColor.Items.AddRange(items);

            // Any size other than 40 or 27 shows as 32.
            switch (m_nFontSize)
            {
                case 40:
                    cmbFontSize.SelectedIndex = 0;
                    break;
                case 27:
                    cmbFontSize.SelectedIndex = 2;
                    break;
                case 32:
                default:
                    cmbFontSize.SelectedIndex = 1;
                    break;
            }

            // Any type other than Transparent selects Border, so an unknown enum value is saved
            // back as Border after OK.
            switch (m_nType)
            {
                case SubTitleInfo.SubTitleType.SubTitle_Transparent:
                    cmbSubTitleType.SelectedIndex = 0;
                    break;
                case SubTitleInfo.SubTitleType.SubTitle_Border:
                default:
                    cmbSubTitleType.SelectedIndex = 1;
                    break;
            }

            // ToArgb is compared because Color equality also compares the colour name. Only the
            // fill colour decides the selection.
            if (m_clrFill.ToArgb() == Color.Yellow.ToArgb())
            {
                cmbSubTitleColor.SelectedIndex = 1;
            }
            else if (m_clrFill.ToArgb() == Color.Black.ToArgb())
            {
                cmbSubTitleColor.SelectedIndex = 2;
            }
            else
            {
                cmbSubTitleColor.SelectedIndex = 0;
            }

            // This must come after the colour selection above. For the Transparent style it
            // overrides the fill-based choice with index 0.
            UpdateControl();
        }

        /// <summary>
        /// The transparent style (index 0) disables the colour choice and forces the White-fill,
        /// Black-border entry.
        /// </summary>
        private void UpdateControl()
        {
            cmbSubTitleColor.Enabled = (cmbSubTitleType.SelectedIndex != 0);
            if (cmbSubTitleColor.Enabled == false)
                cmbSubTitleColor.SelectedIndex = 0;
        }

        private void cmbSubTitleType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControl();
        }

        /// <summary>
        /// A missing selection shows a message, keeps the previous value and still closes with OK.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, which reaches the default branch.
            int index = cmbFontSize.SelectedIndex;
            switch (index)
            {
                case 0:
                    m_nFontSize = 40;
                    break;
                case 1:
                    m_nFontSize = 32;
                    break;
                case 2:
                    m_nFontSize = 27;
                    break;
                default:
                    MessageBox.Show("no this setting");
                    break;
            }

            index = cmbSubTitleType.SelectedIndex;
            switch (index)
            {
                case 0:
                    m_nType = SubTitleInfo.SubTitleType.SubTitle_Transparent;
                    break;
                case 1:
                    m_nType = SubTitleInfo.SubTitleType.SubTitle_Border;
                    break;
                default:
                    MessageBox.Show("no this setting");
                    break;
            }

            // Under the Transparent style UpdateControl has forced index 0, so that style always
            // stores a White fill with a Black border.
            index = cmbSubTitleColor.SelectedIndex;
            switch (index)
            {
                case 0:
                    m_clrFill = Color.White;
                    m_clrBorder = Color.Black;
                    break;
                case 1:
                    m_clrFill = Color.Yellow;
                    m_clrBorder = Color.Black;
                    break;
                case 2:
                    m_clrFill = Color.Black;
                    m_clrBorder = Color.White;
                    break;
                default:
                    MessageBox.Show("no this setting");
                    break;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // The fields are left untouched here, so a caller reading them after Cancel gets the
            // constructor arguments back.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
