using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public struct FS_AudioSegment
    {
        public int fileIndex;
        public uint pos;
        public uint posEnd;
        public uint srcPos;
        public uint srcPosEnd;
        public int volPercent;
    }
}
