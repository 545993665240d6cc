using System;
using System.Drawing;

namespace NoteEditEngine
{
    /// <summary>
    /// Paints the video frames that theme grids show: the screen recording into a device
    /// context (CNoteFsGrid), the camera video into a rectangle (CNoteTeacherGrid). DrawVideo
    /// answers false when there is no frame.
    /// </summary>
    public interface IFramePainter
    {
        void DrawFs(IntPtr hdc);
        bool DrawVideo(Graphics gDst, int nX, int nY, int nWidth, int nHeight);
    }
}
