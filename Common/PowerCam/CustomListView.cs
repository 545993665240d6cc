using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CustomListView : ListView
    {
        public int InsertBefore;
        public void SetShowIndex(bool p0) { throw new NotImplementedException(); }
    }
}
