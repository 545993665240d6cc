using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FrmPicPick : Form
    {
        public FrmPicPick(Bitmap p0, int p1, int p2, bool p3) { throw new NotImplementedException(); }
        public Rectangle GetResultRect() { throw new NotImplementedException(); }
    }
}
