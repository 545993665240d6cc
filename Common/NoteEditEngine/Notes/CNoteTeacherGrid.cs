using System.Drawing;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// The place of a theme where the teacher's camera video shows, keyed by its chroma key
    /// (m_arrayChromaKeyInfo in color space m_nChromaKeyColorSpaceType). The frame is painted by
    /// m_pIFramePainter (the editor); without it a grey box stands in.
    /// </summary>
    public class CNoteTeacherGrid : CNoteObject
    {
        public static IFramePainter m_pIFramePainter;

        public NoteEditApi.ChromaKeyInfo[] m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[0];
        public int m_nChromaKeyColorSpaceType;
        public bool m_bHide;

        public CNoteTeacherGrid()
        {
            m_type = TypeOfNote.TeacherGrid;
        }

        internal override CNoteObject Clone()
        {
            CNoteTeacherGrid copy = (CNoteTeacherGrid)base.Clone();
            if (m_arrayChromaKeyInfo != null)
                copy.m_arrayChromaKeyInfo = (NoteEditApi.ChromaKeyInfo[])m_arrayChromaKeyInfo.Clone();
            return copy;
        }

        internal override void Draw(Graphics g)
        {
            Rectangle rc = Bounds;
            if (m_pIFramePainter != null && m_pIFramePainter.DrawVideo(g, rc.X, rc.Y, rc.Width, rc.Height))
                return;
            NoteEditUtility.DrawFramePlaceholder(g, rc);
        }

        internal override void WriteXml(XmlDocument doc, XmlElement e, bool bForPlayer, bool bWithSelection)
        {
            e.SetAttribute("hide", m_bHide.ToString());
            BaseEditWnd.DumpChromaKeyInfo(doc, e, m_arrayChromaKeyInfo, m_nChromaKeyColorSpaceType);
        }

        internal override void ReadXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection)
        {
            m_bHide = GetBool(e, "hide", false);
            BaseEditWnd.ParseChromaKeyInfo(e, ref m_arrayChromaKeyInfo, ref m_nChromaKeyColorSpaceType);
        }
    }
}
