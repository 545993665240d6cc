using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class SetPosEventArgs : EventArgs
    {
        public int SeekPos;
        public SetPosEventArgs(int p0) { throw new NotImplementedException(); }
    }
}
