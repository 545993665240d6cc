using System;
using System.Drawing;

namespace PowerCam
{
    /// <summary>
    /// One zoom point of the project: from nTime (ms, project timeline) the player shows
    /// rcZoomPos of the frame, reaching it in nStartZoomDuration ms. rcZoomPos is a field so that
    /// callers can set its Width/Height in place.
    /// </summary>
    public class ZoomPosInfo
    {
        public int nStartZoomDuration;
        public int nTime;
        public Rectangle rcZoomPos;

        public ZoomPosInfo()
        {
        }

        public ZoomPosInfo(ZoomPosInfo info)
        {
            nStartZoomDuration = info.nStartZoomDuration;
            nTime = info.nTime;
            rcZoomPos = info.rcZoomPos;
        }
    }
}
