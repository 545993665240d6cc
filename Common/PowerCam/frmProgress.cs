using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmProgress : Form
    {
        public frmProgress(string p0, string p1) { throw new NotImplementedException(); }
        public void SetProgress(int p0) { throw new NotImplementedException(); }
        public void SetStatus(string p0) { throw new NotImplementedException(); }
    }
}
