/*
 * Turns a video file into a packed project and opens it. cmdNew_Click asks for the video and the
 * target .ecm path, then calls CreateProject, which works in a fresh temporary folder. There
 * MakeMedia copies the video or has ffmpeg produce Fs001.mp4. BuildProject probes the result with
 * ffprobe (through ProbeMedia) for streams, size and duration, then writes the project file, a
 * blank picture and the template. The folder is zipped to the target and deleted, and the global
 * project state is reset; only then is the packed file encrypted and opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Makes a new project from a video: asks for the video and for the project file to save,
    /// builds the project (see CreateProject) and opens it as Project.OpenProject does. Closed
    /// without one, Global.ProjectFolder stays "".
    /// </summary>
    public class frmNewProject : Form
    {
        /// <summary>
        /// The media always has this name inside the project, whatever the source file is called.
        /// </summary>
        private const string MEDIA_FILE = "Fs001.mp4";
        private const string PHOTO_FILE = "photo.gif";
        /// <summary>
        /// The project picture is a blank white GIF of this size.
        /// </summary>
        private const int PHOTO_WIDTH = 160;
        private const int PHOTO_HEIGHT = 120;
        /// <summary>
        /// This is in kbps. ffmpeg uses it when it converts audio, and the project takes it when
        /// the probed bit rate is zero or missing.
        /// </summary>
        private const int DEFAULT_AUDIO_BITRATE = 128;
        /// <summary>Slides and the editor's inserts keep to a 100 ms grid.</summary>
        private const int TIME_GRID = 100;

        private Label lInfo;
        private Button cmdNew;
        private Button cmdCancel;

        public frmNewProject()
        {
            InitializeComponent();
        }

        private void frmNewProject_Load(object sender, EventArgs e)
        {
            Lang.FormCultureLanguage(this);
        }

        private void cmdNew_Click(object sender, EventArgs e)
        {
            string strVideo;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = Lang.GetResource(Name, "dlgOpenVideo", "Open Video File");
                dlg.Filter = "All supported files (*.wmv, *.mp4, *.m4v, *.mpg, *.mpeg, *.avi, *.m2ts, *.m2t, *.mts, *.flv, *.mov, *.mkv, *.3gp, *.vob, *.f4v)|*.wmv;*.mp4;*.m4v;*.mpg;*.mpeg;*.avi;*.m2ts;*.m2t;*.mts;*.flv;*.mov;*.mkv;*.3gp;*.vob;*.f4v|All files (*.*)|*.*";
                // An empty file name is treated like a cancel.
                if (dlg.ShowDialog(this) != DialogResult.OK || dlg.FileName == "")
                {
                    return;
                }
                strVideo = dlg.FileName;
            }
            string strProject;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = Lang.GetResource(Name, "dlgSaveProject", "Save Project As");
                dlg.Filter = "Project (*.ecm)|*.ecm";
                dlg.DefaultExt = "ecm";
                dlg.FileName = Path.GetFileNameWithoutExtension(strVideo) + ".ecm";
                if (dlg.ShowDialog(this) != DialogResult.OK || dlg.FileName == "")
                {
                    return;
                }
                strProject = dlg.FileName;
            }

            lInfo.Text = Lang.GetResource(Name, "msgCreating", "Creating the project...");
            cmdNew.Enabled = false;
            cmdCancel.Enabled = false;
            Cursor = Cursors.WaitCursor;
            // DoEvents lets the new label text and the disabled buttons paint before the long
            // synchronous build blocks the UI thread.
            Application.DoEvents();
            bool bCreated = CreateProject(strVideo, strProject);
            Cursor = Cursors.Default;
            // On failure the buttons and label are restored so that another video can be tried.
            if (!bCreated)
            {
                MessageBox.Show(Lang.GetResource(Name, "msgCreateFailed", "The project could not be made from this video.")
                    + Environment.NewLine + strVideo, Global.MsgTitle);
                lInfo.Text = Lang.GetResource(Name, "lInfo", "Choose a video to make a new project from.");
                cmdNew.Enabled = true;
                cmdCancel.Enabled = true;
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Builds a project from strVideoFile, packs it into strProjectFile (replaced if it
        /// exists) and opens it (Global.ProjectFolder, SingleProjectFile, Fsp). The project holds
        /// the video as Fs001.mp4 (H.264 with AAC audio: copied, remuxed or converted by ffmpeg
        /// as needed, silent audio added to a video without), one index over its whole length
        /// (cut down to the 100 ms grid), its picture, and the web template with
        /// icons/cursor.gif. False, with Global.ProjectFolder "", when the video cannot be read
        /// or converted or the project file cannot be written.
        /// </summary>
        public static bool CreateProject(string strVideoFile, string strProjectFile)
        {
            // Cleared at the start so that every false return leaves no project folder set.
            Global.ProjectFolder = "";
            if (!File.Exists(strVideoFile))
            {
                return false;
            }
            string strFolder;
            do
            {
                // A random name is drawn until it names no existing folder.
                strFolder = Path.Combine(Path.GetTempPath(), "_fsnew_" + Path.GetRandomFileName());
            }
            while (Directory.Exists(strFolder));
            Directory.CreateDirectory(strFolder);

            bool bPacked = false;
            try
            {
                // Because of &&, packing is attempted only when BuildProject succeeded.
                bPacked = BuildProject(strVideoFile, strFolder)
                    && Global.ZipFolderTo(strFolder, strProjectFile, true);
            }
            finally
            {
                // This also runs on success. BuildProject pointed the globals at the temporary
                // folder, so they are reset here, and the project is reopened from the packed file
                // below.
                Global.FsDeleteFolder(strFolder);
                Global.ProjectFolder = "";
                Global.Fsp = new ProjectFsp();
            }
            if (!bPacked)
            {
                return false;
            }
            // Encryption runs only after a successful pack. OpenProject's result becomes the
            // result of the whole call.
            FsApi.EncryptFsFile(strProjectFile);
            return Project.OpenProject(strProjectFile);
        }

        private static bool BuildProject(string strVideoFile, string strFolder)
        {
            string strMedia = Path.Combine(strFolder, MEDIA_FILE);
            if (!MakeMedia(strVideoFile, strMedia))
            {
                return false;
            }
            // The output is probed again because conversion can change the streams and the frame
            // size.
            Dictionary<string, string> dictInfo = ProbeMedia(strMedia);
            int nVideo = FindStream(dictInfo, "video");
            int nAudio = FindStream(dictInfo, "audio");
            // The duration is floored to the 100 ms grid: 12345 ms becomes 12300.
            int nDuration = GetDurationMs(dictInfo) / TIME_GRID * TIME_GRID;
            int nWidth = GetInt(dictInfo, StreamKey(nVideo, "width"));
            int nHeight = GetInt(dictInfo, StreamKey(nVideo, "height"));
            // When there is no video stream, StreamKey(-1, ...) names missing keys, so the width
            // and height read as 0 and are caught here as well.
            if (nVideo < 0 || nDuration <= 0 || nWidth <= 0 || nHeight <= 0)
            {
                return false;
            }
            // The bit rate in bit/s is rounded to the nearest kbps: 127600 gives (127600 + 500) /
            // 1000 = 128. A missing audio stream gives 0.
            int nAudioKbps = (GetInt(dictInfo, StreamKey(nAudio, "bit_rate")) + 500) / 1000;

            ProjectFsp fsp = new ProjectFsp();
            fsp.Load(Path.Combine(strFolder, Project.FSP_FILE), true, Project.FSP_NODE);
            fsp.AddFile(MEDIA_FILE, nWidth, nHeight, nDuration, "", 0, 0, "");
            // The single index runs from "0" to the rounded duration, with both end values equal.
            // Its title is the video's file name without extension.
            fsp.AddIndex(Path.GetFileNameWithoutExtension(strVideoFile), "0", DateTime.Now.ToString("yyyy/M/d HH:mm:ss"), "",
                nDuration.ToString(), nDuration.ToString(), false, -1);
            fsp.UpdateMaxScreenSize();
            fsp.SetAudioBitrate(nAudioKbps > 0 ? nAudioKbps : DEFAULT_AUDIO_BITRATE);
            fsp.PhotoFile = PHOTO_FILE;
            using (Bitmap photo = new Bitmap(PHOTO_WIDTH, PHOTO_HEIGHT))
            {
                using (Graphics g = Graphics.FromImage(photo))
                {
                    g.Clear(Color.White);
                }
                photo.Save(Path.Combine(strFolder, PHOTO_FILE), ImageFormat.Gif);
            }
            Directory.CreateDirectory(Path.Combine(strFolder, "images"));
            // A failed save returns before any global state is changed.
            if (!fsp.Save(""))
            {
                return false;
            }

            // The template comes from the project's own template setting.
            Global.Fsp = fsp;
            // These globals point at the temporary folder only until CreateProject's finally
            // resets them.
            Global.ProjectFolder = strFolder;
            Global.CopyTemplate(true);
            return true;
        }

        /// <summary>
        /// Writes strMedia from strVideo as H.264 video with AAC audio in MP4: a copy when it is
        /// that already, otherwise what ffmpeg has to remux or convert.
        /// </summary>
        private static bool MakeMedia(string strVideo, string strMedia)
        {
            // The source is probed first; without a video stream nothing can be made.
            Dictionary<string, string> dictInfo = ProbeMedia(strVideo);
            int nVideo = FindStream(dictInfo, "video");
            if (nVideo < 0)
            {
                return false;
            }
            int nAudio = FindStream(dictInfo, "audio");
            bool bH264 = GetString(dictInfo, StreamKey(nVideo, "codec_name")) == "h264";
            bool bAac = nAudio >= 0 && GetString(dictInfo, StreamKey(nAudio, "codec_name")) == "aac";
            // format_name can list several formats separated by commas, so Contains is used rather
            // than equality.
            bool bMp4 = GetString(dictInfo, "format.format_name").Contains("mp4");
            // Only when all three hold is the file copied unchanged, without running ffmpeg.
            if (bH264 && bAac && bMp4)
            {
                File.Copy(strVideo, strMedia);
                return true;
            }

            // -y lets ffmpeg overwrite the output, and -nostdin keeps it from reading console
            // input.
            string strArgs = "-y -nostdin -i \"" + strVideo + "\"";
            if (nAudio < 0)
            {
                // A video without audio gets a silent mono 44.1 kHz track as a second input.
                // -shortest ends the output with the video, since anullsrc never ends.
                strArgs += " -f lavfi -i anullsrc=channel_layout=mono:sample_rate=44100 -shortest";
            }
            // Maps the first video stream of the source and the first audio stream of either the
            // source or the silent input.
            strArgs += " -map 0:v:0 -map " + (nAudio < 0 ? "1:a:0" : "0:a:0");
            // yuv420p needs even frame sides.
            strArgs += bH264 ? " -c:v copy" : " -c:v libx264 -pix_fmt yuv420p -vf \"scale=trunc(iw/2)*2:trunc(ih/2)*2\"";
            strArgs += bAac ? " -c:a copy" : " -c:a aac -b:a " + DEFAULT_AUDIO_BITRATE.ToString() + "k";
            strArgs += " -movflags +faststart \"" + strMedia + "\"";
            Global.ShExecAndWait(Path.Combine(Global.AppPath, "ffmpeg.exe"), strArgs, true);
            // Success is judged only by a non-empty output file.
            return File.Exists(strMedia) && new FileInfo(strMedia).Length > 0;
        }

        /// <summary>
        /// What AppPath/ffprobe.exe tells of strFile, as its flat keys: "format.duration",
        /// "streams.stream.0.codec_type" and so on.
        /// </summary>
        private static Dictionary<string, string> ProbeMedia(string strFile)
        {
            Dictionary<string, string> dictInfo = new Dictionary<string, string>();
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(Global.AppPath, "ffprobe.exe"),
                "-v error -show_entries format=duration,format_name:stream=codec_type,codec_name,width,height,bit_rate -of flat \"" + strFile + "\"");
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            string strOutput;
            using (Process process = Process.Start(psi))
            {
                process.ErrorDataReceived += delegate { };
                // Standard error is drained asynchronously into an empty handler, so a full error
                // pipe cannot stall ffprobe while standard output is read to the end.
                process.BeginErrorReadLine();
                strOutput = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            foreach (string strLine in strOutput.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int nEqual = strLine.IndexOf('=');
                if (nEqual > 0)
                {
                    // Quotes are stripped, and a repeated key keeps its last value. Lines with no
                    // '=' or with '=' first are skipped.
                    dictInfo[strLine.Substring(0, nEqual)] = strLine.Substring(nEqual + 1).Trim('"');
                }
            }
            return dictInfo;
        }

        private static int FindStream(Dictionary<string, string> dictInfo, string strType)
        {
            // Streams are scanned from 0 until an index has no codec_type. The first stream of the
            // asked type wins; if none does, the result is -1.
            for (int i = 0; dictInfo.ContainsKey(StreamKey(i, "codec_type")); i++)
            {
                if (dictInfo[StreamKey(i, "codec_type")] == strType)
                {
                    return i;
                }
            }
            return -1;
        }

        private static string StreamKey(int nStream, string strName)
        {
            return "streams.stream." + nStream.ToString() + "." + strName;
        }

        private static string GetString(Dictionary<string, string> dictInfo, string strKey)
        {
            string strValue;
            // A missing key gives "" rather than null, so callers can compare or call Contains
            // directly.
            return dictInfo.TryGetValue(strKey, out strValue) ? strValue : "";
        }

        private static int GetInt(Dictionary<string, string> dictInfo, string strKey)
        {
            int nValue;
            // Missing or non-integer values become 0, which callers treat as unknown.
            return int.TryParse(GetString(dictInfo, strKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : 0;
        }

        private static int GetDurationMs(Dictionary<string, string> dictInfo)
        {
            double dSec;
            if (!double.TryParse(GetString(dictInfo, "format.duration"), NumberStyles.Float, CultureInfo.InvariantCulture, out dSec))
            {
                return 0;
            }
            // Seconds are truncated to whole ms: "12.3456" gives 12345.
            return (int)(dSec * 1000);
        }

        private void InitializeComponent()
        {
            this.lInfo = new Label();
            this.cmdNew = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // 
            // lInfo
            // 
            this.lInfo.Location = new Point(12, 12);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new Size(336, 40);
            this.lInfo.TabIndex = 0;
            this.lInfo.Text = "Choose a video to make a new project from.";
            // 
            // cmdNew
            // 
            this.cmdNew.Location = new Point(12, 60);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Size = new Size(240, 25);
            this.cmdNew.TabIndex = 1;
            this.cmdNew.Text = "New project from a video...";
            this.cmdNew.UseVisualStyleBackColor = true;
            this.cmdNew.Click += new EventHandler(this.cmdNew_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new Point(268, 60);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(80, 25);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // frmNewProject
            // 
            this.AcceptButton = this.cmdNew;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(360, 97);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.cmdNew);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewProject";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Project";
            this.Load += new EventHandler(this.frmNewProject_Load);
            this.ResumeLayout(false);
        }
    }
}
