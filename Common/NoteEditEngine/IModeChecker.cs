namespace NoteEditEngine
{
    /// <summary>
    /// Which editing mode the host is in; the note engine limits what may be changed by it.
    /// </summary>
    public interface IModeChecker
    {
        bool IsThemeEditMode();
        bool IsMediaEditMode();
        bool IsMainEditMode();
        bool IsEverCamThemeModifiedMode();
        bool IsEverCamThemeModifiedLocationMode();
    }
}
