using System;

namespace PowerCam
{
    /// <summary>
    /// Raised when the mark-in or mark-out handle of the progress control is dropped; Value is a fraction of the slide length.
    /// </summary>
    public class ProgCtrlModifyMarkInOutEventArgs : EventArgs
    {
        public float Value;
        public bool IsMarkIn;

        public ProgCtrlModifyMarkInOutEventArgs(float fValue, bool bIsMarkIn)
        {
            Value = fValue;
            IsMarkIn = bIsMarkIn;
        }
    }
}
