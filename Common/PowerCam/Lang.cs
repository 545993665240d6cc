using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class Lang
    {
        public static void Init(string p0) { throw new NotImplementedException(); }
        public static void FormCultureLanguage(Form p0) { throw new NotImplementedException(); }
        public static string GetResource(string p0, string p1, string p2) { throw new NotImplementedException(); }
    }
}
