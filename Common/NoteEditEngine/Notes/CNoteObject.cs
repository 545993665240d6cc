using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// The kinds of note. The name of each value is the note's type in the project XML and its key
    /// under "NoteEditor" in res.xml.
    /// </summary>
    public enum TypeOfNote
    {
        Rect,
        Text,
        TextVertical,
        Line,
        Arrow,
        Circle,
        Mosaic,
        RoundedRect,
        RectCallout,
        RoundedRectCallout,
        EllipseCallout,
        RightArrow,
        DownArrow,
        FreeForm,
        HighLighter,
        Pen,
        Triangle,
        Diamond,
        Pentagon,
        Hexagon,
        Bezier,
        EllipseArc,
        Image,
        Group,
        FsGrid,
        TeacherGrid,
        FsPlayer,
    }

    /// <summary>
    /// A note (annotation object) drawn over the video. Its rectangle is in slide canvas pixels
    /// (NoteEditUtility.nSlideCanvasWidth x nSlideCanvasHeight); its start and end are source
    /// times in ms, shown over [start, end).
    /// </summary>
    public abstract class CNoteObject
    {
        internal const string XML_OBJECT = "object";

        /// <summary>
        /// Decides whether notes may be moved in the theme modes (frmEditor).
        /// </summary>
        public static IModeChecker m_pIModeChecker;

        public TypeOfNote m_type;
        public RECT m_rcRect;
        public int m_nStartTime;
        public int m_nEndTime;
        public bool m_bPauseVideo;
        public bool m_bSelected;
        public bool m_bVisible = true;
        public TypeOfNoteAni m_StartAni;
        public TypeOfNoteAni m_EndAni;
        public string m_strAlias = "";

        internal Rectangle Bounds
        {
            get { return m_rcRect.ToRectangle(); }
        }

        /// <summary>
        /// A deep copy: changing the copy never changes this note.
        /// </summary>
        public CNoteObject Duplicate()
        {
            return Clone();
        }

        /// <summary>
        /// Cuts the note at nPos. bKeepBefore keeps the part before nPos (the note now ends there),
        /// otherwise the part after it (the note now starts there). The cut side loses its
        /// animation, since the note no longer enters or leaves there on its own.
        /// </summary>
        public void SplitTrim(int nPos, bool bKeepBefore)
        {
            if (bKeepBefore)
            {
                m_nEndTime = nPos;
                m_EndAni = TypeOfNoteAni.NO_ANI_TYPE;
            }
            else
            {
                m_nStartTime = nPos;
                m_StartAni = TypeOfNoteAni.NO_ANI_TYPE;
            }
        }

        /// <summary>
        /// In the theme preview a theme note keeps its place unless the location may be changed.
        /// </summary>
        internal bool IsMovable()
        {
            if (m_pIModeChecker == null || !m_pIModeChecker.IsEverCamThemeModifiedMode())
                return true;
            return m_pIModeChecker.IsEverCamThemeModifiedLocationMode();
        }

        /// <summary>
        /// A member-wise copy; kinds holding lists or objects override it to copy those too.
        /// </summary>
        internal virtual CNoteObject Clone()
        {
            return (CNoteObject)MemberwiseClone();
        }

        /// <summary>
        /// Draws the note in canvas coordinates (the caller sets the transform to the display).
        /// </summary>
        internal abstract void Draw(Graphics g);

        internal virtual bool HitTest(PointF pt, float fTolerance)
        {
            RectangleF rc = Bounds;
            rc.Inflate(fTolerance, fTolerance);
            return rc.Contains(pt);
        }

        internal virtual void Offset(int dx, int dy)
        {
            m_rcRect.left += dx;
            m_rcRect.right += dx;
            m_rcRect.top += dy;
            m_rcRect.bottom += dy;
        }

        internal virtual void SetRect(Rectangle rc)
        {
            m_rcRect = RECT.FromRectangle(rc);
        }

        /// <summary>
        /// Writes what the kind adds to the common attributes.
        /// </summary>
        internal abstract void WriteXml(XmlDocument doc, XmlElement e, bool bForPlayer, bool bWithSelection);

        internal abstract void ReadXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection);

        /// <summary>
        /// A new note of the kind, with that kind's default look.
        /// </summary>
        internal static CNoteObject Create(TypeOfNote type)
        {
            CNoteObject note;
            switch (type)
            {
                case TypeOfNote.Line:
                case TypeOfNote.Arrow:
                case TypeOfNote.FreeForm:
                case TypeOfNote.HighLighter:
                case TypeOfNote.Pen:
                case TypeOfNote.Bezier:
                case TypeOfNote.EllipseArc:
                    note = new CNoteMultiPos(type);
                    break;
                case TypeOfNote.Image:
                    note = new CNoteImage();
                    break;
                case TypeOfNote.Group:
                    note = new CNoteGroup();
                    break;
                case TypeOfNote.FsGrid:
                    note = new CNoteFsGrid();
                    break;
                case TypeOfNote.TeacherGrid:
                    note = new CNoteTeacherGrid();
                    break;
                case TypeOfNote.FsPlayer:
                    note = new CNoteFsPlayer();
                    break;
                default:
                    note = new CNoteShape(type);
                    break;
            }
            return note;
        }

        internal XmlElement ToXml(XmlDocument doc, bool bForPlayer, bool bWithSelection)
        {
            XmlElement e = doc.CreateElement(XML_OBJECT);
            e.SetAttribute("type", m_type.ToString());
            e.SetAttribute("alias", m_strAlias ?? "");
            SetInt(e, "start", m_nStartTime);
            SetInt(e, "end", m_nEndTime);
            e.SetAttribute("pause", m_bPauseVideo.ToString());
            e.SetAttribute("visible", m_bVisible.ToString());
            e.SetAttribute("startAni", m_StartAni.ToString());
            e.SetAttribute("endAni", m_EndAni.ToString());
            SetInt(e, "left", m_rcRect.left);
            SetInt(e, "top", m_rcRect.top);
            SetInt(e, "right", m_rcRect.right);
            SetInt(e, "bottom", m_rcRect.bottom);
            if (bWithSelection)
                e.SetAttribute("selected", m_bSelected.ToString());
            WriteXml(doc, e, bForPlayer, bWithSelection);
            return e;
        }

        /// <summary>
        /// The note an "object" element describes, or null for an unknown type.
        /// </summary>
        internal static CNoteObject FromXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection)
        {
            TypeOfNote type;
            if (!Enum.TryParse(e.GetAttribute("type"), out type) || !Enum.IsDefined(typeof(TypeOfNote), type))
                return null;
            CNoteObject note = Create(type);
            note.m_strAlias = e.GetAttribute("alias");
            note.m_nStartTime = GetInt(e, "start", 0);
            note.m_nEndTime = GetInt(e, "end", 0);
            note.m_bPauseVideo = GetBool(e, "pause", false);
            note.m_bVisible = GetBool(e, "visible", true);
            note.m_StartAni = GetAni(e, "startAni");
            note.m_EndAni = GetAni(e, "endAni");
            note.m_rcRect.left = GetInt(e, "left", 0);
            note.m_rcRect.top = GetInt(e, "top", 0);
            note.m_rcRect.right = GetInt(e, "right", 0);
            note.m_rcRect.bottom = GetInt(e, "bottom", 0);
            note.m_bSelected = bWithSelection && GetBool(e, "selected", false);
            note.ReadXml(e, strFsRefPath, strImgRefPath, bWithSelection);
            return note;
        }

        private static TypeOfNoteAni GetAni(XmlElement e, string strName)
        {
            TypeOfNoteAni ani;
            if (Enum.TryParse(e.GetAttribute(strName), out ani))
                return ani;
            return TypeOfNoteAni.NO_ANI_TYPE;
        }

        internal static void SetInt(XmlElement e, string strName, int nValue)
        {
            e.SetAttribute(strName, nValue.ToString(CultureInfo.InvariantCulture));
        }

        internal static int GetInt(XmlElement e, string strName, int nDefault)
        {
            int n;
            if (int.TryParse(e.GetAttribute(strName), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return n;
            return nDefault;
        }

        internal static float GetFloat(XmlElement e, string strName, float fDefault)
        {
            float f;
            if (float.TryParse(e.GetAttribute(strName), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                return f;
            return fDefault;
        }

        internal static bool GetBool(XmlElement e, string strName, bool bDefault)
        {
            bool b;
            if (bool.TryParse(e.GetAttribute(strName), out b))
                return b;
            return bDefault;
        }

        internal static void SetColor(XmlElement e, string strName, Color clr)
        {
            SetInt(e, strName, clr.ToArgb());
        }

        internal static Color GetColor(XmlElement e, string strName, Color clrDefault)
        {
            if (!e.HasAttribute(strName))
                return clrDefault;
            return Color.FromArgb(GetInt(e, strName, clrDefault.ToArgb()));
        }
    }
}
