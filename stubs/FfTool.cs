// Stand-in helper (outside code): runs Debian's ffmpeg/ffprobe for the stand-ins of the maker's
// media engine (PowerCam.FsApi), the video player (AxPLAYERLib_x64.AxocxPlayer) and the editor
// control (AxFSEDITORLib.AxEditor). The tools are run as Global.AppPath + "/ffmpeg.exe" and
// "/ffprobe.exe", the links the build puts beside each program.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace PowerCam
{
    internal static class FfTool
    {
        public static string Ffmpeg
        {
            get { return ToolPath("ffmpeg"); }
        }

        public static string Ffprobe
        {
            get { return ToolPath("ffprobe"); }
        }

        private static string ToolPath(string strName)
        {
            string strDir = null;
            try
            {
                strDir = Global.AppPath;
            }
            catch (Exception)
            {
                strDir = null;
            }
            if (string.IsNullOrEmpty(strDir))
            {
                strDir = Path.GetDirectoryName(typeof(FfTool).Assembly.Location);
            }
            string strPath = Path.Combine(strDir, strName + ".exe");
            if (File.Exists(strPath))
            {
                return strPath;
            }
            return "/usr/bin/" + strName;
        }

        /// <summary>
        /// Milliseconds as the seconds ffmpeg takes: 1500 gives "1.5".
        /// </summary>
        public static string Sec(long nMs)
        {
            return (nMs / 1000.0).ToString("0.###", CultureInfo.InvariantCulture);
        }

        public static string Quote(string strPath)
        {
            return "\"" + strPath + "\"";
        }

        private static Process Start(string strExe, string strArgs)
        {
            ProcessStartInfo psi = new ProcessStartInfo(strExe, strArgs);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.RedirectStandardInput = true;
            return Process.Start(psi);
        }

        /// <summary>
        /// Runs a tool and returns its exit code, with its whole standard output as bytes.
        /// </summary>
        public static int RunToBytes(string strExe, string strArgs, out byte[] output, out string strErrors)
        {
            StringBuilder sbErr = new StringBuilder();
            using (Process p = Start(strExe, strArgs))
            {
                p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (sbErr) sbErr.AppendLine(e.Data); };
                p.BeginErrorReadLine();
                p.StandardInput.Close();
                using (MemoryStream ms = new MemoryStream())
                {
                    p.StandardOutput.BaseStream.CopyTo(ms);
                    output = ms.ToArray();
                }
                p.WaitForExit();
                lock (sbErr) strErrors = sbErr.ToString();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Runs a tool, handing each line of its standard output to onLine as it comes.
        /// onStart gets the process (so that it can be killed) and null once it has ended.
        /// </summary>
        public static int RunLines(string strExe, string strArgs, Action<string> onLine, out string strErrors, Action<Process> onStart)
        {
            StringBuilder sbErr = new StringBuilder();
            using (Process p = Start(strExe, strArgs))
            {
                if (onStart != null) onStart(p);
                p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (sbErr) sbErr.AppendLine(e.Data); };
                p.BeginErrorReadLine();
                p.StandardInput.Close();
                string strLine;
                while ((strLine = p.StandardOutput.ReadLine()) != null)
                {
                    if (onLine != null) onLine(strLine);
                }
                p.WaitForExit();
                if (onStart != null) onStart(null);
                lock (sbErr) strErrors = sbErr.ToString();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Runs ffmpeg with "-progress pipe:1" in front of strArgs; onMs gets the output time
        /// reached, in ms. Returns true when ffmpeg ended without error.
        /// </summary>
        public static bool RunFfmpegWithProgress(string strArgs, Action<int> onMs, Action<Process> onStart)
        {
            string strErrors;
            int nExit = RunLines(Ffmpeg, "-y -nostdin -v error -nostats -progress pipe:1 " + strArgs, strLine =>
            {
                // out_time_ms is in microseconds despite its name.
                if (onMs != null && strLine.StartsWith("out_time_ms=", StringComparison.Ordinal))
                {
                    long lUs;
                    if (long.TryParse(strLine.Substring(12), NumberStyles.Integer, CultureInfo.InvariantCulture, out lUs) && lUs >= 0)
                        onMs((int)(lUs / 1000));
                }
            }, out strErrors, onStart);
            return nExit == 0;
        }

        public static bool RunFfmpeg(string strArgs)
        {
            byte[] output;
            string strErrors;
            return RunToBytes(Ffmpeg, "-y -nostdin -v error " + strArgs, out output, out strErrors) == 0;
        }

        private static string Probe(string strArgs)
        {
            byte[] output;
            string strErrors;
            if (RunToBytes(Ffprobe, "-v error " + strArgs, out output, out strErrors) != 0)
                return "";
            return Encoding.UTF8.GetString(output).Trim();
        }

        /// <summary>
        /// Duration of a media file in ms; 0 when it is missing or not media.
        /// </summary>
        public static int GetDurationMs(string strFile)
        {
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
                return 0;
            string strOut = Probe("-show_entries format=duration -of default=noprint_wrappers=1:nokey=1 " + Quote(strFile));
            double dSec;
            if (!double.TryParse(strOut, NumberStyles.Float, CultureInfo.InvariantCulture, out dSec) || dSec <= 0)
                return 0;
            return (int)Math.Round(dSec * 1000);
        }

        public static bool GetVideoSize(string strFile, out int nWidth, out int nHeight)
        {
            nWidth = 0;
            nHeight = 0;
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
                return false;
            string[] parts = Probe("-select_streams v:0 -show_entries stream=width,height -of csv=p=0:s=x " + Quote(strFile)).Split('x');
            return parts.Length >= 2 && int.TryParse(parts[0].Trim(), out nWidth) && int.TryParse(parts[1].Trim(), out nHeight);
        }

        public static bool HasAudio(string strFile)
        {
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
                return false;
            return Probe("-select_streams a -show_entries stream=index -of csv=p=0 " + Quote(strFile)).Length > 0;
        }

        /// <summary>
        /// One frame of a video at nMs, fitted (black borders) into nWidth x nHeight, or at its own
        /// size when they are 0. A time past the end gives the last frame; null when there is none.
        /// </summary>
        public static Bitmap GrabFrame(string strFile, int nMs, int nWidth, int nHeight)
        {
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
                return null;
            string strScale = "";
            if (nWidth > 0 && nHeight > 0)
            {
                strScale = string.Format(" -vf \"scale={0}:{1}:force_original_aspect_ratio=decrease,pad={0}:{1}:(ow-iw)/2:(oh-ih)/2\"", nWidth, nHeight);
            }
            string strOut = strScale + " -frames:v 1 -f image2pipe -c:v bmp -";
            Bitmap bmp = ReadBitmap("-ss " + Sec(Math.Max(nMs, 0)) + " -i " + Quote(strFile) + strOut);
            if (bmp == null)
            {
                bmp = ReadBitmap("-sseof -0.5 -i " + Quote(strFile) + strOut);
            }
            return bmp;
        }

        private static Bitmap ReadBitmap(string strArgs)
        {
            byte[] output;
            string strErrors;
            RunToBytes(Ffmpeg, "-nostdin -v error " + strArgs, out output, out strErrors);
            if (output.Length == 0)
                return null;
            try
            {
                using (MemoryStream ms = new MemoryStream(output))
                using (Bitmap bmp = new Bitmap(ms))
                {
                    return new Bitmap(bmp);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Draws into a device context (under Mono the HDC of a Graphics is that Graphics): the
        /// image stretched over the whole drawing area, or, without an image, a dark fill with
        /// strText in the middle.
        /// </summary>
        public static void DrawOnHdc(IntPtr hdc, Image img, string strText)
        {
            if (hdc == IntPtr.Zero)
                return;
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                RectangleF rc = g.VisibleClipBounds;
                if (img != null)
                {
                    g.DrawImage(img, rc);
                    return;
                }
                g.FillRectangle(Brushes.DimGray, rc);
                if (!string.IsNullOrEmpty(strText))
                {
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(strText, SystemFonts.DefaultFont, Brushes.White, rc, sf);
                    }
                }
            }
        }
    }
}
