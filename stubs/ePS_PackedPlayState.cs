using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public static class ePS_PackedPlayState
    {
        public const int ePS_Loading = 0;
        public const int ePS_Playing = 0;
    }
}
