using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BasicUtility
{
    public class FSUtility
    {
        public static Rectangle ComputeFitRect(Rectangle p0, int p1, int p2) { throw new NotImplementedException(); }
        public static void DrawNineGrid(Graphics p0, Rectangle p1, Bitmap p2, int p3, int p4, int p5, int p6) { throw new NotImplementedException(); }
        public static Bitmap LoadImageByDpi(string p0) { throw new NotImplementedException(); }
        public static Image LoadUnlockedBitmap(string p0) { throw new NotImplementedException(); }
        public static int ScaleX_ByDpi(int p0) { throw new NotImplementedException(); }
        public static int ScaleY_ByDpi(int p0) { throw new NotImplementedException(); }
    }
}
