using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// The text of a shape note and its format. The font size is in points on the slide canvas
    /// (96 pixels per inch).
    /// </summary>
    public class CNoteText
    {
        internal const float DEFAULT_FONT_SIZE = 16f;

        public string m_strText = "";
        public FontFamily m_fontFamily = FontFamily.GenericSansSerif;
        public float m_fFontSize = DEFAULT_FONT_SIZE;
        public bool m_bBold;
        public bool m_bItalic;
        public bool m_bUnderline;
        public Color m_clrColor = Color.Black;
        public StringAlignment m_Alignment = StringAlignment.Near;
        public CNoteShadow m_TextShadow = new CNoteShadow();

        internal CNoteText Clone()
        {
            CNoteText copy = (CNoteText)MemberwiseClone();
            copy.m_TextShadow = m_TextShadow.Clone();
            return copy;
        }

        /// <summary>
        /// Takes the format of another text, not its words.
        /// </summary>
        internal void CopyFormatFrom(CNoteText src)
        {
            m_fontFamily = src.m_fontFamily;
            m_fFontSize = src.m_fFontSize;
            m_bBold = src.m_bBold;
            m_bItalic = src.m_bItalic;
            m_bUnderline = src.m_bUnderline;
            m_clrColor = src.m_clrColor;
            m_Alignment = src.m_Alignment;
            m_TextShadow = src.m_TextShadow.Clone();
        }

        /// <summary>
        /// The font in canvas pixels. A family without the wanted style falls back to the generic
        /// sans serif one.
        /// </summary>
        internal Font CreateFont()
        {
            FontStyle style = FontStyle.Regular;
            if (m_bBold)
                style |= FontStyle.Bold;
            if (m_bItalic)
                style |= FontStyle.Italic;
            if (m_bUnderline)
                style |= FontStyle.Underline;
            FontFamily family = m_fontFamily.IsStyleAvailable(style) ? m_fontFamily : FontFamily.GenericSansSerif;
            float fSize = m_fFontSize > 0 ? m_fFontSize : DEFAULT_FONT_SIZE;
            return new Font(family, fSize * 96f / 72f, style, GraphicsUnit.Pixel);
        }

        internal StringFormat CreateFormat()
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = m_Alignment;
            sf.LineAlignment = StringAlignment.Center;
            return sf;
        }

        /// <summary>
        /// Vertical text reads from top to bottom, its lines from right to left: it is drawn as
        /// horizontal text in the box turned a quarter turn clockwise (libgdiplus places text
        /// drawn with StringFormatFlags.DirectionVertical outside the box).
        /// </summary>
        internal void Draw(Graphics g, RectangleF rc, bool bVertical)
        {
            if (string.IsNullOrEmpty(m_strText))
                return;
            GraphicsState state = g.Save();
            if (bVertical)
            {
                g.TranslateTransform(rc.Right, rc.Top);
                g.RotateTransform(90f);
                rc = new RectangleF(0, 0, rc.Height, rc.Width);
            }
            using (Font font = CreateFont())
            using (StringFormat sf = CreateFormat())
            {
                if (m_TextShadow.Visible)
                {
                    RectangleF rcShadow = rc;
                    // Down and to the right on the canvas, also in the turned box of vertical text.
                    rcShadow.Offset(CNoteShadow.SHADOW_OFFSET, bVertical ? -CNoteShadow.SHADOW_OFFSET : CNoteShadow.SHADOW_OFFSET);
                    using (Brush brShadow = new SolidBrush(CNoteShadow.SHADOW_COLOR))
                    {
                        g.DrawString(m_strText, font, brShadow, rcShadow, sf);
                    }
                }
                using (Brush br = new SolidBrush(m_clrColor))
                {
                    g.DrawString(m_strText, font, br, rc, sf);
                }
            }
            g.Restore(state);
        }

        internal XmlElement ToXml(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("text");
            e.SetAttribute("font", m_fontFamily.Name);
            e.SetAttribute("size", m_fFontSize.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("bold", m_bBold.ToString());
            e.SetAttribute("italic", m_bItalic.ToString());
            e.SetAttribute("underline", m_bUnderline.ToString());
            CNoteObject.SetColor(e, "color", m_clrColor);
            e.SetAttribute("align", m_Alignment.ToString());
            e.SetAttribute("shadow", m_TextShadow.Visible.ToString());
            e.InnerText = m_strText ?? "";
            return e;
        }

        /// <summary>
        /// A font that is not installed is replaced by the generic sans serif one and reported to
        /// the project (IProjectOp.SetLoadProjectFontMissing).
        /// </summary>
        internal void ReadXml(XmlElement e)
        {
            string strFont = e.GetAttribute("font");
            m_fontFamily = FontFamily.GenericSansSerif;
            if (strFont != "" && strFont != m_fontFamily.Name)
            {
                bool bFound = false;
                foreach (FontFamily ff in FontFamily.Families)
                {
                    if (ff.Name == strFont)
                    {
                        m_fontFamily = ff;
                        bFound = true;
                        break;
                    }
                }
                if (!bFound && BaseEditWnd.m_IProject != null)
                    BaseEditWnd.m_IProject.SetLoadProjectFontMissing();
            }
            m_fFontSize = CNoteObject.GetFloat(e, "size", DEFAULT_FONT_SIZE);
            m_bBold = CNoteObject.GetBool(e, "bold", false);
            m_bItalic = CNoteObject.GetBool(e, "italic", false);
            m_bUnderline = CNoteObject.GetBool(e, "underline", false);
            m_clrColor = CNoteObject.GetColor(e, "color", Color.Black);
            StringAlignment align;
            m_Alignment = System.Enum.TryParse(e.GetAttribute("align"), out align) ? align : StringAlignment.Near;
            m_TextShadow.Visible = CNoteObject.GetBool(e, "shadow", false);
            m_strText = e.InnerText;
        }
    }
}
