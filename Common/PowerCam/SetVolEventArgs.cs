using System;

namespace PowerCam
{
    /// <summary>
    /// The volume chosen in frmSetVol, in percent. The handler sets bWantCloseForm to have the
    /// dialog close with OK, and bHandled once it has applied the volume.
    /// </summary>
    public class SetVolEventArgs : EventArgs
    {
        public int Vol;
        public int InitVol;
        public bool ApplyAll;
        public bool bWantCloseForm;
        public bool bHandled;
    }
}
