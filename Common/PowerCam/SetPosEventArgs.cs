using System;

namespace PowerCam
{
    /// <summary>
    /// A position to seek to, in ms.
    /// </summary>
    public class SetPosEventArgs : EventArgs
    {
        public int SeekPos;

        public SetPosEventArgs(int nSeekPos)
        {
            SeekPos = nSeekPos;
        }
    }
}
