using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public class CNoteObject
    {
        public NoteEditEngine.Notes.CNoteObject Duplicate() { throw new NotImplementedException(); }
        public bool m_bPauseVideo;
        public bool m_bSelected;
        public bool m_bVisible;
        public NoteEditEngine.Notes.TypeOfNoteAni m_EndAni;
        public int m_nEndTime;
        public int m_nStartTime;
        public static NoteEditEngine.IModeChecker m_pIModeChecker;
        public NoteEditEngine.Notes.RECT m_rcRect;
        public NoteEditEngine.Notes.TypeOfNoteAni m_StartAni;
        public string m_strAlias;
        public object m_type;
        public void SplitTrim(int p0, bool p1) { throw new NotImplementedException(); }
    }
}
