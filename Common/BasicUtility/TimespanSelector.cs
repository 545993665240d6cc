using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BasicUtility
{
    public class TimespanSelector : UserControl
    {
        public int ChangeUnit;
        public int Maximum;
        public int Minimum;
        public void SetDisableText() { throw new NotImplementedException(); }
        public void SetSecondsForm() { throw new NotImplementedException(); }
        public int TimespanInMs;
        public event EventHandler ValueChange;
    }
}
