using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class frmSetPos : Form
    {
        public int MaxTimespan;
        public int Timespan;
        public event EventHandler<PowerCam.SetPosEventArgs> TimespanChanged;
    }
}
