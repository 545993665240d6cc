using System;

namespace PowerCam
{
    /// <summary>
    /// Raised when the whole mark-in/mark-out range is dragged; both values are fractions of the slide length.
    /// </summary>
    public class ProgCtrlMoveMarkInOutEventArgs : EventArgs
    {
        public float MarkInValue;
        public float MarkOutValue;

        public ProgCtrlMoveMarkInOutEventArgs(float fMarkIn, float fMarkOut)
        {
            MarkInValue = fMarkIn;
            MarkOutValue = fMarkOut;
        }
    }
}
