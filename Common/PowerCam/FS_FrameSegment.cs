using System;
using System.Runtime.InteropServices;

namespace PowerCam
{
    /// <summary>
    /// One piece of the play list handed to the player and the media engine: the output span
    /// [pos, posEnd) plays the source span [srcPos, srcPosEnd). A piece whose srcPos equals
    /// srcPosEnd holds one source moment (a frozen frame) for its whole length. isBeginOfSlide is
    /// 1 on the first piece of a slide. The layout is sequential, so an array of these is the raw
    /// buffer the native side reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FS_FrameSegment
    {
        public uint pos;
        public uint posEnd;
        public uint srcPos;
        public uint srcPosEnd;
        public int isBeginOfSlide;

        /// <summary>
        /// The struct as raw bytes, in the same layout as the native record.
        /// </summary>
        public byte[] getBytes()
        {
            int nSize = Marshal.SizeOf(typeof(FS_FrameSegment));
            byte[] bytes = new byte[nSize];
            IntPtr ptr = Marshal.AllocHGlobal(nSize);
            try
            {
                Marshal.StructureToPtr(this, ptr, false);
                Marshal.Copy(ptr, bytes, 0, nSize);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return bytes;
        }
    }
}
