using System;
using System.Collections.Generic;

namespace PowerCam
{
    /// <summary>
    /// The slides of the advanced editor's timeline, in order. Each slide covers [pos, end) in ms
    /// and starts where the previous one ends; a slide's length may change while editing, and the
    /// later slides then move with it.
    /// </summary>
    public class CSlideList
    {
        private class CSlide
        {
            public int m_nPos;
            public int m_nPosEnd;
        }

        private List<CSlide> m_Item = new List<CSlide>();

        /// <summary>
        /// Appends a slide. strPos and strPosEnd are ms, as the project's index list keeps them; the
        /// title, recording date and URL are not needed on the timeline.
        /// </summary>
        public void Add(string strTitle, string strPos, string strRecDate, string strUrl, string strPosEnd)
        {
            CSlide slide = new CSlide();
            slide.m_nPos = Convert.ToInt32(strPos);
            slide.m_nPosEnd = Convert.ToInt32(strPosEnd);
            m_Item.Add(slide);
        }

        public int Count
        {
            get { return m_Item.Count; }
        }

        /// <summary>
        /// The end of the last slide, in ms; 0 without slides.
        /// </summary>
        public int Duration
        {
            get { return m_Item.Count == 0 ? 0 : m_Item[m_Item.Count - 1].m_nPosEnd; }
        }

        public int GetPos(int nIndex)
        {
            return m_Item[nIndex].m_nPos;
        }

        public int GetEnd(int nIndex)
        {
            return m_Item[nIndex].m_nPosEnd;
        }

        public int GetLen(int nIndex)
        {
            return m_Item[nIndex].m_nPosEnd - m_Item[nIndex].m_nPos;
        }

        /// <summary>
        /// The slide holding nPos: the first one whose end lies after it. Positions before the
        /// first slide give 0, positions at or past the end give the last slide.
        /// </summary>
        public int GetIndex(int nPos)
        {
            for (int i = 0; i < m_Item.Count; ++i)
            {
                if (nPos < m_Item[i].m_nPosEnd)
                    return i;
            }
            return Math.Max(0, m_Item.Count - 1);
        }

        /// <summary>
        /// Sets the length of slide nIndex; the slides after it move by the difference. Example:
        /// slides [0,5000) and [5000,9000), SetLen(0, 6000) gives [0,6000) and [6000,10000).
        /// </summary>
        public void SetLen(int nIndex, int nLen)
        {
            int nDiff = m_Item[nIndex].m_nPos + nLen - m_Item[nIndex].m_nPosEnd;
            m_Item[nIndex].m_nPosEnd += nDiff;
            for (int i = nIndex + 1; i < m_Item.Count; ++i)
            {
                m_Item[i].m_nPos += nDiff;
                m_Item[i].m_nPosEnd += nDiff;
            }
        }

        public void RemoveAll()
        {
            m_Item.Clear();
        }
    }
}
