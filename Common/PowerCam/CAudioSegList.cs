using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CAudioSegList
    {
        public void Add(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8) { throw new NotImplementedException(); }
        public int Count;
        public List<PowerCam.CAudioSeg> m_Item;
        public void Optimize() { throw new NotImplementedException(); }
    }
}
