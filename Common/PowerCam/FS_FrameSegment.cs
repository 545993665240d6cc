using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public struct FS_FrameSegment
    {
        public byte[] getBytes() { throw new NotImplementedException(); }
        public int isBeginOfSlide;
        public uint pos;
        public uint posEnd;
        public uint srcPos;
        public uint srcPosEnd;
    }
}
