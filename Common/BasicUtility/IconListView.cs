using System;
using System.Drawing;
using System.Windows.Forms;

namespace BasicUtility
{
    /// <summary>
    /// An owner-drawn icon list: each item shows the bitmap GetDrawIcon gives for it, centred in
    /// its icon area, with its text below. With m_bEnableSelectEmpty false a click on empty space
    /// keeps the selected item selected (the listeners see the selection only as it ends up).
    /// </summary>
    public class IconListView : FixedColumnWidthListView
    {
        public bool m_bEnableSelectEmpty = true;

        private ListViewItem m_LastSelected;
        private bool m_bRestorePending;
        private bool m_bRestoring;

        /// <summary>
        /// The bitmap drawn for the item: by default its image of the large image list, if any.
        /// </summary>
        protected virtual Bitmap GetDrawIcon(DrawListViewItemEventArgs e)
        {
            ImageList images = LargeImageList;
            if (images == null)
            {
                return null;
            }
            int nIndex = e.Item.ImageIndex;
            if (nIndex < 0 && !string.IsNullOrEmpty(e.Item.ImageKey))
            {
                nIndex = images.Images.IndexOfKey(e.Item.ImageKey);
            }
            if (nIndex < 0 || nIndex >= images.Images.Count)
            {
                return null;
            }
            return images.Images[nIndex] as Bitmap;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, e.Bounds);
            }

            Rectangle rcIcon = e.Item.GetBounds(ItemBoundsPortion.Icon);
            Bitmap bmp = GetDrawIcon(e);
            if (bmp != null)
            {
                Rectangle rcDraw = (bmp.Width <= rcIcon.Width && bmp.Height <= rcIcon.Height)
                    ? new Rectangle(rcIcon.X + (rcIcon.Width - bmp.Width) / 2, rcIcon.Y + (rcIcon.Height - bmp.Height) / 2, bmp.Width, bmp.Height)
                    : FSUtility.ComputeFitRect(rcIcon, bmp.Width, bmp.Height);
                g.DrawImage(bmp, rcDraw);
            }

            Rectangle rcLabel = e.Item.GetBounds(ItemBoundsPortion.Label);
            Color clrText = ForeColor;
            if (e.Item.Selected)
            {
                g.FillRectangle(SystemBrushes.Highlight, rcLabel);
                clrText = SystemColors.HighlightText;
            }
            TextRenderer.DrawText(g, e.Item.Text, Font, rcLabel, clrText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.WordBreak
                | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

            base.OnDrawItem(e);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (m_bRestoring)
            {
                // The selection is put back as it was: nothing changed for the listeners.
                return;
            }
            base.OnSelectedIndexChanged(e);
            if (SelectedItems.Count > 0)
            {
                m_LastSelected = SelectedItems[0];
            }
            else if (!m_bEnableSelectEmpty && m_LastSelected != null && IsHandleCreated && !m_bRestorePending)
            {
                // Posted, so that a click on another item (which first clears the selection)
                // ends with that item selected and nothing to restore.
                m_bRestorePending = true;
                BeginInvoke(new MethodInvoker(RestoreSelection));
            }
        }

        private void RestoreSelection()
        {
            m_bRestorePending = false;
            // An item removed from the list (e.g. by Items.Clear) is not brought back.
            if (SelectedItems.Count == 0 && m_LastSelected != null && m_LastSelected.ListView == this)
            {
                m_bRestoring = true;
                m_LastSelected.Selected = true;
                m_bRestoring = false;
            }
        }
    }
}
