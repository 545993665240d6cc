using System;

namespace PowerCam
{
    /// <summary>
    /// An audio piece of one track of the advanced editor: the timeline span [m_nPos, m_nPosEnd)
    /// plays [m_nSrcPos, m_nSrcPosEnd) of source file m_nFileIndex (1-based) at m_nVolPercent.
    /// </summary>
    public class CAudioSeg
    {
        public int m_nFileIndex;
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nSrcPos;
        public int m_nSrcPosEnd;
        public int m_nVolPercent;
    }
}
