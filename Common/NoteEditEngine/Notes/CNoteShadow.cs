using System.Drawing;

namespace NoteEditEngine.Notes
{
    /// <summary>
    /// The drop shadow of a note's text: a half transparent black copy drawn a little down and
    /// to the right.
    /// </summary>
    public class CNoteShadow
    {
        internal const int SHADOW_OFFSET = 2;
        internal static readonly Color SHADOW_COLOR = Color.FromArgb(128, 0, 0, 0);

        public bool Visible;

        internal CNoteShadow Clone()
        {
            return (CNoteShadow)MemberwiseClone();
        }
    }
}
