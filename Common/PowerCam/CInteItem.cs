using System;

namespace PowerCam
{
    /// <summary>
    /// One entry of the interactive index (inteIndex.txt): its time m_nPos (ms), the time the next
    /// entry starts (or the project's end) m_nPosEnd, and m_nPosShift, the time on the editor's
    /// 100 ms slide grid where the entry splits the slides. An entry with m_nPos -1 stands for
    /// "no entry" in the lists CInteList hands out and takes.
    /// </summary>
    public class CInteItem
    {
        public bool m_bSelected;
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nPosShift;
        public string m_strTitle = "";
    }
}
