using System;

namespace PowerCam
{
    /// <summary>
    /// One media piece of the project. [nSrcPos, nSrcPosEnd) is its range on the project
    /// timeline (ms). strFsPath (screen video with its audio), strVideoPath (camera video) and
    /// strCursorPath are file names inside the project folder; the two videos may be empty
    /// strings, never null. nMediaSrcPos is where the range starts inside strFsPath and
    /// nVideoSrcPos inside strVideoPath; a piece that plays its whole media keeps 0/0 in both
    /// pairs, a piece cut out of a longer media keeps -1 in nMediaSrcPosEnd/nVideoSrcPosEnd
    /// (see ProjectFsp.AdjustPosForSplit).
    /// </summary>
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
        public string strCursorPath = "";
        public string strFsPath = "";
        public string strVideoPath = "";

        public ProjectFileInfo()
        {
        }

        public ProjectFileInfo(ProjectFileInfo info)
        {
            nFsHeight = info.nFsHeight;
            nFsWidth = info.nFsWidth;
            nMediaSrcPos = info.nMediaSrcPos;
            nMediaSrcPosEnd = info.nMediaSrcPosEnd;
            nSrcPos = info.nSrcPos;
            nSrcPosEnd = info.nSrcPosEnd;
            nVideoHeight = info.nVideoHeight;
            nVideoSrcPos = info.nVideoSrcPos;
            nVideoSrcPosEnd = info.nVideoSrcPosEnd;
            nVideoWidth = info.nVideoWidth;
            strCursorPath = info.strCursorPath;
            strFsPath = info.strFsPath;
            strVideoPath = info.strVideoPath;
        }
    }
}
