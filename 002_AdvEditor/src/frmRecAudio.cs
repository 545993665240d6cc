using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmRecAudio : Form
    {
        public frmRecAudio(AdvEditor.frmAdvEditor p0) { throw new NotImplementedException(); }
    }
}
