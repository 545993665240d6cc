/*
 * Draws subtitle rows in an owner-drawn list view. Column headers use default drawing, and each
 * cell is painted with its column's alignment and a blue fill when the row is selected.
 * First-column cells whose Tag is a SubTitleInfo get a time prefix worked out through m_Grid. The
 * label-edit overrides track the item being edited so that its cell shows only the plain text
 * meanwhile. m_Grid must be assigned before any such row is painted.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PowerCam;

namespace Editor
{
    class CSubTitleListView : BasicUtility.FixedColumnWidthListView
    {
        /// <summary>
        /// Used only for the position conversions that build the time prefix; it is read without a
        /// null check.
        /// </summary>
        public CGrid m_Grid;

        /// <summary>
        /// Non-null only between OnBeforeLabelEdit and OnAfterLabelEdit.
        /// </summary>
        private ListViewItem m_lvEditingItem = null;

        public CSubTitleListView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.EnableNotifyMessage, true);
            DoubleBuffered = true;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Setting OwnerDraw makes the control call the two OnDraw overrides below.
            OwnerDraw = true;
        }

        protected override void OnBeforeLabelEdit(LabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);

            m_lvEditingItem = Items[e.Item];
        }

        protected override void OnAfterLabelEdit(LabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);

            m_lvEditingItem = null;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);

            TextFormatFlags flags;

            switch (Columns[e.ColumnIndex].TextAlign)
            {
                case HorizontalAlignment.Right:
                    flags = TextFormatFlags.Right;
                    break;
                case HorizontalAlignment.Center:
                    flags = TextFormatFlags.HorizontalCenter;
                    break;
                default:
                    flags = TextFormatFlags.Default;
                    break;
            }

            // For column 0, the label portion is used so the text starts after any image area;
            // other columns use their own sub-item bounds.
            Rectangle rc = (e.ColumnIndex == 0)
                ? e.Item.GetBounds(ItemBoundsPortion.Label) : e.SubItem.Bounds;

            if (e.Item.Selected)
            {
                // The fill is moved 2 px left while its right edge stays put: label X=20, width
                // 100 gives a fill from 18 to 120.
                Rectangle rcSelect = rc;
                rcSelect.Width += 2;
                rcSelect.X -= 2;
                using (Brush brush = new SolidBrush(Color.FromArgb(51, 153, 255)))
                    e.Graphics.FillRectangle(brush, rcSelect);
            }

            string strText = e.SubItem.Text;

            // The item being edited is skipped so the in-place editor works on text without the
            // prefix.
            if (e.ColumnIndex == 0 && e.Item.Tag is SubTitleInfo
                && m_lvEditingItem != e.Item)
            {
                SubTitleInfo inf = (SubTitleInfo)e.Item.Tag;
                // The begin time goes from source position to Fs position, then to a slide
                // position for the grid's current index.
                int nPos = m_Grid.FsPosToSlidePos(m_Grid.m_nCurrIndex,
                        m_Grid.SrcPosToFsPos(inf.m_nBeginTime, false));

                // Integer division truncates to a multiple of 100: 12345 becomes 12300.
                nPos = nPos / 100 * 100;

                strText = FsTime.GetString(nPos, "ms", true, true) + " " + strText;
            }

            // NoPrefix shows '&' literally; SingleLine with WordEllipsis trims long text to the
            // cell.
            TextRenderer.DrawText(e.Graphics, strText, Font,
                rc, e.Item.Selected ? Color.White : Color.Black,
                flags | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                | TextFormatFlags.WordEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}
