using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine
{
    public class TextEditor
    {
        public bool HandleKeyDown(Keys p0) { throw new NotImplementedException(); }
        public bool IsEditing() { throw new NotImplementedException(); }
    }
}
