using System.Drawing;

namespace AdvEditor.Properties
{
    /// <summary>
    /// The toolbar images of the advanced editor; the maker's images are not to be had, so each
    /// is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Undo { get { return Blank(); } }
        internal static Bitmap Redo { get { return Blank(); } }
        internal static Bitmap Save { get { return Blank(); } }
        internal static Bitmap Exit { get { return Blank(); } }
        internal static Bitmap zoom_in { get { return Blank(); } }
        internal static Bitmap zoom_out { get { return Blank(); } }
        internal static Bitmap VolUp { get { return Blank(); } }
        internal static Bitmap VolDown { get { return Blank(); } }
        internal static Bitmap RecAudio { get { return Blank(); } }
        internal static Bitmap ImportAudio { get { return Blank(); } }

        private static Bitmap Blank()
        {
            return new Bitmap(24, 24);
        }
    }
}
