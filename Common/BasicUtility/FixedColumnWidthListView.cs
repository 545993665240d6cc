using System.Drawing;
using System.Windows.Forms;

namespace BasicUtility
{
    /// <summary>
    /// A list view whose columns keep the widths the program gives them: the user cannot drag a
    /// column divider. While something is dragged over the list, m_nDropIndex is the index of the
    /// item under the pointer (the item count below the last item).
    /// </summary>
    public class FixedColumnWidthListView : ListView
    {
        public int m_nDropIndex;

        public FixedColumnWidthListView()
        {
            // The event rather than an override of OnColumnWidthChanging: Mono raises only the
            // event for a divider drag.
            ColumnWidthChanging += new ColumnWidthChangingEventHandler(FixedColumnWidthListView_ColumnWidthChanging);
        }

        private void FixedColumnWidthListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // A divider drag holds the left button; widths set by the program pass.
            if (Control.MouseButtons == MouseButtons.Left)
            {
                e.Cancel = true;
                e.NewWidth = Columns[e.ColumnIndex].Width;
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
            ListViewItem item = GetItemAt(pt.X, pt.Y);
            m_nDropIndex = (item != null) ? item.Index : Items.Count;
            base.OnDragOver(drgevent);
        }
    }
}
