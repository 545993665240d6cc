using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class SwitchQuizPosEventArgs : EventArgs
    {
        public int nDirection;
        public SwitchQuizPosEventArgs(bool p0, int p1) { throw new NotImplementedException(); }
    }
}
