using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BasicUtility
{
    public class IconListView : ListView
    {
        protected virtual Bitmap GetDrawIcon(DrawListViewItemEventArgs p0) { throw new NotImplementedException(); }
        public bool m_bEnableSelectEmpty;
        public int m_nDropIndex;
    }
}
