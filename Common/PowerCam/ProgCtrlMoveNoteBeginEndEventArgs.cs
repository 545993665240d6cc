using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProgCtrlMoveNoteBeginEndEventArgs : EventArgs
    {
        public int NoteBeginValue;
        public int NoteEndValue;
        public ProgCtrlMoveNoteBeginEndEventArgs(int p0, int p1) { throw new NotImplementedException(); }
    }
}
