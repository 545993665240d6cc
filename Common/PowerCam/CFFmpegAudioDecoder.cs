using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CFFmpegAudioDecoder
    {
        public int GetDurationMs() { throw new NotImplementedException(); }
        public int GetProgress() { throw new NotImplementedException(); }
        public void Start(string p0, string p1) { throw new NotImplementedException(); }
    }
}
