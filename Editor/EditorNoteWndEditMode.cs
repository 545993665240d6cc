/*
 * Lists the note window's edit modes; Edit_Normal is 0, and the others follow it as 1 to 4.
 */
namespace Editor
{
    public enum EditorNoteWndEditMode
    {
        Edit_Normal = 0,
        Edit_AddZoom,
        Edit_EditZoom,
        View_QuizPos,
        Edit_QuizPos,
    }
}
