using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public class CNoteTeacherGrid : NoteEditEngine.Notes.CNoteObject
    {
        public NoteEditEngine.NoteEditApi.ChromaKeyInfo[] m_arrayChromaKeyInfo;
        public bool m_bHide;
        public int m_nChromaKeyColorSpaceType;
        public static NoteEditEngine.IFramePainter m_pIFramePainter;
    }
}
