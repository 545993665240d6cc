using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CSlideList
    {
        public void Add(string p0, string p1, string p2, string p3, string p4) { throw new NotImplementedException(); }
        public int Count;
        public int Duration;
        public int GetEnd(int p0) { throw new NotImplementedException(); }
        public int GetIndex(int p0) { throw new NotImplementedException(); }
        public int GetLen(int p0) { throw new NotImplementedException(); }
        public int GetPos(int p0) { throw new NotImplementedException(); }
        public void RemoveAll() { throw new NotImplementedException(); }
        public void SetLen(int p0, int p1) { throw new NotImplementedException(); }
    }
}
