using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine
{
    public class BaseEditWnd : UserControl
    {
        public static void CheckPastedObject(List<NoteEditEngine.Notes.CNoteObject> p0, string p1, string p2) { throw new NotImplementedException(); }
        public static void DumpChromaKeyInfo(XmlDocument p0, XmlElement p1, NoteEditEngine.NoteEditApi.ChromaKeyInfo[] p2, int p3) { throw new NotImplementedException(); }
        public static void DumpNoteToXml(XmlDocument p0, List<NoteEditEngine.Notes.CNoteObject> p1, XmlElement p2, bool p3, bool p4, int p5) { throw new NotImplementedException(); }
        public static NoteEditEngine.IModeChecker m_IModeChecker;
        public static NoteEditEngine.IProjectOp m_IProject;
        public static NoteEditEngine.TextEditor m_TextEditor;
        public static void ParseChromaKeyInfo(XmlElement p0, ref NoteEditEngine.NoteEditApi.ChromaKeyInfo[] p1, ref int p2) { throw new NotImplementedException(); }
        public static void ParseXmlToNote(XmlElement p0, XmlDocument p1, List<NoteEditEngine.Notes.CNoteObject> p2, List<NoteEditEngine.Notes.CNoteObject> p3, List<NoteEditEngine.Notes.CNoteObject> p4, List<NoteEditEngine.Notes.CNoteObject> p5, string p6, string p7, string p8, bool p9) { throw new NotImplementedException(); }
    }
}
