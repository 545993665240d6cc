using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public class CNoteImage : NoteEditEngine.Notes.CNoteObject
    {
        public string m_strFilePath;
        public string m_strReferencePath;
    }
}
