using System;

namespace PowerCam
{
    /// <summary>
    /// Raised by the progress control when the zoom at a position is to be deleted.
    /// </summary>
    public class DeleteZoomPosEventArgs : EventArgs
    {
        public int DeletePos;

        public DeleteZoomPosEventArgs(int nDeletePos)
        {
            DeletePos = nDeletePos;
        }
    }
}
