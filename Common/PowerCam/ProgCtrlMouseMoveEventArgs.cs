using System;

namespace PowerCam
{
    /// <summary>
    /// The position under the mouse on a progress control, as a fraction of its length.
    /// </summary>
    public class ProgCtrlMouseMoveEventArgs : EventArgs
    {
        public float HoverValue;

        public ProgCtrlMouseMoveEventArgs(float fHoverValue)
        {
            HoverValue = fHoverValue;
        }
    }
}
