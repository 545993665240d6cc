using System.Drawing;

namespace BasicUtility.Properties
{
    /// <summary>
    /// The button skin images that the editor draws its nine-grid buttons from. The maker's images
    /// are not to be had: each is a blank placeholder of the same use.
    /// </summary>
    public static class Resources
    {
        public static Bitmap normal { get { return Blank(); } }
        public static Bitmap hover { get { return Blank(); } }
        public static Bitmap press { get { return Blank(); } }
        public static Bitmap disable { get { return Blank(); } }

        private static Bitmap Blank()
        {
            return new Bitmap(24, 24);
        }
    }
}
