using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class WinApi
    {
        public static void DeleteObject(IntPtr p0) { throw new NotImplementedException(); }
        public static void DwmSetWindowAttribute(IntPtr p0, int p1, ref int p2, int p3) { throw new NotImplementedException(); }
        public static void EnableMenuItem(IntPtr p0, uint p1, uint p2) { throw new NotImplementedException(); }
        public static IntPtr GetSystemMenu(IntPtr p0, bool p1) { throw new NotImplementedException(); }
        public static int GetWindowLong(IntPtr p0, int p1) { throw new NotImplementedException(); }
        public static int GWL_STYLE;
        public static void SendMessage(IntPtr p0, uint p1, IntPtr p2, IntPtr p3) { throw new NotImplementedException(); }
        public static int SetWindowLong(IntPtr p0, int p1, int p2) { throw new NotImplementedException(); }
    }
}
