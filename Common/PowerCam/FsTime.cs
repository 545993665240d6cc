using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FsTime
    {
        public static string FormatTimeMs(int p0) { throw new NotImplementedException(); }
        public static int GetMillisec(string p0) { throw new NotImplementedException(); }
        public static int GetMillisec_SRT(string p0) { throw new NotImplementedException(); }
        public static string GetString(int p0, string p1, bool p2, bool p3) { throw new NotImplementedException(); }
        public static string GetTime2(float p0) { throw new NotImplementedException(); }
        public static string GetTime_SRT(float p0) { throw new NotImplementedException(); }
    }
}
