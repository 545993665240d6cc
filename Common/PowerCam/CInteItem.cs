using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CInteItem
    {
        public bool m_bSelected;
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nPosShift;
        public string m_strTitle;
    }
}
