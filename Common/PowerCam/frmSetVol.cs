using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmSetVol : Form
    {
        public frmSetVol(int p0, bool p1) { throw new NotImplementedException(); }
        public event EventHandler<SetVolEventArgs> OnSetVol;
    }
}
