using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CWaveTrack
    {
        public void Add(PowerCam.FsWaveSegment p0, int p1, int p2, int p3, int p4, int p5, short[] p6, string p7, int p8, int p9, int p10) { throw new NotImplementedException(); }
        public int Count;
        public CWaveTrack(Panel p0) { throw new NotImplementedException(); }
        public void DeSelectAll() { throw new NotImplementedException(); }
        public int getItemIndex(int p0) { throw new NotImplementedException(); }
        public PowerCam.FsWaveSegment GetWaveSegBySegIndex(int p0) { throw new NotImplementedException(); }
        public bool m_bSelected;
        public List<PowerCam.FsWaveSegment> m_Item;
        public int MaxSegIndex;
        public Panel Parent;
        public void Remove(int p0) { throw new NotImplementedException(); }
        public void RemoveAll() { throw new NotImplementedException(); }
        public void SelectSeg(int p0, bool p1, bool p2) { throw new NotImplementedException(); }
        public void ShiftPos(int p0, int p1) { throw new NotImplementedException(); }
        public void SwitchSlide(int p0) { throw new NotImplementedException(); }
    }
}
