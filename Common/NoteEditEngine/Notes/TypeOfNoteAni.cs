using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public enum TypeOfNoteAni
    {
        NO_ANI_TYPE,
    }
}
