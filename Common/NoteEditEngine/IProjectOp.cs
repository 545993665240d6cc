using System.Drawing;

namespace NoteEditEngine
{
    /// <summary>
    /// What the note engine asks of the project that hosts it (frmEditor).
    /// </summary>
    public interface IProjectOp
    {
        void SetProjectDirty();
        void SetLoadProjectFontMissing();
        void SetLoadProjectImageMissing();
        string GetWorkingPath();
        string GetGlobalFsPath();
        bool SelectVideoToImport(ref string strVideoName, ref int nVideoWidth, ref int nVideoHeight, ref int nVideoDuration, ref Bitmap bmpThumb, ref string strOriginalVideoName);
        bool CanAddVideo();
        bool CanAddImage();
        bool CheckProjectCompatible(string strProjectVer);
    }
}
