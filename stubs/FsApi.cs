// Stand-in (outside code) for PowerCam.FsApi, the maker's native media engine. Each member the
// project calls does its work through ffmpeg/ffprobe (FfTool); the project's media is read as
// ProjectMedia describes. EncryptFsFile/DecryptFsFile leave the file as it is: the maker's
// encryption is not to be had, so packed projects stay plain zips. Long jobs run on a worker
// thread and report through the Get...Progress members, which always reach their end (100, or the
// end time) once the job is over, whether it worked or not.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace PowerCam
{
    public class FsApi
    {
        // Audio bitrate set by fsSetAudioBitrate, in kbit/s (a value of 1000 or more is bit/s).
        private static int s_nAudioBitrate = 128;

        private static volatile int s_nImportVideoProgress;
        private static volatile int s_nImportProgress;
        private static volatile int s_nMergeAVProgress;
        private static volatile int s_nAdvSaveExProcessedSrcTime;
        private static volatile int s_nSplitCursorFinish = 1;

        // Audio analysis: progress 0..100, -1 on failure; s_nAnalysisRun tells a stopped run's
        // worker that its result is no longer wanted.
        private static volatile int s_nAnalysisProgress;
        private static volatile int s_nAnalysisRun;
        private static int s_nAnalysisMean;
        private static int s_nAnalysisMax;
        private static Process s_procAnalysis;
        private static readonly object s_lockAnalysis = new object();

        #region Durations and paths
        public static int GetMediaDuration(string strFile)
        {
            return FfTool.GetDurationMs(strFile);
        }

        public static int GetLength(string strFile)
        {
            return GetMediaDuration(strFile);
        }

        /// <summary>
        /// 1 when ffmpeg can work in the folder (it takes any existing folder), else 0.
        /// </summary>
        public static int IsSupportedPath(string strFolder)
        {
            return (!string.IsNullOrEmpty(strFolder) && Directory.Exists(strFolder)) ? 1 : 0;
        }
        #endregion

        #region Encryption (not to be had: the file stays as it is)
        public static void EncryptFsFile(string strFile)
        {
            CheckFileForCrypt(strFile);
        }

        public static void DecryptFsFile(string strFile)
        {
            CheckFileForCrypt(strFile);
        }

        private static void CheckFileForCrypt(string strFile)
        {
            // The maker's encryption is not to be had: a packed project stays a plain zip, so
            // only the file's presence is checked.
            if (!File.Exists(strFile))
                throw new FileNotFoundException("No file to encrypt or decrypt", strFile);
        }
        #endregion

        #region Frames
        /// <summary>
        /// A frame reader on a project: frames of source times, fitted into nWidth x nHeight.
        /// </summary>
        private class FrameSource
        {
            public string m_strFspPath;
            public int m_nWidth;
            public int m_nHeight;
            public string m_strNotReady;
            public ProjectMedia m_media;
            public List<int> m_listTime = new List<int>();
            public Dictionary<int, Bitmap> m_dicFrame = new Dictionary<int, Bitmap>();

            public Bitmap GetFrame(int nSrcTime)
            {
                Bitmap bmp;
                if (m_dicFrame.TryGetValue(nSrcTime, out bmp))
                    return bmp;
                if (m_media == null)
                    m_media = ProjectMedia.Open(m_strFspPath);
                ProjectMedia.Piece piece = m_media.Find(nSrcTime);
                if (piece == null)
                    return null;
                bmp = FfTool.GrabFrame(piece.strFsPath, ProjectMedia.MediaTime(piece, nSrcTime), m_nWidth, m_nHeight);
                if (bmp != null)
                    m_dicFrame[nSrcTime] = bmp;
                return bmp;
            }

            public void ClearFrames(bool bKeepListed)
            {
                List<int> listDrop = new List<int>();
                foreach (int nTime in m_dicFrame.Keys)
                {
                    if (!bKeepListed || !m_listTime.Contains(nTime))
                        listDrop.Add(nTime);
                }
                foreach (int nTime in listDrop)
                {
                    m_dicFrame[nTime].Dispose();
                    m_dicFrame.Remove(nTime);
                }
            }
        }

        private static FrameSource GetFrameSource(IntPtr pFsFrame)
        {
            if (pFsFrame == IntPtr.Zero)
                return null;
            return GCHandle.FromIntPtr(pFsFrame).Target as FrameSource;
        }

        public static IntPtr CreateFsFrame(string strFspPath, int nWidth, int nHeight, string strNotReady)
        {
            FrameSource src = new FrameSource();
            src.m_strFspPath = strFspPath;
            src.m_nWidth = nWidth;
            src.m_nHeight = nHeight;
            src.m_strNotReady = strNotReady;
            return GCHandle.ToIntPtr(GCHandle.Alloc(src));
        }

        /// <summary>
        /// The source times whose frames are wanted next; frames of other times are let go.
        /// </summary>
        public static void FsFrameSetTime(IntPtr pFsFrame, int[] times, int nCount)
        {
            FrameSource src = GetFrameSource(pFsFrame);
            if (src == null)
                return;
            src.m_listTime.Clear();
            for (int i = 0; i < nCount && i < times.Length; i++)
                src.m_listTime.Add(times[i]);
            src.ClearFrames(true);
        }

        /// <summary>
        /// Decodes every frame set by FsFrameSetTime that is not decoded yet.
        /// </summary>
        public static void FsFrameWaitFrameReady(IntPtr pFsFrame)
        {
            FrameSource src = GetFrameSource(pFsFrame);
            if (src == null)
                return;
            foreach (int nTime in src.m_listTime)
                src.GetFrame(nTime);
        }

        /// <summary>
        /// Draws the frame of source time nTime into hdc (a frame not to be had shows the
        /// not-ready text).
        /// </summary>
        public static void FsFrameGetFrame(IntPtr pFsFrame, IntPtr hdc, int nTime)
        {
            FrameSource src = GetFrameSource(pFsFrame);
            if (src == null)
                return;
            FfTool.DrawOnHdc(hdc, src.GetFrame(nTime), src.m_strNotReady);
        }

        /// <summary>
        /// Drops the wanted times and decoded frames, and reads the project's media again on the
        /// next frame (the callers change the media next).
        /// </summary>
        public static void FsFrameCancel(IntPtr pFsFrame)
        {
            FrameSource src = GetFrameSource(pFsFrame);
            if (src == null)
                return;
            src.m_listTime.Clear();
            src.ClearFrames(false);
            src.m_media = null;
        }

        public static void ReleaseFsFrame(IntPtr pFsFrame)
        {
            FrameSource src = GetFrameSource(pFsFrame);
            if (src == null)
                return;
            src.ClearFrames(false);
            GCHandle.FromIntPtr(pFsFrame).Free();
        }
        #endregion

        #region Audio analysis (automatic volume)
        /// <summary>
        /// Measures the audio of source positions [nBeginPos, nEndPos) of the project on a worker
        /// thread with ffmpeg's volumedetect. The result is in 16-bit sample units: the RMS level
        /// as mean and the peak as max.
        /// </summary>
        public static void fsAudioAnalysis(string strFspPath, int nBeginPos, int nEndPos, int nReserved1, int nReserved2)
        {
            StopfsAudioAnalysis();
            int nRun = s_nAnalysisRun;
            Thread worker = new Thread(() => RunAudioAnalysis(nRun, strFspPath, nBeginPos, nEndPos));
            worker.IsBackground = true;
            worker.Start();
        }

        private static void RunAudioAnalysis(int nRun, string strFspPath, int nBeginPos, int nEndPos)
        {
            ProjectMedia media = ProjectMedia.Open(strFspPath);
            List<ProjectMedia.Piece> listPiece = new List<ProjectMedia.Piece>();
            foreach (ProjectMedia.Piece piece in media.m_listPiece)
            {
                if (piece.nSrcPos < nEndPos && nBeginPos < piece.nSrcPosEnd)
                    listPiece.Add(piece);
            }
            double dPowerSum = 0;
            double dMaxDb = double.NegativeInfinity;
            long lSamples = 0;
            for (int i = 0; i < listPiece.Count && nRun == s_nAnalysisRun; i++)
            {
                ProjectMedia.Piece piece = listPiece[i];
                int nFrom = ProjectMedia.MediaTime(piece, Math.Max(nBeginPos, piece.nSrcPos));
                int nTo = ProjectMedia.MediaTime(piece, Math.Min(nEndPos, piece.nSrcPosEnd));
                string strArgs = "-ss " + FfTool.Sec(nFrom) + " -t " + FfTool.Sec(nTo - nFrom) + " -i " + FfTool.Quote(piece.strFsPath)
                    + " -vn -af volumedetect -f null -";
                string strErrors;
                FfTool.RunLines(FfTool.Ffmpeg, "-nostdin -nostats -v info " + strArgs, null, out strErrors, p => { lock (s_lockAnalysis) s_procAnalysis = p; });
                Match mMean = Regex.Match(strErrors, @"mean_volume:\s*(-?[\d.]+|-inf) dB");
                Match mMax = Regex.Match(strErrors, @"max_volume:\s*(-?[\d.]+|-inf) dB");
                Match mCount = Regex.Match(strErrors, @"n_samples:\s*(\d+)");
                if (mMean.Success && mMax.Success && mCount.Success)
                {
                    long lCount = long.Parse(mCount.Groups[1].Value, CultureInfo.InvariantCulture);
                    double dMeanDb = ParseDb(mMean.Groups[1].Value);
                    dPowerSum += lCount * Math.Pow(10, dMeanDb / 10);
                    dMaxDb = Math.Max(dMaxDb, ParseDb(mMax.Groups[1].Value));
                    lSamples += lCount;
                }
                if (nRun == s_nAnalysisRun)
                    s_nAnalysisProgress = (i + 1) * 99 / listPiece.Count;
            }
            if (nRun != s_nAnalysisRun)
                return;
            if (lSamples == 0)
            {
                s_nAnalysisProgress = -1;
                return;
            }
            // 0 dB is full scale, 32768 in 16-bit samples.
            s_nAnalysisMean = (int)Math.Round(32768 * Math.Sqrt(dPowerSum / lSamples));
            s_nAnalysisMax = double.IsNegativeInfinity(dMaxDb) ? 0 : (int)Math.Round(32768 * Math.Pow(10, dMaxDb / 20));
            s_nAnalysisProgress = 100;
        }

        private static double ParseDb(string strValue)
        {
            if (strValue == "-inf")
                return double.NegativeInfinity;
            return double.Parse(strValue, CultureInfo.InvariantCulture);
        }

        public static int GetfsAudioAnalysisProgress()
        {
            return s_nAnalysisProgress;
        }

        public static void GetfsAudioAnalysisResult(ref int nMean, ref int nMax)
        {
            if (s_nAnalysisProgress != 100)
                return;
            nMean = s_nAnalysisMean;
            nMax = s_nAnalysisMax;
        }

        public static void StopfsAudioAnalysis()
        {
            s_nAnalysisRun++;
            lock (s_lockAnalysis)
            {
                if (s_procAnalysis != null)
                {
                    try
                    {
                        s_procAnalysis.Kill();
                    }
                    catch (InvalidOperationException)
                    {
                        // It has ended by itself.
                    }
                    s_procAnalysis = null;
                }
            }
            s_nAnalysisProgress = 0;
        }
        #endregion

        #region Audio rewrite (volume segments, noise suppression)
        /// <summary>
        /// Writes strAudioFile (audio only, AAC in mp4) from the audio of strFsPath, whose time 0
        /// is source position nSrcPos, with the volume of each FS_AudioSegment (source range,
        /// volPercent) and the noise suppression level (0 none .. 4 very high) applied. Runs on a
        /// worker thread; GetfsAudioAdvSaveExProcessedSrcTime tells the source position reached
        /// and is nSrcPosEnd once the file is written.
        /// </summary>
        public static void fsAudioAdvSaveEx(int nSrcPos, int nSrcPosEnd, string strFsPath, string strAudioFile, ref byte audioSeg, int nSegCount, int nNoiseSuppressionLevel)
        {
            FS_AudioSegment[] segs = ReadAudioSegments(ref audioSeg, nSegCount);
            s_nAdvSaveExProcessedSrcTime = Math.Min(nSrcPos, nSrcPosEnd - 1);
            Thread worker = new Thread(() =>
            {
                try
                {
                    string strInput;
                    if (FfTool.HasAudio(strFsPath))
                        strInput = "-i " + FfTool.Quote(strFsPath);
                    else
                        strInput = "-f lavfi -t " + FfTool.Sec(Math.Max(FfTool.GetDurationMs(strFsPath), nSrcPosEnd - nSrcPos)) + " -i anullsrc=r=44100:cl=stereo";
                    string strFilter = AudioFilter(segs, nSrcPos, nSrcPosEnd, nNoiseSuppressionLevel);
                    string strArgs = strInput + " -vn" + (strFilter.Length > 0 ? " -af \"" + strFilter + "\"" : "")
                        + " -c:a aac -b:a " + AudioBitrateArg() + " -f mp4 " + FfTool.Quote(strAudioFile);
                    FfTool.RunFfmpegWithProgress(strArgs, nMs => s_nAdvSaveExProcessedSrcTime = Math.Min(nSrcPos + nMs, nSrcPosEnd - 1), null);
                }
                finally
                {
                    s_nAdvSaveExProcessedSrcTime = nSrcPosEnd;
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }

        public static int GetfsAudioAdvSaveExProcessedSrcTime()
        {
            return s_nAdvSaveExProcessedSrcTime;
        }

        private static unsafe FS_AudioSegment[] ReadAudioSegments(ref byte buf, int nCount)
        {
            FS_AudioSegment[] segs = new FS_AudioSegment[Math.Max(nCount, 0)];
            fixed (byte* p = &buf)
            {
                FS_AudioSegment* pSeg = (FS_AudioSegment*)p;
                for (int i = 0; i < segs.Length; i++)
                    segs[i] = pSeg[i];
            }
            return segs;
        }

        /// <summary>
        /// The ffmpeg audio filter: noise suppression (afftdn) first, then one volume filter per
        /// segment not at 100%, on while the file's time is inside that segment's source range.
        /// </summary>
        private static string AudioFilter(FS_AudioSegment[] segs, int nSrcPos, int nSrcPosEnd, int nNoiseSuppressionLevel)
        {
            List<string> listFilter = new List<string>();
            int[] noiseReductionDb = { 0, 6, 12, 20, 30 };
            if (nNoiseSuppressionLevel > 0)
            {
                int nLevel = Math.Min(nNoiseSuppressionLevel, noiseReductionDb.Length - 1);
                listFilter.Add("afftdn=nr=" + noiseReductionDb[nLevel].ToString(CultureInfo.InvariantCulture));
            }
            foreach (FS_AudioSegment seg in segs)
            {
                long lFrom = Math.Max((long)seg.srcPos, nSrcPos);
                long lTo = Math.Min((long)seg.srcPosEnd, nSrcPosEnd);
                if (lFrom >= lTo || seg.volPercent == 100)
                    continue;
                listFilter.Add(string.Format(CultureInfo.InvariantCulture, "volume=volume={0}:enable='gte(t,{1})*lt(t,{2})'",
                    seg.volPercent / 100.0, FfTool.Sec(lFrom - nSrcPos), FfTool.Sec(lTo - nSrcPos)));
            }
            return string.Join(",", listFilter.ToArray());
        }

        private static string AudioBitrateArg()
        {
            int nBitrate = s_nAudioBitrate;
            if (nBitrate <= 0)
                nBitrate = 128;
            return nBitrate >= 1000 ? nBitrate.ToString(CultureInfo.InvariantCulture) : nBitrate.ToString(CultureInfo.InvariantCulture) + "k";
        }

        public static void fsSetAudioBitrate(int nBitrate)
        {
            s_nAudioBitrate = nBitrate;
        }

        /// <summary>
        /// Noise suppression level (0 none .. 4 very high) of the recorder's audio. The recorder
        /// stand-in records silence, so nothing applies it.
        /// </summary>
        internal static int AudioSuppressionLevel { get; private set; }

        public static void fsSetAudioSuppressionLevel(int nLevel)
        {
            AudioSuppressionLevel = nLevel;
        }

        /// <summary>
        /// Writes the name of the first capture device that ALSA lists (else "default") into
        /// cszDevName, ended by a 0.
        /// </summary>
        public static void fsGetAudioDevice(char[] cszDevName)
        {
            string strName = "default";
            const string strPcmList = "/proc/asound/pcm";
            if (File.Exists(strPcmList))
            {
                foreach (string strLine in File.ReadAllLines(strPcmList))
                {
                    // e.g. "00-00: ALC892 Analog : ALC892 Analog : playback 1 : capture 1"
                    string[] parts = strLine.Split(':');
                    if (strLine.Contains("capture") && parts.Length > 1)
                    {
                        strName = parts[1].Trim();
                        break;
                    }
                }
            }
            int nLen = Math.Min(strName.Length, cszDevName.Length - 1);
            strName.CopyTo(0, cszDevName, 0, nLen);
            cszDevName[nLen] = '\0';
        }
        #endregion

        #region Import of a video: picture, sound, both joined
        /// <summary>
        /// Encodes the picture of strVideoFile, nWidth x nHeight and without sound, into
        /// strDstFile (H.264 in mp4).
        /// </summary>
        public static void fsImportVideo(string strVideoFile, string strAppPath, string strDstFile, int nWidth, int nHeight, int nDurationSec)
        {
            s_nImportVideoProgress = 0;
            string strArgs = "-i " + FfTool.Quote(strVideoFile) + " -an -vf scale=" + nWidth + ":" + nHeight
                + " -c:v libx264 -pix_fmt yuv420p -f mp4 " + FfTool.Quote(strDstFile);
            RunJob(strArgs, nDurationSec * 1000, n => s_nImportVideoProgress = n);
        }

        public static int GetImportVideoProgress()
        {
            return s_nImportVideoProgress;
        }

        /// <summary>
        /// Encodes the wave strWaveFile into strDstFile (AAC in mp4), cut or padded with silence
        /// to nLength ms.
        /// </summary>
        public static void fsImportWave(string strWaveFile, string strDstFile, int nLength)
        {
            s_nImportProgress = 0;
            string strArgs = "-i " + FfTool.Quote(strWaveFile) + " -vn -af apad -t " + FfTool.Sec(nLength)
                + " -c:a aac -b:a " + AudioBitrateArg() + " -f mp4 " + FfTool.Quote(strDstFile);
            RunJob(strArgs, nLength, n => s_nImportProgress = n);
        }

        public static int GetImportProgress()
        {
            return s_nImportProgress;
        }

        /// <summary>
        /// Joins the picture of strVideoFile and the sound of strAudioFile into strDstFile (mp4).
        /// </summary>
        public static void fsMergeAVFile(string strVideoFile, string strAudioFile, string strDstFile, int nAudioBitrate)
        {
            s_nMergeAVProgress = 0;
            int nBitrate = nAudioBitrate > 0 ? nAudioBitrate : s_nAudioBitrate;
            string strBitrate = nBitrate >= 1000 ? nBitrate.ToString(CultureInfo.InvariantCulture) : nBitrate.ToString(CultureInfo.InvariantCulture) + "k";
            string strArgs = "-i " + FfTool.Quote(strVideoFile) + " -i " + FfTool.Quote(strAudioFile)
                + " -map 0:v:0 -map 1:a:0 -c:v copy -c:a aac -b:a " + strBitrate + " -shortest -f mp4 " + FfTool.Quote(strDstFile);
            RunJob(strArgs, FfTool.GetDurationMs(strVideoFile), n => s_nMergeAVProgress = n);
        }

        public static int GetMergeAVProgress()
        {
            return s_nMergeAVProgress;
        }

        /// <summary>
        /// Runs ffmpeg on a worker thread, reporting percent of nTotalMs (99 at most while it runs,
        /// 100 once it has ended).
        /// </summary>
        private static void RunJob(string strArgs, int nTotalMs, Action<int> setProgress)
        {
            Thread worker = new Thread(() =>
            {
                try
                {
                    FfTool.RunFfmpegWithProgress(strArgs, nMs =>
                    {
                        if (nTotalMs > 0)
                            setProgress((int)Math.Min(99L, nMs * 100L / nTotalMs));
                    }, null);
                }
                finally
                {
                    setProgress(100);
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }
        #endregion

        #region Keyframes, cursor files, data of a packed project
        /// <summary>
        /// Writes the times (ms) of the keyframes of strFsFile into strListFile, one a line.
        /// </summary>
        public static void ListIndex(string strListFile, string strFsFile)
        {
            StringBuilder sb = new StringBuilder();
            if (File.Exists(strFsFile))
            {
                byte[] output;
                string strErrors;
                FfTool.RunToBytes(FfTool.Ffprobe, "-v error -select_streams v:0 -skip_frame nokey -show_entries frame=best_effort_timestamp_time -of csv=p=0 "
                    + FfTool.Quote(strFsFile), out output, out strErrors);
                foreach (string strLine in Encoding.UTF8.GetString(output).Split('\n'))
                {
                    double dSec;
                    if (double.TryParse(strLine.Trim().TrimEnd(','), NumberStyles.Float, CultureInfo.InvariantCulture, out dSec))
                        sb.AppendLine(((int)Math.Round(dSec * 1000)).ToString(CultureInfo.InvariantCulture));
                }
            }
            File.WriteAllText(strListFile, sb.ToString());
        }

        /// <summary>
        /// Writes the part [nStartTime, nEndTime) of the cursor file strSrc into strDst. A cursor
        /// file read as text lines that each begin with a time in ms keeps the lines of that part,
        /// their times made relative to nStartTime; any other cursor file is copied as it is.
        /// </summary>
        public static void SplitCursor(string strSrc, string strDst, int nStartTime, int nEndTime)
        {
            s_nSplitCursorFinish = 0;
            try
            {
                if (!File.Exists(strSrc))
                    return;
                string strText = File.ReadAllText(strSrc);
                Regex reLine = new Regex(@"^(\s*)(-?\d+)(([,;\s].*)?)$");
                List<string> listKept = new List<string>();
                bool bParsed = strText.IndexOf('\0') < 0;
                foreach (string strLine in strText.Replace("\r", "").Split('\n'))
                {
                    if (!bParsed || strLine.Trim().Length == 0)
                        continue;
                    Match m = reLine.Match(strLine);
                    long lTime;
                    if (!m.Success || !long.TryParse(m.Groups[2].Value, out lTime))
                    {
                        bParsed = false;
                        continue;
                    }
                    if (nStartTime <= lTime && lTime < nEndTime)
                        listKept.Add(m.Groups[1].Value + (lTime - nStartTime).ToString(CultureInfo.InvariantCulture) + m.Groups[3].Value);
                }
                if (bParsed)
                    File.WriteAllLines(strDst, listKept.ToArray());
                else
                    File.Copy(strSrc, strDst, true);
            }
            finally
            {
                s_nSplitCursorFinish = 1;
            }
        }

        public static int IsSplitCursorFinish()
        {
            return s_nSplitCursorFinish;
        }

        /// <summary>
        /// Copies, out of the packed project strPackedFile (a zip of the project folder), the
        /// files named like the given destinations (project.fsp, cursor.gif, photo.gif,
        /// inteIndex.txt, BGM.fsa: a file at the top of the zip first, else one anywhere in it)
        /// and the theme images (the zip's images/ folder) into strImagesFolder. Files the zip
        /// does not hold are left as they are.
        /// </summary>
        public static void GetExtendDataFromProject(string strPackedFile, string strFspFile, string strCursorFile, string strPhotoFile,
            string strInteIndexFile, string strBgmFile, string strImagesFolder)
        {
            Directory.CreateDirectory(strImagesFolder);
            using (ZipArchive zip = ZipFile.OpenRead(strPackedFile))
            {
                foreach (string strDst in new string[] { strFspFile, strCursorFile, strPhotoFile, strInteIndexFile, strBgmFile })
                {
                    string strName = Path.GetFileName(strDst);
                    ZipArchiveEntry found = null;
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string strEntry = entry.FullName.Replace('\\', '/');
                        if (string.Equals(strEntry, strName, StringComparison.OrdinalIgnoreCase))
                        {
                            found = entry;
                            break;
                        }
                        if (found == null && strEntry.EndsWith("/" + strName, StringComparison.OrdinalIgnoreCase))
                            found = entry;
                    }
                    if (found != null)
                        found.ExtractToFile(strDst, true);
                }
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string strEntry = entry.FullName.Replace('\\', '/');
                    if (!strEntry.StartsWith("images/", StringComparison.OrdinalIgnoreCase) || strEntry.EndsWith("/"))
                        continue;
                    string strDst = Path.Combine(strImagesFolder, strEntry.Substring("images/".Length));
                    Directory.CreateDirectory(Path.GetDirectoryName(strDst));
                    entry.ExtractToFile(strDst, true);
                }
            }
        }
        #endregion
    }
}
