using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CHistory
    {
        public void ActionAdd(string p0, PowerCam.FsWaveSegment p1) { throw new NotImplementedException(); }
        public void ActionAdd(string p0, PowerCam.FsWaveSegment p1, int p2, int p3, int p4) { throw new NotImplementedException(); }
        public void ActionAdd(string p0, PowerCam.FsWaveSegment p1, int p2) { throw new NotImplementedException(); }
        public void ActionAdd(string p0, PowerCam.FsWaveSegment p1, int p2, int p3) { throw new NotImplementedException(); }
        public void ActionReset() { throw new NotImplementedException(); }
        public bool CanRedo() { throw new NotImplementedException(); }
        public bool CanUndo() { throw new NotImplementedException(); }
        public void EndGroup() { throw new NotImplementedException(); }
        public AdvEditor.frmAdvEditor m_frmAdvEditor;
        public PowerCam.CGrid m_List;
        public void Redo() { throw new NotImplementedException(); }
        public void StartGroup() { throw new NotImplementedException(); }
        public void Undo() { throw new NotImplementedException(); }
    }
}
