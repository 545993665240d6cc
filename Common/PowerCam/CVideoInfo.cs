using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace PowerCam
{
    /// <summary>
    /// Facts about a media file as ffprobe reports them (GetInfo), and the conversion of a video
    /// that the project cannot take as it is into an H.264/AAC .mp4 (NormalizeVideo, run on a
    /// worker thread while GetNormalizeVideoProgress is polled).
    /// </summary>
    public class CVideoInfo
    {
        /// <summary>
        /// Coded size of the first video stream, in pixels.
        /// </summary>
        public int Width;
        public int Height;
        /// <summary>
        /// The rotation the file asks the player to apply, 0 to 359 degrees; 0 for none.
        /// </summary>
        public int Rotate;
        /// <summary>
        /// The display aspect ratio, e.g. 16 and 9; 0 when the file gives none.
        /// </summary>
        public int DisplayRatioW;
        public int DisplayRatioH;
        public int DurationInMs;
        public int DurationInSec;

        private string m_strFile = "";
        private string m_strFormatName = "";
        private string m_strVideoCodec = "";
        private string m_strPixelFormat = "";
        private string m_strAudioCodec = "";
        private bool m_bHasAudio;
        private volatile float m_fNormalizeProgress;

        /// <summary>
        /// Reads the facts of strFile. Returns false when ffprobe cannot read it, or when
        /// bNeedVideo and it holds no video stream (a cover picture does not count).
        /// </summary>
        public bool GetInfo(string strFile, bool bNeedVideo)
        {
            m_strFile = strFile;
            Width = Height = Rotate = DisplayRatioW = DisplayRatioH = DurationInMs = DurationInSec = 0;
            m_strFormatName = m_strVideoCodec = m_strPixelFormat = m_strAudioCodec = "";
            m_bHasAudio = false;

            if (!File.Exists(strFile))
                return false;

            CRunCmd cmd = new CRunCmd();
            cmd.RunCmd(Global.AppPath + "/ffprobe.exe",
                "-v error -show_format -show_streams -of flat \"" + strFile + "\"", true, false);

            // -of flat prints lines such as streams.stream.0.width=320 and format.duration="2.000000".
            Dictionary<string, string> dictValues = new Dictionary<string, string>();
            foreach (string strLine in cmd.g_strCmdOutput.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
            {
                int nEqual = strLine.IndexOf('=');
                if (nEqual <= 0)
                    continue;
                dictValues[strLine.Substring(0, nEqual)] = strLine.Substring(nEqual + 1).Trim('"');
            }
            if (!dictValues.ContainsKey("format.format_name"))
                return false;

            m_strFormatName = dictValues["format.format_name"];
            double dDuration;
            if (double.TryParse(GetValue(dictValues, "format.duration"), NumberStyles.Float, CultureInfo.InvariantCulture, out dDuration))
            {
                DurationInMs = (int)Math.Round(dDuration * 1000);
                DurationInSec = DurationInMs / 1000;
            }

            bool bHasVideo = false;
            for (int i = 0; dictValues.ContainsKey("streams.stream." + i.ToString() + ".index"); ++i)
            {
                string strPrefix = "streams.stream." + i.ToString() + ".";
                string strType = GetValue(dictValues, strPrefix + "codec_type");
                if (strType == "audio" && !m_bHasAudio)
                {
                    m_bHasAudio = true;
                    m_strAudioCodec = GetValue(dictValues, strPrefix + "codec_name");
                }
                else if (strType == "video" && !bHasVideo && GetValue(dictValues, strPrefix + "disposition.attached_pic") != "1")
                {
                    bHasVideo = true;
                    m_strVideoCodec = GetValue(dictValues, strPrefix + "codec_name");
                    m_strPixelFormat = GetValue(dictValues, strPrefix + "pix_fmt");
                    int.TryParse(GetValue(dictValues, strPrefix + "width"), out Width);
                    int.TryParse(GetValue(dictValues, strPrefix + "height"), out Height);
                    ParseRatio(GetValue(dictValues, strPrefix + "display_aspect_ratio"));
                    Rotate = ParseRotate(dictValues, strPrefix);
                }
            }

            return bHasVideo || !bNeedVideo;
        }

        /// <summary>
        /// Whether the video can go into the project as it is: an MP4/MOV file with H.264 video in
        /// 4:2:0 and AAC audio or none.
        /// </summary>
        public bool IsSupportedFormat()
        {
            return m_strFormatName.Contains("mp4") && m_strVideoCodec == "h264" && m_strPixelFormat == "yuv420p"
                && (!m_bHasAudio || m_strAudioCodec == "aac");
        }

        /// <summary>
        /// Converts the file of the last GetInfo into strDstFile: H.264 4:2:0 video of the same
        /// size (rounded down to even) and AAC audio, in .mp4. Progress runs from 0 to 1.
        /// </summary>
        public void NormalizeVideo(string strDstFile)
        {
            m_fNormalizeProgress = 0;
            string strArgs = "-y -i \"" + m_strFile + "\" -map 0:v:0 -map 0:a:0? -c:v libx264 -preset veryfast -pix_fmt yuv420p"
                + " -vf \"scale=trunc(iw/2)*2:trunc(ih/2)*2\" -c:a aac -b:a 128k -movflags +faststart \"" + strDstFile + "\"";
            RunFFmpeg(strArgs, DurationInMs, delegate(float fProgress) { m_fNormalizeProgress = fProgress; });
            m_fNormalizeProgress = 1;
        }

        public float GetNormalizeVideoProgress()
        {
            return m_fNormalizeProgress;
        }

        /// <summary>
        /// Runs ffmpeg with strArgs and reports its progress through the output time, as a
        /// fraction of nTotalMs. Returns whether ffmpeg ended without error.
        /// </summary>
        internal static bool RunFFmpeg(string strArgs, int nTotalMs, Action<float> onProgress)
        {
            ProcessStartInfo info = new ProcessStartInfo(Global.AppPath + "/ffmpeg.exe", "-nostdin -nostats -progress pipe:1 " + strArgs);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo = info;
                    process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
                    {
                        // -progress prints out_time_us=<microseconds> (and out_time_ms, also in
                        // microseconds) about twice a second.
                        if (e.Data == null || nTotalMs <= 0)
                            return;
                        int nEqual = e.Data.IndexOf('=');
                        if (nEqual < 0)
                            return;
                        string strKey = e.Data.Substring(0, nEqual);
                        long lMicroSec;
                        if ((strKey == "out_time_us" || strKey == "out_time_ms")
                            && long.TryParse(e.Data.Substring(nEqual + 1), out lMicroSec) && lMicroSec >= 0)
                        {
                            onProgress(Math.Min(1f, lMicroSec / 1000f / nTotalMs));
                        }
                    };
                    process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { };
                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string GetValue(Dictionary<string, string> dictValues, string strKey)
        {
            string strValue;
            return dictValues.TryGetValue(strKey, out strValue) ? strValue : "";
        }

        private void ParseRatio(string strRatio)
        {
            string[] parts = strRatio.Split(':');
            int nW, nH;
            if (parts.Length == 2 && int.TryParse(parts[0], out nW) && int.TryParse(parts[1], out nH) && nW > 0 && nH > 0)
            {
                DisplayRatioW = nW;
                DisplayRatioH = nH;
            }
        }

        /// <summary>
        /// The rotation from the old "rotate" tag or from the display matrix side data.
        /// </summary>
        private static int ParseRotate(Dictionary<string, string> dictValues, string strPrefix)
        {
            int nRotate;
            if (int.TryParse(GetValue(dictValues, strPrefix + "tags.rotate"), out nRotate))
                return ((nRotate % 360) + 360) % 360;
            for (int i = 0; dictValues.ContainsKey(strPrefix + "side_data_list.side_data." + i.ToString() + ".side_data_type"); ++i)
            {
                double dRotation;
                if (double.TryParse(GetValue(dictValues, strPrefix + "side_data_list.side_data." + i.ToString() + ".rotation"),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out dRotation))
                {
                    nRotate = (int)Math.Round(dRotation);
                    return ((nRotate % 360) + 360) % 360;
                }
            }
            return 0;
        }
    }
}
