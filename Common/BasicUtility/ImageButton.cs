using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BasicUtility
{
    public class ImageButton : Button
    {
        public Bitmap BmpChecked;
        public Bitmap BmpDisable;
        public Bitmap BmpHover;
        public Bitmap BmpNormal;
        public Bitmap BmpPress;
        public bool Checked;
        public bool ClickImageOffset;
        public Bitmap ImageChecked;
        public Bitmap ImageDisable;
        public Bitmap ImageHover;
        public Bitmap ImagePress;
        public void SetNineGridStretch(int p0, int p1, int p2, int p3) { throw new NotImplementedException(); }
        public bool Toggled;
    }
}
