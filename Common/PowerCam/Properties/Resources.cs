using System.Drawing;

namespace PowerCam.Properties
{
    /// <summary>
    /// The program icon of the editors; the maker's icon is not to be had, so the system's
    /// application icon stands in as a placeholder.
    /// </summary>
    public static class Resources
    {
        public static Icon e10 { get { return SystemIcons.Application; } }
    }
}
