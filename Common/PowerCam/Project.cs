using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class Project
    {
        public static bool OpenProject(string p0) { throw new NotImplementedException(); }
    }
}
