using System;

namespace PowerCam
{
    /// <summary>
    /// Raised by the quiz editor when the quiz position type changes: placed by direction (nDirection) or freely (bByDirection false, nDirection -1).
    /// </summary>
    public class SwitchQuizPosEventArgs : EventArgs
    {
        public bool bByDirection;
        public int nDirection;

        public SwitchQuizPosEventArgs(bool bDirection, int nDir)
        {
            bByDirection = bDirection;
            nDirection = nDir;
        }
    }
}
