using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProgCtrlModifyMarkInOutEventArgs : EventArgs
    {
        public bool IsMarkIn;
        public ProgCtrlModifyMarkInOutEventArgs(float p0, bool p1) { throw new NotImplementedException(); }
        public float Value;
    }
}
