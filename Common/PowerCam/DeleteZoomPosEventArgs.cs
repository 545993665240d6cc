using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class DeleteZoomPosEventArgs : EventArgs
    {
        public int DeletePos;
        public DeleteZoomPosEventArgs(int p0) { throw new NotImplementedException(); }
    }
}
