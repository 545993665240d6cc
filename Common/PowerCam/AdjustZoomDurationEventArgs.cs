using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class AdjustZoomDurationEventArgs : EventArgs
    {
        public int AdjustPos;
        public AdjustZoomDurationEventArgs(int p0) { throw new NotImplementedException(); }
    }
}
