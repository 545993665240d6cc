using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProgCtrlMouseMoveEventArgs : EventArgs
    {
        public float HoverValue;
        public ProgCtrlMouseMoveEventArgs(float p0) { throw new NotImplementedException(); }
    }
}
