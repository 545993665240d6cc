using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProjectFileInfo
    {
        public int nFsHeight;
        public int nFsWidth;
        public int nMediaSrcPos;
        public int nMediaSrcPosEnd;
        public int nSrcPos;
        public int nSrcPosEnd;
        public int nVideoHeight;
        public int nVideoSrcPos;
        public int nVideoSrcPosEnd;
        public int nVideoWidth;
        public ProjectFileInfo(PowerCam.ProjectFileInfo p0) { throw new NotImplementedException(); }
        public string strCursorPath;
        public string strFsPath;
        public string strVideoPath;
    }
}
