using System;
using System.Drawing;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// The place of a theme where the screen recording shows, keyed by its chroma key. The frame
    /// is painted by m_pIFramePainter (the editor) through a device context; without it a grey
    /// box stands in.
    /// </summary>
    public class CNoteFsGrid : CNoteObject
    {
        public static IFramePainter m_pIFramePainter;

        public NoteEditApi.ChromaKeyInfo[] m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[0];
        public int m_nChromaKeyColorSpaceType;
        public bool m_bHide;

        public CNoteFsGrid()
        {
            m_type = TypeOfNote.FsGrid;
        }

        internal override CNoteObject Clone()
        {
            CNoteFsGrid copy = (CNoteFsGrid)base.Clone();
            if (m_arrayChromaKeyInfo != null)
                copy.m_arrayChromaKeyInfo = (NoteEditApi.ChromaKeyInfo[])m_arrayChromaKeyInfo.Clone();
            return copy;
        }

        internal override void Draw(Graphics g)
        {
            Rectangle rc = Bounds;
            if (m_pIFramePainter == null || rc.Width <= 0 || rc.Height <= 0)
            {
                NoteEditUtility.DrawFramePlaceholder(g, rc);
                return;
            }
            using (Bitmap bmp = new Bitmap(rc.Width, rc.Height))
            {
                using (Graphics gBmp = Graphics.FromImage(bmp))
                {
                    IntPtr hdc = gBmp.GetHdc();
                    try
                    {
                        m_pIFramePainter.DrawFs(hdc);
                    }
                    finally
                    {
                        gBmp.ReleaseHdc(hdc);
                    }
                }
                g.DrawImage(bmp, rc);
            }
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
