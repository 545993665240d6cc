using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CFrameSegList
    {
        public void Add(int p0, int p1, int p2, int p3) { throw new NotImplementedException(); }
        public int Count;
        public List<PowerCam.CFrameSeg> m_Item;
    }
}
