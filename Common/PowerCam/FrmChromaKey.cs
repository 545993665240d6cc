using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FrmChromaKey : Form
    {
        public void SetNote(NoteEditEngine.Notes.CNoteTeacherGrid p0) { throw new NotImplementedException(); }
        public void SetNote(NoteEditEngine.Notes.CNoteFsGrid p0) { throw new NotImplementedException(); }
        public void SetSourceBitmap(Bitmap p0) { throw new NotImplementedException(); }
    }
}
