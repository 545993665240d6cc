using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProgCtrlModifyNoteBeginEndEventArgs : EventArgs
    {
        public bool IsNoteBegin;
        public ProgCtrlModifyNoteBeginEndEventArgs(int p0, bool p1) { throw new NotImplementedException(); }
        public int Value;
    }
}
