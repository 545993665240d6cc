using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FspIndex
    {
        public int Pos;
        public string PosEnd;
        public string RecDate;
        public string Title;
        public string Url;
    }
}
