using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// The editor's index list. In details view it draws its rows itself so that, with
    /// SetShowIndex(true), each title is shown with its row number ("3. Title") while the item
    /// text, which label editing changes, stays the bare title. Selected rows can be dragged
    /// within the list: while the drag is over the list, InsertBefore is the row the dragged rows
    /// would go before (Items.Count: after the last row), marked by a line, and -1 otherwise.
    /// The DragDrop event is raised with InsertBefore still set.
    /// </summary>
    public class CustomListView : ListView
    {
        private const string DRAG_FORMAT = "PowerCam.CustomListView.Rows";

        private bool m_bShowIndex = false;
        private int m_nInsertBefore = -1;
        // While above 0, SelectedIndexChanged is held back: CGrid rebuilds or moves rows and
        // sets the selection it wants afterwards.
        internal int m_nSilent = 0;

        public CustomListView()
        {
            OwnerDraw = true;
            DoubleBuffered = true;
        }

        public int InsertBefore
        {
            get { return m_nInsertBefore; }
        }

        /// <summary>
        /// Numbers the rows (ordered list) or shows the bare titles (bulleted list).
        /// </summary>
        public void SetShowIndex(bool bShow)
        {
            m_bShowIndex = bShow;
            Invalidate();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (m_nSilent > 0)
                return;
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// A title changed by a label edit is also the row's tooltip (the full title).
        /// </summary>
        protected override void OnAfterLabelEdit(LabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            if (!e.CancelEdit && e.Label != null && e.Item >= 0 && e.Item < Items.Count)
                Items[e.Item].ToolTipText = e.Label;
        }

        #region drawing
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // In details view every cell is drawn by OnDrawSubItem.
            e.DrawDefault = (View != View.Details);
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            if (e.Item == null || e.SubItem == null)
                return;

            Rectangle rc = e.Bounds;
            // The first cell's bounds can span the whole row; it is limited to its column.
            if (e.ColumnIndex == 0 && Columns.Count > 0)
                rc.Width = Math.Min(rc.Width, Columns[0].Width);

            bool bSelected = e.Item.Selected && (FullRowSelect || e.ColumnIndex == 0);
            Color clrBack;
            Color clrText;
            if (bSelected && Focused)
            {
                clrBack = SystemColors.Highlight;
                clrText = SystemColors.HighlightText;
            }
            else if (bSelected && !HideSelection)
            {
                clrBack = SystemColors.ControlLight;
                clrText = SystemColors.ControlText;
            }
            else
            {
                clrBack = BackColor;
                clrText = ForeColor;
            }
            using (SolidBrush brush = new SolidBrush(clrBack))
            {
                e.Graphics.FillRectangle(brush, rc);
            }

            string strText = e.SubItem.Text;
            if (e.ColumnIndex == 0 && m_bShowIndex)
                strText = (e.ItemIndex + 1).ToString() + ". " + strText;

            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            if (e.Header != null && e.Header.TextAlign == HorizontalAlignment.Right)
                flags |= TextFormatFlags.Right;
            else if (e.Header != null && e.Header.TextAlign == HorizontalAlignment.Center)
                flags |= TextFormatFlags.HorizontalCenter;
            Rectangle rcText = new Rectangle(rc.X + 3, rc.Y, Math.Max(0, rc.Width - 6), rc.Height);
            TextRenderer.DrawText(e.Graphics, strText, Font, rcText, clrText, flags);

            // The drop position of a drag: a line above the row it goes before, or below the last
            // row.
            if (m_nInsertBefore >= 0)
            {
                int nLineY = -1;
                if (e.ItemIndex == m_nInsertBefore)
                    nLineY = rc.Top;
                else if (m_nInsertBefore == Items.Count && e.ItemIndex == Items.Count - 1)
                    nLineY = rc.Bottom - 2;
                if (nLineY >= 0)
                {
                    using (SolidBrush brush = new SolidBrush(SystemColors.HotTrack))
                    {
                        e.Graphics.FillRectangle(brush, rc.X, nLineY, rc.Width, 2);
                    }
                }
            }
        }
        #endregion

        #region drag and drop
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (AllowDrop && e.Button == MouseButtons.Left && SelectedIndices.Count > 0)
            {
                DoDragDrop(new DataObject(DRAG_FORMAT, DRAG_FORMAT), DragDropEffects.Move);
                SetInsertBefore(-1);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            TrackDrag(e);
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            TrackDrag(e);
            base.OnDragOver(e);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            SetInsertBefore(-1);
            base.OnDragLeave(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            m_nInsertBefore = IsRowDrag(e) ? FindInsertBefore(e.X, e.Y) : -1;
            try
            {
                base.OnDragDrop(e);
            }
            finally
            {
                SetInsertBefore(-1);
            }
        }

        private void TrackDrag(DragEventArgs e)
        {
            if (IsRowDrag(e))
            {
                e.Effect = DragDropEffects.Move;
                SetInsertBefore(FindInsertBefore(e.X, e.Y));
            }
            else
            {
                e.Effect = DragDropEffects.None;
                SetInsertBefore(-1);
            }
        }

        private static bool IsRowDrag(DragEventArgs e)
        {
            return e.Data != null && e.Data.GetDataPresent(DRAG_FORMAT);
        }

        /// <summary>
        /// The row whose upper half (or anything above it) holds the screen point, or Items.Count
        /// below the middle of the last row.
        /// </summary>
        private int FindInsertBefore(int nScreenX, int nScreenY)
        {
            Point pt = PointToClient(new Point(nScreenX, nScreenY));
            for (int i = 0; i < Items.Count; i++)
            {
                Rectangle rc = GetItemRect(i);
                if (pt.Y < rc.Top + rc.Height / 2)
                    return i;
            }
            return Items.Count;
        }

        private void SetInsertBefore(int nInsertBefore)
        {
            if (m_nInsertBefore == nInsertBefore)
                return;
            m_nInsertBefore = nInsertBefore;
            Invalidate();
        }
        #endregion
    }
}
