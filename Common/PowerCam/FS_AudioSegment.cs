using System;
using System.Runtime.InteropServices;

namespace PowerCam
{
    /// <summary>
    /// One piece of the audio play list: the output span [pos, posEnd) plays the source span
    /// [srcPos, srcPosEnd) of file fileIndex (-1 is silence) at volPercent (100 is unchanged).
    /// The layout is sequential, so an array of these is the raw buffer the native side reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FS_AudioSegment
    {
        public uint pos;
        public uint posEnd;
        public int fileIndex;
        public uint srcPos;
        public uint srcPosEnd;
        public int volPercent;
    }
}
