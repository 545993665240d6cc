using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine
{
    public class NoteEditApi
    {
        public static void ChromaKey(IntPtr p0, int p1, int p2, int p3, int p4, IntPtr p5, NoteEditEngine.NoteEditApi.ChromaKeyInfo[] p6, int p7, int p8, IntPtr p9) { throw new NotImplementedException(); }
        public class ChromaKeyInfo
        {
        }
    }
}
