/*
 * Three exit kinds, add, modify and delete, with explicit values 0, 1 and 2.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NoteEditEngine.Network;
using NoteEditEngine.Interaction;
using NoteEditEngine.SubForm;
using BasicUtility;

namespace Editor
{
    public enum frmQuizExitType
    {
        Add = 0,
        Modify = 1,
        Delete = 2,
      }
}
