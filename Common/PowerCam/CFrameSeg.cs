using System;

namespace PowerCam
{
    /// <summary>
    /// A video piece of the advanced editor's timeline: [m_nPos, m_nPosEnd) shows the source span
    /// [m_nSrcPos, m_nSrcPosEnd); equal source bounds mean a frozen frame.
    /// </summary>
    public class CFrameSeg
    {
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nSrcPos;
        public int m_nSrcPosEnd;
    }
}
