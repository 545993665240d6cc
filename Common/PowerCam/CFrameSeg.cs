using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CFrameSeg
    {
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nSrcPos;
        public int m_nSrcPosEnd;
    }
}
