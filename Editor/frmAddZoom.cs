/*
 * A layered, borderless window that inherits all its behaviour from frmBaseLayerWnd.
 */
using System.ComponentModel;
using PowerCam;

namespace Editor
{
    class frmAddZoom : frmBaseLayerWnd
    {
        public frmAddZoom()
        {
        }
    }
}
