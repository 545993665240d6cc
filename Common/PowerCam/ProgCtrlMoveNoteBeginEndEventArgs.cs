using System;

namespace PowerCam
{
    /// <summary>
    /// Raised when a note's whole begin/end range is dragged on the progress control.
    /// </summary>
    public class ProgCtrlMoveNoteBeginEndEventArgs : EventArgs
    {
        public int NoteBeginValue;
        public int NoteEndValue;

        public ProgCtrlMoveNoteBeginEndEventArgs(int nNoteBegin, int nNoteEnd)
        {
            NoteBeginValue = nNoteBegin;
            NoteEndValue = nNoteEnd;
        }
    }
}
