using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CVideoInfo
    {
        public int DisplayRatioH;
        public int DisplayRatioW;
        public int DurationInMs;
        public int DurationInSec;
        public bool GetInfo(string p0, bool p1) { throw new NotImplementedException(); }
        public float GetNormalizeVideoProgress() { throw new NotImplementedException(); }
        public int Height;
        public bool IsSupportedFormat() { throw new NotImplementedException(); }
        public void NormalizeVideo(string p0) { throw new NotImplementedException(); }
        public int Rotate;
        public int Width;
    }
}
