using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class SetVolEventArgs : EventArgs
    {
        public bool ApplyAll;
        public bool bHandled;
        public bool bWantCloseForm;
        public int InitVol;
        public int Vol;
    }
}
