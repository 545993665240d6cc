using System;

namespace PowerCam
{
    /// <summary>
    /// Asks the handler whether a zoom being drawn may end now; the handler sets bCan.
    /// </summary>
    public class CheckCanEndZoomEventArgs : EventArgs
    {
        public bool bCan = true;
    }
}
