using System.Windows.Forms;
using NoteEditEngine.Notes;

namespace Editor
{
}
