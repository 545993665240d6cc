using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CRunCmd
    {
        public string g_strCmdOutput;
        public void RunCmd(string p0, string p1, bool p2, bool p3) { throw new NotImplementedException(); }
    }
}
