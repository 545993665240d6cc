using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FsRegistry
    {
        public static string GetSetting(string p0, string p1, string p2) { throw new NotImplementedException(); }
        public static void SaveSetting(string p0, string p1, string p2) { throw new NotImplementedException(); }
    }
}
