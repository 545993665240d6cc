using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CInteList
    {
        public void ClearAll() { throw new NotImplementedException(); }
        public int Count() { throw new NotImplementedException(); }
        public int DelCount() { throw new NotImplementedException(); }
        public void DeletePos(int p0, bool p1) { throw new NotImplementedException(); }
        public void DeSelectAll() { throw new NotImplementedException(); }
        public void GetInteAry(List<PowerCam.CInteItem> p0) { throw new NotImplementedException(); }
        public void GetSelectedInteAry(List<PowerCam.CInteItem> p0) { throw new NotImplementedException(); }
        public void GetSiftedInteAry(List<PowerCam.CInteItem> p0, string p1, int p2) { throw new NotImplementedException(); }
        public void Load(string p0, int p1) { throw new NotImplementedException(); }
        public void LoadAry(List<PowerCam.CInteItem> p0, int p1) { throw new NotImplementedException(); }
        public void Restore() { throw new NotImplementedException(); }
        public void Save(string p0) { throw new NotImplementedException(); }
        public int SelectionCount() { throw new NotImplementedException(); }
    }
}
