using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FrmAniSetting : Form
    {
        public FrmAniSetting(bool p0, NoteEditEngine.Notes.CNoteObject p1, string p2) { throw new NotImplementedException(); }
    }
}
