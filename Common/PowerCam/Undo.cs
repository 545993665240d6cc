namespace PowerCam
{
    /// <summary>
    /// Kinds of change a note editor reports through IUndoMgr.CheckInUndo before it makes them.
    /// </summary>
    public static class Undo
    {
        /// <summary>
        /// An attribute of a note (time, animation, pause, text, style) is about to change.
        /// </summary>
        public const int undoModifyAttribute = 1;
    }
}
