using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class SubTitleInfo
    {
        public int m_nBeginTime;
        public int m_nDrawEndTime;
        public int m_nEndTime;
        public string m_strText;
        public SubTitleInfo(PowerCam.SubTitleInfo p0) { throw new NotImplementedException(); }
        public SubTitleInfo() { throw new NotImplementedException(); }
        public enum SubTitleType
        {
            SUBTITLE_AT_DOWN,
            SubTitle_Border,
            SubTitle_Transparent,
            SubTitleType_Embedded,
        }
    }
}
