namespace NoteEditEngine
{
    /// <summary>
    /// Takes an undo snapshot; the note engine calls it just before it changes notes.
    /// </summary>
    public interface IUndoMgr
    {
        void CheckInUndo(int nType, object extraInfo = null);
    }
}
