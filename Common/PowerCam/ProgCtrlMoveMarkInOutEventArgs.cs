using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProgCtrlMoveMarkInOutEventArgs : EventArgs
    {
        public float MarkInValue;
        public float MarkOutValue;
        public ProgCtrlMoveMarkInOutEventArgs(float p0, float p1) { throw new NotImplementedException(); }
    }
}
