using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PLAYERLib
{
    public enum MpcPlayStateConstants
    {
        mpcpsOpening,
        mpcpsPlaying,
    }
}
