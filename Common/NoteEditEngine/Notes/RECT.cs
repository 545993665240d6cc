using System.Drawing;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// A note's rectangle in slide canvas pixels, edges as in a Win32 RECT (right and bottom
    /// exclusive). A value type, so assigning one note's rectangle to another copies it.
    /// </summary>
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        internal Rectangle ToRectangle()
        {
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        internal static RECT FromRectangle(Rectangle rc)
        {
            RECT r;
            r.left = rc.Left;
            r.top = rc.Top;
            r.right = rc.Right;
            r.bottom = rc.Bottom;
            return r;
        }
    }
}
