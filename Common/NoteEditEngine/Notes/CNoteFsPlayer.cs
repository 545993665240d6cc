using System.Drawing;
using System.IO;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// A recording played inside the video, kept above the other notes. m_strFilePath names the
    /// recording in the folder m_strReferencePath (the project's fs reference folder).
    /// </summary>
    public class CNoteFsPlayer : CNoteObject
    {
        internal string m_strFilePath = "";
        internal string m_strReferencePath = "";

        public CNoteFsPlayer()
        {
            m_type = TypeOfNote.FsPlayer;
        }

        /// <summary>
        /// The editor does not play it: a black box with a play mark stands for it.
        /// </summary>
        internal override void Draw(Graphics g)
        {
            Rectangle rc = Bounds;
            g.FillRectangle(Brushes.Black, rc);
            float s = System.Math.Min(rc.Width, rc.Height) / 3f;
            float cx = rc.X + rc.Width / 2f, cy = rc.Y + rc.Height / 2f;
            g.FillPolygon(Brushes.White, new PointF[] {
                new PointF(cx - s / 2, cy - s / 2), new PointF(cx + s / 2, cy), new PointF(cx - s / 2, cy + s / 2) });
        }

        internal override void WriteXml(XmlDocument doc, XmlElement e, bool bForPlayer, bool bWithSelection)
        {
            e.SetAttribute("file", m_strFilePath);
            if (bForPlayer)
                e.SetAttribute("path", Path.Combine(m_strReferencePath, m_strFilePath));
        }

        internal override void ReadXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection)
        {
            m_strFilePath = e.GetAttribute("file");
            m_strReferencePath = strFsRefPath ?? "";
        }
    }
}
