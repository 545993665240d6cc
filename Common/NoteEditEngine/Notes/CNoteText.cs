using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NoteEditEngine.Notes
{
    public class CNoteText
    {
        public StringAlignment m_Alignment;
        public object m_TextShadow;
        public bool m_bBold;
        public bool m_bItalic;
        public bool m_bUnderline;
        public Color m_clrColor;
        public float m_fFontSize;
        public FontFamily m_fontFamily;
        public string m_strText;
    }
}
