using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BasicUtility
{
    public class FixedColumnWidthListView : ListView
    {
        public int m_nDropIndex;
    }
}
