using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace AxFSEDITORLib
{
    public class AxEditor : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize
    {
        public AxHost.State OcxState;
        public void BeginInit() { }
        public void EndInit() { }
        public void Append(string p0, string p1, string p2) { throw new NotImplementedException(); }
        public event EventHandler OnAppendFinish;
        public event EventHandler OnSplitFinished;
        public void Split(string p0, string p1) { throw new NotImplementedException(); }
        public int SplitFrameTime;
    }
}
