using System;
using System.IO;
using System.Threading;

namespace PowerCam
{
    /// <summary>
    /// Decodes the audio of a media file into an audio file (the format follows the destination's
    /// extension, e.g. .mp3) by ffmpeg on a worker thread. The caller polls GetProgress until it
    /// gives 100 (done) or a negative value (failed), then reads GetDurationMs.
    /// </summary>
    public class CFFmpegAudioDecoder
    {
        private Thread m_thDecode;
        private string m_strSrcFile;
        private string m_strDstFile;
        private volatile int m_nProgress;
        private volatile int m_nDurationMs;

        /// <summary>
        /// Starts decoding strSrcFile into strDstFile (overwritten); returns at once.
        /// </summary>
        public void Start(string strSrcFile, string strDstFile)
        {
            m_strSrcFile = strSrcFile;
            m_strDstFile = strDstFile;
            m_nProgress = 0;
            m_nDurationMs = 0;

            m_thDecode = new Thread(DoDecode);
            m_thDecode.IsBackground = true;
            m_thDecode.Start();
        }

        /// <summary>
        /// 0 to 100 while decoding, 100 once done, -1 if the source has no audio or decoding
        /// failed.
        /// </summary>
        public int GetProgress()
        {
            return m_nProgress;
        }

        /// <summary>
        /// The length of the decoded audio in ms, once GetProgress gives 100; 0 before or after a
        /// failure.
        /// </summary>
        public int GetDurationMs()
        {
            return m_nDurationMs;
        }

        private void DoDecode()
        {
            CVideoInfo srcInfo = new CVideoInfo();
            if (!srcInfo.GetInfo(m_strSrcFile, false))
            {
                m_nProgress = -1;
                return;
            }

            string strArgs = "-y -i \"" + m_strSrcFile + "\" -map 0:a:0 -vn \"" + m_strDstFile + "\"";
            bool bOK = CVideoInfo.RunFFmpeg(strArgs, srcInfo.DurationInMs, delegate(float fProgress)
            {
                // 100 is kept for the end, after the result has been checked.
                m_nProgress = Math.Min(99, (int)(fProgress * 100));
            });

            CVideoInfo dstInfo = new CVideoInfo();
            if (!bOK || !File.Exists(m_strDstFile) || !dstInfo.GetInfo(m_strDstFile, false))
            {
                m_nProgress = -1;
                return;
            }
            m_nDurationMs = dstInfo.DurationInMs;
            m_nProgress = 100;
        }
    }
}
