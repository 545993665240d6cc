/*
 * A theme-picking list view that is owner-drawn, so a selected item gets a red frame over the base
 * drawing. Each item's icon is the thumbnail in its ApplyThemeTag, which also carries a theme ID
 * and the theme's notes.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using NoteEditEngine.Notes;
using BasicUtility;

namespace Editor
{
    class ApplyThemeListView : IconListView
    {
        public ApplyThemeListView()
        {
            base.OwnerDraw = true;
            m_bEnableSelectEmpty = false;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);

            if (e.Item.Selected)
            {
                // Shrinking by one pixel and then inflating by -1 keeps the 2-pixel pen inside the
                // item bounds.
                Rectangle r = e.Item.GetBounds(ItemBoundsPortion.Entire);
                r.Width -= 1;
                r.Height -= 1;

                Pen p = new Pen(Brushes.Red, 2);
                r.Inflate(-1, -1);
                e.Graphics.DrawRectangle(p, r);
                p.Dispose();
            }
        }

        protected override Bitmap GetDrawIcon(DrawListViewItemEventArgs e)
        {
            // Every item's Tag must be an ApplyThemeTag, or the cast throws.
            return ((ApplyThemeTag)e.Item.Tag).bmpThumb;
        }
    }

    public class ApplyThemeTag
    {
        public Bitmap bmpThumb;
        public string strThemeID = "";
        public List<CNoteObject> listThemeNote = new List<CNoteObject>();
    }
}
