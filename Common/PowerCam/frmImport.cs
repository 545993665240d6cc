using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmImport : Form
    {
        public frmImport(string p0) { throw new NotImplementedException(); }
        public List<PowerCam.FspIndex> ListItemIndex;
        public PowerCam.ProjectFsp ProjectFsp;
    }
}
