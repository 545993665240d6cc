using System;

namespace PowerCam
{
    /// <summary>
    /// Raised when a note's begin or end handle on the progress control is dropped.
    /// </summary>
    public class ProgCtrlModifyNoteBeginEndEventArgs : EventArgs
    {
        public int Value;
        public bool IsNoteBegin;

        public ProgCtrlModifyNoteBeginEndEventArgs(int nValue, bool bIsNoteBegin)
        {
            Value = nValue;
            IsNoteBegin = bIsNoteBegin;
        }
    }
}
