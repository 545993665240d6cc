using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ZoomPosInfo
    {
        public int nStartZoomDuration;
        public int nTime;
        public Rectangle rcZoomPos;
        public ZoomPosInfo(PowerCam.ZoomPosInfo p0) { throw new NotImplementedException(); }
        public ZoomPosInfo() { throw new NotImplementedException(); }
    }
}
