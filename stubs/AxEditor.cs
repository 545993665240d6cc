// Stand-in (outside code) for AxFSEDITORLib.AxEditor, the maker's ActiveX editing control that
// frmExtract uses. It is a plain Control, not an AxHost. Split and Append do their work through
// ffmpeg on a worker thread and raise OnSplitFinished / OnAppendFinish when it is over (through
// the message loop once the control has a window), whether it worked or not.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PowerCam;

namespace AxFSEDITORLib
{
    public class AxEditor : Control, ISupportInitialize
    {
        private bool m_bInitializing;
        private volatile int m_nSplitFrameTime;

        public event EventHandler OnAppendFinish;
        public event EventHandler OnSplitFinished;

        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
            m_bInitializing = true;
        }

        public void EndInit()
        {
            m_bInitializing = false;
        }

        /// <summary>
        /// The end (ms) of the last piece Split has written; 0 before the first.
        /// </summary>
        public int SplitFrameTime
        {
            get { return m_nSplitFrameTime; }
            set { m_nSplitFrameTime = value; }
        }

        /// <summary>
        /// Cuts strSrcFile into the pieces listed in strSplitList (UTF-16 text, one
        /// "start,end,destination" a line, times in ms); each piece is copied without
        /// re-encoding into its destination (mp4 whatever its extension).
        /// </summary>
        public void Split(string strSrcFile, string strSplitList)
        {
            m_nSplitFrameTime = 0;
            List<string[]> listPiece = new List<string[]>();
            foreach (string strLine in File.ReadAllLines(strSplitList, Encoding.Unicode))
            {
                string[] parts = strLine.Split(new char[] { ',' }, 3);
                if (parts.Length == 3)
                    listPiece.Add(parts);
            }
            RunWorker(() =>
            {
                foreach (string[] piece in listPiece)
                {
                    int nStart, nEnd;
                    if (!int.TryParse(piece[0], out nStart) || !int.TryParse(piece[1], out nEnd) || nEnd <= nStart)
                        continue;
                    FfTool.RunFfmpeg("-ss " + FfTool.Sec(nStart) + " -i " + FfTool.Quote(strSrcFile) + " -t " + FfTool.Sec(nEnd - nStart)
                        + " -map 0 -c copy -f mp4 " + FfTool.Quote(piece[2].Trim()));
                    m_nSplitFrameTime = nEnd;
                }
            }, () => OnSplitFinished);
        }

        /// <summary>
        /// Writes strFirst followed by strSecond into strDst (ffmpeg's concat, without
        /// re-encoding).
        /// </summary>
        public void Append(string strFirst, string strSecond, string strDst)
        {
            RunWorker(() =>
            {
                string strList = Path.GetTempFileName();
                try
                {
                    File.WriteAllText(strList, "file '" + strFirst.Replace("'", "'\\''") + "'\nfile '" + strSecond.Replace("'", "'\\''") + "'\n");
                    FfTool.RunFfmpeg("-f concat -safe 0 -i " + FfTool.Quote(strList) + " -map 0 -c copy -f mp4 " + FfTool.Quote(strDst));
                }
                finally
                {
                    File.Delete(strList);
                }
            }, () => OnAppendFinish);
        }

        private void RunWorker(Action work, Func<EventHandler> getFinished)
        {
            Thread worker = new Thread(() =>
            {
                try
                {
                    work();
                }
                finally
                {
                    Action raise = () =>
                    {
                        EventHandler finished = getFinished();
                        if (finished != null)
                            finished(this, EventArgs.Empty);
                    };
                    if (IsHandleCreated && !IsDisposed && !m_bInitializing)
                        BeginInvoke(raise);
                    else
                        raise();
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }
    }
}
