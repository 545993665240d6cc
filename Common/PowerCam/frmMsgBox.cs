using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmMsgBox
    {
        public static void ShowEx(string p0, ref bool p1, MessageBoxButtons p2, string p3, string p4, bool p5, bool p6, object p7, string p8, string p9, bool p10) { throw new NotImplementedException(); }
    }
}
