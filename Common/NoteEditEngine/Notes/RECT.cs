using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public class RECT
    {
        public int bottom;
        public int left;
        public int right;
        public int top;
    }
}
