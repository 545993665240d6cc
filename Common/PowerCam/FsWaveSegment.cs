using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FsWaveSegment : Control
    {
        public void DrawWave() { throw new NotImplementedException(); }
        public int Duration;
        public bool m_bDrag;
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nPreLeft;
        public int m_nPrePos;
        public int m_nPreX;
        public int m_nSegIndex;
        public int m_nSlideIndex;
        public int m_nSrcPos;
        public int m_nSrcPosEnd;
        public int m_nTrackIndex;
        public int m_nVolPercent;
        public short[] m_Samples;
        public string m_strSrcFile;
        public int pos;
        public int posEnd;
        public bool Selected;
        public void SetPosBoth(int p0) { throw new NotImplementedException(); }
    }
}
