using System;
using System.Diagnostics;

namespace NoteEditEngine
{
    /// <summary>
    /// The note engine's trace of user actions, written to the trace listeners with a time
    /// stamp.
    /// </summary>
    public class NoteEditLog
    {
        public static void WriteLog(string strMessage)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + strMessage, "NoteEdit");
        }
    }
}
