using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public static class FsPlayState
    {
        public const int Exit = 0;
        public const int Play = 0;
    }
}
