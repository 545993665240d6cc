using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// Notes moved, sized and timed as one. The children keep canvas coordinates; the group's
    /// rectangle encloses them.
    /// </summary>
    public class CNoteGroup : CNoteObject
    {
        internal List<CNoteObject> m_listChild = new List<CNoteObject>();

        public CNoteGroup()
        {
            m_type = TypeOfNote.Group;
        }

        internal override CNoteObject Clone()
        {
            CNoteGroup copy = (CNoteGroup)base.Clone();
            copy.m_listChild = new List<CNoteObject>();
            foreach (CNoteObject child in m_listChild)
                copy.m_listChild.Add(child.Duplicate());
            return copy;
        }

        internal override void Draw(Graphics g)
        {
            foreach (CNoteObject child in m_listChild)
                child.Draw(g);
        }

        internal override bool HitTest(PointF pt, float fTolerance)
        {
            foreach (CNoteObject child in m_listChild)
            {
                if (child.HitTest(pt, fTolerance))
                    return true;
            }
            return false;
        }

        internal override void Offset(int dx, int dy)
        {
            base.Offset(dx, dy);
            foreach (CNoteObject child in m_listChild)
                child.Offset(dx, dy);
        }

        /// <summary>
        /// Each child is stretched with the group, keeping its place within it.
        /// </summary>
        internal override void SetRect(Rectangle rc)
        {
            Rectangle rcOld = Bounds;
            double fx = rcOld.Width > 0 ? (double)rc.Width / rcOld.Width : 1;
            double fy = rcOld.Height > 0 ? (double)rc.Height / rcOld.Height : 1;
            foreach (CNoteObject child in m_listChild)
            {
                Rectangle rcChild = child.Bounds;
                int l = rc.X + (int)Math.Round((rcChild.Left - rcOld.X) * fx);
                int t = rc.Y + (int)Math.Round((rcChild.Top - rcOld.Y) * fy);
                int r = rc.X + (int)Math.Round((rcChild.Right - rcOld.X) * fx);
                int b = rc.Y + (int)Math.Round((rcChild.Bottom - rcOld.Y) * fy);
                child.SetRect(Rectangle.FromLTRB(l, t, r, b));
            }
            base.SetRect(rc);
        }

        internal override void WriteXml(XmlDocument doc, XmlElement e, bool bForPlayer, bool bWithSelection)
        {
            foreach (CNoteObject child in m_listChild)
                e.AppendChild(child.ToXml(doc, bForPlayer, bWithSelection));
        }

        internal override void ReadXml(XmlElement e, string strFsRefPath, string strImgRefPath, bool bWithSelection)
        {
            m_listChild.Clear();
            foreach (XmlNode node in e.ChildNodes)
            {
                XmlElement eChild = node as XmlElement;
                if (eChild == null || eChild.Name != XML_OBJECT)
                    continue;
                CNoteObject child = FromXml(eChild, strFsRefPath, strImgRefPath, bWithSelection);
                if (child != null)
                    m_listChild.Add(child);
            }
        }
    }
}
