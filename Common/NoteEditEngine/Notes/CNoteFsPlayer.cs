using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public class CNoteFsPlayer : NoteEditEngine.Notes.CNoteObject
    {
    }
}
