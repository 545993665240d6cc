/*
 * A dialog that lists the index entries of a CInteList, filters them by keywords and a minimum
 * length in seconds, deletes and restores them, and marks chosen entries for import. Each filter
 * change goes through SiftIndex, which stores the filter in m_strKeywords and m_nFloorSec, has the
 * CInteList refill m_listInteItem, and calls UpdateGrid to rebuild the ListView so that row i
 * matches m_listInteItem[i]. Rows whose shifted position equals a position already in the CGrid
 * are drawn bold, and importing them asks for confirmation. Filter types and their keywords are
 * read from an XML file and written back after they are edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using PowerCam;
using BasicUtility;

namespace Editor
{
    public class frmInteIndex : Form
    {
        /// <summary>
        /// Raised with the shifted position of each row that becomes selected.
        /// </summary>
        public event EventHandler<SetPosEventArgs> OnSetPos;

        /// <summary>
        /// Parallel lists where type i uses keywords i; ReadInteType puts "(None)" with empty
        /// keywords at index 0, and WriteInteType skips that entry.
        /// </summary>
        private List<string> m_listInteType = new List<string>();
        private List<string> m_listInteKeywords = new List<string>();
        
        private CInteList m_InteList;
        /// <summary>
        /// Refilled by GetSiftedInteAry; a first element with m_nPos of -1 marks an empty result,
        /// and the code reads element 0 without a count check.
        /// </summary>
        private List<CInteItem> m_listInteItem = new List<CInteItem>();
        private CGrid m_List;
        
        /// <summary>
        /// The filter last applied, compared with the text boxes to decide whether lPressEnter is
        /// shown enabled.
        /// </summary>
        private string m_strKeywords = "";
        private int m_nFloorSec;

        /// <summary>
        /// Created in Load from the list view font; bold marks entries whose position is already in
        /// the grid.
        /// </summary>
        Font m_fontBold;
        Font m_fontNormal;

        private IContainer components = null;
        private CheckBox chkSelectAll;
        private Label lNoItemFound;
        private PictureBox picSift;
        private Label lCustom;
        private TextBox txtKeywords;
        private Label lKeywords;
        private Button cmdImport;
        private ListView m_ListView;
        private Button cmdExit;
        private Button cmdRestore;
        private Button cmdDelete;
        private Label lOperationTip;
        private TextBox txtFloorSec;
        private Label lFloorSec;
        private Label lPressEnter;
        private Label lType;
        private ComboBox cmbType;
        private ColumnHeader colTitle;
        private ColumnHeader colPos;
        private ColumnHeader colDuration;
        
        public frmInteIndex(CInteList InteList, CGrid cList)
        {
            InitializeComponent();

            m_InteList = InteList;
            m_List = cList;
            
            // Clears any earlier selection so that only entries marked by cmdImport_Click end up
            // selected.
            m_InteList.DeSelectAll();
        }

        private void chkSelectAll_Click(object sender, EventArgs e)
        {
            // SetChkSelectAll disables the box while it sets Checked in code, so this guard
            // ignores that change.
            if (!chkSelectAll.Enabled)
                return;
            
            bool bCheck = chkSelectAll.Checked;
            foreach (ListViewItem item in m_ListView.Items)
                item.Selected = bCheck;
            
            m_ListView.Focus();
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a type replaces the keyword text and filters at once, with no Enter needed;
            // type 0 clears the keywords.
            txtKeywords.Text = m_listInteKeywords[cmbType.SelectedIndex];
            SiftIndex();
            lPressEnter.Enabled = false;
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (m_InteList.Count() == 0)
                return;
            
            // The first DeletePos call of a click gets false and every later call gets true.
            bool bAppended = false;
            
            //delete selected items from end to start
            for (int i = m_ListView.Items.Count - 1; i >= 0; i--)
            {
                if (m_ListView.Items[i].Selected)
                {
                    m_InteList.DeletePos(m_listInteItem[i].m_nPos, bAppended);
                    if (!bAppended)
                        bAppended = true;                    
                }
            }
            
            // Snapshot used to select the first row that changed: with old positions 10,20,30 and
            // 20 deleted, the new list 10,30 first differs at index 1, so row 1 is selected. If
            // only the last row was deleted, nothing differs and nothing is selected.
            List<CInteItem> listInteItem_old = new List<CInteItem>(m_listInteItem);
            m_InteList.GetSiftedInteAry(m_listInteItem, m_strKeywords, m_nFloorSec);  //sift again, CRITICAL
            UpdateGrid();
            
            // Skipped when every entry is gone and the list holds only the -1 marker.
            if (m_listInteItem[0].m_nPos != -1)
            {
                //because the scroll bar of ListView will set item index 0 to selected
                //so we need to auto selected new item
                for (int i = 0; i < m_listInteItem.Count; i++)
                {
                    if (m_listInteItem[i].m_nPos != listInteItem_old[i].m_nPos)
                    {
                        m_ListView.BeginUpdate();
                        m_ListView.SelectedItems.Clear();
                        m_ListView.Items[i].Selected = true;
                        m_ListView.EndUpdate();
                        m_ListView.Focus();
                        break;
                    }
                }
            }
            
            cmdRestore.Enabled = true;
        }

        private void cmdRestore_Click(object sender, EventArgs e)
        {
            if (m_InteList.DelCount() == 0)
                return;
            
            m_InteList.Restore();
            
            List<CInteItem> listInteItem_old = new List<CInteItem>(m_listInteItem);
            m_InteList.GetSiftedInteAry(m_listInteItem, m_strKeywords, m_nFloorSec);  //sift again, CRITICAL
            UpdateGrid();
            
            if (m_listInteItem[0].m_nPos != -1)
            {
                // The new list can be longer than the snapshot, so the i == Count test covers an
                // entry restored at the end: old 10,20 plus restored 30 selects row 2.
                for (int i = 0; i < m_listInteItem.Count; i++)
                {
                    //because the scroll bar of ListView will set item index 0 to selected
                    //so we need to auto selected new item
                    if (i == listInteItem_old.Count || m_listInteItem[i].m_nPos != listInteItem_old[i].m_nPos)
                    {
                        m_ListView.BeginUpdate();
                        m_ListView.SelectedItems.Clear();
                        m_ListView.Items[i].Selected = true;
                        m_ListView.EndUpdate();
                        m_ListView.Focus();
                        break;
                    }
                }
            }
            
            // Restore may leave some deletions pending, so the button is only disabled when none
            // remain.
            if (m_InteList.DelCount() == 0)
                cmdRestore.Enabled = false;
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            if (m_ListView.SelectedItems.Count == 0)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgNoSelection", "No indexes were selected!"));
                return;
            }
            
            // Retry means the user has not been asked yet; the first bold row prompts once, and
            // that answer applies to every later bold row.
            DialogResult dr = DialogResult.Retry;
            m_InteList.DeSelectAll();
            foreach (int index in m_ListView.SelectedIndices)
            {
                if (m_ListView.Items[index].Font.Bold)
                {
                    if (dr == DialogResult.Retry)
                    {
                        dr = MessageBox.Show(Lang.GetResource(this.Name, "msgInteIndexOverlap", ""), Global.MsgTitle, MessageBoxButtons.YesNo);
                    }
                    
                    // Answering No skips only bold rows; plain rows are still marked, and the form
                    // closes even when nothing was marked.
                    if (dr == DialogResult.No)
                        continue;
                }
                
                m_listInteItem[index].m_bSelected = true;
            }
            
            Close();
        }

        private void cmdExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Walks the filtered entries and the grid rows in step, like a merge, so both must be in
        /// ascending position order; grid rows with position "-1" are skipped. Example: shifts
        /// 5,12,20 against grid 5,-1,20 make rows 0 and 2 bold.
        /// </summary>
        private void frmInteIndex_Activated(object sender, EventArgs e)
        {
            if (m_listInteItem.Count == 0 || m_listInteItem[0].m_nPos == -1)
                return;
            
            // Resets every row first so that entries no longer in the grid lose their bold font.
            foreach (ListViewItem item in m_ListView.Items)
                item.Font = m_fontNormal;

            int index_inte = 0;
            int index_note = 0;
            while (index_inte < m_listInteItem.Count && index_note < m_List.Rows())
            {
                if (m_List.GetPos(index_note) == "-1" || m_listInteItem[index_inte].m_nPosShift > Convert.ToInt32(m_List.GetPos(index_note)))
                    index_note++;
                else if (m_listInteItem[index_inte].m_nPosShift < Convert.ToInt32(m_List.GetPos(index_note)))
                    index_inte++;
                else
                {
                    m_ListView.Items[index_inte].Font = m_fontBold;
                    index_inte++;
                    index_note++;
                }
            }
        }

        private void frmInteIndex_Load(object sender, EventArgs e)
        {
            Lang.FormCultureLanguage(this);
            
            // Aligns the right edge of the custom link with the right edge of the type label.
            lCustom.Left = lType.Right - lCustom.Width;
            colTitle.Text = Lang.GetResource("frmCommon", "title", "");
            colPos.Text = Lang.GetResource("frmCommon", "pos", "");
            colDuration.Text = Lang.GetResource("frmCommon", "duration", "");
            
            // Must come before SiftIndex, because UpdateGrid calls frmInteIndex_Activated, which
            // assigns these fonts.
            m_fontNormal = new Font(m_ListView.Font, FontStyle.Regular);
            m_fontBold = new Font(m_ListView.Font, FontStyle.Bold);
            
            SiftIndex();
            if (m_InteList.DelCount() == 0)
                cmdRestore.Enabled = false;
                
            lPressEnter.Enabled = false;
                
            ReadInteType();
            cmbType.Items.Clear();
            foreach (string str in m_listInteType)
                cmbType.Items.Add(str);
            // This raises cmbType_SelectedIndexChanged, which filters a second time using the
            // (None) keywords.
            cmbType.SelectedIndex = 0;
            
            picSift.Image = FSUtility.LoadImageByDpi(@"Editor\search.png");
        }

        bool AllIndexesSelected()
        {
            if (m_ListView.Items.Count == 0)
                return false;
            
            // An empty list returns false so the select-all box is never checked with no rows.
            return m_ListView.Items.Count == m_ListView.SelectedItems.Count;
        }

        void SetChkSelectAll()
        {
            if (AllIndexesSelected())  //all items are selected
            {
                if (!chkSelectAll.Checked)  //but CheckBox isn't checked?
                {
                    chkSelectAll.Enabled = false;
                    chkSelectAll.Checked = true;
                    chkSelectAll.Enabled = true;
                }
            }
            else  //some items aren't selected
            {
                if (chkSelectAll.Checked)  //but CheckBox is checked?
                {
                    chkSelectAll.Enabled = false;
                    chkSelectAll.Checked = false;
                    chkSelectAll.Enabled = true;
                }
            }
        }

        private void m_ListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)  //is selecting
            {
                // Selecting every row through the checkbox raises OnSetPos once for each row.
                SetChkSelectAll();

                if (OnSetPos != null)
                    OnSetPos(this, new SetPosEventArgs(m_listInteItem[e.ItemIndex].m_nPosShift));
            }
            else
                SetChkSelectAll();
        }

        private void lCustom_Click(object sender, EventArgs e)
        {
            // Remembers the current type by name so that it can be selected again after editing;
            // if the name is gone, index 0 is used.
            string strType = m_listInteType[cmbType.SelectedIndex];

            // frmInteType receives both lists, and WriteInteType saves their contents once it
            // returns OK.
            frmInteType f = new frmInteType(m_listInteType, m_listInteKeywords);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                WriteInteType();
                // Clearing the items resets SelectedIndex to -1, so the loop or the fallback below
                // triggers a new filter.
                cmbType.Items.Clear();
                for (int i = 0; i < m_listInteType.Count; i++)
                {
                    cmbType.Items.Add(m_listInteType[i]);
                    if (m_listInteType[i] == strType)
                        cmbType.SelectedIndex = i;
                }
                
                if (cmbType.SelectedIndex < 0)
                    cmbType.SelectedIndex = 0;
            }
        }

        private void txtFloorSec_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows only digits and control keys such as Backspace.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void txtFloorSec_TextChanged(object sender, EventArgs e)
        {
            int nFloorSec = 0;
            // Text that does not parse, such as an empty box, leaves the hint unchanged.
            if (int.TryParse(txtFloorSec.Text.Trim(), out nFloorSec))
                lPressEnter.Enabled = !(nFloorSec == m_nFloorSec);
        }

        private void txtKeywords_TextChanged(object sender, EventArgs e)
        {
            lPressEnter.Enabled = txtKeywords.Text.Trim() != m_strKeywords;
        }

        private void txtKeywords_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return)
            {
                SiftIndex();
                lPressEnter.Enabled = false;
            }
        }

        private void txtFloorSec_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SiftIndex();
                lPressEnter.Enabled= false;
            }
        }

        private void picSift_Click(object sender, EventArgs e)
        {
            // The icon only applies a filter while a change is pending.
            if (lPressEnter.Enabled)
            {
                SiftIndex();
                lPressEnter.Enabled = false;
            }
        }

        void SiftIndex()
        {
            m_strKeywords = txtKeywords.Text.Trim();
            m_nFloorSec = 0;
            // Text that does not parse leaves the floor at 0; MaxLength 6 keeps the digits within
            // int range.
            int.TryParse(txtFloorSec.Text.Trim(), out m_nFloorSec);
            
            m_InteList.GetSiftedInteAry(m_listInteItem, m_strKeywords, m_nFloorSec);
            UpdateGrid();
        }

        void UpdateGrid()
        {
            m_ListView.BeginUpdate();

            m_ListView.Items.Clear();
            
            // After Items.Clear this unchecks the select-all box, because an empty list never
            // counts as fully selected.
            SetChkSelectAll();
            
            lNoItemFound.Visible = false;
            if (m_listInteItem[0].m_nPos == -1)
            {
                m_ListView.EndUpdate();
                // The no-match label appears only when a filter is active; an empty list with no
                // filter just shows an empty grid.
                if (m_strKeywords != "" || m_nFloorSec > 0)
                {
                    lNoItemFound.Visible = true;
                    lNoItemFound.BringToFront();
                }
                return;
            }

            ListViewItem item;
            foreach (CInteItem inteItem in m_listInteItem)
            {
                item = new ListViewItem(inteItem.m_strTitle);
                item.SubItems.Add(FsTime.GetString(inteItem.m_nPos, "sec", false, false));
                // The duration column is the end position minus the start position, formatted in
                // seconds.
                item.SubItems.Add(FsTime.GetString(inteItem.m_nPosEnd - inteItem.m_nPos, "sec", false, false));

                m_ListView.Items.Add(item);
            }

            // Reapplies the bold marks to the rows just built, while updates are still suspended.
            frmInteIndex_Activated(null, new EventArgs());
            m_ListView.EndUpdate();
        }

        void ReadInteType()
        {
            // Appends to the lists without clearing them, so it must run only once, as Load does.
            m_listInteType.Add("(None)");
            m_listInteKeywords.Add("");
            
            string CommonApplication = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // The shared application-data copy, which WriteInteType writes, takes precedence over
            // the default file in the application folder.
            string filename = CommonApplication + @"/SymeRex/PowerCam/inteIndex_type.xml";
            if (!System.IO.File.Exists(filename))
                filename = Global.AppPath + @"/inteIndex_type.xml";
                
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(filename);
            
            // Expects a root element containing a type element whose item children each have name
            // and keywords.
            XmlNode nodeType = doc.DocumentElement.SelectSingleNode("type");
            XmlNodeList itemlist = nodeType.SelectNodes("item");
            
            foreach (XmlNode node in itemlist)
            {
                m_listInteType.Add(node.SelectSingleNode("name").InnerText);
                m_listInteKeywords.Add(node.SelectSingleNode("keywords").InnerText);
            }
        }

        void WriteInteType()
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);

            //Root node
            XmlElement root = doc.CreateElement("inteindex");
            doc.AppendChild(root);

            XmlElement Element_type = doc.CreateElement("type");
            root.AppendChild(Element_type);
            
            // Starts at 1 so the built-in (None) entry is not saved.
            for (int i = 1; i < m_listInteType.Count; i++)
            {
                XmlElement Element_item = doc.CreateElement("item");
                Element_type.AppendChild(Element_item);
                
                XmlElement Element_item_name = doc.CreateElement("name");
                Element_item_name.InnerText = m_listInteType[i];
                Element_item.AppendChild(Element_item_name);
                
                XmlElement Element_item_keywords = doc.CreateElement("keywords");
                Element_item_keywords.InnerText = m_listInteKeywords[i];
                Element_item.AppendChild(Element_item_keywords);
            }
            
            string CommonApplication = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            string filename = CommonApplication + @"/SymeRex/PowerCam/inteIndex_type.xml";
            // Creates the folder if it is missing; the saved file then takes precedence over the
            // application default on later reads.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
            doc.Save(filename);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event handler; txtFloorSec starts at 5, and
        /// lNoItemFound sits over the list view.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInteIndex));
            this.chkSelectAll = new CheckBox();
            this.lNoItemFound = new Label();
            this.picSift = new PictureBox();
            this.lCustom = new Label();
            this.txtKeywords = new TextBox();
            this.lKeywords = new Label();
            this.cmdImport = new Button();
            this.m_ListView = new ListView();
            this.colTitle = new ColumnHeader();
            this.colPos = new ColumnHeader();
            this.colDuration = new ColumnHeader();
            this.cmdExit = new Button();
            this.cmdRestore = new Button();
            this.cmdDelete = new Button();
            this.lOperationTip = new Label();
            this.txtFloorSec = new TextBox();
            this.lFloorSec = new Label();
            this.lPressEnter = new Label();
            this.lType = new Label();
            this.cmbType = new ComboBox();
            ((ISupportInitialize)(this.picSift)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Location = new Point(16, 428);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new Size(96, 16);
            this.chkSelectAll.TabIndex = 0;
            this.chkSelectAll.Text = "選擇全部索引";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.Click += new EventHandler(this.chkSelectAll_Click);
            // 
            // lNoItemFound
            // 
            this.lNoItemFound.BackColor = Color.White;
            this.lNoItemFound.ForeColor = Color.Gray;
            this.lNoItemFound.Location = new Point(24, 107);
            this.lNoItemFound.Name = "lNoItemFound";
            this.lNoItemFound.Size = new Size(353, 41);
            this.lNoItemFound.TabIndex = 1;
            this.lNoItemFound.Text = "沒有符合過濾條件的項目。";
            this.lNoItemFound.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // picSift
            // 
            this.picSift.Cursor = Cursors.Hand;
            this.picSift.Location = new Point(368, 33);
            this.picSift.Name = "picSift";
            this.picSift.Size = new Size(16, 16);
            this.picSift.TabIndex = 2;
            this.picSift.TabStop = false;
            this.picSift.Click += new EventHandler(this.picSift_Click);
            // 
            // lCustom
            // 
            this.lCustom.AutoSize = true;
            this.lCustom.Cursor = Cursors.Hand;
            this.lCustom.Font = new Font("PMingLiU", 9F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(136)));
            this.lCustom.ForeColor = Color.FromArgb(51, 153, 255);
            this.lCustom.Location = new Point(68, 16);
            this.lCustom.Name = "lCustom";
            this.lCustom.Size = new Size(37, 12);
            this.lCustom.TabIndex = 3;
            this.lCustom.Text = "(自訂)";
            this.lCustom.Click += new EventHandler(this.lCustom_Click);
            // 
            // txtKeywords
            // 
            this.txtKeywords.Location = new Point(152, 32);
            this.txtKeywords.Name = "txtKeywords";
            this.txtKeywords.Size = new Size(121, 22);
            this.txtKeywords.TabIndex = 4;
            this.txtKeywords.TextChanged += new EventHandler(this.txtKeywords_TextChanged);
            this.txtKeywords.KeyDown += new KeyEventHandler(this.txtKeywords_KeyDown);
            // 
            // lKeywords
            // 
            this.lKeywords.AutoSize = true;
            this.lKeywords.ForeColor = Color.Teal;
            this.lKeywords.Location = new Point(152, 16);
            this.lKeywords.Name = "lKeywords";
            this.lKeywords.Size = new Size(41, 12);
            this.lKeywords.TabIndex = 5;
            this.lKeywords.Text = "關鍵字";
            // 
            // cmdImport
            // 
            this.cmdImport.Location = new Point(232, 456);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Size = new Size(73, 25);
            this.cmdImport.TabIndex = 6;
            this.cmdImport.Text = "匯入";
            this.cmdImport.UseVisualStyleBackColor = true;
            this.cmdImport.Click += new EventHandler(this.cmdImport_Click);
            // 
            // m_ListView
            // 
            this.m_ListView.Columns.AddRange(new ColumnHeader[] {
                this.colTitle,
                this.colPos,
                this.colDuration});
            this.m_ListView.FullRowSelect = true;
            this.m_ListView.HideSelection = false;
            this.m_ListView.Location = new Point(16, 80);
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.Size = new Size(369, 345);
            this.m_ListView.TabIndex = 7;
            this.m_ListView.UseCompatibleStateImageBehavior = false;
            this.m_ListView.View = View.Details;
            this.m_ListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.m_ListView_ItemSelectionChanged);
            // 
            // colTitle
            // 
            this.colTitle.Width = 220;
            // 
            // colPos
            // 
            this.colPos.Width = 70;
            // 
            // colDuration
            // 
            this.colDuration.Width = 70;
            // 
            // cmdExit
            // 
            this.cmdExit.Location = new Point(312, 456);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new Size(73, 25);
            this.cmdExit.TabIndex = 8;
            this.cmdExit.Text = "離開";
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new EventHandler(this.cmdExit_Click);
            // 
            // cmdRestore
            // 
            this.cmdRestore.Location = new Point(96, 456);
            this.cmdRestore.Name = "cmdRestore";
            this.cmdRestore.Size = new Size(73, 25);
            this.cmdRestore.TabIndex = 9;
            this.cmdRestore.Text = "回復";
            this.cmdRestore.UseVisualStyleBackColor = true;
            this.cmdRestore.Click += new EventHandler(this.cmdRestore_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Location = new Point(16, 456);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new Size(73, 25);
            this.cmdDelete.TabIndex = 10;
            this.cmdDelete.Text = "刪除";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new EventHandler(this.cmdDelete_Click);
            // 
            // lOperationTip
            // 
            this.lOperationTip.ForeColor = Color.Red;
            this.lOperationTip.Location = new Point(16, 430);
            this.lOperationTip.Name = "lOperationTip";
            this.lOperationTip.Size = new Size(369, 17);
            this.lOperationTip.TabIndex = 11;
            this.lOperationTip.Text = "* Shift/Ctrl + 滑鼠左鍵可同時選擇多個索引";
            this.lOperationTip.TextAlign = ContentAlignment.TopRight;
            // 
            // txtFloorSec
            // 
            this.txtFloorSec.Location = new Point(280, 32);
            this.txtFloorSec.MaxLength = 6;
            this.txtFloorSec.Name = "txtFloorSec";
            this.txtFloorSec.Size = new Size(83, 22);
            this.txtFloorSec.TabIndex = 12;
            this.txtFloorSec.Text = "5";
            this.txtFloorSec.TextChanged += new EventHandler(this.txtFloorSec_TextChanged);
            this.txtFloorSec.KeyDown += new KeyEventHandler(this.txtFloorSec_KeyDown);
            this.txtFloorSec.KeyPress += new KeyPressEventHandler(this.txtFloorSec_KeyPress);
            // 
            // lFloorSec
            // 
            this.lFloorSec.AutoSize = true;
            this.lFloorSec.ForeColor = Color.Teal;
            this.lFloorSec.Location = new Point(280, 16);
            this.lFloorSec.Name = "lFloorSec";
            this.lFloorSec.Size = new Size(73, 12);
            this.lFloorSec.TabIndex = 13;
            this.lFloorSec.Text = "長度大於(秒)";
            // 
            // lPressEnter
            // 
            this.lPressEnter.ForeColor = Color.Red;
            this.lPressEnter.Location = new Point(16, 56);
            this.lPressEnter.Name = "lPressEnter";
            this.lPressEnter.Size = new Size(369, 17);
            this.lPressEnter.TabIndex = 14;
            this.lPressEnter.Text = "* 輸入後請按 Enter 套用過濾條件";
            this.lPressEnter.TextAlign = ContentAlignment.TopRight;
            // 
            // lType
            // 
            this.lType.AutoSize = true;
            this.lType.ForeColor = Color.Teal;
            this.lType.Location = new Point(16, 16);
            this.lType.Name = "lType";
            this.lType.Size = new Size(53, 12);
            this.lType.TabIndex = 15;
            this.lType.Text = "過濾類型";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new Point(16, 32);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new Size(129, 20);
            this.cmbType.TabIndex = 16;
            this.cmbType.SelectedIndexChanged += new EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // frmInteIndex
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(402, 490);
            this.Controls.Add(this.lCustom);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.lType);
            this.Controls.Add(this.lPressEnter);
            this.Controls.Add(this.lFloorSec);
            this.Controls.Add(this.txtFloorSec);
            this.Controls.Add(this.chkSelectAll);
            this.Controls.Add(this.lOperationTip);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.cmdRestore);
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.lNoItemFound);
            this.Controls.Add(this.m_ListView);
            this.Controls.Add(this.cmdImport);
            this.Controls.Add(this.lKeywords);
            this.Controls.Add(this.txtKeywords);
            this.Controls.Add(this.picSift);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInteIndex";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "frmInteIndex";
            this.Activated += new EventHandler(this.frmInteIndex_Activated);
            this.Load += new EventHandler(this.frmInteIndex_Load);
            ((ISupportInitialize)(this.picSift)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
