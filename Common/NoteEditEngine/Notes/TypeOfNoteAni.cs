namespace NoteEditEngine.Notes
{
    /// <summary>
    /// How a note enters (CNoteObject.m_StartAni) or leaves (m_EndAni) the video. The player plays
    /// the animation; the editor only stores it.
    /// </summary>
    public enum TypeOfNoteAni
    {
        NO_ANI_TYPE,
        FADE_ANI_TYPE,
        WIPE_ANI_TYPE,
        FLY_ANI_TYPE,
    }
}
