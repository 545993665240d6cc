using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// The open project and the file, folder and media helpers both editors share.
    /// </summary>
    public class Global
    {
        /// <summary>
        /// The largest packed project that is made: a zip beyond 4 GB needs the Zip64 extension.
        /// </summary>
        private const long MAX_PROJECT_SIZE = 0xFFFFFFFFL;
        private const int MAX_NOISE_SUPPRESSION_LEVEL = 4;
        private const string REG_SECTION = "configure";
        private const string REG_AUDIO_DEVICE = "AudioDevice";
        private const string REG_NOISE_SUPPRESSION_LEVEL = "AudioNoiseSuppressionLevel";

        /// <summary>The folder of the running program.</summary>
        public static string AppPath = FindAppPath();
        /// <summary>Who runs the library ("fseditor", "fsadveditor").</summary>
        public static string Caller = "";
        /// <summary>The unpacked project (a folder under the temp folder), "" while none is open.</summary>
        public static string ProjectFolder = "";
        /// <summary>The packed project file the open project is saved to.</summary>
        public static string SingleProjectFile = "";
        /// <summary>The open project's project.fsp.</summary>
        public static ProjectFsp Fsp = new ProjectFsp();
        /// <summary>Numbers new indexes ("index N").</summary>
        public static int TopicSN;
        /// <summary>The caption of message boxes.</summary>
        public static string MsgTitle = "";

        public static void PowerCamInit()
        {
            AppPath = FindAppPath();
            MsgTitle = Application.ProductName;
            ProjectFolder = "";
            SingleProjectFile = "";
            Fsp = new ProjectFsp();
            TopicSN = 0;
        }

        private static string FindAppPath()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            string strDir = (entry != null) ? Path.GetDirectoryName(entry.Location) : null;
            if (string.IsNullOrEmpty(strDir))
            {
                strDir = AppDomain.CurrentDomain.BaseDirectory;
            }
            return strDir.TrimEnd(Path.DirectorySeparatorChar);
        }

        #region Drives

        /// <summary>
        /// True (after telling the user) when strFile lies in a OneDrive folder or on a network
        /// drive, where a project is not opened: its file is replaced on every save.
        /// </summary>
        public static bool IsOnOneDriveOrNetWork(string strFile)
        {
            string strFull = Path.GetFullPath(strFile);
            bool bOneDrive = false;
            foreach (string strPart in strFull.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))
            {
                if (strPart.StartsWith("OneDrive", StringComparison.OrdinalIgnoreCase))
                {
                    bOneDrive = true;
                }
            }
            DriveInfo drive = DriveOf(strFull);
            if (bOneDrive || (drive != null && drive.DriveType == DriveType.Network))
            {
                MessageBox.Show(Lang.GetResource("Global", "msgOneDriveOrNetwork",
                    "The project is on OneDrive or a network drive. Copy it to a local disk and open it there."), MsgTitle);
                return true;
            }
            return false;
        }

        /// <summary>
        /// False (after telling the user) when the packed project lies on a drive it cannot be
        /// saved back to: an optical or network drive, as which a host's folders also appear to
        /// a system run inside another (a Windows on a Mac).
        /// </summary>
        public static bool CheckDriveType_DalvadexSpecialForMacVer(string strFile)
        {
            DriveInfo drive = DriveOf(Path.GetFullPath(strFile));
            if (drive != null && (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Network))
            {
                MessageBox.Show(Lang.GetResource("Global", "msgDriveNotSupported",
                    "The project cannot be saved on this drive. Copy it to a local disk and open it there."), MsgTitle);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The free space (MB) of the drive that holds strPath.
        /// </summary>
        public static long FreeSpace(string strPath)
        {
            DriveInfo drive = DriveOf(FullPathOrCurrent(strPath));
            return (drive == null) ? 0 : drive.AvailableFreeSpace / 1024 / 1024;
        }

        /// <summary>
        /// Whether the drive of strPath has lBytes free; if not, the user is told unless bSilent.
        /// </summary>
        public static bool CheckFreeSpace(string strPath, long lBytes, bool bSilent)
        {
            DriveInfo drive = DriveOf(FullPathOrCurrent(strPath));
            long lFree = (drive == null) ? 0 : drive.AvailableFreeSpace;
            if (lFree >= lBytes)
            {
                return true;
            }
            if (!bSilent)
            {
                string strMsg = Lang.GetResource("Global", "msgNoFreeSpace", "There is not enough free disk space on %s: %d MB are needed.");
                MessageBox.Show(strMsg.Replace("%s", drive == null ? strPath : drive.Name)
                    .Replace("%d", ((lBytes + 1024 * 1024 - 1) / 1024 / 1024).ToString()), MsgTitle);
            }
            return false;
        }

        /// <summary>
        /// Whether lAddBytes more media still fit in the packed project strProjectFile (see
        /// MAX_PROJECT_SIZE); if not, the user is told.
        /// </summary>
        public static bool CheckMediaSize(string strProjectFile, long lAddBytes)
        {
            long lSize = File.Exists(strProjectFile) ? new FileInfo(strProjectFile).Length : 0;
            if (lSize + lAddBytes <= MAX_PROJECT_SIZE)
            {
                return true;
            }
            MessageBox.Show(Lang.GetResource("Global", "msgProjectTooLarge",
                "The project would become larger than 4 GB."), MsgTitle);
            return false;
        }

        private static string FullPathOrCurrent(string strPath)
        {
            return Path.GetFullPath(string.IsNullOrEmpty(strPath) ? Directory.GetCurrentDirectory() : strPath);
        }

        /// <summary>
        /// The drive (mount point) that holds strFullPath.
        /// </summary>
        private static DriveInfo DriveOf(string strFullPath)
        {
            DriveInfo best = null;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string strRoot = drive.RootDirectory.FullName;
                string strPrefix = strRoot.EndsWith(Path.DirectorySeparatorChar.ToString()) ? strRoot : strRoot + Path.DirectorySeparatorChar;
                bool bIn = string.Equals(strFullPath, strRoot, StringComparison.OrdinalIgnoreCase)
                    || strFullPath.StartsWith(strPrefix, StringComparison.OrdinalIgnoreCase);
                if (bIn && (best == null || strRoot.Length > best.RootDirectory.FullName.Length))
                {
                    best = drive;
                }
            }
            return best;
        }

        #endregion

        #region Files and folders

        /// <summary>
        /// Creates strFolder; with bEmpty an existing folder is emptied first.
        /// </summary>
        public static void FsCreateFolder(string strFolder, bool bEmpty)
        {
            if (bEmpty && Directory.Exists(strFolder))
            {
                Directory.Delete(strFolder, true);
            }
            Directory.CreateDirectory(strFolder);
        }

        /// <summary>
        /// Copies strSrc with its subfolders into strDst, replacing files of the same name. A
        /// failure is reported to the user unless bSilent, in which case it is passed over (the
        /// shell's silent copy).
        /// </summary>
        public static void FsCopyFolder(string strSrc, string strDst, bool bSilent)
        {
            try
            {
                CopyFolder(strSrc, strDst);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                if (!bSilent)
                {
                    MessageBox.Show(ex.Message, MsgTitle);
                }
            }
        }

        private static void CopyFolder(string strSrc, string strDst)
        {
            Directory.CreateDirectory(strDst);
            foreach (string strFile in Directory.GetFiles(strSrc))
            {
                File.Copy(strFile, Path.Combine(strDst, Path.GetFileName(strFile)), true);
            }
            foreach (string strDir in Directory.GetDirectories(strSrc))
            {
                CopyFolder(strDir, Path.Combine(strDst, Path.GetFileName(strDir)));
            }
        }

        /// <summary>
        /// Deletes strFolder with everything in it; a missing folder is no error.
        /// </summary>
        public static void FsDeleteFolder(string strFolder)
        {
            if (!string.IsNullOrEmpty(strFolder) && Directory.Exists(strFolder))
            {
                Directory.Delete(strFolder, true);
            }
        }

        /// <summary>
        /// Deletes strFile; a missing file is no error.
        /// </summary>
        public static void FsDeleteFile(string strFile)
        {
            if (!string.IsNullOrEmpty(strFile) && File.Exists(strFile))
            {
                File.Delete(strFile);
            }
        }

        /// <summary>
        /// Moves strSrc to strDst, replacing strDst. A failure is reported to the user unless
        /// bSilent, in which case it is passed over (the shell's silent move).
        /// </summary>
        public static void FsMoveFile(string strSrc, string strDst, bool bSilent)
        {
            try
            {
                if (File.Exists(strDst))
                {
                    File.Delete(strDst);
                }
                File.Move(strSrc, strDst);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                if (!bSilent)
                {
                    MessageBox.Show(ex.Message, MsgTitle);
                }
            }
        }

        /// <summary>
        /// Deletes the work folders the editors keep under the temp folder besides the project
        /// itself: "_fs2" (save) and "_import" (import of a package).
        /// </summary>
        public static void ClearFolder()
        {
            FsDeleteFolder(Path.Combine(Path.GetTempPath(), "_fs2"));
            FsDeleteFolder(Path.Combine(Path.GetTempPath(), "_import"));
        }

        /// <summary>
        /// Copies the project's web template (Global.AppPath/template/&lt;Fsp.Template&gt;, or the
        /// "default" one when that is missing): index.html, its scripts and icons/cursor.gif,
        /// into the project folder. Files already there are replaced only with bOverwrite.
        /// </summary>
        public static void CopyTemplate(bool bOverwrite)
        {
            string strTemplate = (Fsp == null || string.IsNullOrEmpty(Fsp.Template)) ? ProjectFsp.DEFAULT_TEMPLATE : Fsp.Template;
            string strSrc = Path.Combine(Path.Combine(AppPath, "template"), strTemplate);
            if (!Directory.Exists(strSrc))
            {
                strSrc = Path.Combine(Path.Combine(AppPath, "template"), ProjectFsp.DEFAULT_TEMPLATE);
            }
            if (!Directory.Exists(strSrc))
            {
                return;
            }
            CopyTemplateFolder(strSrc, ProjectFolder, bOverwrite);
        }

        private static void CopyTemplateFolder(string strSrc, string strDst, bool bOverwrite)
        {
            Directory.CreateDirectory(strDst);
            foreach (string strFile in Directory.GetFiles(strSrc))
            {
                string strTarget = Path.Combine(strDst, Path.GetFileName(strFile));
                if (bOverwrite || !File.Exists(strTarget))
                {
                    File.Copy(strFile, strTarget, true);
                }
            }
            foreach (string strDir in Directory.GetDirectories(strSrc))
            {
                CopyTemplateFolder(strDir, Path.Combine(strDst, Path.GetFileName(strDir)), bOverwrite);
            }
        }

        /// <summary>
        /// Adds the media file names the file list uses (screen video, camera video, cursor).
        /// </summary>
        public static void GetUsedFileName(List<ProjectFileInfo> listFile, List<string> listName)
        {
            foreach (ProjectFileInfo info in listFile)
            {
                foreach (string strPath in new string[] { info.strFsPath, info.strVideoPath, info.strCursorPath })
                {
                    if (!string.IsNullOrEmpty(strPath) && !listName.Contains(strPath))
                    {
                        listName.Add(strPath);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the files of strFolder that match strPattern (null: all) and whose names are
        /// not among listUsed (names or paths).
        /// </summary>
        public static void RemoveUnUsedFile(string strFolder, List<string> listUsed, string strPattern)
        {
            if (!Directory.Exists(strFolder))
            {
                return;
            }
            HashSet<string> setUsed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string strUsed in listUsed)
            {
                if (!string.IsNullOrEmpty(strUsed))
                {
                    setUsed.Add(Path.GetFileName(strUsed));
                }
            }
            foreach (string strFile in Directory.GetFiles(strFolder, string.IsNullOrEmpty(strPattern) ? "*" : strPattern))
            {
                if (!setUsed.Contains(Path.GetFileName(strFile)))
                {
                    File.Delete(strFile);
                }
            }
        }

        /// <summary>
        /// Whether a file list is whole: pieces back to back from 0, each longer than 0, and,
        /// with bCheckExist, every file it names present in the project folder.
        /// </summary>
        public static bool VerifyFileList(List<ProjectFileInfo> listFile, bool bCheckExist)
        {
            if (listFile.Count == 0)
            {
                return false;
            }
            int nPos = 0;
            foreach (ProjectFileInfo info in listFile)
            {
                if (info.nSrcPos != nPos || info.nSrcPosEnd <= info.nSrcPos || string.IsNullOrEmpty(info.strFsPath))
                {
                    return false;
                }
                nPos = info.nSrcPosEnd;
                if (bCheckExist)
                {
                    foreach (string strName in new string[] { info.strFsPath, info.strVideoPath, info.strCursorPath })
                    {
                        if (!string.IsNullOrEmpty(strName) && !File.Exists(Path.Combine(ProjectFolder, strName)))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The first free name strFolder/strPrefix###strExt, from 001 on: "Fs001.mp4".
        /// </summary>
        public static string GenerateFileName(string strFolder, string strPrefix, string strExt)
        {
            for (int i = 1; ; i++)
            {
                string strPath = Path.Combine(strFolder, strPrefix + i.ToString("000") + strExt);
                if (!File.Exists(strPath) && !Directory.Exists(strPath))
                {
                    return strPath;
                }
            }
        }

        #endregion

        #region Zip

        /// <summary>
        /// Packs the files and subfolders of strFolder (without the folder itself) into the zip
        /// strZipFile. An existing strZipFile is replaced with bOverwrite, otherwise nothing is
        /// done. False when the zip was not made.
        /// </summary>
        public static bool ZipFolderTo(string strFolder, string strZipFile, bool bOverwrite)
        {
            if (!Directory.Exists(strFolder))
            {
                return false;
            }
            try
            {
                if (File.Exists(strZipFile))
                {
                    if (!bOverwrite)
                    {
                        return false;
                    }
                    File.Delete(strZipFile);
                }
                string strRoot = Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (ZipArchive zip = ZipFile.Open(strZipFile, ZipArchiveMode.Create))
                {
                    AddFolderToZip(zip, strRoot, strRoot);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static void AddFolderToZip(ZipArchive zip, string strRoot, string strFolder)
        {
            string[] strFiles = Directory.GetFiles(strFolder);
            string[] strDirs = Directory.GetDirectories(strFolder);
            string strEntryDir = strFolder.Substring(strRoot.Length).Replace(Path.DirectorySeparatorChar, '/');
            if (strFiles.Length == 0 && strDirs.Length == 0 && strEntryDir.Length > 0)
            {
                zip.CreateEntry(strEntryDir.TrimEnd('/') + "/");
            }
            foreach (string strFile in strFiles)
            {
                string strEntry = strFile.Substring(strRoot.Length).Replace(Path.DirectorySeparatorChar, '/');
                // Media is compressed already; deflating it again only costs time.
                string strExt = Path.GetExtension(strFile).ToLowerInvariant();
                CompressionLevel level = (strExt == ".mp4" || strExt == ".mp3" || strExt == ".gif" || strExt == ".png" || strExt == ".jpg")
                    ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
                zip.CreateEntryFromFile(strFile, strEntry, level);
            }
            foreach (string strDir in strDirs)
            {
                AddFolderToZip(zip, strRoot, strDir + Path.DirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Unpacks the zip strZipFile into strFolder (made if needed), replacing files of the
        /// same name. Entries that would land outside strFolder are refused (InvalidDataException).
        /// </summary>
        public static void UnZipFileTo(string strZipFile, string strFolder)
        {
            string strRoot = Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(strRoot);
            using (ZipArchive zip = ZipFile.OpenRead(strZipFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string strName = entry.FullName.Replace('\\', '/');
                    string strTarget = Path.GetFullPath(Path.Combine(strRoot, strName.Replace('/', Path.DirectorySeparatorChar)));
                    if (!strTarget.StartsWith(strRoot, StringComparison.Ordinal))
                    {
                        throw new InvalidDataException("Zip entry outside the target folder: " + entry.FullName);
                    }
                    if (strName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(strTarget);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
                    entry.ExtractToFile(strTarget, true);
                }
            }
        }

        /// <summary>
        /// Whether strFile can be read as a zip.
        /// </summary>
        public static bool IsZipFile(string strFile)
        {
            if (!File.Exists(strFile))
            {
                return false;
            }
            try
            {
                // Reading the entries reads the zip's central directory, which a file that is no
                // zip does not have.
                using (ZipArchive zip = ZipFile.OpenRead(strFile))
                {
                    int nEntries = zip.Entries.Count;
                }
                return true;
            }
            catch (Exception ex) when (ex is InvalidDataException || ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the zip strZipFile holds strName (a path inside it, "/" or "\" separated).
        /// </summary>
        public static bool FileInZipFile(string strZipFile, string strName)
        {
            if (!IsZipFile(strZipFile))
            {
                return false;
            }
            string strWanted = strName.Replace('\\', '/').TrimStart('/');
            using (ZipArchive zip = ZipFile.OpenRead(strZipFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (string.Equals(entry.FullName.Replace('\\', '/'), strWanted, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Programs and media

        /// <summary>
        /// Runs strExe with strArgs and waits until it ends; with bHide it gets no window. Its
        /// output is read and dropped, its input is closed (so ffmpeg never waits for a key). A
        /// program that cannot be started leaves its outputs unmade, which the callers check.
        /// </summary>
        public static void ShExecAndWait(string strExe, string strArgs, bool bHide)
        {
            ProcessStartInfo psi = new ProcessStartInfo(strExe, strArgs);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = bHide;
            psi.WindowStyle = bHide ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            try
            {
                using (Process process = Process.Start(psi))
                {
                    process.OutputDataReceived += delegate { };
                    process.ErrorDataReceived += delegate { };
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    process.StandardInput.Close();
                    process.WaitForExit();
                }
            }
            catch (Win32Exception)
            {
            }
        }

        /// <summary>
        /// Writes strOut: the video of strVideo with the audio of strAudio (encoded to AAC at the
        /// project's audio bitrate), by AppPath/ffmpeg.exe.
        /// </summary>
        public static void MergeAudioIntoVideo(string strVideo, string strAudio, string strOut)
        {
            int nBitrate = (Fsp == null) ? 128 : Fsp.GetAudioBitrate();
            string strArgs = "-y -nostdin -i \"" + strVideo + "\" -i \"" + strAudio + "\" -map 0:v:0 -map 1:a:0 -c:v copy -c:a aac -b:a "
                + nBitrate.ToString() + "k \"" + strOut + "\"";
            ShExecAndWait(Path.Combine(AppPath, "ffmpeg.exe"), strArgs, true);
        }

        #endregion

        #region Indexes

        /// <summary>
        /// The start of the next index after nIndex that has media, or -1 when there is none.
        /// </summary>
        public static int NextFsPos(int nIndex, List<FspIndex> listIndex)
        {
            for (int i = nIndex + 1; i < listIndex.Count; i++)
            {
                if (listIndex[i].Pos >= 0)
                {
                    return listIndex[i].Pos;
                }
            }
            return -1;
        }

        /// <summary>
        /// The end of the last index before nIndex that has media, or -1 when there is none.
        /// </summary>
        public static int PrevFsPosEnd(int nIndex, List<FspIndex> listIndex)
        {
            for (int i = Math.Min(nIndex, listIndex.Count) - 1; i >= 0; i--)
            {
                int nEnd;
                if (listIndex[i].Pos >= 0 && int.TryParse(listIndex[i].PosEnd, out nEnd))
                {
                    return nEnd;
                }
            }
            return -1;
        }

        #endregion

        #region Input, screen and devices

        public static bool IsCtrlKeyDown()
        {
            return (Control.ModifierKeys & Keys.Control) == Keys.Control;
        }

        public static bool IsShiftKeyDown()
        {
            return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
        }

        /// <summary>
        /// Whether the keyboard focus is on the control with that handle or inside it.
        /// </summary>
        public static bool IsFocusOn(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            return control != null && control.ContainsFocus;
        }

        public static int ScaleX_ByDpi(int nX)
        {
            return BasicUtility.FSUtility.ScaleX_ByDpi(nX);
        }

        public static int ScaleY_ByDpi(int nY)
        {
            return BasicUtility.FSUtility.ScaleY_ByDpi(nY);
        }

        /// <summary>
        /// The Windows version as major * 10 + minor (60 for Vista); 0 on a system that is not
        /// Windows, which has none of the Windows-only features asked for by version.
        /// </summary>
        public static int GetWinVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
            {
                return 0;
            }
            return os.Version.Major * 10 + os.Version.Minor;
        }

        /// <summary>
        /// Chooses the microphone for recording: the one saved in the settings
        /// (configure/AudioDevice) while the system still has it, otherwise, with bSaveDefault,
        /// the system's first capture device, which is then saved. Returns the index of the
        /// chosen device among the system's capture devices, -1 when there is none.
        /// </summary>
        public static int SetDeviceFromReg(bool bSaveDefault)
        {
            List<string> listDevice = GetAudioCaptureDevices();
            string strSaved = FsRegistry.GetSetting(REG_SECTION, REG_AUDIO_DEVICE, "");
            int nIndex = listDevice.IndexOf(strSaved);
            if (nIndex >= 0)
            {
                return nIndex;
            }
            if (!bSaveDefault || listDevice.Count == 0)
            {
                return -1;
            }
            FsRegistry.SaveSetting(REG_SECTION, REG_AUDIO_DEVICE, listDevice[0]);
            return 0;
        }

        /// <summary>
        /// The capture devices ALSA lists in /proc/asound/pcm ("00-00: id : name : playback 1 :
        /// capture 1"), by name.
        /// </summary>
        private static List<string> GetAudioCaptureDevices()
        {
            List<string> listDevice = new List<string>();
            const string PCM_LIST = "/proc/asound/pcm";
            if (!File.Exists(PCM_LIST))
            {
                return listDevice;
            }
            foreach (string strLine in File.ReadAllLines(PCM_LIST))
            {
                string[] strCols = strLine.Split(':');
                bool bCapture = false;
                foreach (string strCol in strCols)
                {
                    if (strCol.Trim().StartsWith("capture"))
                    {
                        bCapture = true;
                    }
                }
                if (bCapture && strCols.Length > 2)
                {
                    listDevice.Add(strCols[2].Trim());
                }
            }
            return listDevice;
        }

        /// <summary>
        /// The noise suppression level for recording from the settings
        /// (configure/AudioNoiseSuppressionLevel): 0 (none) to 4 (very high).
        /// </summary>
        public static int GetAudioNoiseSuppressionLevel()
        {
            int nLevel;
            if (!int.TryParse(FsRegistry.GetSetting(REG_SECTION, REG_NOISE_SUPPRESSION_LEVEL, "0"), out nLevel))
            {
                return 0;
            }
            return Math.Max(0, Math.Min(MAX_NOISE_SUPPRESSION_LEVEL, nLevel));
        }

        #endregion
    }
}
