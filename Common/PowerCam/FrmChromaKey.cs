/*
 * Keeps a working copy of a note's chroma keys in m_listKeys and edits only that copy; the note is
 * written once, on OK, through the m_applyToNote delegate captured by a SetNote overload, so
 * without a SetNote call OK changes nothing. Every edit (a click to add, Remove, a tolerance or
 * softness change, a colour space change) ends in UpdatePreview, which runs NoteEditApi.ChromaKey
 * on a scaled copy of the source frame and draws the result over a checkerboard. The list box
 * holds only indices and its items are drawn from m_listKeys, so the two must stay the same
 * length, which RefreshKeyList maintains. Without a source bitmap the preview stays empty and
 * clicks add nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using NoteEditEngine;
using NoteEditEngine.Notes;

namespace PowerCam
{
    /// <summary>
    /// Edits the chroma keys of a video grid note (the teacher camera or the screen video): the
    /// key colours, each with its tolerance and softness, and the colour space in which distances
    /// are measured. A click on the frame adds its colour as a key; the frame is shown keyed over
    /// a checkerboard. OK writes a new key array (null when no key is left) and the colour space
    /// into the note; Cancel leaves the note as it was.
    /// </summary>
    public class FrmChromaKey : Form
    {
        /// <summary>
        /// Starting tolerance and softness of a key added by a click on the frame.
        /// </summary>
        private const int DEFAULT_TOLERANCE = 40;
        private const int DEFAULT_SOFTNESS = 20;
        /// <summary>
        /// Size of the preview box; the frame is scaled to fit inside it, and the form's client
        /// size is derived from it.
        /// </summary>
        private const int PREVIEW_WIDTH = 480;
        private const int PREVIEW_HEIGHT = 270;

        private List<NoteEditApi.ChromaKeyInfo> m_listKeys = new List<NoteEditApi.ChromaKeyInfo>();
        private Bitmap m_bmpSource;
        /// <summary>
        /// Set by SetNote to write keys and colour space into the note given there; while it is
        /// null, OK writes nothing.
        /// </summary>
        private Action<NoteEditApi.ChromaKeyInfo[], int> m_applyToNote;
        /// <summary>
        /// True while UpdateKeyControls loads a key into the up-downs, so their ValueChanged
        /// handlers do not store half-loaded values. For example, moving from key A (40/20) to key
        /// B (10/5) sets tolerance to 10 first; without the flag, B would be stored as 10/20 before
        /// softness was loaded.
        /// </summary>
        private bool m_bUpdatingControls;

        private PictureBox m_picPreview;
        private ListBox m_lbKeys;
        private NumericUpDown m_nudTolerance;
        private NumericUpDown m_nudSoftness;
        private ComboBox m_cmbColorSpace;
        private Button m_cmdRemove;

        public FrmChromaKey()
        {
            Name = "FrmChromaKey";
            Text = Lang.GetResource(Name, "$this", "Chroma Key");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(PREVIEW_WIDTH + 220, PREVIEW_HEIGHT + 56);

            m_picPreview = new PictureBox();
            m_picPreview.Name = "picPreview";
            m_picPreview.SetBounds(12, 12, PREVIEW_WIDTH, PREVIEW_HEIGHT);
            m_picPreview.BorderStyle = BorderStyle.FixedSingle;
            m_picPreview.Cursor = Cursors.Cross;
            m_picPreview.MouseClick += picPreview_MouseClick;

            Label lHint = new Label();
            lHint.Name = "lHint";
            lHint.Text = Lang.GetResource(Name, "lHint", "Click the picture to add a key colour.");
            lHint.AutoSize = false;
            lHint.SetBounds(12, PREVIEW_HEIGHT + 20, PREVIEW_WIDTH, 20);

            int nLeft = PREVIEW_WIDTH + 24;
            m_lbKeys = new ListBox();
            m_lbKeys.Name = "lbKeys";
            m_lbKeys.SetBounds(nLeft, 12, 184, 110);
            m_lbKeys.DrawMode = DrawMode.OwnerDrawFixed;
            m_lbKeys.DrawItem += lbKeys_DrawItem;
            m_lbKeys.SelectedIndexChanged += delegate { UpdateKeyControls(); };

            m_cmdRemove = new Button();
            m_cmdRemove.Name = "cmdRemove";
            m_cmdRemove.Text = Lang.GetResource(Name, "cmdRemove", "Remove");
            m_cmdRemove.SetBounds(nLeft, 128, 184, 24);
            m_cmdRemove.Click += cmdRemove_Click;

            Label lTolerance = new Label();
            lTolerance.Text = Lang.GetResource(Name, "lTolerance", "Tolerance:");
            lTolerance.SetBounds(nLeft, 162, 90, 20);
            m_nudTolerance = new NumericUpDown();
            m_nudTolerance.Name = "nudTolerance";
            m_nudTolerance.Maximum = 442;
            m_nudTolerance.SetBounds(nLeft + 100, 160, 84, 22);
            m_nudTolerance.ValueChanged += delegate { StoreKeyControls(); };

            Label lSoftness = new Label();
            lSoftness.Text = Lang.GetResource(Name, "lSoftness", "Softness:");
            lSoftness.SetBounds(nLeft, 190, 90, 20);
            m_nudSoftness = new NumericUpDown();
            m_nudSoftness.Name = "nudSoftness";
            m_nudSoftness.Maximum = 442;
            m_nudSoftness.SetBounds(nLeft + 100, 188, 84, 22);
            m_nudSoftness.ValueChanged += delegate { StoreKeyControls(); };

            m_cmbColorSpace = new ComboBox();
            m_cmbColorSpace.Name = "cmbColorSpace";
            m_cmbColorSpace.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cmbColorSpace.SetBounds(nLeft, 220, 184, 22);
            // The item index is the colour space type.
            m_cmbColorSpace.Items.Add(Lang.GetResource(Name, "itemRGB", "RGB"));
            m_cmbColorSpace.Items.Add(Lang.GetResource(Name, "itemYCbCr", "Colour only (YCbCr)"));
            m_cmbColorSpace.SelectedIndex = NoteEditApi.COLOR_SPACE_RGB;
            // Attached after the initial selection is set; later index changes from LoadKeys do
            // redraw, but UpdatePreview returns at once until a source bitmap is set.
            m_cmbColorSpace.SelectedIndexChanged += delegate { UpdatePreview(); };

            Button cmdOK = new Button();
            cmdOK.Name = "cmdOK";
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
            cmdOK.SetBounds(nLeft + 24, PREVIEW_HEIGHT + 20, 76, 26);
            cmdOK.Click += cmdOK_Click;

            Button cmdCancel = new Button();
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "Cancel");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.SetBounds(nLeft + 108, PREVIEW_HEIGHT + 20, 76, 26);

            Controls.AddRange(new Control[] { m_picPreview, lHint, m_lbKeys, m_cmdRemove, lTolerance, m_nudTolerance,
                lSoftness, m_nudSoftness, m_cmbColorSpace, cmdOK, cmdCancel });
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            // Nothing is selected yet, so the up-downs and Remove start disabled.
            UpdateKeyControls();
        }

        public void SetNote(CNoteTeacherGrid note)
        {
            LoadKeys(note.m_arrayChromaKeyInfo, note.m_nChromaKeyColorSpaceType);
            // The delegate captures this note, so cmdOK_Click can write back without knowing which
            // note type it holds.
            m_applyToNote = delegate(NoteEditApi.ChromaKeyInfo[] keys, int nColorSpaceType)
            {
                note.m_arrayChromaKeyInfo = keys;
                note.m_nChromaKeyColorSpaceType = nColorSpaceType;
            };
        }

        /// <summary>
        /// Same write-back as the overload above, for CNoteFsGrid.
        /// </summary>
        public void SetNote(CNoteFsGrid note)
        {
            LoadKeys(note.m_arrayChromaKeyInfo, note.m_nChromaKeyColorSpaceType);
            m_applyToNote = delegate(NoteEditApi.ChromaKeyInfo[] keys, int nColorSpaceType)
            {
                note.m_arrayChromaKeyInfo = keys;
                note.m_nChromaKeyColorSpaceType = nColorSpaceType;
            };
        }

        /// <summary>
        /// The video frame to pick colours from and to preview the keys on.
        /// </summary>
        public void SetSourceBitmap(Bitmap bmpSource)
        {
            // Only the reference is kept; Dispose does not free this bitmap, so the caller keeps
            // ownership.
            m_bmpSource = bmpSource;
            UpdatePreview();
        }

        /// <summary>
        /// The note's array itself is not kept, and OK hands back a new array. Any colour space
        /// other than YCbCr falls back to RGB, so the combo index stays valid.
        /// </summary>
        private void LoadKeys(NoteEditApi.ChromaKeyInfo[] keys, int nColorSpaceType)
        {
            m_listKeys.Clear();
            if (keys != null)
                m_listKeys.AddRange(keys);
            m_cmbColorSpace.SelectedIndex = nColorSpaceType == NoteEditApi.COLOR_SPACE_YCBCR
                ? NoteEditApi.COLOR_SPACE_YCBCR : NoteEditApi.COLOR_SPACE_RGB;
            // Selects the last key, or nothing (-1) when there are no keys.
            RefreshKeyList(m_listKeys.Count - 1);
        }

        /// <summary>
        /// Rebuilds the list with one index per key, so item i draws m_listKeys[i]; an nSelect of
        /// -1 or past the end leaves nothing selected. UpdateKeyControls is also called directly,
        /// because when the index stays -1 after Clear no SelectedIndexChanged event fires.
        /// </summary>
        private void RefreshKeyList(int nSelect)
        {
            m_lbKeys.Items.Clear();
            for (int i = 0; i < m_listKeys.Count; ++i)
                m_lbKeys.Items.Add(i);
            m_lbKeys.SelectedIndex = nSelect < m_listKeys.Count ? nSelect : -1;
            UpdateKeyControls();
            UpdatePreview();
        }

        private void UpdateKeyControls()
        {
            int nIndex = m_lbKeys.SelectedIndex;
            bool bHasKey = nIndex >= 0;
            m_bUpdatingControls = true;
            // Remove and both up-downs are usable only while a key is selected.
            m_nudTolerance.Enabled = m_nudSoftness.Enabled = m_cmdRemove.Enabled = bHasKey;
            if (bHasKey)
            {
                // Values outside the up-down range are clamped only for display; the stored key
                // keeps its value until the user changes an up-down.
                m_nudTolerance.Value = Math.Min(m_nudTolerance.Maximum, Math.Max(0, m_listKeys[nIndex].m_nTolerance));
                m_nudSoftness.Value = Math.Min(m_nudSoftness.Maximum, Math.Max(0, m_listKeys[nIndex].m_nSoftness));
            }
            m_bUpdatingControls = false;
        }

        private void StoreKeyControls()
        {
            int nIndex = m_lbKeys.SelectedIndex;
            // Ignored while the controls are being loaded, or when no key is selected.
            if (m_bUpdatingControls || nIndex < 0)
                return;
            NoteEditApi.ChromaKeyInfo key = m_listKeys[nIndex];
            key.m_nTolerance = (int)m_nudTolerance.Value;
            key.m_nSoftness = (int)m_nudSoftness.Value;
            // Writes the edited key back into its slot; if ChromaKeyInfo is a value type, the
            // indexer returned a copy and the change would otherwise be lost.
            m_listKeys[nIndex] = key;
            // Redraws the list so the "(tolerance/softness)" text shows the new values.
            m_lbKeys.Invalidate();
            UpdatePreview();
        }

        /// <summary>
        /// The source frame keyed by the current keys, over a checkerboard, scaled into the
        /// preview.
        /// </summary>
        private void UpdatePreview()
        {
            if (m_bmpSource == null)
                return;

            // The keying works on the frame at its on-screen size rather than at the frame's own
            // size.
            Rectangle rcImage = GetImageRect();
            Bitmap bmpPreview = new Bitmap(PREVIEW_WIDTH, PREVIEW_HEIGHT);
            using (Graphics g = Graphics.FromImage(bmpPreview))
            using (Bitmap bmpSrc = new Bitmap(rcImage.Width, rcImage.Height, PixelFormat.Format24bppRgb))
            using (Bitmap bmpKeyed = new Bitmap(rcImage.Width, rcImage.Height, PixelFormat.Format32bppArgb))
            {
                g.Clear(SystemColors.Control);
                // Eight-pixel checker squares under the image area only; (x + y) / 8 changes
                // parity with each step in x or y: (0,0) is white, (8,0) gray, (8,8) white.
                for (int y = 0; y < rcImage.Height; y += 8)
                    for (int x = 0; x < rcImage.Width; x += 8)
                        g.FillRectangle(((x + y) / 8) % 2 == 0 ? Brushes.White : Brushes.LightGray, rcImage.X + x, rcImage.Y + y, 8, 8);

                // Draws the source into a 24-bit copy at the preview size, matching the bit depth
                // of 24 passed to ChromaKey.
                using (Graphics gSrc = Graphics.FromImage(bmpSrc))
                    gSrc.DrawImage(m_bmpSource, 0, 0, rcImage.Width, rcImage.Height);

                BitmapData dataSrc = bmpSrc.LockBits(new Rectangle(0, 0, rcImage.Width, rcImage.Height), ImageLockMode.ReadOnly, bmpSrc.PixelFormat);
                BitmapData dataKeyed = bmpKeyed.LockBits(new Rectangle(0, 0, rcImage.Width, rcImage.Height), ImageLockMode.ReadWrite, bmpKeyed.PixelFormat);
                NoteEditApi.ChromaKeyInfo[] keys = m_listKeys.ToArray();
                // The output buffer is 32-bit ARGB, so its alpha decides how much of the
                // checkerboard shows through when it is drawn.
                NoteEditApi.ChromaKey(dataSrc.Scan0, rcImage.Width, rcImage.Height, dataSrc.Stride, 24, dataKeyed.Scan0,
                    keys, keys.Length, m_cmbColorSpace.SelectedIndex, IntPtr.Zero);
                // Both bitmaps are unlocked before drawing, because GDI+ does not draw a bitmap
                // while it is locked.
                bmpSrc.UnlockBits(dataSrc);
                bmpKeyed.UnlockBits(dataKeyed);

                g.DrawImage(bmpKeyed, rcImage.Location);
            }

            // The PictureBox does not dispose an image it is given, so the previous preview is
            // freed here on each refresh.
            if (m_picPreview.Image != null)
                m_picPreview.Image.Dispose();
            m_picPreview.Image = bmpPreview;
        }

        /// <summary>
        /// Where the source frame sits in the preview, keeping its aspect ratio.
        /// </summary>
        private Rectangle GetImageRect()
        {
            // Example: a 1920x1080 frame gives scale 0.25 and 480x270 at (0,0); a 640x480 frame
            // gives min(0.75, 0.5625) = 0.5625, so it is 360x270 centred at (60,0). Each side is
            // at least 1 pixel, so UpdatePreview can create its bitmaps.
            float fScale = Math.Min((float)PREVIEW_WIDTH / m_bmpSource.Width, (float)PREVIEW_HEIGHT / m_bmpSource.Height);
            int nWidth = Math.Max(1, (int)(m_bmpSource.Width * fScale));
            int nHeight = Math.Max(1, (int)(m_bmpSource.Height * fScale));
            return new Rectangle((PREVIEW_WIDTH - nWidth) / 2, (PREVIEW_HEIGHT - nHeight) / 2, nWidth, nHeight);
        }

        private void picPreview_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_bmpSource == null || e.Button != MouseButtons.Left)
                return;
            Rectangle rcImage = GetImageRect();
            // Clicks on the bands beside or above the scaled image add nothing.
            if (!rcImage.Contains(e.Location))
                return;

            // Maps the preview point back to a source pixel, using long so the product cannot
            // overflow. Example: for the 640x480 frame, a click at x=240 gives (240 - 60) * 640 /
            // 360 = 320. The Min on the next line keeps the index inside the frame.
            int nX = (int)((long)(e.X - rcImage.X) * m_bmpSource.Width / rcImage.Width);
            int nY = (int)((long)(e.Y - rcImage.Y) * m_bmpSource.Height / rcImage.Height);
            Color clr = m_bmpSource.GetPixel(Math.Min(nX, m_bmpSource.Width - 1), Math.Min(nY, m_bmpSource.Height - 1));

            NoteEditApi.ChromaKeyInfo key = new NoteEditApi.ChromaKeyInfo();
            // Keeps only the RGB of the clicked pixel, and the key colour is opaque.
            key.m_clrKey = Color.FromArgb(clr.R, clr.G, clr.B);
            key.m_nTolerance = DEFAULT_TOLERANCE;
            key.m_nSoftness = DEFAULT_SOFTNESS;
            m_listKeys.Add(key);
            // The new key becomes the selected one, so its tolerance and softness can be adjusted
            // right away.
            RefreshKeyList(m_listKeys.Count - 1);
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            int nIndex = m_lbKeys.SelectedIndex;
            if (nIndex < 0)
                return;
            m_listKeys.RemoveAt(nIndex);
            // Keeps the selection at the same position, or moves it to the new last key: removing
            // index 2 of 3 selects 1. With no keys left, nothing is selected.
            RefreshKeyList(Math.Min(nIndex, m_listKeys.Count - 1));
        }

        private void lbKeys_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // An index outside the keys paints only the background.
            if (e.Index < 0 || e.Index >= m_listKeys.Count)
                return;
            NoteEditApi.ChromaKeyInfo key = m_listKeys[e.Index];
            Rectangle rcSwatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 24, e.Bounds.Height - 4);
            using (SolidBrush brush = new SolidBrush(key.m_clrKey))
                e.Graphics.FillRectangle(brush, rcSwatch);
            e.Graphics.DrawRectangle(Pens.Black, rcSwatch);
            // Shown as "R, G, B  (tolerance/softness)", for example "0, 255, 0  (40/20)" for a
            // freshly clicked pure green.
            string strText = key.m_clrKey.R.ToString() + ", " + key.m_clrKey.G.ToString() + ", " + key.m_clrKey.B.ToString()
                + "  (" + key.m_nTolerance.ToString() + "/" + key.m_nSoftness.ToString() + ")";
            using (SolidBrush brushText = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(strText, e.Font, brushText, rcSwatch.Right + 4, e.Bounds.Y + 1);
            e.DrawFocusRectangle();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (m_applyToNote != null)
                m_applyToNote(m_listKeys.Count == 0 ? null : m_listKeys.ToArray(), m_cmbColorSpace.SelectedIndex);
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the last preview bitmap, while the source bitmap is left to the caller.
            if (disposing && m_picPreview.Image != null)
            {
                m_picPreview.Image.Dispose();
                m_picPreview.Image = null;
            }
            base.Dispose(disposing);
        }
    }
}
