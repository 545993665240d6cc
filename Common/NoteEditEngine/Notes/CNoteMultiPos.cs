using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// A note drawn through points: line and arrow (two points), freeform, pen and highlighter
    /// strokes (every point of the drag), Bezier curve (four points) and elliptic arc (the two
    /// corners of its ellipse). Its rectangle is the bounding box of the points.
    /// </summary>
    public class CNoteMultiPos : CNoteObject
    {
        internal List<Point> m_listPoint = new List<Point>();
        internal Color m_clrLine;
        internal int m_nLineWidth;

        internal CNoteMultiPos(TypeOfNote type)
        {
            m_type = type;
            if (type == TypeOfNote.HighLighter)
            {
                m_clrLine = Color.FromArgb(128, 255, 255, 0);
                m_nLineWidth = 16;
            }
            else
            {
                m_clrLine = Color.Red;
                m_nLineWidth = 3;
            }
        }

        internal override CNoteObject Clone()
        {
            CNoteMultiPos copy = (CNoteMultiPos)base.Clone();
            copy.m_listPoint = new List<Point>(m_listPoint);
            return copy;
        }

        internal void CopyStyleFrom(CNoteMultiPos src)
        {
            m_clrLine = src.m_clrLine;
            m_nLineWidth = src.m_nLineWidth;
        }

        /// <summary>
        /// Takes the points of a drag and makes the rectangle their bounding box. A Bezier curve
        /// gets its two inner control points from the drag's start and end.
        /// </summary>
        internal void SetPoints(List<Point> listPoint)
        {
            m_listPoint = new List<Point>();
            if (m_type == TypeOfNote.FreeForm || m_type == TypeOfNote.Pen || m_type == TypeOfNote.HighLighter)
            {
                m_listPoint.AddRange(listPoint);
            }
            else
            {
                Point ptBegin = listPoint[0];
                Point ptEnd = listPoint[listPoint.Count - 1];
                m_listPoint.Add(ptBegin);
                if (m_type == TypeOfNote.Bezier)
                {
                    m_listPoint.Add(new Point(ptBegin.X, ptEnd.Y));
                    m_listPoint.Add(new Point(ptEnd.X, ptBegin.Y));
                }
                m_listPoint.Add(ptEnd);
            }
            UpdateRect();
        }

        private void UpdateRect()
        {
            int l = int.MaxValue, t = int.MaxValue, r = int.MinValue, b = int.MinValue;
            foreach (Point pt in m_listPoint)
            {
                l = Math.Min(l, pt.X);
                t = Math.Min(t, pt.Y);
                r = Math.Max(r, pt.X);
                b = Math.Max(b, pt.Y);
            }
            if (m_listPoint.Count > 0)
                m_rcRect = RECT.FromRectangle(Rectangle.FromLTRB(l, t, r, b));
        }

        private GraphicsPath CreatePath()
        {
            GraphicsPath path = new GraphicsPath();
            if (m_listPoint.Count < 2)
                return path;
            switch (m_type)
            {
                case TypeOfNote.Bezier:
                    if (m_listPoint.Count == 4)
                        path.AddBezier(m_listPoint[0], m_listPoint[1], m_listPoint[2], m_listPoint[3]);
                    else
                        path.AddLines(m_listPoint.ToArray());
                    break;
                case TypeOfNote.EllipseArc:
                    {
                        Rectangle rc = Bounds;
                        if (rc.Width > 0 && rc.Height > 0)
                            path.AddArc(rc, 180, 180);
                        else
                            path.AddLines(m_listPoint.ToArray());
                        break;
                    }
                default:
                    path.AddLines(m_listPoint.ToArray());
                    break;
            }
            return path;
        }

        internal override void Draw(Graphics g)
        {
            using (GraphicsPath path = CreatePath())
            using (Pen pen = new Pen(m_clrLine, Math.Max(1, m_nLineWidth)))
            {
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;
                pen.LineJoin = LineJoin.Round;
                if (m_type == TypeOfNote.Arrow)
                    pen.CustomEndCap = new AdjustableArrowCap(4, 4);
                if (path.PointCount > 0)
                    g.DrawPath(pen, path);
            }
        }

        internal override bool HitTest(PointF pt, float fTolerance)
        {
            using (GraphicsPath path = CreatePath())
            using (Pen pen = new Pen(Color.Black, Math.Max(1, m_nLineWidth) + fTolerance * 2))
            {
                return path.PointCount > 0 && path.IsOutlineVisible(pt, pen);
            }
        }

        internal override void Offset(int dx, int dy)
        {
            base.Offset(dx, dy);
            for (int i = 0; i < m_listPoint.Count; i++)
                m_listPoint[i] = new Point(m_listPoint[i].X + dx, m_listPoint[i].Y + dy);
        }

        /// <summary>
        /// Stretches the points from the old rectangle onto the new one.
        /// </summary>
        internal override void SetRect(Rectangle rc)
        {
            Rectangle rcOld = Bounds;
            for (int i = 0; i < m_listPoint.Count; i++)
            {
                Point pt = m_listPoint[i];
                int x = rcOld.Width > 0 ? rc.X + (int)Math.Round((pt.X - rcOld.X) * (double)rc.Width / rcOld.Width) : rc.X;
                int y = rcOld.Height > 0 ? rc.Y + (int)Math.Round((pt.Y - rcOld.Y) * (double)rc.Height / rcOld.Height) : rc.Y;
                m_listPoint[i] = new Point(x, y);
            }
            base.SetRect(rc);
        }

        internal override void WriteXml(XmlDocument doc, XmlElement e, bool bForPlayer, bool bWithSelection)
        {
            SetColor(e, "line", m_clrLine);
            SetInt(e, "lineWidth", m_nLineWidth);
            foreach (Point pt in m_listPoint)
            {
                XmlElement ePt = doc.CreateElement("pt");
                SetInt(ePt, "x", pt.X);
                SetInt(ePt, "y", pt.Y);
                e.AppendChild(ePt);
            }
        }

        internal override void ReadXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection)
        {
            m_clrLine = GetColor(e, "line", m_clrLine);
            m_nLineWidth = GetInt(e, "lineWidth", m_nLineWidth);
            m_listPoint.Clear();
            foreach (XmlNode node in e.ChildNodes)
            {
                XmlElement ePt = node as XmlElement;
                if (ePt != null && ePt.Name == "pt")
                    m_listPoint.Add(new Point(GetInt(ePt, "x", 0), GetInt(ePt, "y", 0)));
            }
        }
    }
}
