using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine
{
    public class CVideoDefaultNote
    {
        public void SetDefaultValue(NoteEditEngine.Notes.CNoteObject p0) { throw new NotImplementedException(); }
        public List<NoteEditEngine.Notes.CNoteObject> m_listDefaultNote;
    }
}
