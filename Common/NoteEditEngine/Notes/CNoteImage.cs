using System.Drawing;
using System.IO;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// A picture stretched over the note's rectangle. m_strFilePath is the file's name and
    /// m_strReferencePath the folder holding it (the project's images folder).
    /// </summary>
    public class CNoteImage : CNoteObject
    {
        public string m_strFilePath = "";
        public string m_strReferencePath = "";

        private Image m_image;
        private string m_strLoadedPath;

        public CNoteImage()
        {
            m_type = TypeOfNote.Image;
        }

        internal string FullPath
        {
            get { return Path.Combine(m_strReferencePath ?? "", m_strFilePath ?? ""); }
        }

        internal override CNoteObject Clone()
        {
            CNoteImage copy = (CNoteImage)base.Clone();
            copy.m_image = null;
            copy.m_strLoadedPath = null;
            return copy;
        }

        /// <summary>
        /// The picture is read once into memory (so the file is not kept open) and read again
        /// when the note points at another file.
        /// </summary>
        private Image GetImage()
        {
            string strPath = FullPath;
            if (m_strLoadedPath != strPath)
            {
                if (m_image != null)
                    m_image.Dispose();
                m_image = null;
                m_strLoadedPath = strPath;
                if (File.Exists(strPath))
                {
                    using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(strPath)))
                    using (Image img = Image.FromStream(ms))
                    {
                        m_image = new Bitmap(img);
                    }
                }
            }
            return m_image;
        }

        internal override void Draw(Graphics g)
        {
            Rectangle rc = Bounds;
            Image img = GetImage();
            if (img != null)
            {
                g.DrawImage(img, rc);
                return;
            }
            // A missing picture shows as a crossed box.
            using (Pen pen = new Pen(Color.Gray, 1))
            {
                g.DrawRectangle(pen, rc);
                g.DrawLine(pen, rc.Left, rc.Top, rc.Right, rc.Bottom);
                g.DrawLine(pen, rc.Left, rc.Bottom, rc.Right, rc.Top);
            }
        }

        /// <summary>
        /// The player reads the picture from the full path; the project file keeps only the name,
        /// the folder being the project's images folder.
        /// </summary>
        internal override void WriteXml(XmlDocument doc, XmlElement e, bool bForPlayer, bool bWithSelection)
        {
            e.SetAttribute("file", m_strFilePath ?? "");
            if (bForPlayer)
                e.SetAttribute("path", FullPath);
        }

        internal override void ReadXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection)
        {
            m_strFilePath = e.GetAttribute("file");
            m_strReferencePath = strImgRefPath ?? "";
            if (!File.Exists(FullPath) && BaseEditWnd.m_IProject != null)
                BaseEditWnd.m_IProject.SetLoadProjectImageMissing();
        }
    }
}
