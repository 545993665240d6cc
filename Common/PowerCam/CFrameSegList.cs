using System;
using System.Collections.Generic;

namespace PowerCam
{
    /// <summary>
    /// The video pieces of the advanced editor's timeline, in timeline order.
    /// </summary>
    public class CFrameSegList
    {
        public List<CFrameSeg> m_Item = new List<CFrameSeg>();

        public int Count
        {
            get { return m_Item.Count; }
        }

        public void Add(int nPos, int nPosEnd, int nSrcPos, int nSrcPosEnd)
        {
            CFrameSeg seg = new CFrameSeg();
            seg.m_nPos = nPos;
            seg.m_nPosEnd = nPosEnd;
            seg.m_nSrcPos = nSrcPos;
            seg.m_nSrcPosEnd = nSrcPosEnd;
            m_Item.Add(seg);
        }
    }
}
