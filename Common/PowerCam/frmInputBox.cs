using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmInputBox
    {
        public static string InputBox(string p0, string p1) { throw new NotImplementedException(); }
    }
}
