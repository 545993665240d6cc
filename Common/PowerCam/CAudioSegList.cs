using System;
using System.Collections.Generic;

namespace PowerCam
{
    /// <summary>
    /// The audio pieces of one track of the advanced editor. The play-list builder looks pieces
    /// up by timeline position and stops at the first piece starting after a position, so after
    /// Optimize the pieces are ordered by m_nPos.
    /// </summary>
    public class CAudioSegList
    {
        public List<CAudioSeg> m_Item = new List<CAudioSeg>();

        public int Count
        {
            get { return m_Item.Count; }
        }

        /// <summary>
        /// Adds a piece. The advanced editor also passes the track index and two -1 values; a
        /// piece of this list does not keep them, since the list itself is the track.
        /// </summary>
        public void Add(int nPos, int nPosEnd, int nFileIndex, int nSrcPos, int nSrcPosEnd, int nVolPercent, int nTrackIndex, int nExtra1, int nExtra2)
        {
            CAudioSeg seg = new CAudioSeg();
            seg.m_nPos = nPos;
            seg.m_nPosEnd = nPosEnd;
            seg.m_nFileIndex = nFileIndex;
            seg.m_nSrcPos = nSrcPos;
            seg.m_nSrcPosEnd = nSrcPosEnd;
            seg.m_nVolPercent = nVolPercent;
            m_Item.Add(seg);
        }

        /// <summary>
        /// Drops empty pieces (they can never hold a position) and orders the rest by timeline
        /// position; pieces starting at the same position keep their order of adding.
        /// </summary>
        public void Optimize()
        {
            List<CAudioSeg> listSorted = new List<CAudioSeg>();
            foreach (CAudioSeg seg in m_Item)
            {
                if (seg.m_nPosEnd <= seg.m_nPos)
                    continue;
                // Insert after every piece that starts at or before this one (stable order).
                int i = listSorted.Count;
                while (i > 0 && listSorted[i - 1].m_nPos > seg.m_nPos)
                    i--;
                listSorted.Insert(i, seg);
            }
            m_Item.Clear();
            m_Item.AddRange(listSorted);
        }
    }
}
