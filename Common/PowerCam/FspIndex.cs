using System;

namespace PowerCam
{
    /// <summary>
    /// One index (slide) of project.fsp. Pos is the start in ms on the project timeline (-1 for
    /// a row without media, such as a web page); PosEnd is its end as a string, as the editor's
    /// list keeps it.
    /// </summary>
    public class FspIndex
    {
        public int Pos;
        public string PosEnd = "";
        public string RecDate = "";
        public string Title = "";
        public string Url = "";
    }
}
