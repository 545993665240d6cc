using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine
{
    public class NoteEditLog
    {
        public static void WriteLog(string p0) { throw new NotImplementedException(); }
    }
}
