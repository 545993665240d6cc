using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmExecCmd
    {
        public static void Start(string p0, string p1) { throw new NotImplementedException(); }
    }
}
