using System;

namespace PowerCam
{
    /// <summary>
    /// Raised by the progress control when a zoom's duration is dragged to a new end.
    /// </summary>
    public class AdjustZoomDurationEventArgs : EventArgs
    {
        public int AdjustPos;

        public AdjustZoomDurationEventArgs(int nAdjustPos)
        {
            AdjustPos = nAdjustPos;
        }
    }
}
