using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PLAYERLib_x64
{
    public enum PlayState
    {
        psPlaying,
        psStopped,
        psUnInit,
    }
}
