/*
 * Edits the audio of a slide-based project loaded from project.fsp. Slides are listed, previewed
 * through fsPlayer and drawn as wave segments on two tracks: track 1 holds the project's own sound
 * and track 2 holds imported or recorded clips. Edits are recorded in CHistory. Every seek calls
 * SetPlayList, which flattens both tracks into frame and audio segment lists and hands them to the
 * player as buffers. Saving runs SetPlayList and shifts note, zoom, quiz and subtitle times. A
 * worker thread then rebuilds the media from those static lists with native calls and ffmpeg,
 * after which the .fsp is rewritten and the project re-zipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Runtime.InteropServices;
using System.Linq;
using PowerCam;
using Editor;

namespace AdvEditor
{
    /// <summary>
    /// Two time bases run side by side. m_List keeps each slide's original start and end in the
    /// project media, while m_SlideList holds the edited timeline, which grows or shrinks as
    /// segments move. Wave segments carry both: pos/posEnd on the edited timeline and
    /// m_nSrcPos/m_nSrcPosEnd in their source file. Most handlers work only on the slide at
    /// m_List.m_nCurrIndex, and all times are milliseconds.
    /// </summary>
    public class frmAdvEditor : Form
    {
        #region import DLL
        /// <summary>
        /// Fills samples with nSampleNum values taken between nStartTime and nEndTime of strFs.
        /// GetWaveSamples starts it, then polls fsGetWaveSamplingProgress until it reports 100 or a
        /// negative failure value.
        /// </summary>
        [DllImport("fsAdvEditEx.dll", CharSet = CharSet.Unicode)]
        static private extern int fsWaveSampling(string strFs, [Out] short[] samples, int nStartTime, int nEndTime, int nSampleNum, int bIsFs);
        [DllImport("fsAdvEditEx.dll")]
        static private extern int fsGetWaveSamplingProgress();
        /// <summary>
        /// The recorder is created, initialised and polled in cmdRecAudio_Click and released in
        /// ExecStopRecord; m_pScreenRecorder holds the handle in between.
        /// </summary>
        [DllImport("fsRecorder_v10.dll")]
        static private extern IntPtr CreateScreenRecorder();
        [DllImport("fsRecorder_v10.dll")]
        static private extern void ReleaseScreenRecorder(IntPtr pScreenRecorder);
        [DllImport("fsRecorder_v10.dll", CharSet = CharSet.Unicode)]
        static private extern void ScreenRecorder_InitRecordScreen(IntPtr pScreenRecorder, string strRecordPath, int nScreenLeft, int nScreenTop,
            int nScreenWidth, int nScreenHeight, int nBitrate, float fFps, int bEnableMic, int bEnableSystemAudio, string strMicDeviceName, int nKeyframeInterval);
        [DllImport("fsRecorder_v10.dll")]
        static private extern int ScreenRecorder_IsInitFinished(IntPtr pScreenRecorder);
        /// <summary>
        /// Writes strDst as a still video of nDuration ms built from the frame at nMediaTime of
        /// strSrc. The save code uses it for blank stretches where one picture is held.
        /// </summary>
        [DllImport("fsAdvEditEx.dll", CharSet = CharSet.Unicode)]
        static private extern void GenerateFreezeFrameVideo(string strSrc, string strDst, int nMediaTime, int nDuration);
        /// <summary>
        /// Renders the mixed audio between nPos and nPosEnd of the edited timeline into strDstFile.
        /// It reads the '?'-joined source list and the FS_AudioSegment buffer that SetPlayList
        /// built, which is passed by reference to its first byte.
        /// </summary>
        [DllImport("fsAdvEditEx.dll", CharSet = CharSet.Unicode)]
        static private extern void advFs2Wav(int nPos, int nPosEnd, string strSrcFileList, int nSrcFileCount, string strDstFile, 
            ref byte audioSeg, int audioSegNum);
        #endregion
        #region public variables
        /// <summary>
        /// Set by fsSeekTo and cleared in fsPlayer_OnSeekFinish. While it is true, nearly every
        /// handler returns at once, so no edit or second seek starts before the player has reached
        /// the requested position.
        /// </summary>
        public bool m_bSeeking;
        #endregion
        #region private variables
        /// <summary>
        /// Pixel width of panelContainer, the ruler and both track panels. It bounds how far a
        /// segment can be dragged and how wide zoom-in may make a slide.
        /// </summary>
        private const int MAX_PICBOX_WIDTH = 16383;
        /// <summary>
        /// Index 0 is track 1, the project's own audio with one segment per slide at first. Index 1
        /// is track 2, where imported and recorded clips go.
        /// </summary>
        private const int TRACK_NUM = 2;

        private int m_nActionID;
        private bool m_bInit;
        /// <summary>
        /// Set in FormClosing before the optional save, so that the save does not load a slide
        /// again on a form that is closing.
        /// </summary>
        private bool m_bUnloading;
        /// <summary>
        /// While recording, tmrFrame leaves the position label alone and SetHScrWave lets the
        /// scroll bar span the full MAX_PICBOX_WIDTH.
        /// </summary>
        private bool m_bAudioRecording;
        /// <summary>
        /// fsSeekTo hands this to SetPlayList; when it is true, every audio piece gets volume 0.
        /// cmdRecAudio_Click sets it for the seek to the recording start.
        /// </summary>
        private bool m_bMute;
        /// <summary>
        /// Asks fsPlayer_OnSeekFinish to press Play once the pending seek completes. SeekOnMouseUp
        /// sets it when it interrupts playback, and tmrFrame_Tick sets it when auto-advancing to
        /// the next slide.
        /// </summary>
        private bool m_bAutoPlay;
        /// <summary>
        /// Re-entrancy guard for undo and redo; the key handler also ignores Ctrl+Z and Ctrl+Y
        /// while it is set.
        /// </summary>
        private bool m_bDoing;
        /// <summary>
        /// True between a left press on the ruler (or on the red line) and its release, so
        /// MouseMove moves the gray line only during a drag.
        /// </summary>
        private bool m_bDragLine;
        /// <summary>
        /// Read from the project at load. When it is true, segments on track 1 may not be moved or
        /// removed.
        /// </summary>
        private bool m_bVideoExists;
        /// <summary>
        /// Volume SetPlayList applies to slides whose wave was never loaded; InitProject sets it to
        /// 100.
        /// </summary>
        private int m_nVolPercent = 100;
        /// <summary>
        /// Last volume reported by the set-volume dialog through frmSetVol_OnSetVol.
        /// </summary>
        private int m_nVolDialogReturn;
        /// <summary>
        /// Length in ms of the current slide on the edited timeline; the slider fraction and the
        /// position label are computed against it.
        /// </summary>
        private int m_nSlideLen;
        /// <summary>
        /// Read at load and written back with SetFreeTag after a successful save.
        /// </summary>
        private bool m_bFreeTag;
        /// <summary>
        /// Source files of the play list. Index 0 is always project.fsp, and an audio segment's
        /// file index in SetPlayList is its position here plus one. It is static because the static
        /// save routines read it.
        /// </summary>
        private static List<string> m_listSrcFiles = new List<string>();
        /// <summary>
        /// Built by SetPlayList. Each entry maps a timeline range to a source range of the project
        /// media; an entry whose source start equals its source end is a blank stretch holding one
        /// picture.
        /// </summary>
        private static CFrameSegList m_frameSegList = new CFrameSegList(); // This is for play
        /// <summary>
        /// Non-overlapping audio pieces covering the whole edited timeline, built by SetPlayList.
        /// fileIndex -1 means no audio, 0 means project.fsp, and higher values are the other
        /// sources.
        /// </summary>
        private static List<FS_AudioSegment> m_finalAudioSegList = new List<FS_AudioSegment>();
        /// <summary>
        /// The same pieces as m_finalAudioSegList laid out as FS_AudioSegment structs, with
        /// m_nAudioSegCount giving their number. The buffer is passed by reference to the player
        /// and to advFs2Wav.
        /// </summary>
        private static byte[] m_AudioSegBuf = null;
        private static int m_nAudioSegCount = 0;
        /// <summary>
        /// Filled by the save worker with one entry per new media file. It replaces the .fsp file
        /// list once ToolbarSave_Click has verified it.
        /// </summary>
        private static List<ProjectFileInfo> m_listNewFileInfo = new List<ProjectFileInfo>();
        /// <summary>
        /// Absolute timeline position where the next recording is placed, rounded down to 100 ms.
        /// ImportFsaFile may move it, since it is passed by reference.
        /// </summary>
        public int m_nStartRecAudioPos;
        /// <summary>
        /// Scroll bar value before recording, restored when recording ends.
        /// </summary>
        private int m_nStartRecHScrValue;
        /// <summary>
        /// Per-session folder under the system temp path, created in Load and deleted on close.
        /// PlayList.txt and media.fs live here.
        /// </summary>
        string m_strAdvTmpFolder;
        string m_strImportTmpFolder;
        /// <summary>
        /// Timeline position the save worker has reached. It is written on the worker thread and
        /// read by DoFsAdvSave's progress loop.
        /// </summary>
        private static int m_nCurFsAdvEditorProcessTime = 0;
        #endregion
        #region picture box variable
        /// <summary>
        /// fsp窗口
        /// </summary>
        private ProjectFsp m_fsp1 = new ProjectFsp();
        /// <summary>
        /// 列表
        /// </summary>
        private CGrid m_List = new CGrid();
        /// <summary>
        /// 互动点集
        /// </summary>
        private CInteList m_InteList = new CInteList();
        /// <summary>
        /// 幻灯片集
        /// </summary>
        private CSlideList m_SlideList = new CSlideList();
        /// <summary>
        /// 历史记录
        /// </summary>
        private CHistory m_History = new CHistory();
        /// <summary>
        /// 是否已转成wav波形文件
        /// </summary>
        private List<bool> m_listHasInitSlides = new List<bool>();
        /// <summary>
        /// 缩小倍数
        /// </summary>
        private List<int> m_listSlideZoomOutRatios = new List<int>();
        /// <summary>
        /// Modeless position dialog. It is closed whenever a slide loads or the slide length
        /// changes, because its maximum was set from the old length.
        /// </summary>
        private PowerCam.frmSetPos m_frmSetPos;
        #endregion
        #region 壳体
        /// <summary>
        /// Packed FS_FrameSegment structs from SetPlayList, with m_nFrameSegCount entries, handed
        /// to the player together with the audio buffer.
        /// </summary>
        private byte[] m_FrameSegBuf = null;
        private int m_nFrameSegCount = 0;
        /// <summary>
        /// Native recorder handle; non-zero only between cmdRecAudio_Click and ExecStopRecord.
        /// </summary>
        public IntPtr m_pScreenRecorder = IntPtr.Zero;
        /// <summary>
        /// Localised Play and Pause captions, swapped onto cmdPlay as playback toggles.
        /// </summary>
        private string m_strPlay = "";
        private string m_strPause = "";
        /// <summary>
        /// Created in frmAdvEditor_Load over panelTrack1 and panelTrack2. m_TrackHeader and
        /// m_TrackBody hold the matching header and body panels at the same index.
        /// </summary>
        private CWaveTrack[] m_WaveTrack = new CWaveTrack[TRACK_NUM];
        private System.Windows.Forms.Panel[] m_TrackHeader = new Panel[TRACK_NUM];
        private System.Windows.Forms.Panel[] m_TrackBody = new Panel[TRACK_NUM];
        /// <summary>
        /// Offscreen ruler image drawn by RefreshRuler and painted by panelRuler_Paint; initLayout
        /// creates it at full ruler width.
        /// </summary>
        private Bitmap m_bmpRuler;
        #endregion
        #region view
        /// <summary>
        /// Only builds the controls; the project is loaded in Load and in the first tick of
        /// tmrLayout.
        /// </summary>
        public frmAdvEditor()
        {
            InitializeComponent();
        }
        #endregion
        #region Event Handle
        /// <summary>
        /// 导入音频
        /// </summary>
        private void cmdImportAudio_Click(object sender, EventArgs e)
        {
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick(); // 如果预览在播放则先停止预览
            // 显示导入对话框
            OpenFileDialog fDlg = new OpenFileDialog();
            // Audio and video containers are both accepted; the decoder below extracts the sound
            // into the temp folder.
            fDlg.Filter = "Media files (*.asf;*.avi;*.mpg;*.wmv;*.mp3;*.wav;*.wma)|*.asf;*.avi;*.mpg;*.wmv;*.mp3;*.wav;*.wma";
            fDlg.Title = "Select an audio/video file";
            fDlg.Multiselect = false;

            // Invalid result, return directly
            if (fDlg.ShowDialog() != DialogResult.OK)
                return;

            // 转换到编辑区相对路径
            string destAudioFile = m_strAdvTmpFolder + "/" + Path.GetFileNameWithoutExtension(fDlg.FileName) + ".mp3";
            // The first candidate keeps the source name with .mp3. If that file exists, numbered
            // names with .aac, starting at (0), are tried until one is free.
            int nFileNameCount = 0;
            while (File.Exists(destAudioFile))
            {
                destAudioFile = string.Concat(m_strAdvTmpFolder, "/", Path.GetFileNameWithoutExtension(fDlg.FileName), "(", nFileNameCount.ToString(), ").aac");
                ++nFileNameCount;
            }

            string strCaption = Lang.GetResource(this.Name, "msgImportAudio", "Import Audio");
            string strMsgTranscodingProgress = Lang.GetResource(this.Name, "msgTranscoding", "Transcoding... (%s%)");
            // The form is disabled while the progress window pumps messages, and its previous
            // state is restored afterwards.
            bool bEnabled = Enabled;
            Enabled = false;
            
            frmProgress frm = new frmProgress(strCaption, strMsgTranscodingProgress.Replace("%s", "0"));
            frm.Show(this);
            Application.DoEvents();

            // The decoder runs in the background. The loop polls every 100 ms, a negative progress
            // means failure and leaves the loop, and DoEvents keeps the progress window painting.
            CFFmpegAudioDecoder decoder = new CFFmpegAudioDecoder();
            decoder.Start(fDlg.FileName, destAudioFile);

            int nProgress = 0;
            while (nProgress < 100)
            {
                nProgress = decoder.GetProgress();
                if (nProgress < 0)
                    break;

                frm.SetProgress(nProgress);
                frm.SetStatus(strMsgTranscodingProgress.Replace("%s", nProgress.ToString()));

                Application.DoEvents();
                Thread.Sleep(100);
            }

            // intentionally sleep 1 sec to make the last progress animation
            // so that user would feel this is a two-phase process. It's a bad practice though...
            Application.DoEvents();
            Thread.Sleep(1500);

            Enabled = bEnabled;
            frm.Close();

            // verify the result
            if (!File.Exists(destAudioFile))
                return;
            // The duration is truncated to whole 100 ms units, e.g. 12345 becomes 12300. A result
            // of 0 (failure or a clip under 0.1 s) aborts the import, as does a missing output
            // file.
            int nSrcFileDuration = decoder.GetDurationMs() / 100 * 100;
            if (nSrcFileDuration == 0)
                return;

            // import fsa to wave track
            int nPos = fsPlayer.GetPos();
            // The insert point is the player position rounded down to 100 ms, e.g. 15070 becomes
            // 15000.
            nPos -= (nPos % 100);

            // ImportFsaFile may move nPos to the end of an overlapped clip, so the seek below uses
            // the value it hands back.
            ImportFsaFile(destAudioFile, ref nPos, nSrcFileDuration);

            // SeekOnMouseUp takes a position relative to the slide start. Seeking also rebuilds
            // the play list, so the new clip becomes audible.
            SeekOnMouseUp(nPos - m_SlideList.GetPos(m_List.m_nCurrIndex));

            // Selects track 2 and the segment under the red line, which highlights the clip just
            // added.
            panelTrackHeader_Click(panelTrackHeader2, new EventArgs());
        }
        /// <summary>
        /// 录音
        /// </summary>
        private void cmdRecAudio_Click(object sender, EventArgs e)
        {
            // 目标录音文件
            int nFileNameCount = 0;
            // Picks the first Rec(n).mp4 name not yet present in the temp folder, starting at
            // Rec(0).
            string strDestRecFile = "";
            do
            {
                strDestRecFile = m_strAdvTmpFolder + "/" + "Rec(" + nFileNameCount.ToString() + ").mp4";
                ++nFileNameCount;
            } while (File.Exists(strDestRecFile));

            // 如果正在预览影片则停止播放
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick();

            // 将幻灯片指标移到录音开始位置
            m_bMute = true;
            // The recording start is the current position rounded down to 100 ms.
            m_nStartRecAudioPos = fsPlayer.GetPos();
            m_nStartRecAudioPos -= (m_nStartRecAudioPos % 100);
            // m_bMute is true only around this call. fsSeekTo passes it straight to SetPlayList,
            // so the play list built for this seek is silent.
            SeekOnMouseUp(m_nStartRecAudioPos - m_SlideList.GetPos(m_List.m_nCurrIndex));
            m_bMute = false;
            // Waits for fsPlayer_OnSeekFinish to clear m_bSeeking; DoEvents is needed so that
            // event can be delivered on this thread.
            while (m_bSeeking)
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }

            // SetDevice
            frmStatus frm = new frmStatus(Lang.GetResource(this.Name, "msgSettingAudioDevice", ""));
            frm.Show(this);
            frm.Refresh();
            // A negative result means no usable audio device, so recording stops before any
            // recorder is created.
            if (Global.SetDeviceFromReg(true) < 0)
            {
                MessageBox.Show(Lang.GetResource("frmConfig", "msgNoAudio", ""));
                frm.Close();
                return;
            }

            // Init Audio
            m_bAudioRecording = true;
            FsApi.fsSetAudioSuppressionLevel(Global.GetAudioNoiseSuppressionLevel());
            // The name buffer is pre-filled with spaces and read up to the first NUL. If the
            // native call writes no NUL, all 1024 characters are kept.
            char[] cszDevName = new char[1024];
            for (int i = 0; i < cszDevName.Length; ++i)
                cszDevName[i] = ' ';
            FsApi.fsGetAudioDevice(cszDevName);
            string strDevName = "";
            for (int i = 0; i < cszDevName.Length; ++i)
            {
                if (cszDevName[i] == 0) break;
                strDevName += cszDevName[i];
            }

            // 开录并等待初始化完毕
            m_pScreenRecorder = CreateScreenRecorder();
            // Arguments in order: output path, a 320 x 240 capture region at 0,0, bitrate 76800,
            // 10 fps, microphone on, system audio off, device name, keyframe interval 10.
            ScreenRecorder_InitRecordScreen(m_pScreenRecorder, strDestRecFile, 0, 0, 320, 240, 76800, 10, 1, 0, strDevName, 10);

            // wait for initialize
            while (0 == ScreenRecorder_IsInitFinished(m_pScreenRecorder))
            {
                Thread.Sleep(100);
            }

            frm.Close();

            // Keeps the scroll position. With m_bAudioRecording set, SetHScrWave sizes the bar to
            // the full container width while recording lasts.
            m_nStartRecHScrValue = hScrWave.Value;
            SetHScrWave(false);

            // frmRecAudio is modal and receives this form; the recording is finished and imported
            // only after the dialog closes.
            frmRecAudio rec = new frmRecAudio(this);
            rec.ShowDialog(this);

            ExecStopRecord(strDestRecFile);
        }
        /// <summary>
        /// 录音终结
        /// </summary>
        /// <param name="strOutFile"></param>
        private void ExecStopRecord(string strOutFile)
        {
            // 如果正在预览影片则停止播放
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick();

            // The recorder is released and the handle cleared before the output file is measured.
            ReleaseScreenRecorder(m_pScreenRecorder);
            m_pScreenRecorder = IntPtr.Zero;
            m_bAudioRecording = false;

            // verify the recording length, 获取录制音频的播放时长
            int nDuration = FsApi.GetMediaDuration(strOutFile);
            // A recording of zero length imports nothing.
            if (nDuration == 0)
                return;

            // bReplace is true, so the recording overwrites overlapping track-2 clips instead of
            // pushing them right.
            ImportFsaFile(strOutFile, ref m_nStartRecAudioPos, nDuration, true);

            SeekOnMouseUp(m_nStartRecAudioPos - m_SlideList.GetPos(m_List.m_nCurrIndex));

            panelTrackHeader_Click(panelTrackHeader2, new EventArgs());

            SetHScrWave(false, m_nStartRecHScrValue);
            // Each zoom-out click doubles the zoom-out ratio, roughly halving the track width,
            // until the slide fits into MAX_PICBOX_WIDTH.
            while (GetCurTrackWidth() > MAX_PICBOX_WIDTH)
            {
                cmdZoomOut.PerformClick();
            }
        }

        /// <summary>
        /// Makes room on track 2 for a clip of nDuration at nPos by shifting overlapping clips of
        /// the current slide to the right as a chain. If nPos is at or before the first overlapped
        /// clip, that clip starts the chain. Otherwise nPos moves to that clip's end and the chain
        /// starts at the next clip. Example: with clips [1000,3000) and [3500,5000), inserting 2000
        /// ms at 2000 sets nPos to 3000; the new clip ends at 5000, so [3500,5000) moves by 1500 to
        /// [5000,6500).
        /// </summary>
        private void PushOverlapSegs(ref int nPos, int nDuration, int nFirstOverlapSegIndex)
        {
            // Track index TRACK_NUM - 1 is track 2, the only track clips are imported onto.
            CWaveTrack refTrack = m_WaveTrack[TRACK_NUM - 1];
            FsWaveSegment firstOverlapWaveSeg = refTrack.GetWaveSegBySegIndex(nFirstOverlapSegIndex);
            int nCurOverLapItemIndex = -1;
            FsWaveSegment curOverlapSeg = null;
            int nNextSegPos = 0;
            if (nPos <= firstOverlapWaveSeg.m_nPos)
            {
                nCurOverLapItemIndex = refTrack.getItemIndex(nFirstOverlapSegIndex);
                nNextSegPos = nPos + nDuration;
                curOverlapSeg = firstOverlapWaveSeg;
            }
            else
            {
                // The new clip is placed after the clip it started inside, so that clip stays
                // where it is.
                nPos = firstOverlapWaveSeg.m_nPosEnd;
                nCurOverLapItemIndex = refTrack.getItemIndex(nFirstOverlapSegIndex) + 1;
                // Nothing needs to move if there is no following item, if it belongs to a later
                // slide, or if it starts at or after the new clip's end.
                if (nCurOverLapItemIndex >= refTrack.m_Item.Count)
                    return;

                curOverlapSeg = refTrack.m_Item[nCurOverLapItemIndex];
                if (curOverlapSeg.m_nSlideIndex > m_List.m_nCurrIndex)
                    return;

                nNextSegPos = nPos + nDuration;
                if (nNextSegPos <= curOverlapSeg.pos)
                    return;
            }

            while (true)
            {
                // Each move is recorded in history. The loop relies on m_Item being ordered by
                // slide and then by position.
                MoveWaveSeg(curOverlapSeg.m_nSegIndex, nNextSegPos - curOverlapSeg.pos);

                // no next item, break
                if ((nCurOverLapItemIndex + 1) >= refTrack.m_Item.Count ||
                    refTrack.m_Item[nCurOverLapItemIndex + 1].m_nSlideIndex > m_List.m_nCurrIndex)
                    break;

                // update nNextSegPos, curOverlapSeg, nCurOverLapItemIndex
                nNextSegPos = curOverlapSeg.posEnd;
                curOverlapSeg = refTrack.m_Item[nCurOverLapItemIndex + 1];
                ++nCurOverLapItemIndex;

                // no overlap, break
                if (nNextSegPos <= curOverlapSeg.pos)
                    break;
            }

            // Update SlideLen
            UpdateSlideLen(null);
        }

        /// <summary>
        /// Clears [nPos, nPos + nDuration) on track 2 of the current slide. A clip starting before
        /// nPos is split at nPos, and its right piece becomes the first candidate. Clips ending
        /// inside the range are taken whole, and a clip crossing the range end is split there, with
        /// its left piece taken. Example: one clip [1000,5000) replaced at 2000 for 1000 ms is
        /// split at 2000 and at 3000, and [2000,3000) is removed. SplitWaveSeg rounds split points
        /// down to 100 ms.
        /// </summary>
        private void RemoveOverlapSegs(int nPos, int nDuration, int nFirstOverlapSegIndex)
        {
            CWaveTrack refTrack = m_WaveTrack[TRACK_NUM - 1];
            int nCurOverLapItemIndex = refTrack.getItemIndex(nFirstOverlapSegIndex);
            FsWaveSegment firstOverlapWaveSeg = refTrack.GetWaveSegBySegIndex(nFirstOverlapSegIndex);
            if (nPos > firstOverlapWaveSeg.pos)
            {
                // After the split, the next item index is taken as the right piece that starts at
                // nPos.
                SplitWaveSeg(nFirstOverlapSegIndex, nPos);
                ++nCurOverLapItemIndex;
            }

            int nEndPos = nPos + nDuration;
            int nLastOverlapItemIndex = nCurOverLapItemIndex;
            for (int i = nCurOverLapItemIndex; i < refTrack.m_Item.Count; ++i)
            {
                FsWaveSegment item = refTrack.m_Item[i];
                if (item.m_nSlideIndex > m_List.m_nCurrIndex)
                    break;

                // A clip ending at or before the range end is removed whole.
                if (nEndPos >= item.posEnd)
                {
                    nLastOverlapItemIndex = i;
                    continue;
                }

                // A clip starting at or after the range end does not overlap, so the scan stops.
                if (nEndPos <= item.pos)
                    break;

                // The clip crosses the range end; after the split, the item at index i is taken as
                // the piece left of it.
                SplitWaveSeg(item.m_nSegIndex, nEndPos);

                // intentially set item be null so that we don't need to explicitly break the  loop by another if statement
                item = null;
                nLastOverlapItemIndex = i;
                break;
            }

            // All indices are gathered before anything is removed, because removal changes item
            // positions.
            List<int> listSegIndex = new List<int>();
            for (int i = nCurOverLapItemIndex; i <= nLastOverlapItemIndex; ++i)
            {
                listSegIndex.Add(refTrack.m_Item[i].m_nSegIndex);
            }

            RemoveWaveSegGroup(listSegIndex);
        }

        /// <summary>
        /// Puts a clip of nDuration from strSrcFile onto track 2 at nPos of the edited timeline.
        /// Overlaps are pushed right or removed depending on bReplace, and the whole change is one
        /// history group, so a single undo reverts it. The ruler is disabled meanwhile so a click
        /// cannot start a seek halfway through.
        /// </summary>
        private void ImportFsaFile(string strSrcFile, ref int nPos, int nDuration, bool bReplace = false)
        {
            panelRuler.Enabled = false;

            // start a group
            m_History.StartGroup();

            int nFirstOverlapSegIndex = GetFirstOverlapSegIndex(nPos, nPos + nDuration);
            if (nFirstOverlapSegIndex != -1)
            {
                if (!bReplace)
                {
                    PushOverlapSegs(ref nPos, nDuration, nFirstOverlapSegIndex);
                }
                else
                {
                    RemoveOverlapSegs(nPos, nDuration, nFirstOverlapSegIndex);
                }
            }

            int nTrackIndex = TRACK_NUM - 1;
            int segIndex = 0;
            // Track-2 segment indices are odd. The first is 1 (nTrackIndex % 2 with nTrackIndex
            // 1), and later ones are the largest so far plus 2, giving 1, 3, 5. Track 1 uses even
            // indices, which keeps every index unique across both tracks for GetWaveSegBySegIndex.
            if (m_WaveTrack[nTrackIndex].MaxSegIndex == 0)
            {
                segIndex = nTrackIndex % 2;
                if (segIndex == 0)
                    segIndex += 2;
            }
            else
                segIndex = m_WaveTrack[nTrackIndex].MaxSegIndex + 2;
            InsertWaveSeg(nTrackIndex, segIndex, strSrcFile, nPos, nDuration);

            // end a group
            m_History.EndGroup();

            panelRuler.Enabled = true;
        }

        /// <summary>
        /// Returns the first track-2 clip of the current slide that overlaps [nPos, nPosEnd), or
        /// -1. A clip matches when its start lies in the range or when nPos lies strictly inside
        /// it; e.g. clip [1000,3000) matches the range [2000,2500) by the second test.
        /// </summary>
        private int GetFirstOverlapSegIndex(int nPos, int nPosEnd)
        {
            foreach (var seg in m_WaveTrack[TRACK_NUM - 1].m_Item)
            {
                if (seg.m_nSlideIndex != m_List.m_nCurrIndex)
                    continue;

                // 起点在区间内
                if (seg.m_nPos >= nPos && seg.m_nPos < nPosEnd)
                    return seg.m_nSegIndex;
                // 终点在区间内
                if (nPos > seg.m_nPos && nPos < seg.m_nPosEnd)
                    return seg.m_nSegIndex;
            }
            return -1;
        }

        /// <summary>
        /// Changes the volume of every selected segment of the current slide, on both tracks, by
        /// nVolDiff percentage points in one history group. A segment whose volume would fall below
        /// 0 is skipped but still counts as selected: with -25, a clip at 0 stays at 0 while a clip
        /// at 25 goes to 0. With nothing selected a message is shown. When anything changed, the
        /// re-seek rebuilds the play list with the new volumes.
        /// </summary>
        private void BatchVolAdjust(int nVolDiff)
        {
            int nUpdateNum = 0;
            int nSelCount = 0;

            m_History.StartGroup();
            foreach (var track in m_WaveTrack)
            {
                foreach (var item in track.m_Item)
                {
                    if (item.m_nSlideIndex != m_List.m_nCurrIndex || !item.Selected)
                        continue;

                    // Invalid vol adjust operation is ignored
                    if (item.m_nVolPercent + nVolDiff >= 0)
                    {
                        VolAdjust(item.m_nSegIndex, nVolDiff);
                        ++nUpdateNum;
                    }
                    ++nSelCount;
                }
            }

            if (nSelCount <= 0)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgSelectWaveSeg", "Please select a wave segment first!"));
            }
            else if (nUpdateNum > 0)
            {
                // update all the audio
                SeekOnMouseUp(fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex));
            }

            // end a group
            m_History.EndGroup();
        }

        private void cmdVolDown_Click(object sender, EventArgs e)
        {
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick(); // 如果预览在播放则先停止预览

            // Each button press changes the volume by 25 percentage points.
            BatchVolAdjust(-25);
        }

        private void cmdVolUp_Click(object sender, EventArgs e)
        {
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick(); // 如果预览在播放则先停止预览

            BatchVolAdjust(25);
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys first. The shortcuts go through the
        /// toolbar buttons so they run the same handlers.
        /// </summary>
        private void frmAdvEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_bSeeking || m_bDoing)
                return;

            if (e.Control && e.KeyCode == Keys.Z)
                ToolbarUndo.PerformClick();
            else if (e.Control && e.KeyCode == Keys.Y)
                ToolbarRedo.PerformClick();
        }

        /// <summary>
        /// Loads the project description from the extracted project folder. On failure it reports
        /// and returns, leaving the form without tracks or temp folder. On success it binds the two
        /// wave tracks to their panels, localises captions, passes project settings to the player,
        /// creates a fresh temp folder and starts tmrLayout, whose first tick finishes the setup.
        /// </summary>
        private void frmAdvEditor_Load(object sender, EventArgs e)
        {
            if (!m_fsp1.Load(Global.ProjectFolder + "/project.fsp", false, "project/"))
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgFspError", ""));
                return;
            }

            m_nActionID = 0;
            m_bSeeking = false;
            m_bInit = false;
            m_bUnloading = false;
            m_WaveTrack[0] = new CWaveTrack(panelTrack1);
            m_WaveTrack[1] = new CWaveTrack(panelTrack2);
            m_TrackHeader[0] = this.panelTrackHeader1;
            m_TrackHeader[1] = this.panelTrackHeader2;
            m_TrackBody[0] = this.panelTrack1;
            m_TrackBody[1] = this.panelTrack2;

            Lang.FormCultureLanguage(this);
            SetLvMenuCaption();
            this.Text += " - " + Global.SingleProjectFile;
            m_strPlay = Lang.GetResource(this.Name, "cmdPlay", "");
            m_strPause = Lang.GetResource(this.Name, "cmdPause", "");

            m_bFreeTag = m_fsp1.GetFreeTag();
            FsApi.fsSetAudioBitrate(m_fsp1.GetAudioBitrate());
            m_bVideoExists = m_fsp1.fsVideoExists();
            fsPlayer.uiMode = 5;
            fsPlayer.ShowMenu = 0;
            fsPlayer.SetLanguage(Lang.GetResource("frmCommon", "lang", ""));

            m_bAudioRecording = false;
            m_bMute = false;

            // Set temp path
            do
            {
                // Random names are drawn until one does not exist, so two editor sessions get
                // separate folders.
                m_strAdvTmpFolder = Path.GetTempPath() + "/_fsAdv_" + Path.GetRandomFileName();
            } while (Directory.Exists(m_strAdvTmpFolder));
            Global.FsCreateFolder(m_strAdvTmpFolder, true);
            m_strImportTmpFolder = m_strAdvTmpFolder + "/audio";
            Global.FsCreateFolder(m_strImportTmpFolder, true);

            // Call initLayout for display
            tmrLayout.Enabled = true;
            // tmrTouchReg writes the current time to the registry every 2 s until close.
            tmrTouchReg.Enabled = true;

            // Uniform the size of all buttons as the biggest one
            int nBiggestWidth = 0;
            // Two passes: the first finds the widest toolbar item, the second fixes every
            // non-separator item to that width.
            foreach (ToolStripItem item in ToolBar1.Items)
                nBiggestWidth = Math.Max(nBiggestWidth, item.Width);
            foreach (ToolStripItem item in ToolBar1.Items)
            {
                if (item.GetType().Name == "ToolStripSeparator")    // Skip seperator
                    continue;
                item.AutoSize = false;
                item.Width = nBiggestWidth;
            }
        }

        private void SetLvMenuCaption()
        {
            mnuSplit.Text = Lang.GetResource(this.Name, "mnuSplit", "");
            mnuRemove.Text = Lang.GetResource(this.Name, "mnuRemove", "");
            mnuSetVol.Text = Lang.GetResource(this.Name, "mnuSetVol", "");
        }

        /// <summary>
        /// Runs once: it disables itself, lays out the controls, wires m_List to the list view and
        /// the history to this form, then loads the project. initLayout must come first because it
        /// creates m_bmpRuler, which loading the first slide draws on.
        /// </summary>
        private void tmrLayout_Tick(object sender, EventArgs e)
        {
            // 关闭计时器
            tmrLayout.Enabled = false;
            m_bAutoPlay = false;

            initLayout();

            // Column Text
            colTitle.Text = Lang.GetResource("frmCommon", "title", "");
            colLen.Text = Lang.GetResource("frmCommon", "duration", "");

            // Init Grid
            m_List.m_ListView = this.m_ListView;
            m_History.m_List = this.m_List;
            m_History.m_frmAdvEditor = this;

            // InitProject
            InitProject();

            // Open Interactive List
            m_InteList.Load(Global.ProjectFolder + "/inteIndex.txt", m_fsp1.Duration);
        }

        /// <summary>
        /// Loads project.fsp, points the player at it and fills the slide list from the project
        /// index. It then registers project.fsp as source 0 and adds a "not loaded" flag and a zoom
        /// ratio of 1 for each slide. Finally it copies the slide times into m_SlideList and loads
        /// slide 0.
        /// </summary>
        private void InitProject()
        {
            if (!m_fsp1.Load(Global.ProjectFolder + "/project.fsp", false, "project/"))
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgFspError", ""));
                return;
            }

            fsPlayer.SetFile(Global.ProjectFolder + "/project.fsp");
            
            // The player draws its video over picVideo, offset by picVideo's screen position
            // relative to the player's, at a size of 160 x 120.
            Point screenPos = fsPlayer.PointToScreen(new Point(0, 0));
            Point photoScreenPos = this.picVideo.PointToScreen(new Point(0, 0));
            fsPlayer.SetVideoWindowOffset(photoScreenPos.X - screenPos.X, photoScreenPos.Y - screenPos.Y, 
                160, 120);

            // Init Photo
            picVideo.Load(Global.ProjectFolder + "/" + m_fsp1.PhotoFile);

            // Init ListView
            Global.TopicSN = m_List.Rows();
            // Redraw is off while rows are appended and turned back on after Update.
            m_List.Redraw = false;
            m_List.m_nDuration = m_fsp1.Duration;
            foreach (FspIndex item in m_fsp1.IndexList)
            {
                m_List.Append(item.Title, item.Pos.ToString(), item.RecDate, item.Url, "");
            }
            m_List.Update();
            m_List.Redraw = true;
            Global.TopicSN = m_fsp1.IndexList.Count;

            m_List.SelectedRow = 0;

            m_bInit = true;

            m_nVolPercent = 100;

            // This must stay the first entry, because InsertWaveSeg and SetPlayList treat index 0
            // as the project file.
            m_listSrcFiles.Add(Global.ProjectFolder + "/project.fsp");
            for (int i = 0; i < m_fsp1.IndexList.Count; ++i)
            {
                m_listHasInitSlides.Add(false);
                m_listSlideZoomOutRatios.Add(1);
            }
            // m_SlideList starts as a copy of the original slide times and from then on tracks the
            // edited timeline.
            InitSlideList();
            LoadSlide(0);

            SetToolbar();
        }
        #region Toolbar Button
        /// <summary>
        /// Undoes the last history group. m_bDoing keeps a second undo or redo from re-entering,
        /// and playback is stopped first. Afterwards the current position is sought again so
        /// SetPlayList rebuilds the play list from the restored tracks.
        /// </summary>
        private void ToolbarUndo_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || m_bDoing)
                return;

            m_bDoing = true;
            if (fsPlayer.PlayState == 1)
            {
                cmdPlay.PerformClick();
            }
            m_History.Undo();
            SeekOnMouseUp(fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex));
            SetToolbar();
            m_bDoing = false;
        }

        private void ToolbarRedo_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || m_bDoing)
                return;

            m_bDoing = true;

            if (fsPlayer.PlayState == 1)
            {
                cmdPlay.PerformClick();
            }
            m_History.Redo();
            SeekOnMouseUp(fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex));
            
            SetToolbar();
            m_bDoing = false;
        }

        /// <summary>
        /// Saves the edit back into the project. SetPlayList runs first, because the save worker,
        /// NeedChangeInteIndex and the Modify methods read the lists it builds. DoFsAdvSave
        /// produces the new media, which are checked against the edited duration. Only then is the
        /// .fsp rewritten, with a backup kept until the write succeeds; the single project file is
        /// re-zipped, history reset and media reloaded. Apart from the SetPlayList failure, every
        /// failure ends at the bottom, where the in-memory XML and zoom list are restored and Save
        /// is enabled again.
        /// </summary>
        private void ToolbarSave_Click(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;

            // Pauses without returning to the slide start.
            this.ExecStop(false);

            // disable toolbar buttons
            ToolbarSave.Enabled = false;

            // remove output file
            if (File.Exists(m_strAdvTmpFolder + "/media.fs"))
                Global.FsDeleteFile(m_strAdvTmpFolder + "/media.fs");

            // Set play list
            if (!SetPlayList(false))
            {
                // A false result from SetPlayList ends the whole process through ForceClose.
                ForceClose();
                return;
            }

            // verify Interactive change
            string strInteListPath = "";
            // The new interactive index goes to a temp file and replaces inteIndex.txt only after
            // the .fsp is saved.
            if (NeedChangeInteIndex())
            {
                do
                {
                    strInteListPath = Path.GetTempPath() + "/inte_" + Path.GetRandomFileName() + ".txt";
                } while (File.Exists(strInteListPath));
                SaveInteIndex(strInteListPath);
            }

            // verify notes and zooms and quizs
            // The shifts below change m_fsp1 in memory. A save that fails puts these back, so the
            // next save shifts the times once, not twice.
            XmlDocument xmlBeforeShift = (XmlDocument)m_fsp1.XmlDoc.Clone();
            List<ZoomPosInfo> listZoomBeforeShift = new List<ZoomPosInfo>(m_fsp1.ZoomList);
            if (NeedCheckNotesAndZoomsAndQuizs())
            {
                ModifyNotes();
                ModifyZooms();
                ModifyQuizs();
                ModifySubTitles();
            }

            // do real save job
            if (DoFsAdvSave())
            {
                // The new file list must pass verification, and its last entry must end exactly at
                // the edited duration; otherwise nothing on disk is changed.
                if (!Global.VerifyFileList(m_listNewFileInfo, true))
                {
                    MessageBox.Show("Save project failed! ( Verify file error )");
                }
                else if (m_SlideList.Duration != m_listNewFileInfo[m_listNewFileInfo.Count - 1].nSrcPosEnd)
                {
                    MessageBox.Show("Save project failed! ( Unmatched Duration )");
                }
                else
                {
                    // Modify (...) of image title while recording (if any)
                    string strFirstImgTitle = m_List.GetTitle(0);
                    // A title starting with "..." loses those three characters.
                    if (strFirstImgTitle.Length >= 3 && strFirstImgTitle.Substring(0, 3) == "...")
                        m_List.SetTitle(0, strFirstImgTitle.Substring(3), false);

                    // Titles are copied for every slide, but new start and end positions only for
                    // slides without a URL.
                    for (int i = 0; i < m_List.Rows(); ++i)
                    {
                        m_fsp1.IndexList[i].Title = m_List.GetTitle(i);
                        if (m_List.GetUrl(i) == "")
                        {
                            m_fsp1.IndexList[i].Pos = m_SlideList.GetPos(i);
                            m_fsp1.IndexList[i].PosEnd = m_SlideList.GetEnd(i).ToString();
                        }
                    }
                    // The old file list is replaced wholesale by the files the worker produced.
                    m_fsp1.FileList.Clear();

                    // Update fsp file (to update fsp's file list and max screen size)
                    foreach (var fileInfo in m_listNewFileInfo)
                        m_fsp1.FileList.Add(new ProjectFileInfo(fileInfo));
                    m_fsp1.UpdateMaxScreenSize();

                    // Backup fsp
                    File.Copy(Global.ProjectFolder + "/project.fsp", Global.ProjectFolder + "/project.fsp.adv.tmp");

                    m_fsp1.Duration = m_SlideList.Duration;

                    if (m_fsp1.Save(""))
                    {
                        // Remove backup fsp
                        Global.FsDeleteFile(Global.ProjectFolder + "/project.fsp.adv.tmp");

                        // Update changed fsi
                        if (File.Exists(strInteListPath))
                        {
                            Global.FsMoveFile(strInteListPath, Global.ProjectFolder + "/inteIndex.txt", true);
                            m_InteList.Load(Global.ProjectFolder + "/inteIndex.txt", m_fsp1.Duration);
                        }

                        // Remove unused fsa/fso/fsv/fs after modify fsp

                        // Collect all reference files in .fsp
                        List<string> listUsedContent = new List<string>();
                        // Files not referenced by the new file list are deleted from the project
                        // folder; only *.mp4 files are considered.
                        Global.GetUsedFileName(m_fsp1.FileList, listUsedContent);

                        // Remove unused videos
                        Global.RemoveUnUsedFile(Global.ProjectFolder, listUsedContent, "*.mp4");

                        // save single project
                        string strBackupSingleProject = Global.SingleProjectFile + ".bak";
                        // The current single-file project is renamed to a .bak name not yet taken,
                        // adding a random suffix while the name exists.
                        while (File.Exists(strBackupSingleProject))
                            strBackupSingleProject = Global.SingleProjectFile + "_" 
                                + Path.GetRandomFileName() + ".bak";
                        File.Move(Global.SingleProjectFile, strBackupSingleProject);
                        // Single .fsp
                        Global.ZipFolderTo(Global.ProjectFolder, Global.SingleProjectFile, true);
                        // Check Overlap Single Zip File
                        if (!Global.IsZipFile(Global.SingleProjectFile))
                        {
                            MessageBox.Show("save fail");
                            Global.FsDeleteFile(Global.SingleProjectFile);
                            File.Move(strBackupSingleProject, Global.SingleProjectFile);
                        }
                        else
                        {
                            Global.FsDeleteFile(strBackupSingleProject);
                        }
                        // Runs on the single project file in both of the outcomes above.
                        FsApi.EncryptFsFile(Global.SingleProjectFile);

                        // reload lv
                        int nSelIndex = m_List.m_nCurrIndex;
                        m_ListView.Items.Clear();

                        m_List.Redraw = false;
                        m_List.m_nDuration = m_fsp1.Duration;
                        foreach (FspIndex item in m_fsp1.IndexList)
                        {
                            m_List.Append(item.Title, item.Pos.ToString(), item.RecDate, item.Url, "");
                        }
                        m_List.Update();
                        m_List.Redraw = true;

                        // Reset History
                        m_History.ActionReset();

                        // Set fsp's free mark if necessary
                        if (m_bFreeTag)
                            m_fsp1.SetFreeTag();

                        // After ReloadMedia, every slide's wave is sampled again from the
                        // rewritten project the next time that slide is loaded.
                        ReloadMedia();

                        if (!m_bUnloading)
                            LoadSlide(nSelIndex);

                        SetToolbar();
                        return;
                    }
                    else
                    {
                        // Restore backup fsp
                        Global.FsMoveFile(Global.ProjectFolder + "/project.fsp.adv.tmp", Global.ProjectFolder + "/project.fsp", true);
                    }
                }
            }
            // Every failure path reaches this point. The copies taken before the shifts are put
            // back, so a later save starts from unshifted times.
            m_fsp1.XmlDoc = xmlBeforeShift;
            m_fsp1.ZoomList = listZoomBeforeShift;

            // Reenable toolbar buttons
            ToolbarSave.Enabled = true;

            // remove output file
            if (File.Exists(m_strAdvTmpFolder + "/media.fs"))
                Global.FsDeleteFile(m_strAdvTmpFolder + "/media.fs");
        }
        private void ToolbarExit_Click(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;

            Close();
        }
        #endregion
        /// <summary>
        /// Points the player at the rewritten project and resets all per-slide wave state: load
        /// flags, zoom ratios, slide times and both tracks. The source list again holds only
        /// project.fsp, and the import folder is created again.
        /// </summary>
        private void ReloadMedia()
        {
            fsPlayer.SetFile(Global.ProjectFolder + "/project.fsp");

            Point screenPos = fsPlayer.PointToScreen(new Point(0, 0));
            Point photoScreenPos = this.picVideo.PointToScreen(new Point(0, 0));
            fsPlayer.SetVideoWindowOffset(photoScreenPos.X - screenPos.X, photoScreenPos.Y - screenPos.Y, 
                160, 120);

            for (int i = 0; i < m_listHasInitSlides.Count; ++i) m_listHasInitSlides[i] = false;
            for (int i = 0; i < m_listSlideZoomOutRatios.Count; ++i) m_listSlideZoomOutRatios[i] = 1;

            // Reload Wave

            // slide list
            InitSlideList();

            // all other tracks
            foreach (var track in m_WaveTrack)
            {
                track.RemoveAll();
            }

            Global.FsCreateFolder(m_strImportTmpFolder, true);

            m_listSrcFiles.Clear();
            m_listSrcFiles.Add(Global.ProjectFolder + "/project.fsp");
        }
        #region tmr
        private void tmrTouchReg_Tick(object sender, EventArgs e)
        {
            // Runs every tick. ForceClose and FormClosing stop this timer and write a time 10 s in
            // the past instead.
            FsRegistry.SaveSetting("configure", "touchTime", DateTime.Now.ToString("yyyy/M/d HH:mm:ss"));
        }
        #endregion
        #region Audio
        private void cmdPlay_Click(object sender, EventArgs e)
        {
            ExecPlay();
        }

        /// <summary>
        /// Toggles between play and pause, treating PlayState 1 as playing. While playing, slide
        /// navigation and the volume buttons are disabled and tmrFrame updates the position.
        /// Pausing re-enables volume and lets SetToolbar decide the rest.
        /// </summary>
        public void ExecPlay()
        {
            if (m_bSeeking)
                return;

            if (1 == fsPlayer.PlayState)
            {
                fsPlayer.Pause();
                cmdPlay.Text = m_strPlay;
                tmrFrame.Enabled = false;

                cmdVolUp.Enabled = true;
                cmdVolDown.Enabled = true;

                SetToolbar();
            }
            else
            {
                fsPlayer.Play();
                cmdPlay.Text = m_strPause;
                cmdNext.Enabled = false;
                cmdPrev.Enabled = false;
                cmdVolUp.Enabled = false;
                cmdVolDown.Enabled = false;

                tmrFrame.Enabled = true;
            }
        }

        private void cmdStop_Click(object sender, EventArgs e)
        {
            ExecStop();
        }

        /// <summary>
        /// With bGotoStart the player stops and seeks to the current slide's start; otherwise it
        /// just pauses where it is. It returns early when the player is already stopped at the
        /// slide start.
        /// </summary>
        private void ExecStop(bool bGotoStart = true)
        {
            if (m_bSeeking)
                return;

            // Already Stopped
            if (fsPlayer.PlayState == 0 &&
                fsPlayer.GetPos() == m_SlideList.GetPos(m_List.m_nCurrIndex))
                return;

            if (bGotoStart)
            {
                fsPlayer.Stop();
                fsSeekTo(m_SlideList.GetPos(m_List.m_nCurrIndex));
            }
            else
                fsPlayer.Pause();

            cmdPlay.Text = m_strPlay;

            cmdVolUp.Enabled = true;
            cmdVolDown.Enabled = true;

            // Stop Timer
            tmrFrame.Enabled = false;

            SetToolbar();
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;

            if (m_List.m_nCurrIndex == m_List.Rows() - 1)
                return;

            LoadSlide(m_List.m_nCurrIndex + 1);

            SetToolbar();
        }

        private void cmdPrev_Click(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;
            if (m_List.m_nCurrIndex == 0)
                return;

            LoadSlide(m_List.m_nCurrIndex - 1);

            SetToolbar();
        }

        private void fsSeekTo(int nPos)
        {
            // Do here instead of inside entry of fsPlayer_OnSeekBegin, 
            // so that we can get the correct m_nPos in fsPlayer_OnSeekFinish
            if (m_bSeeking || nPos < 0) return;

            // Marks the seek as in progress before anything else; fsPlayer_OnSeekFinish restores
            // the cursor, the label and the flag.
            SetCtrlsEnabled(false);
            lSeek.Visible = true;
            m_bSeeking = true;

            // The current slide is derived from the target position, and the slider moves to the
            // offset within it before the player arrives.
            m_List.m_nCurrIndex = m_SlideList.GetIndex(nPos); 
            SetSliderPos(nPos - m_SlideList.GetPos(m_List.m_nCurrIndex));

            // Every seek rebuilds the play list from the current tracks, which is how edits reach
            // the player; m_bMute silences it.
            if (!SetPlayList(m_bMute))
            {
                m_bSeeking = false;
                lSeek.Visible = false;
                ForceClose();
            }

            fsPlayer.SetPos(nPos);
        }

        /// <summary>
        /// Save and Undo are enabled exactly when the history has something to undo. Prev and Next
        /// depend on whether the first or last row is selected, so the list must hold at least one
        /// row.
        /// </summary>
        private void SetToolbar()
        {
            bool bCanUndo = m_History.CanUndo();
            ToolbarSave.Enabled = bCanUndo;
            ToolbarUndo.Enabled = bCanUndo;
            ToolbarRedo.Enabled = m_History.CanRedo();

            cmdPrev.Enabled = !m_ListView.Items[0].Selected;
            cmdNext.Enabled = !m_ListView.Items[m_ListView.Items.Count - 1].Selected;
        }

        private void SetWaveCtrls(bool bEnable)
        {
            panelWaveEditor.Enabled = bEnable;
        }
        #endregion
        #region Load
        /// <summary>
        /// Shows slide nIndex. It closes the position dialog and clamps the index, so a negative
        /// index or one past the end becomes 0. It then selects the row, updates the slide length
        /// and player controls, draws the wave tracks and seeks to the slide start. While a seek is
        /// pending, it returns right after closing the dialog.
        /// </summary>
        public void LoadSlide(int nIndex)
        {
            if (m_frmSetPos != null && !m_frmSetPos.IsDisposed)
            {
                m_frmSetPos.Close();
                m_frmSetPos = null;
            }

            if (m_bSeeking)
                return;

            nIndex = Math.Max(nIndex, 0);
            if (nIndex >= m_List.Rows())
                nIndex = 0;

            // Stop Timer
            tmrFrame.Enabled = false;

            // Change m_List.SelectedRow
            m_List.SelectedRow = nIndex;

            // SetMediaRegion
            m_nSlideLen = m_SlideList.GetLen(m_List.m_nCurrIndex);

            // Show Media region
            if (!fsPlayer.Visible)
            {
                fsPlayer.Visible = true;

                cmdPlay.Enabled = true;
                cmdStop.Enabled = true;

                ProgCtrl.Enabled = true;

                SetWaveCtrls(true);
            }

            // turn to start of current slide by default
            SetPosInfo(m_SlideList.GetPos(m_List.m_nCurrIndex));
            // InitTrack samples the wave the first time a slide is shown and only re-lays it out
            // on later visits.
            InitTrack();
            m_List.SetFocus();

            // And seek
            fsSeekTo(m_SlideList.GetPos(nIndex));
        }
        #endregion
        #region  Time
        /// <summary>
        /// Ticks while playing; no Interval is set, so the WinForms default of 100 ms applies.
        /// Within 200 ms of the end of the whole timeline, playback stops. Within 200 ms of the
        /// current slide's end, it stops, or with chkAuto checked pauses, sets m_bAutoPlay and
        /// moves on, so playback resumes after the seek. Example: with a slide ending at 30000,
        /// position 29850 passes the 29800 threshold.
        /// </summary>
        private void tmrFrame_Tick(object sender, EventArgs e)
        {
            int nPos = fsPlayer.GetPos();
            // Media end
            if (nPos >= m_SlideList.Duration - 200)
            {
                if (!m_bAudioRecording)
                    SetPosInfo(m_SlideList.Duration);
                this.ExecStop(false);
                return;
            }
            else if (nPos > m_SlideList.GetEnd(m_List.m_nCurrIndex) - 200)
            {
                if (!m_bAudioRecording)
                    SetPosInfo(m_SlideList.GetEnd(m_List.m_nCurrIndex));

                if (this.chkAuto.Checked)
                {
                    cmdPlay.PerformClick();
                    m_bAutoPlay = true;
                    cmdNext.PerformClick();
                }
                else
                {
                    this.ExecStop(false);
                }
                return;
            }
            if (!m_bAudioRecording)
                SetPosInfo(nPos);
        }
        #endregion
        #region ProgCtrl
        private void fsAdvProgCtrl_MouseMoveChange(object sender, ProgCtrlMouseMoveEventArgs e)
        {
            // HoverValue is a fraction of the slider, so 0.25 over a 60000 ms slide gives 15000,
            // which is passed to FormatTimeMs in 100 ms units as 150.
            int nSeekPos = (int)Math.Floor(m_nSlideLen * e.HoverValue);
            string strSeekPos = FsTime.FormatTimeMs(nSeekPos / 100);

            // The tooltip is reassigned only when its text changes.
            if (ToolTip1.GetToolTip(ProgCtrl) != strSeekPos)
                ToolTip1.SetToolTip(ProgCtrl, strSeekPos);
        }

         private void fsAdvProgCtrl_ValueChange(object sender, EventArgs e)
         {
            if (m_bSeeking)
                return;

            // Current is video type
            if (m_List.GetUrl(m_List.m_nCurrIndex) != "")
                return;

            // The target is the floor of slide length times slider value, e.g. 0.5 of 24300 ms
            // gives 12150, which SeekOnMouseUp rounds down to 12100.
            int nSeekPos = (int)Math.Floor(m_nSlideLen * ProgCtrl.value);
            SeekOnMouseUp(nSeekPos);
         }
        #region SeekOnMouseUp
        /// <summary>
        /// Takes a position relative to the current slide. If playing, it pauses and sets
        /// m_bAutoPlay so playback resumes after the seek. The absolute target is clamped to 1 ms
        /// before the slide end and rounded down to 100 ms: for slide [10000,25000), nPos 16000
        /// gives 26000, clamped to 24999 and rounded to 24900.
        /// </summary>
        private void SeekOnMouseUp(int nPos)
        {
            // stop play before seek
            if (fsPlayer.PlayState == 1)
            {
                m_bAutoPlay = true;
                fsPlayer.Pause();
                tmrFrame.Enabled = false;
            }
            
            int nNewPos = nPos + m_SlideList.GetPos(m_List.m_nCurrIndex);
            if (nNewPos >= m_SlideList.GetEnd(m_List.m_nCurrIndex))
                nNewPos = m_SlideList.GetEnd(m_List.m_nCurrIndex) - 1;
            nNewPos -= (nNewPos % 100);

            fsSeekTo(nNewPos);
        }
        #endregion
        /// <summary>
        /// Opens the position dialog for the current slide, with the current offset and the slide
        /// length as maximum; an earlier instance is closed first. Slides whose position text is
        /// "-1" get no dialog.
        /// </summary>
        private void lPlayInfo_Click(object sender, EventArgs e)
        {
            if (m_frmSetPos != null)
            {
                m_frmSetPos.Close();
                m_frmSetPos = null;
            }

            if (m_List.GetPos(m_List.m_nCurrIndex) == "-1")
                return;

            ExecStop(false);

            m_frmSetPos = new frmSetPos();
            m_frmSetPos.Timespan = fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex);
            m_frmSetPos.MaxTimespan = m_SlideList.GetLen(m_List.m_nCurrIndex);
            m_frmSetPos.TimespanChanged += frmSetPos_OnTimeSpanChanged;
            m_frmSetPos.Show();
        }

        private void frmSetPos_OnTimeSpanChanged(object sender, SetPosEventArgs e)
        {
            // Avoid URL Error
            if (m_List.GetPos(m_List.m_nCurrIndex) == "-1") return;

            if (m_bSeeking)
                return;
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick();

            // 现在的绝对时间点
            int nSeekPos = m_SlideList.GetPos(m_List.m_nCurrIndex) + e.SeekPos;

            // Do not support pos not a multiple of 100, so adjust it
            if (nSeekPos % 100 != 0)
                nSeekPos += (100 - (nSeekPos % 100));

            // With the rounding above, a slide start of 10000 plus an offset of 2345 seeks to
            // 12400.
            fsSeekTo(nSeekPos);
        }
        #region SetPosInfo
        /// <summary>
        /// Takes an absolute timeline position. If it lies before the current slide start, an error
        /// is shown and nothing changes. Otherwise the slider and red line move, and lPlayInfo
        /// shows offset and length: with slide start 10000, nMs 12500 gives an offset of 2500.
        /// </summary>
        public void SetPosInfo(int nMs)
        {
            if (nMs < m_SlideList.GetPos(m_List.m_nCurrIndex))
            {
                MessageBox.Show("Error: index=" + m_List.m_nCurrIndex.ToString() + ", ms="
                    + nMs.ToString() + ", StartPos=" + m_List.GetPos(m_List.m_nCurrIndex));
                return;
            }

            nMs -= m_SlideList.GetPos(m_List.m_nCurrIndex);

            SetSliderPos(nMs);
            lPlayInfo.Text = FsTime.GetTime2(nMs / 1000.0f) + " / " + FsTime.GetTime2(m_nSlideLen / 1000.0f);
        }

        /// <summary>
        /// Takes slide-relative ms. A zero slide length puts slider and red line at 0 instead of
        /// dividing by zero.
        /// </summary>
        private void SetSliderPos(int nMsTime)
        {
            // 计算比率
            if (0 == m_nSlideLen)
            {
                ProgCtrl.value = 0;
                SetWavePtr(0);
            }
            else
            {
                ProgCtrl.value = (float)nMsTime / m_nSlideLen;
                SetWavePtr(nMsTime);
            }
        }
        #endregion
        #endregion
        #region ProjectEvent

        /// <summary>
        /// Fires when the player reaches a seek target. The slide and row are recomputed from the
        /// player's real position, and slider and label are refreshed. A pending auto-play resumes,
        /// and the controls are unlocked. m_bSeeking is cleared first so the play click and the
        /// later calls are not rejected.
        /// </summary>
        private void fsPlayer_OnSeekFinish(object sender, EventArgs e)
        {
            m_bSeeking = false;
            lSeek.Visible = false;

            m_nSlideLen = m_SlideList.GetLen(m_List.m_nCurrIndex);

            int nMS = fsPlayer.GetPos();
            m_List.SelectedRow = m_SlideList.GetIndex(nMS);
            nMS -= m_SlideList.GetPos(m_List.m_nCurrIndex);
            SetSliderPos(nMS);
            lPlayInfo.Text = FsTime.GetTime2(nMS / 1000.0f) + " / " + FsTime.GetTime2(m_nSlideLen / 1000.0f);

            if (m_bAutoPlay)
            {
                cmdPlay.PerformClick();
                m_bAutoPlay = false;
            }

            SetCtrlsEnabled(true);

            SetToolbar();

            setZoomBtn();
        }
        #endregion
        #region Controls
        private void SetSeekUI()
        {
            m_ListView.Enabled = false;
            ToolbarSave.Enabled = false;
            ToolbarExit.Enabled = false;
        }

        private void ClearAllTimer()
        {
            tmrFrame.Enabled = false;
        }
        #endregion
        #region Control Event
        private void m_ListView_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void m_ListView_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// A single new selection different from the current slide pauses playback and loads that
        /// slide; any other change only refreshes the toolbar.
        /// </summary>
        private void m_ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;

            if (m_ListView.SelectedIndices.Count == 0)
            {
                SetToolbar();
                return;
            }

            if (m_ListView.SelectedIndices.Count == 1 &&
                m_List.m_nCurrIndex != m_List.SelectedRow)
            {
                ExecStop(false);
                LoadSlide(m_List.SelectedRow);
            }
            else
            {
                SetToolbar();
            }
        }
        #endregion
        #region Close
        /// <summary>
        /// Refuses to close while a seek is pending. Otherwise it pauses and offers to save when
        /// there is something to undo; Cancel keeps the form open. It then deletes the extracted
        /// project folder and the temp folder, writes a touch time 10 s in the past and stops the
        /// player.
        /// </summary>
        private void frmAdvEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bSeeking)
            {
                e.Cancel = true;
                return;
            }

            // Stop Preview
            ExecStop(false);

            // Wait for free async recording
            Thread.Sleep(200);

            // Notify unloading for refuse to reload slide after project update
            m_bUnloading = true;

            // Ask whether need save first
            if (m_History.CanUndo())
            {
                switch (MessageBox.Show(Lang.GetResource(this.Name, "msgIsSave", ""),
                                  "EverCam", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                    case DialogResult.Yes:
                        ToolbarSave.PerformClick();
                        break;
                    default:
                        break;
                }
            }

            // Remove temp recording files
            Global.ClearFolder();
            Global.FsDeleteFolder(Global.ProjectFolder);

            // Stop Touch Reg Timer
            tmrTouchReg.Enabled = false;
            FsRegistry.SaveSetting("configure", "touchTime",
                DateTime.Now.AddSeconds(-10.0).ToString("yyyy/M/d HH:mm:ss"));

            // Free Player resource
            fsPlayer.Stop();

            // Remove temp path
            Global.FsDeleteFolder(m_strAdvTmpFolder);

            // Close modeless dialog
            if (m_frmSetPos != null && !m_frmSetPos.IsDisposed)
            {
                m_frmSetPos.Close();
                m_frmSetPos = null;
            }
        }
        #endregion
        #region Layout
        /// <summary>
        /// Lays out the controls from the bottom of the client area upward: wave editor, video
        /// frame, list; the player area fills the space to the right. Track panels and ruler are
        /// made MAX_PICBOX_WIDTH wide inside panelContainer, which scrolls by moving its Left. It
        /// also creates the ruler bitmap and selects track 1 by default.
        /// </summary>
        private void initLayout()
        {
            panelWaveEditor.Top = this.ClientSize.Height - panelWaveEditor.Height - 50;
            VideoFrame.Top = panelWaveEditor.Top - VideoFrame.Height - 15;
            // keep the list height even for alignment
            m_ListView.Height = VideoFrame.Top - m_ListView.Top - 9 - m_ListView.Height % 2;

            // set the FsFrame
            FsFrame.Left = m_ListView.Right + 7;
            FsFrame.Height = m_ListView.Height + VideoFrame.Height - 30;
            FsFrame.Width = this.ClientSize.Width - FsFrame.Left - 24;

            // Compute fspBorder Size & Postion
            Helper.ComputeBorderPosition(FsFrame, fspBorder, m_fsp1);

            // Resize fsPlayer to FspBorder
            fsPlayer.Top = FsFrame.Top + fspBorder.Top + 2;
            fsPlayer.Left = FsFrame.Left + fspBorder.Left + 2;
            fsPlayer.Width = fspBorder.Width - 2;
            fsPlayer.Height = fspBorder.Height - 2;
            fsPlayer.ResizeTo(fsPlayer.Width, fsPlayer.Height);

            // set video position
            this.ProgCtrl.Left = FsFrame.Left;
            this.ProgCtrl.Top = FsFrame.Bottom + 6;
            this.ProgCtrl.Width = FsFrame.Width;

            // Centres the playback buttons under the player when they fit, else aligns them left.
            if (VcrCtrl.Width < FsFrame.Width)
                VcrCtrl.Left = FsFrame.Left + (FsFrame.Width - VcrCtrl.Width) / 2;
            else
                VcrCtrl.Left = FsFrame.Left;
            VcrCtrl.Top = ProgCtrl.Bottom + 4;

            panelWaveEditor.Width = FsFrame.Right - VideoFrame.Left;
            panelTrackGroup.Width = panelWaveEditor.Width - panelTrackGroup.Left;
            hScrWave.Width = panelTrackGroup.Width;
            panelContainer.Width = MAX_PICBOX_WIDTH;
            panelRuler.Width = panelContainer.Width;
            panelTrack1.Width = panelContainer.Width;
            panelTrack2.Width = panelContainer.Width;

            m_bmpRuler = new Bitmap(panelRuler.Width, panelRuler.Height);

            // Update Body and Header
            ToggleTrack(0, true, false);
            ToggleTrack(1, false, true);

            // Reset Scrollbar
            hScrWave.LargeChange = hScrWave.Width;
            // One small scroll step is a twelfth of the visible width, one large step the whole
            // width.
            hScrWave.SmallChange = hScrWave.Width / 12;

            // Init Button
            InitWaveCtrls();
        }

        /// <summary>
        /// Shows the maximize box in the window style only while the window is in the normal state,
        /// and removes it while maximized. -16 and 0x10000 are the Win32 GWL_STYLE index and
        /// WS_MAXIMIZEBOX bit.
        /// </summary>
        private void frmAdvEditor_Resize(object sender, EventArgs e)
        {
            const int GWL_STYLE = -16;
            const int WS_MAXIMIZEBOX = 0x10000;

            int dwStyle = WinApi.GetWindowLong(Handle, GWL_STYLE);
            if (WindowState == FormWindowState.Normal)
            {
                dwStyle |= WS_MAXIMIZEBOX;
                dwStyle = WinApi.SetWindowLong(Handle, GWL_STYLE, dwStyle);
            }
            else if (WindowState == FormWindowState.Maximized && ((dwStyle & WS_MAXIMIZEBOX) != 0))
            {
                dwStyle &= ~WS_MAXIMIZEBOX;
                dwStyle = WinApi.SetWindowLong(Handle, GWL_STYLE, dwStyle);
            }
        }
        #endregion
        #region Set Slide's Wave

        #region Wave Ctrl & Event

        private void InitWaveCtrls()
        {
            ToolTip1.SetToolTip(cmdImportAudio, Lang.GetResource(Name, "tipImportAudio", "Import Audio"));
            ToolTip1.SetToolTip(cmdRecAudio, Lang.GetResource(Name, "tipRecAudio", "Record Audio"));
            ToolTip1.SetToolTip(cmdVolUp, Lang.GetResource(Name, "tipVolUp", "Volume Up"));
            ToolTip1.SetToolTip(cmdVolDown, Lang.GetResource(Name, "tipVolDown", "Volume Down"));
            ToolTip1.SetToolTip(cmdZoomIn, Lang.GetResource(Name, "tipZoomIn", "Zoom In"));
            ToolTip1.SetToolTip(cmdZoomOut, Lang.GetResource(Name, "tipZoomOut", "Zoom Out"));
        }

        /// <summary>
        /// On the first visit to a slide, its track-1 wave is sampled, and LoadSlideWave also picks
        /// a zoom. On later visits both tracks switch to the slide and its saved zoom ratio is
        /// reapplied left-aligned. Track 1 then becomes the selected track, and the segment under
        /// the red line is selected.
        /// </summary>
        private void InitTrack()
        {
            if (!m_listHasInitSlides[m_List.m_nCurrIndex])
            {
                LoadSlideWave();
                m_WaveTrack[TRACK_NUM - 1].SwitchSlide(m_List.m_nCurrIndex);
            }
            else
            {
                foreach (var track in m_WaveTrack)
                    track.SwitchSlide(m_List.m_nCurrIndex);
                doZoom(m_listSlideZoomOutRatios[m_List.m_nCurrIndex], true);
            }
            ToggleTrack(0, true, false);
            ToggleTrack(1, false, true);

            SelectSegByWavePtr();
        }

        /// <summary>
        /// Builds the track-1 segment of the current slide from the project file. The flag is set
        /// first so the slide is never sampled twice. Source times come from m_List and timeline
        /// times from m_SlideList, and the segment index is slide index × 2. One sample is taken
        /// per 100 ms, and the zoom-out ratio is the smallest power of two that fits the samples
        /// into the visible width.
        /// </summary>
        private void LoadSlideWave()
        {
            m_listHasInitSlides[m_List.m_nCurrIndex] = true;

            // 本页开始&结束
            int nPos = Convert.ToInt32(m_List.GetPos(m_List.m_nCurrIndex));
            int nPosEnd = Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex));

            // 本页时长
            int nDuration = Convert.ToInt32(m_List.GetLen(m_List.m_nCurrIndex));

            // 进行缩小的倍数, 限制在2048个像素内
            int nZoomOutRatio = 0;
            int nXScreenPointTotal = 0;

            // 设置段索引
            int segIndex = m_List.m_nCurrIndex * 2;
            
            // 载入段
            FsWaveSegment oSeg = LoadWaveSeg(segIndex);
            oSeg.Parent = panelTrack1;

            // compute appropriate zoom ratio
            // 100毫秒大约用一个像素
            int nSampleNum = nDuration / 100;
            // Example: a 300000 ms slide has 3000 samples. With a visible width of 824, ratio 1
            // gives 3001 and ratio 2 gives 1501, both too wide, while ratio 4 gives 751, so 4 is
            // kept. The width is samples / ratio + 1.
            while (true)
            {
                nXScreenPointTotal = nSampleNum / (1 << nZoomOutRatio) + 1;
                if (nXScreenPointTotal <= panelTrackGroup.Width)
                    break;
                ++nZoomOutRatio;
            }
            // Set into a buffer for re-zooming easier
            oSeg.Width = nXScreenPointTotal;
            m_listSlideZoomOutRatios[m_List.m_nCurrIndex] = (1 << nZoomOutRatio);
            
            // 采样
            String strFs = Global.ProjectFolder + "/project.fsp";
            short[] samples = new short[nSampleNum];
            GetWaveSamples(strFs, samples, nPos, nPosEnd, nSampleNum, 1);
            // Track-1 segments start at volume 100, with the same length in source and timeline.
            m_WaveTrack[0].Add(oSeg, segIndex, m_List.m_nCurrIndex, 0, m_SlideList.GetPos(m_List.m_nCurrIndex),
                m_SlideList.GetEnd(m_List.m_nCurrIndex), samples, strFs, nPos, nPosEnd, 100);
            // default selection
            m_WaveTrack[0].SwitchSlide(m_List.m_nCurrIndex);
            // Aligns the slide length with the segment end.
            UpdateSlideLen(oSeg);

            RefreshRuler(nDuration);
            setZoomBtn();
        }

        /// <summary>
        /// Zoom out is enabled only when the slide, at the current ratio, is wider than the visible
        /// area. Zoom in is enabled only when the ratio is above 1 and halving it keeps the slide
        /// within MAX_PICBOX_WIDTH. A 3000000 ms slide needs 30001 px at ratio 1, so at ratio 2
        /// (15001 px) zoom in is off.
        /// </summary>
        private void setZoomBtn()
        {
            if (LenToWidth(m_SlideList.GetLen(m_List.m_nCurrIndex)) <= panelTrackGroup.Width)
            {
                cmdZoomOut.Enabled = false;
            }
            else
            {
                cmdZoomOut.Enabled = true;
            }
            if (m_listSlideZoomOutRatios[m_List.m_nCurrIndex] <= 1)
            {
                cmdZoomIn.Enabled = false;
            }
            else
            {
                if (LenToWidthEx(m_SlideList.GetLen(m_List.m_nCurrIndex), m_listSlideZoomOutRatios[m_List.m_nCurrIndex] / 2) > MAX_PICBOX_WIDTH)
                {
                    cmdZoomIn.Enabled = false;
                }
                else
                {
                    cmdZoomIn.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Sizes the scroll bar to the content width, or to the full container while recording.
        /// When scrolling is needed it either keeps the same relative position, e.g. 400 of 1600
        /// becomes 800 of 3200, or applies nNewValue when that is not -1. When the content fits, it
        /// resets to 0 and disables the bar.
        /// </summary>
        private void SetHScrWave(bool bUpdateByRatio, int nNewValue = -1)
        {
            int xMax = m_bAudioRecording ? MAX_PICBOX_WIDTH : GetCurTrackWidth();
            if (xMax > panelTrackGroup.Width)
            {
                float lastRatio = (float)hScrWave.Value / hScrWave.Maximum;

                hScrWave.Maximum = xMax;
                hScrWave.LargeChange = panelTrackGroup.Width;
                hScrWave.SmallChange = panelTrackGroup.Width / 12;

                if (bUpdateByRatio)
                    hScrWave.Value = (int)Math.Round(hScrWave.Maximum * lastRatio);
                else if (nNewValue > -1)
                    hScrWave.Value = nNewValue;

                hScrWave.Enabled = true;
            }
            else if (hScrWave.Enabled)
            {
                hScrWave.Value = 0;
                hScrWave.Enabled = false;
            }
        }

        /// <summary>
        /// True while any segment of the current slide is being dragged. The loop relies on items
        /// being ordered by slide: it skips earlier slides and stops at a later one.
        /// </summary>
        private bool IsDragging()
        {
            foreach (var item in m_WaveTrack)
            {
                foreach (var wave in item.m_Item)
                {
                    if (wave.m_nSlideIndex < m_List.m_nCurrIndex)
                        continue;
                    else if (wave.m_nSlideIndex > m_List.m_nCurrIndex)
                        break;

                    if (wave.m_bDrag) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Redraws the ruler image. nRatio is the time the whole ruler spans, the slide length
        /// scaled from content width to ruler width. Small ticks sit a fifth of getBigUnit's label
        /// interval apart, and every fifth tick is tall and labelled. Example: 60000 ms over 601 px
        /// at ruler width 16383 gives 1638200 ms and an interval of 10000, so 819 ticks, 2000 ms
        /// apart, with a label every 10 s. The long casts keep products above 2^31 from
        /// overflowing.
        /// </summary>
        private void RefreshRuler(int nCurSlideLen)
        {
            using (Graphics g = Graphics.FromImage(m_bmpRuler))
            {
                g.Clear(panelRuler.BackColor);

                int nRatio = (int)((long)nCurSlideLen * (panelRuler.Width - 1) / (GetCurTrackWidth() - 1));

                int nBigLineInterval = getBigUnit(nRatio, panelRuler.Width);
                int nBigLineBaseInterval = nBigLineInterval / 5;

                // 计算大刻度线个数
                int nBigLineSize = nRatio / nBigLineBaseInterval;

                for (int i = 0; i < nBigLineSize; ++i)
                {
                    int nSegHeight = 4;
                    int nSegTop = 1;
                    if (i % 5 == 0)
                    {
                        nSegHeight = 8;
                        nSegTop = 0;
                        string strScale = FsTime.GetTime2(i * nBigLineBaseInterval / 1000.0f);
                        SizeF oSizeF = g.MeasureString(strScale, panelRuler.Font);
                        int xAlign = (int)((long)i * (panelRuler.Width - 1) * nBigLineBaseInterval / nRatio - (int)(oSizeF.Width / 2));
                        g.DrawString(strScale, panelRuler.Font, Brushes.Black, xAlign, 8);
                    }

                    int nX = (int)((long)(panelRuler.Width - 1) * i * nBigLineBaseInterval / nRatio);
                    g.DrawLine(Pens.Black, nX, nSegTop, nX, nSegTop + nSegHeight - 1);
                }
            }
            panelRuler.Invalidate();
        }

        /// <summary>
        /// Halves the zoom-out ratio and refuses at ratio 1; afterwards the selection follows the
        /// red line.
        /// </summary>
        private void cmdZoomIn_Click(object sender, EventArgs e)
        {
            if (m_listSlideZoomOutRatios[m_List.m_nCurrIndex] == 1)
            {
                MessageBox.Show("Exceed the max zoom ratio!");
                return;
            }

            // Enable ZoomOut button
            cmdZoomOut.Enabled = true;
            doZoom(m_listSlideZoomOutRatios[m_List.m_nCurrIndex] / 2, false);

            SelectSegByWavePtr();
        }

        /// <summary>
        /// Doubles the zoom-out ratio; it is refused when the slide already fits the visible area.
        /// </summary>
        private void cmdZoomOut_Click(object sender, EventArgs e)
        {
            if (GetCurTrackWidth() <= panelTrackGroup.Width)
            {
                MessageBox.Show("Exceed the max zoom out ratio!");
                return;
            }

            cmdZoomOut.Enabled = true;
            doZoom(m_listSlideZoomOutRatios[m_List.m_nCurrIndex] * 2, false);

            SelectSegByWavePtr();
        }
        /// <summary>
        /// Applies nZoomOutRatio to the current slide: every segment of that slide on both tracks
        /// is laid out again from its times and redrawn. Left is LenToWidth(offset) - 1 and the
        /// width runs to the pixel of its end, so at ratio 4 a segment from the slide start to
        /// offset 12000 gets Left 0 and width 31. With bAlignLeft the red line goes to the slide
        /// start. Otherwise it follows the player, and the scroll bar keeps its relative position.
        /// </summary>
        private void doZoom(int nZoomOutRatio, bool bAlignLeft)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            
            m_listSlideZoomOutRatios[m_List.m_nCurrIndex] = nZoomOutRatio;
            foreach (var track in m_WaveTrack)
            {
                foreach (var item in track.m_Item)
                {
                    if (item.m_nSlideIndex != m_List.m_nCurrIndex)
                        continue;

                    item.Left = LenToWidth(item.m_nPos - m_SlideList.GetPos(m_List.m_nCurrIndex)) - 1;
                    int nRight = LenToWidth(item.m_nPosEnd - m_SlideList.GetPos(m_List.m_nCurrIndex)) - 1;
                    item.Width = nRight - item.Left + 1;

                    item.DrawWave();
                }
            }
            // Because there may exist one seg is too short to display, we need to update SlideLen (for check max limit)
            UpdateSlideLen();
            if (bAlignLeft)
            {
                // start with left aligned
                SetWavePtr(0);
            }
            else
            {
                // interactively zoom in/out
                SetWavePtr(fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex));
                SetHScrWave(true);
            }
            RefreshRuler(m_SlideList.GetLen(m_List.m_nCurrIndex));

            setZoomBtn();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Puts the red line at the pixel for nMsTime. If that lies right of the visible area, the
        /// view scrolls one page right, never past Maximum.
        /// </summary>
        private void SetWavePtr(int nMsTime)
        {
            int nPosRed = LenToWidth(nMsTime) - 1;

            lineRed.Left = nPosRed;
            if (panelContainer.Left + lineRed.Left >= panelTrackGroup.Width)
            {
                int nValue = hScrWave.Value + hScrWave.LargeChange;
                if (nValue > hScrWave.Maximum)
                    hScrWave.Value = hScrWave.Maximum;
                else
                    hScrWave.Value = nValue;
            }
        }

        // 拖曳的实现
        private void panelRuler_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press starts a ruler drag and shows the gray line at the click position,
            // clamped to the ruler.
            if (e.Button == MouseButtons.Left)
            {
                m_bDragLine = true;
                // 置 灰线/红线 于点击位置
                int nLineLeft = Math.Max(0, e.X);
                nLineLeft = Math.Min(nLineLeft, panelRuler.Width - 1);

                lineGray.Left = nLineLeft;
                lineGray.Visible = true;
            }
        }

        private void panelRuler_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_bDragLine)
            {
                // 判断鼠标是否拖曳合格
                int nLineLeft = Math.Max(0, e.X);
                nLineLeft = Math.Min(nLineLeft, panelRuler.Width - 1);

                lineGray.Left = nLineLeft;
            }
        }

        /// <summary>
        /// A right release opens the segment menu with Split and Remove; set volume is hidden here.
        /// A left release ends the drag and seeks to the released pixel: x 30 at ratio 4 gives
        /// WidthToLen(31) = 12000 ms, clamped to 100 ms before the slide end. The seek happens only
        /// if that differs from the player position, and the selection then follows the red line.
        /// </summary>
        private void panelRuler_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (IsAnyOneSelected())
                {
                    this.mnuRemove.Enabled = true;
                    this.mnuSplit.Enabled = IsSplittable();
                }
                else
                {
                    this.mnuSplit.Enabled = false;
                    this.mnuRemove.Enabled = false;
                }
                this.toolStripSeparator2.Visible = false;
                this.mnuSetVol.Visible = false;
                this.LvMenu.Show(System.Windows.Forms.Cursor.Position);
            }

            if (m_bSeeking)
            {
                lineGray.Visible = false;
                return;
            }

            // 拖曳错误提示
            if (e.Button == MouseButtons.Left)
            {
                lineGray.Visible = false;
                int nLineLeft = Math.Max(0, e.X);
                nLineLeft = Math.Min(nLineLeft, panelRuler.Width - 1);

                // 实际时间
                int nSeekPos = WidthToLen(nLineLeft + 1);
                int nPosStart = m_SlideList.GetPos(m_List.m_nCurrIndex);
                int nPosEnd = m_SlideList.GetEnd(m_List.m_nCurrIndex);
                if (nSeekPos >= nPosEnd - nPosStart)
                    nSeekPos = nPosEnd - nPosStart - 100;

                if (nSeekPos + nPosStart != fsPlayer.GetPos())
                {
                    lineRed.Left = nLineLeft;

                    // Only when time changes, will do the jumping
                    SeekOnMouseUp(nSeekPos);
                }
                m_bDragLine = false;

                SelectSegByWavePtr();
            }
        }

        /// <summary>
        /// A left press starts a drag, storing pointer x, timeline position and Left so MouseMove
        /// can measure from them and MouseUp can revert. The clicked track gets the selection, with
        /// Ctrl and Shift passed through, and the other track is deselected. A right press selects
        /// only the clicked segment.
        /// </summary>
        void waveSeg_OnCanvasMouseDown(object sender, MouseEventArgs e)
        {
            if (m_bSeeking)
                return;

            FsWaveSegment seg = (FsWaveSegment)sender;
            if (e.Button == MouseButtons.Left)
            {
                // keep mouse down position
                seg.m_bDrag = true;
                seg.m_nPreX = e.X;
                seg.m_nPrePos = seg.pos;
                seg.m_nPreLeft = seg.Left;

                // select
                for (int i = 0; i < m_WaveTrack.Length; ++i)
                {
                    if (i == seg.m_nTrackIndex)
                    {
                        m_WaveTrack[i].SelectSeg(seg.m_nSegIndex, Global.IsCtrlKeyDown(), Global.IsShiftKeyDown());
                        ToggleTrack(i, true, false);
                    }
                    else
                    {
                        m_WaveTrack[i].DeSelectAll();
                        ToggleTrack(i, false, true);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                for (int i = 0; i < m_WaveTrack.Length; ++i)
                {
                    if (i == seg.m_nTrackIndex)
                    {
                        m_WaveTrack[i].SelectSeg(seg.m_nSegIndex, false, false);
                        ToggleTrack(i, true, false);
                    }
                    else
                    {
                        m_WaveTrack[i].DeSelectAll();
                        ToggleTrack(i, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Moves a dragged segment with the pointer, within the neighbouring segments of the same
        /// slide on the same track and the pixel range 0 to MAX_PICBOX_WIDTH. Neighbours may share
        /// one boundary pixel, matching how widths are laid out. On a collision the position snaps
        /// to that limit in time; otherwise it comes from the new Left. For example, Left 30 at
        /// ratio 4 gives 12000 ms after the slide start, clamped between the limits.
        /// </summary>
        void waveSeg_OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                FsWaveSegment seg = (FsWaveSegment)sender;
                if (m_bSeeking || seg.m_bDrag == false)
                    return;

                int nCollide = 0; // -1:Left Collide, 1:Right Collide

                int nLimitPosLeft = m_SlideList.GetPos(m_List.m_nCurrIndex);
                // Without a right neighbour, the latest allowed start is the time at
                // MAX_PICBOX_WIDTH minus the segment's length.
                int nLimitPosRight = m_SlideList.GetPos(m_List.m_nCurrIndex) + WidthToLen(MAX_PICBOX_WIDTH) - (seg.m_nPosEnd - seg.m_nPos);

                int nXDiff = e.X - seg.m_nPreX;
                int nNewLeft = seg.Left + nXDiff;

                // Verify the left and right segment constraint
                // If left/right collide with others, limit nNewLeft and nNewPos for one bounder

                int nTrackIndex = seg.m_nTrackIndex;
                int nSlideIndex = seg.m_nSlideIndex;
                int nItemIndex = m_WaveTrack[nTrackIndex].getItemIndex(seg.m_nSegIndex);

                if (nItemIndex > 0)
                {
                    FsWaveSegment oLeft = m_WaveTrack[nTrackIndex].m_Item[nItemIndex - 1];

                    // If Left Seg is last page, then needn't constraint
                    if (oLeft.m_nSlideIndex == nSlideIndex)
                    {
                        // Correct Left Limit to Left Segment's Right Bounder
                        nLimitPosLeft = oLeft.m_nPosEnd;

                        // Left Collide Left Segment
                        if (nNewLeft < oLeft.Right - 1)
                        {
                            nNewLeft = oLeft.Right - 1;
                            nCollide = -1;
                        }
                    }
                }

                if (nItemIndex < m_WaveTrack[nTrackIndex].Count - 1)
                {
                    FsWaveSegment oRight = m_WaveTrack[nTrackIndex].m_Item[nItemIndex + 1];
                    if (oRight.m_nSlideIndex == nSlideIndex)
                    {
                        // Correct Right Limit to Right Segment's Left Bounder
                        nLimitPosRight = oRight.m_nPos - (seg.m_nPosEnd - seg.m_nPos);

                        // Right Collide Right Segment
                        if (nNewLeft + seg.Width - 1 > oRight.Left)
                        {
                            nNewLeft = oRight.Left - (seg.Width - 1);
                            nCollide = 1;
                        }
                    }
                }

                // Verify Physical Left & Right
                if (nNewLeft < 0)
                {
                    nNewLeft = 0; nCollide = -1;
                }
                if (nNewLeft + seg.Width >= MAX_PICBOX_WIDTH)
                {
                    nNewLeft = MAX_PICBOX_WIDTH - seg.Width;
                    nCollide = 1;
                }

                // 设置新位置
                seg.Left = nNewLeft;
                
                // 刷新Pos, 越界则设置为左/右限
                switch (nCollide)
                {
                    case -1:
                        seg.SetPosBoth(nLimitPosLeft);
                        break;
                    case 1:
                        seg.SetPosBoth(nLimitPosRight);
                            break;
                    case 0:
                            {
                                int nNewPos = WidthToLen(seg.Left + 1) + m_SlideList.GetPos(m_List.m_nCurrIndex);
                                nNewPos = Math.Max(nNewPos, nLimitPosLeft);
                                nNewPos = Math.Min(nNewPos, nLimitPosRight);
                                seg.SetPosBoth(nNewPos);
                            }
                            break;
                }
                
                // Update SlideLen
                UpdateSlideLen();
            }
        }

        /// <summary>
        /// A left release ends the drag. A track-1 move is reverted when the project has video.
        /// Otherwise a changed position is passed to MoveWaveSeg with bHasMoved true, which only
        /// writes history because the drag already moved the control. The re-seek then rebuilds the
        /// play list. A right release opens the menu, including set volume.
        /// </summary>
        void waveSeg_OnCanvasMouseUp(object sender, MouseEventArgs e)
        {
            // Left Button
            if (e.Button == MouseButtons.Left)
            {
                FsWaveSegment seg = (FsWaveSegment)sender;
                if (seg.m_bDrag == false)
                    return;

                // release mouse down position
                seg.m_bDrag = false;

                // If has video record on Track 1, MoveWaveSeg is not allowed
                if (m_bVideoExists && seg.m_nTrackIndex == 0 && seg.Left != seg.m_nPreLeft)
                {
                    seg.Left = seg.m_nPreLeft;
                    seg.SetPosBoth(seg.m_nPrePos);
                    UpdateSlideLen();
                    MessageBox.Show(Lang.GetResource(this.Name, "msgCannotMoveSeg", 
                        "Cannot move segments in Track 1 because there are video records!"));
                    return;
                }

                int nDiff = seg.pos - seg.m_nPrePos;
                if (nDiff != 0)
                {
                    UpdateSlideLen();

                    // will update all the audio
                    MoveWaveSeg(seg.m_nSegIndex, nDiff, true);
                    SeekOnMouseUp(fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex));
                }
            }
            else if (e.Button == MouseButtons.Right)  // Right Button
            {
                if (m_bSeeking) return;

                if (IsAnyOneSelected())
                {
                    this.mnuRemove.Enabled = true;
                    this.mnuSplit.Enabled = IsSplittable();
                }
                else
                {
                    this.mnuSplit.Enabled = false;
                    this.mnuRemove.Enabled = false;
                }
                this.toolStripSeparator2.Visible = true;
                this.mnuSetVol.Visible = true;
                this.LvMenu.Show(System.Windows.Forms.Cursor.Position);
            }
        }
        #endregion
        #region Wave Scroll Bar & Converter
        private void hScrWave_ValueChanged(object sender, EventArgs e)
        {
            // The container moves left by the scroll value, so track pixel x appears at x - Value.
            panelContainer.Left = -hScrWave.Value;
        }

        /// <summary>
        /// 波形点位转换到时间
        /// </summary>
        /// <param name="nWidth">宽度(0..)</param>
        /// <returns>时间（毫秒数）</returns>
        private int WidthToLen(int nWidth)
        {
            // Inverse of LenToWidth in steps of ratio × 100 ms: width 31 at ratio 4 gives 30 × 4 ×
            // 100 = 12000, and widths up to 1 give 0.
            if (nWidth <= 1) return 0;

            int nXScaledNow = (nWidth - 1) * m_listSlideZoomOutRatios[m_List.m_nCurrIndex];

            return nXScaledNow * 100;
        }

        /// <summary>
        /// 时间转换到波形点位
        /// </summary>
        /// <param name="nLength">时间（毫秒数）</param>
        /// <returns>宽度(0..)</returns>
        private int LenToWidth(int nLength)
        {
            // Truncates: 12050 ms at ratio 4 gives 120 units and 30 pixels, returned as 31 because
            // widths start at 1.
            int nXScaledSource = nLength / 100;

            int nLeft = nXScaledSource / m_listSlideZoomOutRatios[m_List.m_nCurrIndex];
            return nLeft + 1;
        }

        /// <summary>
        /// 时间转换到波形点位
        /// </summary>
        /// <param name="nLength">时间（毫秒数）</param>
        /// <returns>宽度(0..)</returns>
        private int LenToWidthEx(int nLength, int nZoomOutRatio)
        {
            // Same as LenToWidth but with an explicit ratio, so setZoomBtn can test a zoom level
            // before it is applied.
            int nXScaledSource = nLength / 100;

            int nLeft = nXScaledSource / nZoomOutRatio;
            return nLeft + 1;
        }

        /// <summary>
        /// 更新当前页长度
        /// </summary>
        private void UpdateSlideLen(FsWaveSegment waveSeg = null)
        {
            if (m_frmSetPos != null && !m_frmSetPos.IsDisposed)
            {
                m_frmSetPos.Close();
                m_frmSetPos = null;
            }

            if (waveSeg == null)
            {
                waveSeg = GetRightMostWaveSeg();
            }
            
            if (waveSeg.m_nPosEnd != m_SlideList.GetEnd(m_List.m_nCurrIndex))
            {
                int nNewPos = waveSeg.m_nPosEnd - m_SlideList.GetPos(m_List.m_nCurrIndex);
                int nDiff = nNewPos - m_SlideList.GetLen(m_List.m_nCurrIndex);
                m_SlideList.SetLen(m_List.m_nCurrIndex, nNewPos);

                // shift other slides from m_List.m_nCurrIndex+1 to end to update
                foreach (var track in m_WaveTrack)
                    track.ShiftPos(m_List.m_nCurrIndex + 1, nDiff);
            }
            if (!IsDragging())
            {
                SetHScrWave(false);
                setZoomBtn();
            }
        }
        #endregion
        #region ContextMenu Handle

        /// <summary>
        /// Splits at the red line on each selected track, all as one history group.
        /// </summary>
        private void mnuSplit_Click(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;

            m_History.StartGroup();

            for (int i = 0; i < m_WaveTrack.Length; ++i)
            {
                // 选择TrackXX时
                if (m_WaveTrack[i].m_bSelected)
                {
                    SplitTrack(i, true);
                }
            }

            m_History.EndGroup();
        }

        /// <summary>
        /// Removes the selected segments of the selected tracks in one history group. Afterwards
        /// the slide length is recomputed and a seek rebuilds the play list.
        /// </summary>
        private void mnuRemove_Click(object sender, EventArgs e)
        {
            List<int> listSegIndex = new List<int>();
            foreach (var track in m_WaveTrack)
            {
                if (!track.m_bSelected)
                    continue;

                foreach (var wave in track.m_Item)
                {
                    if (wave.Selected)
                    {
                        listSegIndex.Add(wave.m_nSegIndex);
                    }
                }
            }

            // When track 1 is selected, removal is refused if the number of selected segments
            // reaches the slide's track-1 segment count (e.g. 3 of 3). Any removal there is also
            // refused when the project has video.
            if (m_WaveTrack[0].m_bSelected)
            {
                int nTotalSegCntInTrack1_page = 0;      // count of segments of the current slide in track 1
                foreach (var item in m_WaveTrack[0].m_Item)
                {
                    if (item.m_nSlideIndex == m_List.m_nCurrIndex)
                        ++nTotalSegCntInTrack1_page;
                    else if (item.m_nSlideIndex > m_List.m_nCurrIndex)
                        break;
                }

                if (listSegIndex.Count >= nTotalSegCntInTrack1_page)
                {
                    MessageBox.Show(Lang.GetResource(this.Name, "msgCannotRemoveAllSeg", ""));
                    return;
                }
                else if (m_bVideoExists)
                {
                    MessageBox.Show(Lang.GetResource(this.Name, "msgCannotRemoveSeg",
                        "Cannot remove segments in Track 1 because there are video records!"));
                    return;
                }
            }

            if (listSegIndex.Count > 0)
            {
                m_History.StartGroup();

                RemoveWaveSegGroup(listSegIndex);

                UpdateSlideLen();

                // === all the audio updates
                SeekOnMouseUp(fsPlayer.GetPos() - m_SlideList.GetPos(m_List.m_nCurrIndex));
                // ===
                m_History.EndGroup();
            }
        }

        /// <summary>
        /// Opens the volume dialog for the single selected segment of the current slide and refuses
        /// when more than one is selected. The dialog reports through frmSetVol_OnSetVol, and the
        /// difference from the current volume is then applied; e.g. going from 100 to 150 applies
        /// +50.
        /// </summary>
        private void mnuSetVol_Click(object sender, EventArgs e)
        {
            if (m_bSeeking)
                return;

            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick(); // 如果预览在播放则先停止预览

            FsWaveSegment theSeg = null;
            foreach (var track in m_WaveTrack)
            {
                foreach (var item in track.m_Item)
                {
                    if (item.Selected && item.m_nSlideIndex == m_List.m_nCurrIndex)
                    {
                        if (theSeg != null)
                        {
                            MessageBox.Show("Cannot set volume of more than one wave segment!");
                            return;
                        }
                        theSeg = item;
                    }
                }
            }
            if (theSeg == null)
                return;

            var dlg = new frmSetVol(theSeg.m_nVolPercent, true);
            dlg.OnSetVol += frmSetVol_OnSetVol;

            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            int nVolDiff = m_nVolDialogReturn - theSeg.m_nVolPercent;
            if (nVolDiff == 0)
                return;

            BatchVolAdjust(nVolDiff);
        }

        /// <summary>
        /// Asks the dialog to close and keeps the chosen volume for mnuSetVol_Click.
        /// </summary>
        private void frmSetVol_OnSetVol(object sender, SetVolEventArgs e)
        {
            e.bWantCloseForm = true;
            m_nVolDialogReturn = e.Vol;
        }

        /// <summary>
        /// Splits the segment of the current slide under the red line, whose pixel must lie
        /// strictly between Left + 1 and Right - 2. With bOnlySelectedSeg, an unselected segment at
        /// that spot ends the search. The split uses the player position.
        /// </summary>
        private void SplitTrack(int nTrackIndex, bool bOnlySelectedSeg = false)
        {
            foreach (var item in m_WaveTrack[nTrackIndex].m_Item)
            {
                if (item.m_nSlideIndex != m_List.m_nCurrIndex)
                    continue;

                if (lineRed.Left > (item.Left + 1) && lineRed.Left < (item.Right - 2))
                {
                    if (bOnlySelectedSeg && !item.Selected)
                        break;
                    SplitWaveSeg(item.m_nSegIndex);

                    SelectSegByWavePtr();
                    break;
                }
            }
        }
        #endregion
        #region Red Line
        /// <summary>
        /// The red line is a label over the ruler, so its mouse events are forwarded to the ruler
        /// handlers with x shifted by the line's Left. A press below the ruler's height is ignored.
        /// </summary>
        private void lineRed_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Y < panelRuler.Height)
            {
                panelRuler_MouseDown(this.panelRuler, new MouseEventArgs(e.Button, e.Clicks, e.X + lineRed.Left, e.Y, e.Delta));
            }
        }

        private void lineRed_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bDragLine)
            {
                panelRuler_MouseMove(this.panelRuler, new MouseEventArgs(e.Button, e.Clicks, e.X + lineRed.Left, e.Y, e.Delta));
            }
        }

        private void lineRed_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_bDragLine)
            {
                panelRuler_MouseUp(this.panelRuler, new MouseEventArgs(e.Button, e.Clicks, e.X + lineRed.Left, e.Y, e.Delta));
            }
        }

        #endregion
        #region Track Event

        /// <summary>
        /// 切换轨到容器的最上边
        /// </summary>
        /// <param name="nIndex">轨索引</param>
        /// <param name="bForceSelect">强制选中</param>
        /// <param name="bForceDeSelect">强制取消选中</param>
        private void ToggleTrack(int nIndex, bool bForceSelect = false, bool bForceDeSelect = false)
        {
            // Update Track Status
            if (bForceSelect)
                m_WaveTrack[nIndex].m_bSelected = true;
            else if (bForceDeSelect)
                m_WaveTrack[nIndex].m_bSelected = false;
            else
                m_WaveTrack[nIndex].m_bSelected = !m_WaveTrack[nIndex].m_bSelected;

            // Sync Track Header Status
            if (m_WaveTrack[nIndex].m_bSelected)
                m_TrackHeader[nIndex].BackColor = Color.FromArgb(192, 192, 192);
            else
                m_TrackHeader[nIndex].BackColor = Color.FromArgb(224, 224, 224);
        }

        private void panelTrackHeader_Click(object sender, EventArgs e)
        {
            // Any sender other than track 1's header selects track 2.
            int nNewSelectedIndex = sender == m_TrackHeader[0] ? 0 : 1;
            for (int i = 0; i < m_WaveTrack.Length; ++i)
            {
                if (i == nNewSelectedIndex)
                {
                    ToggleTrack(i, true, false);
                }
                else
                {
                    ToggleTrack(i, false, true);
                }
            }

            SelectSegByWavePtr();
        }

        /// <summary>
        /// Clears every selection, then in each selected track selects the segments of the current
        /// slide whose pixels Left to Right - 2 contain the red line.
        /// </summary>
        private void SelectSegByWavePtr()
        {
            foreach (var track in m_WaveTrack)
            {
                track.DeSelectAll();

                if (!track.m_bSelected)
                    continue;
                foreach (var item in track.m_Item)
                {
                    if (item.m_nSlideIndex != m_List.m_nCurrIndex)
                        continue;

                    if (lineRed.Left >= item.Left && lineRed.Left < item.Right - 1)
                    {
                        track.SelectSeg(item.m_nSegIndex, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// 获取指定页, 最宽轨宽度
        /// </summary>
        /// <returns>轨宽度</returns>
        private int GetCurTrackWidth()
        {
            // The right edge of the rightmost segment is the content width of the slide.
            return GetRightMostWaveSeg().Right;
        }

        /// <summary>
        /// Searches both tracks for the current slide's segment with the largest Right; returns
        /// null when the slide has none.
        /// </summary>
        private FsWaveSegment GetRightMostWaveSeg()
        {
            FsWaveSegment rightMostSeg = null;
            foreach (var track in m_WaveTrack)
            {
                foreach (var item in track.m_Item)
                {
                    if (item.m_nSlideIndex != m_List.m_nCurrIndex)
                        continue;

                    if (rightMostSeg != null)
                    {
                        if (item.Right > rightMostSeg.Right)
                            rightMostSeg = item;
                    }
                    else
                        rightMostSeg = item;
                }
            }
            return rightMostSeg;
        }

        /// <summary>
        /// Each removal is recorded separately, so callers wrap the loop in a history group.
        /// </summary>
        private void RemoveWaveSegGroup(List<int> listSegIndex)
        {
            foreach (int nSegIndex in listSegIndex)
            {
                RemoveWaveSeg(nSegIndex, false);
            }
        }

        /// <summary>
        /// Removes a segment by its unique index. bInHistory is true when the history replays the
        /// action, so nothing is recorded again. The history entry is added before removal, while
        /// the segment is still intact. If the segment ended the slide, the slide length is
        /// recomputed.
        /// </summary>
        public void RemoveWaveSeg(int nSegIndex, bool bInHistory = false)
        {
            FsWaveSegment toRemoveSeg = GetWaveSegBySegIndex(nSegIndex);
            // add Action
            if (!bInHistory)
                m_History.ActionAdd("Remove", toRemoveSeg);

            int nTrackIndex = toRemoveSeg.m_nTrackIndex;
            int nItemIndex = m_WaveTrack[nTrackIndex].getItemIndex(nSegIndex);
            int nRightBeforeRemove = toRemoveSeg.posEnd;
            m_WaveTrack[nTrackIndex].Remove(nItemIndex);

            if (nRightBeforeRemove == m_SlideList.GetEnd(m_List.m_nCurrIndex))
                UpdateSlideLen();
            SetToolbar();
        }

        /// <summary>
        /// Adds a clip to a track on the current slide. It lays out the clip's pixels, samples
        /// nDuration from nSrcPos of the source (type 1 for the project file) and adds the clip
        /// with its volume. Each source file is registered in m_listSrcFiles only once, and its
        /// position there becomes its file index in SetPlayList. The slide grows if the clip ends
        /// past it. Example: at ratio 1 with slide start 10000, nPos 12000 for 3000 ms gives Left
        /// 20 and width 31.
        /// </summary>
        public void InsertWaveSeg(int nTrackIndex, int nSegIndex, string strSrcFile, int nPos, int nDuration, int nSrcPos = 0, int nVolPercent = 100, bool bInHistory = false)
        {
            // load seg from parameter instead of from original track 
            FsWaveSegment oSeg = LoadWaveSeg(nSegIndex);
            oSeg.Parent = m_WaveTrack[nTrackIndex].Parent;

            oSeg.Left = LenToWidth(nPos - m_SlideList.GetPos(m_List.m_nCurrIndex)) - 1;
            int nRight = LenToWidth(nPos + nDuration - m_SlideList.GetPos(m_List.m_nCurrIndex)) - 1;
            oSeg.Width = nRight - oSeg.Left + 1;

            // FS源文件在下载之后取名Project.fsp, 而其他源文件取Segment.yyMMddHHmmssMs+}
            int nSourceFileType = (strSrcFile == m_listSrcFiles[0]) ? 1 : 0;

            int nSampleNum = nDuration / 100;
            short[] samples = new short[nSampleNum];
            GetWaveSamples(strSrcFile, samples, nSrcPos, nSrcPos + nDuration, nSampleNum, nSourceFileType);
            m_WaveTrack[nTrackIndex].Add(oSeg, nSegIndex, m_List.m_nCurrIndex, nTrackIndex, 
                nPos, nPos + nDuration, samples, strSrcFile, nSrcPos, nSrcPos + nDuration, nVolPercent);

            oSeg.Visible = true;

            // Update m_listSrcFiles
            bool bDup = m_listSrcFiles.IndexOf(strSrcFile) >= 0;
            if (!bDup) m_listSrcFiles.Add(strSrcFile);

            // Update SlideLen if neccessary
            if (oSeg.posEnd > m_SlideList.GetEnd(m_List.m_nCurrIndex))
                UpdateSlideLen(oSeg);

            // Add Action
            if (!bInHistory)
                m_History.ActionAdd("Insert", oSeg);
            SetToolbar();
        }

        /// <summary>
        /// Splits a segment into two new segments and removes the original. With nSplitPos -1 the
        /// split uses the player position and the red line's pixel; otherwise it uses nSplitPos.
        /// The position is rounded down to 100 ms and must lie strictly inside the segment in both
        /// pixels and time, else a message is shown. Samples are divided in proportion: 300 samples
        /// over [10000,40000) split at 20000 gives 100 on the left. The right piece's source
        /// continues from srcPos + (split - pos).
        /// </summary>
        public void SplitWaveSeg(int nSegIndex, int nSplitPos = -1, bool bInHistory = false)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (m_bSeeking) return;
            if (fsPlayer.PlayState == 1)
                cmdPlay.PerformClick(); // 如果预览在播放则先停止预览

            FsWaveSegment oSeg = GetWaveSegBySegIndex(nSegIndex);
            int nTrackIndex = oSeg.m_nTrackIndex;
            int nSlideIndex = m_List.m_nCurrIndex;

            int nPredictWidth = 0;
            if (nSplitPos == -1)
            {
                nPredictWidth = lineRed.Left - oSeg.Left;
                nSplitPos = fsPlayer.GetPos();
                nSplitPos -= (nSplitPos % 100);
            }
            else
            {
                nSplitPos -= (nSplitPos % 100);
                nPredictWidth = LenToWidth(nSplitPos - m_SlideList.GetPos(m_List.m_nCurrIndex)) - 1 - oSeg.Left;
            }
            if (nPredictWidth <= 0 || nPredictWidth >= (oSeg.Width - 1))
            {
                MessageBox.Show("Split line is out of range!");
                return;
            }
            if (nSplitPos <= oSeg.pos || nSplitPos >= oSeg.posEnd)
            {
                MessageBox.Show("Split position is out of range!");
                return;
            }
            // Action
            if (!bInHistory)
                m_History.ActionAdd("Split", oSeg, 0, 0, nSplitPos);

            // Unsigned 64-bit arithmetic keeps the product of length and offset from overflowing.
            int nSplitIndex = (int)((UInt64)oSeg.m_Samples.Length * (UInt64)(nSplitPos - oSeg.pos) / (UInt64)oSeg.Duration);
            short[] leftSamples = oSeg.m_Samples.Take(nSplitIndex).ToArray();
            short[] rightSamples = oSeg.m_Samples.Skip(nSplitIndex).ToArray();

            // Add new element after oSeg
            CWaveTrack refTrack = m_WaveTrack[nTrackIndex];

            int newSegIndex = 0;
            // The first track-1 split piece gets 2 × (rows + 1), above the even indices 0 to 2 ×
            // (rows - 1) of the slides' own segments, so with 5 slides it gets 12. Later pieces
            // get the largest index plus 2, so track 1 stays even and track 2 odd.
            if (nTrackIndex == 0 && refTrack.MaxSegIndex <= 2 * m_List.Rows())
            {
                // enumerate order of wave segments in track 1: segmentIndex = 0, 1, ..., 2*${max_topic_num} - 1
                newSegIndex = 2 * (m_List.Rows() + 1);
            }
            else
                newSegIndex = refTrack.MaxSegIndex + 2;
            FsWaveSegment leftSeg = LoadWaveSeg(newSegIndex);
            leftSeg.Left = oSeg.Left;
            leftSeg.Width = nPredictWidth + 1;
            leftSeg.Parent = refTrack.Parent;
            refTrack.Add(leftSeg, newSegIndex, nSlideIndex, nTrackIndex, oSeg.pos, nSplitPos, 
                leftSamples, oSeg.m_strSrcFile, oSeg.m_nSrcPos, oSeg.m_nSrcPos + nSplitPos - oSeg.pos, oSeg.m_nVolPercent);

            // The right piece's index is read after the left piece has been added.
            FsWaveSegment rightSeg = LoadWaveSeg(refTrack.MaxSegIndex + 2);
            rightSeg.Left = oSeg.Left + nPredictWidth;
            rightSeg.Width = oSeg.Width - nPredictWidth;
            rightSeg.Parent = refTrack.Parent;
            refTrack.Add(rightSeg, rightSeg.m_nSegIndex, nSlideIndex, nTrackIndex, nSplitPos, oSeg.posEnd, 
                rightSamples, oSeg.m_strSrcFile, oSeg.m_nSrcPos + nSplitPos - oSeg.pos, oSeg.m_nSrcPosEnd, oSeg.m_nVolPercent);

            // remove the original segment
            refTrack.Remove(refTrack.getItemIndex(oSeg.m_nSegIndex));

            leftSeg.Visible = true;
            rightSeg.Visible = true;
            SetToolbar();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Joins the current-slide segment ending at nSplitPos with the next item into one segment
        /// with index nDstSegIndex. The next item must be on the same slide, start where the left
        /// one ends, come from the same file with continuous source and have the same volume;
        /// otherwise a message is shown. Samples are concatenated, and the width is the sum of both
        /// widths minus their shared pixel.
        /// </summary>
        public void MergeWaveSeg(int nDstSegIndex, int nSplitPos, int nTrackIndex)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            CWaveTrack refTrack = m_WaveTrack[nTrackIndex];
            FsWaveSegment leftSeg = null, rightSeg = null;
            foreach (var item in refTrack.m_Item)
            {
                if (leftSeg != null)
                {
                    rightSeg = item;
                    break;
                }
                if (item.m_nSlideIndex == m_List.m_nCurrIndex && item.posEnd == nSplitPos)
                {
                    leftSeg = item;
                }
            }
            if (leftSeg == null)
            {
                MessageBox.Show("Failed to find left waveSeg!");
                return;
            }
            if (rightSeg == null || rightSeg.m_nSlideIndex != m_List.m_nCurrIndex
                || rightSeg.pos != leftSeg.posEnd || rightSeg.m_strSrcFile != leftSeg.m_strSrcFile
                || rightSeg.m_nSrcPos != leftSeg.m_nSrcPosEnd || rightSeg.m_nVolPercent != leftSeg.m_nVolPercent)
            {
                MessageBox.Show("Failed to find right waveSeg!");
                return;
            }

            short[] mergeSamples = new short[leftSeg.m_Samples.Length + rightSeg.m_Samples.Length];
            Array.Copy(leftSeg.m_Samples, mergeSamples, leftSeg.m_Samples.Length);
            Array.Copy(rightSeg.m_Samples, 0, mergeSamples, leftSeg.m_Samples.Length, rightSeg.m_Samples.Length);

            FsWaveSegment mergeSeg = LoadWaveSeg(nDstSegIndex);
            mergeSeg.Left = leftSeg.Left;
            mergeSeg.Width = leftSeg.Width + rightSeg.Width - 1;
            mergeSeg.Parent = refTrack.Parent;

            m_WaveTrack[nTrackIndex].Add(mergeSeg, nDstSegIndex, m_List.m_nCurrIndex, nTrackIndex, 
                leftSeg.pos, rightSeg.posEnd, mergeSamples, leftSeg.m_strSrcFile, leftSeg.m_nSrcPos, 
                rightSeg.m_nSrcPosEnd, leftSeg.m_nVolPercent);

            mergeSeg.Visible = true;

            // notify dispose
            refTrack.Remove(refTrack.getItemIndex(leftSeg.m_nSegIndex));
            refTrack.Remove(refTrack.getItemIndex(rightSeg.m_nSegIndex));

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Shifts a segment by nPosDiff ms and records the move unless it is being replayed from
        /// history. With bHasMoved the drag already moved the control, so only the history entry is
        /// written. Otherwise the position, Left and slide length are updated, and the width stays
        /// the same.
        /// </summary>
        public void MoveWaveSeg(int nSegIndex, int nPosDiff, bool bHasMoved = false, bool bInHistory = false)
        {
            FsWaveSegment oSeg = GetWaveSegBySegIndex(nSegIndex);
            // Action
            if (!bInHistory)
                m_History.ActionAdd("Move", oSeg, nPosDiff);

            SetToolbar();
            if (bHasMoved) return;

            oSeg.SetPosBoth(oSeg.pos + nPosDiff);
            oSeg.Left = LenToWidth(oSeg.pos - m_SlideList.GetPos(m_List.m_nCurrIndex)) - 1;
            
            UpdateSlideLen();
        }

        /// <summary>
        /// Changes one segment's volume by nVolDiff points and redraws it; a result below 0 is
        /// ignored.
        /// </summary>
        public void VolAdjust(int nSegIndex, int nVolDiff, bool bInHistory = false)
        {
            FsWaveSegment oSeg = GetWaveSegBySegIndex(nSegIndex);
            if (oSeg == null)
                return;

            // Invalid vol adjust operation, ignore
            if (oSeg.m_nVolPercent + nVolDiff < 0)
                return;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            oSeg.m_nVolPercent += nVolDiff;

            oSeg.DrawWave();

            // Action
            if (!bInHistory)
                m_History.ActionAdd("VolAdjust", oSeg, 0, nVolDiff);
            SetToolbar();

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Clicking empty track space deselects all segments and selects the clicked track.
        /// </summary>
        private void panelTrack_MouseDown(object sender, MouseEventArgs e)
        {
            int newIndex = sender == m_TrackBody[0] ? 0 : 1;

            // deselect all wave segment and ToggleTrack properly
            for (int i = 0; i < m_WaveTrack.Length; ++i)
            {
                m_WaveTrack[i].DeSelectAll();

                if (i == newIndex)
                    ToggleTrack(i, true, false);
                else
                    ToggleTrack(i, false, true);
            }
        }
        #endregion
        #endregion
        #region Import Slide's Wave

        /// <summary>
        /// Creates a segment control wired to the drag handlers, at the top of its track panel,
        /// with the given index.
        /// </summary>
        private FsWaveSegment LoadWaveSeg(int nSegIndex)
        {
            FsWaveSegment oSeg = new FsWaveSegment();
            oSeg.MouseDown += new MouseEventHandler(waveSeg_OnCanvasMouseDown);
            oSeg.MouseMove += new MouseEventHandler(waveSeg_OnCanvasMouseMove);
            oSeg.MouseUp += new MouseEventHandler(waveSeg_OnCanvasMouseUp);

            oSeg.m_nSegIndex = nSegIndex;

            oSeg.Left = 0;
            oSeg.Top = 1;

            return oSeg;
        }

        #endregion
        /// <summary>
        /// Uses the same margins as SplitTrack: true when some selected segment of the current
        /// slide lies across the red line.
        /// </summary>
        private bool IsSplittable()
        {
            foreach (var track in m_WaveTrack)
            {
                foreach (var wave in track.m_Item)
                {
                    if (wave.m_nSlideIndex == m_List.m_nCurrIndex && wave.Selected)
                    {
                        if ((lineRed.Left > (wave.Left + 1)) && (lineRed.Left < (wave.Right - 2)))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool IsAnyOneSelected()
        {
            foreach (var track in m_WaveTrack)
            {
                foreach (var wave in track.m_Item)
                {
                    if (wave.m_nSlideIndex == m_List.m_nCurrIndex && wave.Selected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Decides whether interactive points need moving. With no points at all, current or
        /// deleted, they do not. Otherwise they do when the last frame's source end differs from
        /// the original end of the last slide, or when any frame's timeline range differs from its
        /// source range.
        /// </summary>
        private bool NeedChangeInteIndex()
        {
            // fsi indeices and new frm slides need no merge?
            if (m_InteList.Count() + m_InteList.DelCount() == 0)
                return false;

            // IsModified old frm slides?
            if (m_frameSegList.m_Item[m_frameSegList.Count - 1].m_nSrcPosEnd != Convert.ToInt32(m_List.GetEnd(m_List.Rows() - 1)))
                return true;
            foreach (CFrameSeg item in m_frameSegList.m_Item)
            {
                if (item.m_nPos == item.m_nSrcPos && item.m_nPosEnd == item.m_nSrcPosEnd)
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites interactive points onto the edited timeline by walking frames and old points
        /// together in time order. A point inside a frame's source range moves by posEnd -
        /// srcPosEnd: source [10000,20000) placed at [12000,22000) moves 15000 to 17000. Points
        /// before a frame are dropped, frames before a point are passed, and blank frames are
        /// skipped. A frame of timeline length exactly 1 keeps only a point at its last source
        /// millisecond. The walk stops when either list ends, leftover points are dropped, and an
        /// empty result becomes one point at -1.
        /// </summary>
        private bool SaveInteIndex(string strDstFile)
        {
            if (m_InteList.Count() == 0)
            {
                m_InteList.Save(strDstFile);
                return true;
            }

            List<CInteItem> oldInteAry = new List<CInteItem>();
            m_InteList.GetInteAry(oldInteAry);
            List<CInteItem> newInteAry = new List<CInteItem>();
            int nInteAryIndex = 0;
            int nFrmAryIndex = 0;

            // Merge modification to old interactive list
            do
            {
                CFrameSeg frm = m_frameSegList.m_Item[nFrmAryIndex];
                CInteItem theInte = oldInteAry[nInteAryIndex];

                // the frm is deleted
                if (frm.m_nSrcPos == frm.m_nSrcPosEnd)
                {
                    ++nFrmAryIndex;
                    continue;
                }

                // the frm  length = 0.1s
                if (frm.m_nPos + 1 == frm.m_nPosEnd)
                {
                    if (theInte.m_nPos >= frm.m_nSrcPosEnd)
                    {
                        ++nFrmAryIndex;
                        continue;
                    }
                    if (theInte.m_nPos < frm.m_nSrcPosEnd - 1)
                    {
                        ++nInteAryIndex;
                        continue;
                    }
                }
                else if (theInte.m_nPos >= frm.m_nSrcPosEnd)
                {
                    ++nFrmAryIndex;
                    continue;
                }
                else if (theInte.m_nPos < frm.m_nSrcPos)
                {
                    ++nInteAryIndex;
                    continue;
                }

                int delta = frm.m_nPosEnd - frm.m_nSrcPosEnd;
                CInteItem newInte = new CInteItem();
                newInte.m_nPos = theInte.m_nPos + delta;
                newInte.m_strTitle = theInte.m_strTitle;
                newInteAry.Add(newInte);

                ++nInteAryIndex;
                continue;

            } while (nInteAryIndex < oldInteAry.Count && nFrmAryIndex < m_frameSegList.Count);

            if (newInteAry.Count == 0)
            {
                CInteItem newInte = new CInteItem();
                newInte.m_nPos = -1;
                newInteAry.Add(newInte);
            }

            CInteList newInteList = new CInteList();
            newInteList.LoadAry(newInteAry, m_SlideList.Duration);
            newInteList.Save(strDstFile);
            return true;
        }

        /// <summary>
        /// Copies every row of m_List into m_SlideList.
        /// </summary>
        private void InitSlideList()
        {
            m_SlideList.RemoveAll();
            for (int i = 0; i < m_List.Rows(); ++i)
            {
                FspIndex slide = m_List.item(i);
                m_SlideList.Add(slide.Title, slide.Pos.ToString(), slide.RecDate, slide.Url, slide.PosEnd);
            }
        }

        /// <summary>
        /// Only switches the cursor between normal and waiting.
        /// </summary>
        private void SetCtrlsEnabled(bool bEnable)
        {
            if (bEnable)
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            else
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Rebuilds the player's play list and logs it to PlayList.txt, with S lines for sources, F
        /// for frames and A for audio. Track 1 becomes one audio list: unloaded slides without a
        /// URL play from the project at their original times, and loaded slides contribute their
        /// segments. Track 2 forms a second list. The frame list follows track 1, with blank frames
        /// in the gaps, and the audio pieces flatten both lists, track 2 taking priority. At least
        /// one track-1 piece and a non-zero duration are assumed.
        /// </summary>
        private bool SetPlayList(bool bMute = false)
        {
            using (StreamWriter sw = new StreamWriter(m_strAdvTmpFolder + "/PlayList.txt", false, Encoding.Default))
            {
                for (int i = 0; i < m_listSrcFiles.Count; ++i)
                {
                    sw.WriteLine("S, " + i.ToString() + ", " + m_listSrcFiles[i]);
                }

                CAudioSegList[] audioSegList = new CAudioSegList[TRACK_NUM];
                for (int i = 0; i < audioSegList.Length; ++i)
                    audioSegList[i] = new CAudioSegList();

                int nCurrSegIndex = 0;
                // first pass: collect the audio segments of track 1 into CAudioSegList
                for (int i = 0; i < m_List.Rows(); ++i)
                {
                    if (!m_listHasInitSlides[i] && m_List.GetUrl(i) == "")
                    {
                        // File index 1 stands for project.fsp, because file indices are list
                        // positions plus one.
                        audioSegList[0].Add(m_SlideList.GetPos(i), m_SlideList.GetEnd(i), 1, 
                            Convert.ToInt32(m_List.GetPos(i)), Convert.ToInt32(m_List.GetEnd(i)), m_nVolPercent, 0, -1, -1);   // full slide by default when vol = 100
                        continue;
                    }

                    // nCurrSegIndex carries over between slides; this relies on track-1 items
                    // being ordered by slide.
                    while (nCurrSegIndex < m_WaveTrack[0].Count)
                    {
                        FsWaveSegment seg = m_WaveTrack[0].m_Item[nCurrSegIndex];
                        if (seg.m_nSlideIndex != i)
                            break;

                        audioSegList[0].Add(seg.pos, seg.posEnd, m_listSrcFiles.IndexOf(seg.m_strSrcFile) + 1,    // nFileIndex is 1 ~ n while index is 0 ~ n-1
                            seg.m_nSrcPos, seg.m_nSrcPosEnd, seg.m_nVolPercent, 0, -1, -1);
                        ++nCurrSegIndex;
                    }
                }
                audioSegList[0].Optimize();

                nCurrSegIndex = 0;
                while (nCurrSegIndex < m_WaveTrack[1].m_Item.Count)
                {
                    FsWaveSegment seg = m_WaveTrack[1].m_Item[nCurrSegIndex];
                    audioSegList[1].Add(seg.pos, seg.posEnd, m_listSrcFiles.IndexOf(seg.m_strSrcFile) + 1, 
                        seg.m_nSrcPos, seg.m_nSrcPosEnd, seg.m_nVolPercent, seg.m_nTrackIndex, -1, -1);
                    ++nCurrSegIndex;
                }
                audioSegList[1].Optimize();

                // second pass: forms the new CFrameSegList
                m_frameSegList.m_Item.Clear();

                // Time before the first piece becomes a blank frame holding source 0.
                if (audioSegList[0].m_Item[0].m_nPos > 0)
                    m_frameSegList.Add(0, audioSegList[0].m_Item[0].m_nPos, 0, 0);
                int nIndex = 0;
                foreach (var item in audioSegList[0].m_Item)
                {
                    m_frameSegList.Add(item.m_nPos, item.m_nPosEnd, item.m_nSrcPos, item.m_nSrcPosEnd);

                    // After that we append a pair from item.pos to next audioSegList0 segment's  if any hole (a blank area exclude text slide)
                    if (nIndex < audioSegList[0].Count - 1)
                    {
                        var nextItem = audioSegList[0].m_Item[nIndex + 1];
                        if (item.m_nPosEnd < nextItem.m_nPos)
                        {
                            // add a blank frm
                            m_frameSegList.Add(item.m_nPosEnd, nextItem.m_nPos, item.m_nSrcPosEnd, item.m_nSrcPosEnd);

                            // move the left boundary of blank area if text slide between them
                            foreach (var fspItem in m_fsp1.IndexList)
                            {
                                // text slide is not the last of a media, leave this blank area as it is
                                if (item.m_nSrcPosEnd < fspItem.Pos)
                                    break;

                                // text slide is the last of a media
                                if (item.m_nSrcPosEnd == fspItem.Pos)
                                {
                                    // move the source of blank area 0.1 second left
                                    m_frameSegList.m_Item[m_frameSegList.Count - 1].m_nSrcPos = item.m_nSrcPosEnd - 100;
                                    m_frameSegList.m_Item[m_frameSegList.Count - 1].m_nSrcPosEnd = item.m_nSrcPosEnd - 100;
                                    break;
                                }
                            }

                            // split the blank area at a slide start inside [item.m_nPosEnd, nextItem.m_nPos)
                            for (int i = 1; i < m_SlideList.Count; ++i)
                            {
                                // The gap is cut once, at the first slide start inside it, so the
                                // new slide begins with its own blank frame from the same source.
                                if (m_SlideList.GetPos(i) > item.m_nPosEnd && m_SlideList.GetPos(i) < nextItem.m_nPos)
                                {
                                    m_frameSegList.m_Item[m_frameSegList.Count - 1].m_nPosEnd = m_SlideList.GetPos(i);
                                    m_frameSegList.Add(m_SlideList.GetPos(i), nextItem.m_nPos, item.m_nSrcPosEnd, item.m_nSrcPosEnd);
                                    break;
                                }
                            }
                        }
                    }
                    // for the last one of audioSegList0
                    else if (item.m_nPosEnd < m_SlideList.Duration)
                    {
                        // The remaining time up to the total duration holds the picture 100 ms
                        // before the last source end.
                        m_frameSegList.Add(item.m_nPosEnd, m_SlideList.Duration, item.m_nSrcPosEnd - 100, item.m_nSrcPosEnd - 100);
                    }
                    ++nIndex;
                }

                // Save FS_FrameSeg* for FsAdvEditor
                m_FrameSegBuf = new byte[Marshal.SizeOf(new FS_FrameSegment()) * m_frameSegList.Count];
                m_nFrameSegCount = m_frameSegList.Count;
                unsafe
                {
                    fixed (byte* p = m_FrameSegBuf)
                    {
                        FS_FrameSegment* fs_FrameSeg = (FS_FrameSegment*)p;

                        for (int i = 0; i < m_frameSegList.Count; ++i)
                        {
                            fs_FrameSeg[i].pos = (uint)m_frameSegList.m_Item[i].m_nPos;
                            fs_FrameSeg[i].posEnd = (uint)m_frameSegList.m_Item[i].m_nPosEnd;
                            fs_FrameSeg[i].srcPos = (uint)m_frameSegList.m_Item[i].m_nSrcPos;
                            fs_FrameSeg[i].srcPosEnd = (uint)m_frameSegList.m_Item[i].m_nSrcPosEnd;
                            fs_FrameSeg[i].isBeginOfSlide = 0;

                            for (int j = 0; j < m_SlideList.Count; ++j)
                            {
                                if (fs_FrameSeg[i].pos == m_SlideList.GetPos(j))
                                {
                                    // isBeginOfSlide marks frames that start exactly at a slide
                                    // start.
                                    fs_FrameSeg[i].isBeginOfSlide = 1;

                                    // 图片文本页的SrcPos和PosEnd都与前一视频页的SrcPosEnd相同, 则如果将文本页往后挪的话, 一定会与前一页有重叠, 导致导出的时候前一页的音频也会一起播出, 于是此处修正文本页符合一致性
                                    if (fs_FrameSeg[i].srcPos != fs_FrameSeg[i].srcPosEnd) break;       // 防止Video页
                                    if (i + 1 >= m_frameSegList.Count) break;                           // 防止越界
                                     // 下面是文本页进入了这个if语句的情况
                                    {
                                        fs_FrameSeg[i].srcPos = (uint)m_frameSegList.m_Item[i + 1].m_nSrcPos;
                                        fs_FrameSeg[i].srcPosEnd = fs_FrameSeg[i].srcPos;
                                        // 修正FrameSeg列表的正确性
                                        m_frameSegList.m_Item[i].m_nSrcPos = m_frameSegList.m_Item[i + 1].m_nSrcPos;
                                        m_frameSegList.m_Item[i].m_nSrcPosEnd = m_frameSegList.m_Item[i].m_nSrcPos;
                                    }
                                    break;
                                }
                            }
                            sw.WriteLine("F, " + fs_FrameSeg[i].pos.ToString() + ", " + fs_FrameSeg[i].posEnd.ToString() + ", " +
                                fs_FrameSeg[i].srcPos.ToString() + ", " + fs_FrameSeg[i].srcPosEnd.ToString() + ", " +
                                fs_FrameSeg[i].isBeginOfSlide.ToString());
                        }
                    }
                }

                // 计算最后的音频段
                int nTrackIndex = 0;
                int nItemIndex = 0;
                int nPos = 0;
                int nPosEnd = 0;
                int nOffsetInSeg = 0;
                int nPieceLen = 0;
                m_finalAudioSegList.Clear();
                // Cuts the timeline into pieces from left to right. At each start the covering
                // item is found, and the piece ends where that item ends or where a
                // higher-priority item begins. Example: track 1 [0,10000) with track 2 [4000,6000)
                // gives [0,4000) from track 1, [4000,6000) from track 2, and [6000,10000) from
                // track 1 at source offset 6000.
                while (nPosEnd < m_SlideList.Duration)
                {
                    // 相当于本次待分析数据的起点一直是前次分析的终点nPosEnd
                    getAudioLocation(audioSegList, nPos, ref nTrackIndex, ref nItemIndex);
                    nPosEnd = getNextAudioSegPos(audioSegList, nPos, nTrackIndex, nItemIndex);

                    // Save FS_AudioSegment* for FsAdv
                    FS_AudioSegment fs_AudioSeg = new FS_AudioSegment();
                    fs_AudioSeg.pos = (uint)nPos;
                    fs_AudioSeg.posEnd = (uint)nPosEnd;
                    if (nTrackIndex == -1)
                        fs_AudioSeg.fileIndex = -1;
                    else
                    {
                        // The stored index is shifted back, so 0 means project.fsp; the source
                        // range is the piece's offset into its item.
                        fs_AudioSeg.fileIndex = audioSegList[nTrackIndex].m_Item[nItemIndex].m_nFileIndex - 1;

                        nOffsetInSeg = (int)((long)fs_AudioSeg.pos - audioSegList[nTrackIndex].m_Item[nItemIndex].m_nPos);
                        nPieceLen = (int)(fs_AudioSeg.posEnd - fs_AudioSeg.pos);
                        fs_AudioSeg.srcPos = (uint)(audioSegList[nTrackIndex].m_Item[nItemIndex].m_nSrcPos + nOffsetInSeg);
                        fs_AudioSeg.srcPosEnd = (uint)(fs_AudioSeg.srcPos + nPieceLen);
                        // bMute silences every piece and leaves positions unchanged.
                        fs_AudioSeg.volPercent = bMute ? 0 : audioSegList[nTrackIndex].m_Item[nItemIndex].m_nVolPercent;
                    }
                    m_finalAudioSegList.Add(fs_AudioSeg);

                    nPos = nPosEnd;
                }

                // Save FS_AudioSegment* for FsPlayer
                m_AudioSegBuf = new byte[Marshal.SizeOf(new FS_AudioSegment()) * m_finalAudioSegList.Count];
                m_nAudioSegCount = m_finalAudioSegList.Count;
                unsafe
                {
                    fixed (byte* p = m_AudioSegBuf)
                    {
                        FS_AudioSegment* fs_AudioSeg = (FS_AudioSegment*)p;
                        for (int i = 0; i < m_finalAudioSegList.Count; ++i)
                        {
                            fs_AudioSeg[i] = m_finalAudioSegList[i];

                            sw.WriteLine("A, " + fs_AudioSeg[i].pos.ToString() + ", " +
                                fs_AudioSeg[i].posEnd.ToString() + ", " + fs_AudioSeg[i].fileIndex.ToString() + ", " +
                                fs_AudioSeg[i].srcPos.ToString() + ", " + fs_AudioSeg[i].srcPosEnd.ToString() + ", " +
                                fs_AudioSeg[i].volPercent.ToString());
                        }
                    }
                }
            }

            // pass the play list to the player
            string strSrcFileList = "";
            foreach (string file in m_listSrcFiles)
            {
                if (strSrcFileList == "")
                    strSrcFileList = file;
                else
                    strSrcFileList += "?" + file;
            }
            // Sources are joined with "?", and both buffers are passed by reference to their first
            // byte, so neither may be empty.
            fsPlayer.SetPlayList(strSrcFileList, m_listSrcFiles.Count, ref m_AudioSegBuf[0], m_nAudioSegCount, ref m_FrameSegBuf[0], m_nFrameSegCount);
            return true;
        }

        /// <summary>
        /// Finds the item covering nPos, using half-open ranges. Track 2 is searched before track
        /// 1, so it takes priority; both indices become -1 when nothing covers nPos.
        /// </summary>
        private void getAudioLocation(CAudioSegList[] audioSegList, int nPos, ref int nTrackIndex, ref int nItemIndex)
        {
            // 音轨集合下标小的优先级低, 先搜索高优先级的音轨上是否有被点的瓷砖, 达到较高优先级的瓷砖覆盖较低优先级的瓷砖的区域, 从而覆盖白色画布不出现
            for (int i = audioSegList.Length - 1; i >= 0; --i)
            {
                for (int j = 0; j < audioSegList[i].m_Item.Count; ++j)
                {
                    // 判断是否被点中某个瓷砖
                    if (nPos >= audioSegList[i].m_Item[j].m_nPos && nPos < audioSegList[i].m_Item[j].m_nPosEnd)
                    {
                        // 找到了则设置为上面两个參数, 然后退出, 提高搜索效率
                        nTrackIndex = i;
                        nItemIndex = j;
                        return;
                    }
                }
            }

            // 不在音轨集合内部的音频段
            nTrackIndex = -1;
            nItemIndex = -1;
        }

        /// <summary>
        /// Finds where the piece starting at nCurPos ends. With no covering item it ends at the
        /// next start on either track, or at the total duration. On track 1 it ends at the item's
        /// end, or earlier where a track-2 item starts. On track 2 it ends with the item, since
        /// track 1 cannot interrupt it. The scans stop at the first item starting after nCurPos, so
        /// each list must be sorted by start.
        /// </summary>
        private int getNextAudioSegPos(CAudioSegList[] audioSegList, int nCurPos, int nCurTrackIndex, int nCurItemIndex)
        {
            int nPosEnd = 0;
            switch (nCurTrackIndex)
            {
                case -1:                // 文本页
                    nPosEnd = m_SlideList.Duration;
                    foreach (CAudioSeg item in (audioSegList[0].m_Item))
                    {
                        if (item.m_nPos > nCurPos)
                        {
                            nPosEnd = item.m_nPos;
                            break;
                        }
                    }
                    foreach (CAudioSeg item in (audioSegList[1].m_Item))
                    {
                        if (item.m_nPos > nCurPos)
                        {
                            if (item.m_nPos < nPosEnd)
                            {
                                nPosEnd = item.m_nPos;
                                break;
                            }
                            break;
                        }
                    }
                    break;
                case 0:                 // 幻灯片页
                    nPosEnd = audioSegList[0].m_Item[nCurItemIndex].m_nPosEnd;
                    foreach (CAudioSeg item in (audioSegList[1].m_Item))
                    {
                        if (item.m_nPos > nCurPos)
                        {
                            if (item.m_nPos < nPosEnd)
                            {
                                nPosEnd = item.m_nPos;
                                break;
                            }
                            break;
                        }
                    }
                    break;
                case 1:                 // 上层页
                    nPosEnd = audioSegList[1].m_Item[nCurItemIndex].m_nPosEnd;
                    break;
            }
            return nPosEnd;
        }

        /// <summary>
        /// Shows a progress window, starts native sampling into samples and polls every 100 ms
        /// until it reaches 100 %. A negative progress value shows a message and returns false. The
        /// form is disabled meanwhile and restored on both paths.
        /// </summary>
        private bool GetWaveSamples(string strFs, short[] samples, int nStartTS, int nEndTS, int nSampleNum, int bIsFs)
        {
            // Set Disable, and push progress bar
            bool bEnabled = Enabled;
            string strCaption = Lang.GetResource(this.Name, "msgSampleWaves", "Sample Waves");
            string strMsgSamplingProgress = Lang.GetResource(this.Name, "msgSampling", "Sampling... (%s%)");
            frmProgress frm = new frmProgress(strCaption, strMsgSamplingProgress.Replace("%s", "0"));
            frm.Show(this);
            Enabled = false;

            // 开始采样
            fsWaveSampling(strFs, samples, nStartTS, nEndTS, nSampleNum, bIsFs);
            
            int nProgress = 0;
            while (true)
            {
                nProgress = fsGetWaveSamplingProgress();
                if (nProgress < 0)
                {
                    Enabled = bEnabled;
                    frm.Close();
                    MessageBox.Show(Lang.GetResource(this.Name, "msgSamplingFailure", "Failed to sample waves!"));
                    return false;
                }

                frm.SetProgress(nProgress);
                frm.SetStatus(strMsgSamplingProgress.Replace("%s", nProgress.ToString()));
                Application.DoEvents();
                Thread.Sleep(100);

                if (nProgress < 100)
                    continue;
                else
                    break;
            }

            // intentionally sleep a moment to show the last progress animation
            Application.DoEvents();
            Thread.Sleep(300);
            Enabled = bEnabled;
            frm.Close();

            return true;
        }

        /// <summary>
        /// Looks up a segment by index in both tracks; the index schemes keep indices unique, so
        /// the first hit is the only one.
        /// </summary>
        private FsWaveSegment GetWaveSegBySegIndex(int nSegIndex)
        {
            foreach (var track in m_WaveTrack)
            {
                var seg = track.GetWaveSegBySegIndex(nSegIndex);
                if (seg != null)
                    return seg;
            }
            return null;
        }

        private void panelRuler_Paint(object sender, PaintEventArgs e)
        {
            if (m_bmpRuler != null)
                e.Graphics.DrawImage(m_bmpRuler, new Point(0, 0));
        }

        /// <summary>
        /// Picks the label interval for the ruler. Starting from the second-largest unit and going
        /// down, it counts lines as width / (duration / unit) and returns the next larger unit at
        /// the first count under 100, or the smallest unit if none qualifies. Example: 1638200 ms
        /// over 16383 px gives 100 lines for 10000 and 50 for 5000, so 10000 is returned.
        /// </summary>
        private int getBigUnit(int nDuration, int nWidth)
        {
            int[] units = new int[] { 500, 1000, 5000, 10000, 30000, 60000, 300000, 600000, 1800000 };
            for (int i = units.Length - 2; i >= 0; --i)
            {
                int nLineNum = nWidth / (nDuration / units[i]);
                if (nLineNum < 100)
                    return units[i + 1];
            }
            return units[0];
        }
        #region ForceClose

        /// <summary>
        /// Waits for a pending seek, pauses, writes a touch time 10 s in the past, stops the player
        /// and deletes the temp folder. It then ends the process with exit code 0; this method
        /// itself neither asks to save nor deletes the project folder.
        /// </summary>
        private void ForceClose()
        {
            while (m_bSeeking)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }

            ExecStop(false);

            // Stop Touch Reg Timer
            tmrTouchReg.Enabled = false;
            FsRegistry.SaveSetting("configure", "touchTime",
                DateTime.Now.AddSeconds(-10.0).ToString("yyyy/M/d HH:mm:ss"));

            // Free Player resource
            fsPlayer.Stop();

            // Remove temp path
            Global.FsDeleteFolder(m_strAdvTmpFolder);

            Environment.Exit(0);
        }
        #endregion
        #region Export
        /// <summary>
        /// Collects the project files that overlap the source range [nSrcBegin, nSrcEnd): the file
        /// holding the start, the file holding the end when the range is non-empty, and files lying
        /// strictly inside. With files [0,10000), [10000,20000) and [20000,30000), the range
        /// [5000,25000) yields all three; a zero-length range yields only the file holding that
        /// point.
        /// </summary>
        private static void FindFileInfoInFsp(ProjectFsp fsp, ref List<ProjectFileInfo> listFoundInfo, int nSrcBegin, int nSrcEnd)
        {
            listFoundInfo.Clear();

            foreach (ProjectFileInfo item in fsp.FileList)
            {
                if (item.nSrcPos <= nSrcBegin && nSrcBegin < item.nSrcPosEnd)
                {
                    listFoundInfo.Add(item);
                }
                else if (item.nSrcPos < nSrcEnd && nSrcEnd <= item.nSrcPosEnd && nSrcBegin != nSrcEnd)
                {
                    listFoundInfo.Add(item);
                }
                else if (nSrcBegin < item.nSrcPos && item.nSrcPosEnd < nSrcEnd)
                {
                    listFoundInfo.Add(item);
                }
            }
        }

        /// <summary>
        /// Tells whether a timeline range can keep its original embedded audio. The first audio
        /// piece equal to or containing the range must have an empty source range, or come from
        /// project.fsp at volume 100. If no piece contains the range, the result is false and the
        /// audio is remixed.
        /// </summary>
        private static bool IsAudioClean(int nPos, int nPosEnd, int nSrcPos, int nSrcPosEnd)
        {
            foreach (var seg in m_finalAudioSegList)
            {
                if ((seg.pos == nPos && seg.posEnd == nPosEnd) ||
                    (seg.pos <= nPos &&  nPosEnd <= seg.posEnd))
                {
                    if (seg.srcPos == seg.srcPosEnd)
                        return true;
                    if (seg.volPercent != 100)
                        return false;
                    if (seg.fileIndex != 0)
                        return false;
                    return true;
                }    
            }
            return false;
        }

        /// <summary>
        /// Builds the same "?"-joined list SetPlayList passes to the player; advFs2Wav needs it
        /// together with the audio buffer.
        /// </summary>
        private static string GetSrcFileList()
        {
            string strSrcFileList = "";
            foreach (string file in m_listSrcFiles)
            {
                if (strSrcFileList == "")
                    strSrcFileList = file;
                else
                    strSrcFileList += "?" + file;
            }
            return strSrcFileList;
        }
        /// <summary>
        /// Fraction of the timeline done, e.g. 30000 of 120000 ms gives 0.25.
        /// </summary>
        private static float GetFsAdvEditorProgress()
        {
            int nMediaDuration = m_frameSegList.m_Item[m_frameSegList.m_Item.Count - 1].m_nPosEnd;
            return (float)m_nCurFsAdvEditorProcessTime / nMediaDuration;
        }

        /// <summary>
        /// Runs the bundled ffmpeg.exe without a window and waits for it. A failure to start
        /// returns quietly, and the exit code is not checked.
        /// </summary>
        private static void RunFFmpegAndWait(string strFFmpegCmd)
        {
            ProcessStartInfo psinfo = new ProcessStartInfo();
            psinfo.FileName = Global.AppPath + "/ffmpeg.exe";
            psinfo.Arguments = strFFmpegCmd;
            psinfo.UseShellExecute = false;
            psinfo.CreateNoWindow = true;
            try
            {
                using (Process proc = Process.Start(psinfo))
                {
                    proc.WaitForExit();
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// One input for concatenation: its path, its length in ms and its frame size.
        /// </summary>
        private class RemuxInfo
        {
            public string strFile;
            public int nDuration;
            public int nWidth;
            public int nHeight;
        }
        /// <summary>
        /// Concatenates files with ffmpeg. Each input is first stream-copied into a temporary
        /// MPEG-TS file, cut to its duration in seconds with two decimals (12300 ms gives 12.30),
        /// with H.264 converted to Annex B. The concat protocol then joins them, separated by "|",
        /// into the target, converting ADTS AAC back for MP4. The temporary files are deleted, and
        /// the result is always true.
        /// </summary>
        private static bool ConcatProtocol(List<RemuxInfo> listFiles, string strDstFolder, string strDstFileName)
        {
            // First convert to .ts files between holes
            List<string> listTmp = new List<string>();
            for (int i = 0; i < listFiles.Count; ++i)
            {
                string strTmp = strDstFolder + "/" + "Concat_" + i.ToString() + ".ts";
                string strFFmpegCmd = "-i \"" + listFiles[i].strFile + "\" -to " + ((float)listFiles[i].nDuration/1000).ToString("0.00")
                    + " -c copy -bsf:v h264_mp4toannexb -f mpegts \"" + strTmp + "\"";
                RunFFmpegAndWait(strFFmpegCmd);

                listTmp.Add(strTmp);
            }

            // Concatenate
            string strListTsCmd = "-i \"concat:";
            for (int i = 0; i < listTmp.Count; ++i)
            {
                if (i != 0) strListTsCmd += "|";
                strListTsCmd += listTmp[i];
            }
            strListTsCmd += "\" -c copy -bsf:a aac_adtstoasc \"" + strDstFileName + "\"";
            RunFFmpegAndWait(strListTsCmd);

            // Remove temp files
            for (int i = 0; i < listTmp.Count; ++i)
                Global.FsDeleteFile(listTmp[i]);

            return true;
        }
        /// <summary>
        /// Gives all inputs one frame size when their sizes differ. The target is the largest width
        /// and height seen; each other file is re-encoded, scaled to fit with its aspect kept,
        /// padded to centre it and with audio copied, and then replaces the original in the list.
        /// Example: 1280 x 720 and 1024 x 768 give 1280 x 768, so the first is padded by 24 rows
        /// top and bottom and the second by 128 columns each side.
        /// </summary>
        private static void NormalizeVideoSize(List<RemuxInfo> listFiles)
        {
            bool bVideoSizeNormalized = true;
            int nWidth = 0;
            int nHeight = 0;
            foreach (RemuxInfo item in listFiles)
            {
                if (nWidth == 0)
                {
                    nWidth = item.nWidth;
                    nHeight = item.nHeight;
                }
                else
                {
                    if (nWidth != item.nWidth || nHeight != item.nHeight)
                    {
                        bVideoSizeNormalized = false;
                        nWidth = Math.Max(nWidth, item.nWidth);
                        nHeight = Math.Max(nHeight, item.nHeight);
                    }
                }                
            }
            if (bVideoSizeNormalized) return;

            foreach (RemuxInfo item in listFiles)
            {
                if (item.nWidth != nWidth || item.nHeight != nHeight)
                {
                    string strTmpFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                    string strFFmpegCmd = "-i \"" + item.strFile + "\" -vf \"scale=" + nWidth.ToString() + ":" + nHeight.ToString() 
                        + ":force_original_aspect_ratio=decrease,pad=" + nWidth.ToString() + ":" + nHeight.ToString()
                        + ":(ow-iw)/2:(oh-ih)/2,setsar=1\" -c:a copy \"" + strTmpFileName + "\"";
                    RunFFmpegAndWait(strFFmpegCmd);

                    item.nWidth = nWidth;
                    item.nHeight = nHeight;
                    item.strFile = strTmpFileName;
                }
            }
        }
        /// <summary>
        /// Save path used when imported or recorded audio is present; it runs on the worker thread.
        /// Pieces with project audio or none go through CreateNewVideoAndAddToNewFileInfo. Other
        /// pieces are merged while the file and source continue. For each merged range, the
        /// overlapping frames are clipped and their pictures cut or frozen, then normalised and
        /// concatenated. The mixed audio is rendered and merged in, and one file entry with the
        /// range's timeline times is added, with a separate video track handled alike.
        /// </summary>
        private static void DoFsAdvEditorFromAudioTrack()
        {
            // load project from .fsp
            ProjectFsp originalProject = new ProjectFsp();
            originalProject.Load(Global.ProjectFolder + "/project.fsp", false, "project/");

            // new file info to refill .fsp
            m_listNewFileInfo.Clear();

            CSplitVideoHandler pSplit = new CSplitVideoHandler();
            // foreach from the layout of new fs editor's audio tracks, and create new video/photo accordingly
            for (int i = 0; i < m_finalAudioSegList.Count; ++i)
            {
                FS_AudioSegment oSeg = m_finalAudioSegList[i];

                if (oSeg.fileIndex == 0 || oSeg.fileIndex == -1)        // wav seg or txt seg
                {
                    CreateNewVideoAndAddToNewFileInfo(originalProject, pSplit, (int)oSeg.srcPos, (int)oSeg.srcPosEnd, (int)oSeg.pos, (int)oSeg.posEnd);

                    m_nCurFsAdvEditorProcessTime = (int)oSeg.posEnd;
                }
                else                                                    // slide seg
                {
                    ProjectFileInfo mergedFileInfo = null;

                    // pos and posEnd just as fsAdv editor's audioTrack
                    int nPos = (int)oSeg.pos;
                    int nPosEnd = (int)oSeg.posEnd;

                    // merge consecutive segments having same file and continuous source
                    while (i < m_finalAudioSegList.Count - 1)
                    {
                        FS_AudioSegment oNext = m_finalAudioSegList[i + 1];
                        if (oSeg.fileIndex != oNext.fileIndex || oSeg.srcPosEnd != oNext.srcPos)
                            break;

                        // merge & update
                        ++i;
                        nPosEnd = (int)oNext.posEnd;
                    }

                    List<RemuxInfo> listRemuxVideo = new List<RemuxInfo>();
                    List<RemuxInfo> listRemuxVideoTrack = new List<RemuxInfo>();

                    // if there is hole(s) in all Frm Segment which include this audio segment, create the hole(s) separately to append.
                    foreach (CFrameSeg item in m_frameSegList.m_Item)
                    {
                        if (item.m_nPosEnd <= nPos)
                            continue;
                        else if (nPosEnd <= item.m_nPos)
                            break;

                        CFrameSeg frmSeg = new CFrameSeg();
                        frmSeg.m_nPos = item.m_nPos;
                        frmSeg.m_nPosEnd = item.m_nPosEnd;
                        frmSeg.m_nSrcPos = item.m_nSrcPos;
                        frmSeg.m_nSrcPosEnd = item.m_nSrcPosEnd;

                        // Align Pos & PosEnd
                        frmSeg.m_nPos = Math.Max(nPos, frmSeg.m_nPos);
                        // The frame is clipped to the merged range, and a non-blank frame's source
                        // moves by the same amount: frame [0,10000) with source [5000,15000),
                        // clipped to [4000,8000), gets source [9000,13000).
                        frmSeg.m_nPosEnd = Math.Min(nPosEnd, frmSeg.m_nPosEnd);

                        // Align SrcPos & SrcPosEnd
                        if (frmSeg.m_nSrcPos != frmSeg.m_nSrcPosEnd)
                        {
                            frmSeg.m_nSrcPos = item.m_nSrcPos + frmSeg.m_nPos - item.m_nPos;
                            frmSeg.m_nSrcPosEnd = frmSeg.m_nSrcPos + frmSeg.m_nPosEnd - frmSeg.m_nPos;
                        }

                        // Search Video Slide which include [nSrc_Pos, nSrcPosEnd) && Create new video
                        List<ProjectFileInfo> listFoundInfo = new List<ProjectFileInfo>();
                        FindFileInfoInFsp(originalProject, ref listFoundInfo, frmSeg.m_nSrcPos, frmSeg.m_nSrcPosEnd);

                        if (frmSeg.m_nSrcPos != frmSeg.m_nSrcPosEnd)
                        {
                            foreach (ProjectFileInfo content in listFoundInfo)
                            {
                                // init mergedFileInfo
                                if (mergedFileInfo == null)
                                {
                                    mergedFileInfo = new ProjectFileInfo(content);
                                }

                                string strSplitFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                                // A file that starts before the frame or reaches its end is cut to
                                // the overlap; a file that starts inside the frame and ends before
                                // its end is used whole.
                                if (content.nSrcPos < frmSeg.m_nSrcPos || content.nSrcPosEnd >= frmSeg.m_nSrcPosEnd)
                                {
                                    int nSplitSrcPos = Math.Max(content.nSrcPos, frmSeg.m_nSrcPos);
                                    int nSplitSrcPosEnd = Math.Min(content.nSrcPosEnd, frmSeg.m_nSrcPosEnd);

                                    // First video split
                                    pSplit.SplitVideo(Global.ProjectFolder + "/" + content.strFsPath, strSplitFile,
                                        originalProject.GetMediaSrcPos(nSplitSrcPos, false),
                                        originalProject.GetMediaSrcPos(nSplitSrcPosEnd, true),
                                        false);
                                    while (!pSplit.IsSplitFinished())
                                    {
                                        Application.DoEvents();
                                        Thread.Sleep(100);
                                    }

                                    // Add file info to remux list
                                    RemuxInfo newRemux = new RemuxInfo();
                                    newRemux.strFile = strSplitFile;
                                    newRemux.nDuration = nSplitSrcPosEnd - nSplitSrcPos;
                                    newRemux.nWidth = content.nFsWidth;
                                    newRemux.nHeight = content.nFsHeight;
                                    listRemuxVideo.Add(newRemux);

                                    // Reprocess in .mp4 for video track if any.
                                    if (content.strVideoPath.Length > 0)
                                    {
                                        CSplitVideoHandler pSplitVideo = new CSplitVideoHandler();
                                        string strSplitFileVideo = Global.GenerateFileName(Global.ProjectFolder, "Video", ".mp4");

                                        // Second video split
                                        pSplitVideo.SplitVideo(Global.ProjectFolder + "/" + content.strVideoPath, strSplitFileVideo,
                                            originalProject.GetMediaSrcPos(nSplitSrcPos, false),
                                            originalProject.GetMediaSrcPos(nSplitSrcPosEnd, true), true);
                                        while (!pSplitVideo.IsSplitFinished())
                                        {
                                            Application.DoEvents();
                                            Thread.Sleep(100);
                                        }

                                        RemuxInfo newVideoTrackRemux = new RemuxInfo();
                                        newVideoTrackRemux.strFile = strSplitFileVideo;
                                        newVideoTrackRemux.nDuration = nSplitSrcPosEnd - nSplitSrcPos;
                                        newVideoTrackRemux.nWidth = content.nVideoWidth;
                                        newVideoTrackRemux.nHeight = content.nVideoHeight;
                                        listRemuxVideoTrack.Add(newVideoTrackRemux);
                                    }
                                }
                                else
                                {
                                    // the whole file lies inside the segment, use it directly
                                    RemuxInfo newRemux = new RemuxInfo();
                                    newRemux.strFile = Global.ProjectFolder + "/" + content.strFsPath;
                                    newRemux.nDuration = content.nSrcPosEnd - content.nSrcPos;
                                    newRemux.nWidth = content.nFsWidth;
                                    newRemux.nHeight = content.nFsHeight;
                                    listRemuxVideo.Add(newRemux);

                                    if (content.strVideoPath.Length > 0)
                                    {
                                        RemuxInfo newVideoTrackRemux = new RemuxInfo();
                                        newVideoTrackRemux.strFile = Global.ProjectFolder + "/" + content.strVideoPath;
                                        newVideoTrackRemux.nDuration = content.nSrcPosEnd - content.nSrcPos;
                                        newVideoTrackRemux.nWidth = content.nVideoWidth;
                                        newVideoTrackRemux.nHeight = content.nVideoHeight;
                                        listRemuxVideoTrack.Add(newVideoTrackRemux);
                                    }
                                }
                            }
                            continue;
                        }
                        else if (listFoundInfo.Count == 1)
                        {
                            if (mergedFileInfo == null)
                            {
                                mergedFileInfo = new ProjectFileInfo(listFoundInfo[0]);
                            }

                            string strSplitFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                            // Example: for file [20000,30000) and a frame at source 30000, the
                            // offset 10000 equals the file's length, so 9900 is used.
                            int nDeltaTime = frmSeg.m_nSrcPos - listFoundInfo[0].nSrcPos;
                            // nDuration is not allowed to be zero, so step one image interval back at the end
                            if (nDeltaTime == listFoundInfo[0].nSrcPosEnd - listFoundInfo[0].nSrcPos)
                            {
                                nDeltaTime -= 100;
                            }
                            // Create video from photo
                            GenerateFreezeFrameVideo(Global.ProjectFolder + "/" + listFoundInfo[0].strFsPath, strSplitFile,
                                nDeltaTime, frmSeg.m_nPosEnd - frmSeg.m_nPos);

                            RemuxInfo newRemux = new RemuxInfo();
                            newRemux.strFile = strSplitFile;
                            newRemux.nDuration = frmSeg.m_nPosEnd - frmSeg.m_nPos;
                            newRemux.nWidth = listFoundInfo[0].nFsWidth;
                            newRemux.nHeight = listFoundInfo[0].nFsHeight;
                            listRemuxVideo.Add(newRemux);
                        }
                    }

                    NormalizeVideoSize(listRemuxVideo);
                    // Concat video
                    string strConcatVideoFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                    ConcatProtocol(listRemuxVideo, Global.ProjectFolder, strConcatVideoFileName);

                    // add the final file into .fsp
                    string strListSrcFiles = GetSrcFileList();
                    string strFsaFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".wav");
                    advFs2Wav(nPos, nPosEnd, strListSrcFiles, m_listSrcFiles.Count, strFsaFileName, 
                        ref m_AudioSegBuf[0], m_nAudioSegCount);

                    // Concat Audio and Video to be .mp4
                    string strMergedFileName = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
                    // The audio rendered for the whole merged range is merged onto the
                    // concatenated picture.
                    Global.MergeAudioIntoVideo(strConcatVideoFileName, strFsaFileName, strMergedFileName);

                    Global.FsDeleteFile(strFsaFileName);
                    Global.FsDeleteFile(strConcatVideoFileName);

                    // Project nPos & nPosEnd use time lines with holes removed
                    mergedFileInfo.nSrcPos = nPos;
                    mergedFileInfo.nSrcPosEnd = nPosEnd;
                    // set strFsPath
                    mergedFileInfo.strFsPath = System.IO.Path.GetFileName(strMergedFileName);
                    mergedFileInfo.nMediaSrcPos = 0;
                    mergedFileInfo.nMediaSrcPosEnd = 0;
                    // new fs size may be bigger or smaller from original project
                    mergedFileInfo.nFsWidth = listRemuxVideo[0].nWidth;
                    mergedFileInfo.nFsHeight = listRemuxVideo[0].nHeight;

                    // Add Video track to FileInfo
                    string strConcatVideoFileNameVideo = "";
                    if (listRemuxVideoTrack.Count > 0)
                    {
                        NormalizeVideoSize(listRemuxVideoTrack);
                        strConcatVideoFileNameVideo = Global.GenerateFileName(Global.ProjectFolder, "Video", ".mp4");
                        ConcatProtocol(listRemuxVideoTrack, Global.ProjectFolder, strConcatVideoFileNameVideo);
                        mergedFileInfo.strVideoPath = System.IO.Path.GetFileName(strConcatVideoFileNameVideo);
                        mergedFileInfo.nVideoSrcPos = 0;
                        mergedFileInfo.nVideoSrcPosEnd = 0;
                        mergedFileInfo.nVideoWidth = listRemuxVideoTrack[0].nWidth;
                        mergedFileInfo.nVideoHeight = listRemuxVideoTrack[0].nHeight;
                    }
                    m_listNewFileInfo.Add(mergedFileInfo);
                    m_nCurFsAdvEditorProcessTime = nPosEnd;
                }
            }
        }
        /// <summary>
        /// Rebuilds media for the timeline range [nSeg_Pos, nSeg_PosEnd), whose picture comes from
        /// source [nSeg_SrcPos, nSeg_SrcPosEnd). For a non-empty source, each overlapping project
        /// file is cut to the overlap or reused whole, with timeline times equal to source times
        /// shifted by nSeg_Pos - nSeg_SrcPos. For an empty source with exactly one file, a freeze
        /// frame is made. Audio is rendered and merged only when IsAudioClean rules out keeping the
        /// original. Each result becomes one new file entry.
        /// </summary>
        private static void CreateNewVideoAndAddToNewFileInfo(ProjectFsp fspOriginal, CSplitVideoHandler pSplit,
            int nSeg_SrcPos, int nSeg_SrcPosEnd, int nSeg_Pos, int nSeg_PosEnd)
        {
            List<ProjectFileInfo> listFoundInfo = new List<ProjectFileInfo>();
            FindFileInfoInFsp(fspOriginal, ref listFoundInfo, nSeg_SrcPos, nSeg_SrcPosEnd);

            if (nSeg_SrcPos != nSeg_SrcPosEnd)
            {
                foreach (ProjectFileInfo content in listFoundInfo)
                {
                    string strSplitFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                    if (content.nSrcPos < nSeg_SrcPos || content.nSrcPosEnd >= nSeg_SrcPosEnd)
                    {
                        // Create new item
                        ProjectFileInfo newFileInfo = new ProjectFileInfo(content);

                        // remove times from holes
                        int nSplitSrcPos = Math.Max(content.nSrcPos, nSeg_SrcPos);
                        int nSplitSrcPosEnd = Math.Min(content.nSrcPosEnd, nSeg_SrcPosEnd);

                        // Video split
                        pSplit.SplitVideo(Global.ProjectFolder + "/" + content.strFsPath, strSplitFile,
                            fspOriginal.GetMediaSrcPos(nSplitSrcPos, false),
                            fspOriginal.GetMediaSrcPos(nSplitSrcPosEnd, true),
                            false);
                        while (!pSplit.IsSplitFinished())
                        {
                            Application.DoEvents();
                            Thread.Sleep(100);
                        }

                        // Reprocess in .mp4
                        if (content.strVideoPath.Length > 0)
                        {
                            CSplitVideoHandler pSplitVideo = new CSplitVideoHandler();
                            string strSplitFileVideo = Global.GenerateFileName(Global.ProjectFolder, "Video", ".mp4");

                            // Video split
                            pSplitVideo.SplitVideo(Global.ProjectFolder + "/" + content.strVideoPath, strSplitFileVideo,
                                fspOriginal.GetMediaSrcPos(nSplitSrcPos, false),
                                fspOriginal.GetMediaSrcPos(nSplitSrcPosEnd, true),
                                true);
                            while (!pSplitVideo.IsSplitFinished())
                            {
                                Application.DoEvents();
                                Thread.Sleep(100);
                            }
                            newFileInfo.strVideoPath = System.IO.Path.GetFileName(strSplitFileVideo);
                            newFileInfo.nVideoSrcPos = 0;
                            newFileInfo.nVideoSrcPosEnd = 0;
                        }

                        // Project nPos & nPosEnd use time lines with holes removed
                        int nPos = nSplitSrcPos - nSeg_SrcPos + nSeg_Pos;
                        // Example: a range with source [5000,25000) at timeline 8000 and a file
                        // [0,10000) gives the cut [5000,10000), placed at [8000,13000).
                        int nPosEnd = nSplitSrcPosEnd - nSeg_SrcPos + nSeg_Pos;

                        // clear up audio
                        if (!IsAudioClean(nPos, nPosEnd, nSeg_SrcPos, nSeg_SrcPosEnd))
                        {
                            string strListSrcFiles = GetSrcFileList();
                            string strFsaFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".wav");
                            advFs2Wav(nPos, nPosEnd, strListSrcFiles, m_listSrcFiles.Count, strFsaFileName,
                                ref m_AudioSegBuf[0], m_nAudioSegCount);

                            string strMergedFileName = Global.GenerateFileName(Global.ProjectFolder, "temp", ".mp4");
                            Global.MergeAudioIntoVideo(strSplitFile, strFsaFileName, strMergedFileName);

                            Global.FsDeleteFile(strFsaFileName);
                            Global.FsDeleteFile(strSplitFile);
                            strSplitFile = strMergedFileName;
                        }

                        // Set strFsPath for fs
                        string strNewMovedFile = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
                        Global.FsMoveFile(strSplitFile, strNewMovedFile, true);
                        newFileInfo.strFsPath = System.IO.Path.GetFileName(strNewMovedFile);
                        newFileInfo.nMediaSrcPos = 0;       // Mean there are no holes inside of .fsp of mp4 now!
                        newFileInfo.nMediaSrcPosEnd = 0;
                        // set nSrcPos & nSrcPosEnd for fsp
                        newFileInfo.nSrcPos = nPos;
                        newFileInfo.nSrcPosEnd = nPosEnd;

                        m_listNewFileInfo.Add(newFileInfo);
                    }
                    else
                    {
                        // new item
                        ProjectFileInfo newFileInfo = new ProjectFileInfo(content);
                        // A file used whole keeps its name unless its audio has to be remixed;
                        // only its timeline times change.
                        int nPos = content.nSrcPos - nSeg_SrcPos + nSeg_Pos;
                        int nPosEnd = content.nSrcPosEnd - nSeg_SrcPos + nSeg_Pos;

                        // clear up audio
                        if (!IsAudioClean(nPos, nPosEnd, content.nSrcPos, content.nSrcPosEnd))
                        {
                            string strListSrcFiles = GetSrcFileList();
                            string strFsaFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".wav");
                            advFs2Wav(nPos, nPosEnd, strListSrcFiles, m_listSrcFiles.Count, strFsaFileName,
                                ref m_AudioSegBuf[0], m_nAudioSegCount);

                            string strMergedFileName = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
                            Global.MergeAudioIntoVideo(Global.ProjectFolder + "/" + content.strFsPath, strFsaFileName,
                                strMergedFileName);
                            // set strFsPath for fs
                            Global.FsDeleteFile(strFsaFileName);
                            newFileInfo.strFsPath = Path.GetFileName(strMergedFileName);
                        }

                        newFileInfo.nSrcPos = nPos;
                        newFileInfo.nSrcPosEnd = nPosEnd;
                        m_listNewFileInfo.Add(newFileInfo);
                    }
                }
            }
            else if (listFoundInfo.Count == 1)
            {
                string strSplitFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                int nDeltaTime = nSeg_SrcPos - listFoundInfo[0].nSrcPos;
                // nDuration is not allowed to be zero, so step one image interval back at the end
                if (nDeltaTime == listFoundInfo[0].nSrcPosEnd - listFoundInfo[0].nSrcPos)
                {
                    nDeltaTime -= 100;
                }
                // Create video from photo
                GenerateFreezeFrameVideo(Global.ProjectFolder + "/" + listFoundInfo[0].strFsPath, strSplitFile,
                    nDeltaTime, nSeg_PosEnd - nSeg_Pos);

                // clear up audio
                if (!IsAudioClean(nSeg_Pos, nSeg_PosEnd, nSeg_SrcPos, nSeg_SrcPosEnd))
                {
                    string strListSrcFiles = GetSrcFileList();
                    string strFsaFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".wav");
                    advFs2Wav(nSeg_Pos, nSeg_PosEnd, strListSrcFiles, m_listSrcFiles.Count, strFsaFileName,
                        ref m_AudioSegBuf[0], m_nAudioSegCount);

                    string strMergedFileName = Global.GenerateFileName(Global.ProjectFolder, "temp", ".mp4");
                    Global.MergeAudioIntoVideo(strSplitFile, strFsaFileName, strMergedFileName);

                    Global.FsDeleteFile(strFsaFileName);
                    Global.FsDeleteFile(strSplitFile);
                    strSplitFile = strMergedFileName;
                }

                // Set strFsPath for fs
                string strMovedFile = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
                Global.FsMoveFile(strSplitFile, strMovedFile, true);

                ProjectFileInfo newFileInfo = new ProjectFileInfo(listFoundInfo[0]);
                newFileInfo.strFsPath = Path.GetFileName(strMovedFile);
                newFileInfo.nMediaSrcPos = 0;
                newFileInfo.nMediaSrcPosEnd = 0;
                newFileInfo.nSrcPos = nSeg_Pos;
                newFileInfo.nSrcPosEnd = nSeg_PosEnd;

                m_listNewFileInfo.Add(newFileInfo);
            }
        }
        /// <summary>
        /// Save path used when every audio piece is project audio or silence. If the frame list is
        /// one unchanged frame spanning the original duration, each original file keeps its picture
        /// and only gets its audio re-rendered from the play list, which carries volume changes.
        /// Otherwise every frame is rebuilt through CreateNewVideoAndAddToNewFileInfo.
        /// </summary>
        private static void DoFsAdvEditorFromVideoTrack()
        {
            // load project from .fsp
            ProjectFsp originalProject = new ProjectFsp();
            originalProject.Load(Global.ProjectFolder + "/project.fsp", false, "project/");
            m_listNewFileInfo.Clear();

            bool bAudioTrackIsClean = (m_frameSegList.Count == 1) &&
                m_frameSegList.m_Item[0].m_nPos == m_frameSegList.m_Item[0].m_nSrcPos &&
                m_frameSegList.m_Item[0].m_nPosEnd == m_frameSegList.m_Item[0].m_nSrcPosEnd &&
                m_frameSegList.m_Item[0].m_nPosEnd == originalProject.Duration;
            if (!bAudioTrackIsClean)
            {
                CSplitVideoHandler pSplit = new CSplitVideoHandler();
                foreach (CFrameSeg item in m_frameSegList.m_Item)
                {
                    CreateNewVideoAndAddToNewFileInfo(originalProject, pSplit, item.m_nSrcPos, item.m_nSrcPosEnd, item.m_nPos, item.m_nPosEnd);
                    
                    m_nCurFsAdvEditorProcessTime = item.m_nPosEnd;
                }
            }
            else
            {
                foreach (ProjectFileInfo content in originalProject.FileList)
                {
                    // clear up audio
                    string strListSrcFiles = GetSrcFileList();
                    string strFsaFileName = Global.GenerateFileName(Global.ProjectFolder, "internal", ".wav");
                    advFs2Wav(content.nSrcPos, content.nSrcPosEnd, strListSrcFiles, m_listSrcFiles.Count, strFsaFileName,
                        ref m_AudioSegBuf[0], m_nAudioSegCount);

                    string strMergedFileName = Global.GenerateFileName(Global.ProjectFolder, "temp", ".mp4");
                    Global.MergeAudioIntoVideo(Global.ProjectFolder + "/" + content.strFsPath, strFsaFileName, strMergedFileName);

                    Global.FsDeleteFile(strFsaFileName);

                    ProjectFileInfo newFileInfo = new ProjectFileInfo(content);
                    newFileInfo.strFsPath = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
                    Global.FsMoveFile(strMergedFileName, newFileInfo.strFsPath, true);
                    newFileInfo.strFsPath = Path.GetFileName(newFileInfo.strFsPath);
                    m_listNewFileInfo.Add(newFileInfo);

                    m_nCurFsAdvEditorProcessTime = newFileInfo.nSrcPosEnd;
                }
            }
        }
        /// <summary>
        /// Chooses the save path: any audio piece with a fileIndex other than 0 or -1, meaning an
        /// imported or recorded clip, selects the audio-track path.
        /// </summary>
        private static void DoFsAdvEditor()
        {
            bool bAudioTrackContainsOnlySlidesAudio = true;
            foreach (FS_AudioSegment item in m_finalAudioSegList)
            {
                if (item.fileIndex != 0 && item.fileIndex != -1)
                {
                    bAudioTrackContainsOnlySlidesAudio = false;
                    break;
                }
            }

            if (bAudioTrackContainsOnlySlidesAudio)
            {
                DoFsAdvEditorFromVideoTrack();
            }
            else
            {
                DoFsAdvEditorFromAudioTrack();
            }
        }
        /// <summary>
        /// Runs DoFsAdvEditor on a worker thread while this thread updates a progress window every
        /// 100 ms. The worker uses only static members, which SetPlayList filled beforehand. It
        /// returns true in every case, and ToolbarSave_Click checks the produced file list
        /// afterwards.
        /// </summary>
        private bool DoFsAdvSave()
        {
            // Set Disable, and push progress bar
            bool bEnabled = Enabled;
            string strCaption = Lang.GetResource(this.Name, "msgSaveProj", "Save project");
            string strMsgSavingProgress = Lang.GetResource(this.Name, "msgSaving", "Saving... (%s%)");

            frmProgress frm = new frmProgress(strCaption, strMsgSavingProgress.Replace("%s", "0"));
            frm.Show(this);
            Enabled = false;

            m_nCurFsAdvEditorProcessTime = 0;
            Thread thrDoFsAdvEditor = new Thread(new ThreadStart(DoFsAdvEditor));
            thrDoFsAdvEditor.Start();
            
            while (thrDoFsAdvEditor.IsAlive)
            {
                float fProgress = GetFsAdvEditorProgress();

                frm.SetProgress((int)(fProgress * 100.0f));
                frm.SetStatus(strMsgSavingProgress.Replace("%s", (fProgress * 100.0f).ToString("0.00")));
                Application.DoEvents();
                Thread.Sleep(100);
            }

            Enabled = bEnabled;
            frm.Close();

            return true;
        }
        #endregion
        /// <summary>
        /// Uses the same test as the second half of NeedChangeInteIndex: no shifting is needed only
        /// when the last frame ends at the original end and every frame's timeline range equals its
        /// source range.
        /// </summary>
        private bool NeedCheckNotesAndZoomsAndQuizs()
        {
            // Not Modified Check
            if (m_frameSegList.m_Item[m_frameSegList.Count - 1].m_nSrcPosEnd == Convert.ToInt32(m_List.GetEnd(m_List.Rows() - 1)))
            {
                foreach (CFrameSeg item in m_frameSegList.m_Item)
                {
                    if (item.m_nPos == item.m_nSrcPos && item.m_nPosEnd == item.m_nSrcPosEnd)
                        continue;
                    
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves note times from the source timeline to the edited one, walking a copy of the
        /// frames with nLastSrcPosEnd as the end of the previous frame in shifted coordinates. A
        /// gap before a frame is a cut: notes there are removed and later times pulled back. A
        /// blank frame pushes later notes by its length, and later frames shift by the same delta.
        /// Example: frames with source [0,5000) and [8000,12000) at [0,5000) and [5000,9000) give
        /// the second a delta of -3000 and leave nLastSrcPosEnd at 9000.
        /// </summary>
        private void ModifyNotes()
        {
            XmlElement xeNote = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/note");
            if (xeNote != null)
            {
                List<NoteEditEngine.Notes.CNoteObject> listAllNotes = new List<NoteEditEngine.Notes.CNoteObject>();
                List<NoteEditEngine.Notes.CNoteObject> noteStampList = new List<NoteEditEngine.Notes.CNoteObject>();
                List<NoteEditEngine.Notes.CNoteObject> noteTextList = new List<NoteEditEngine.Notes.CNoteObject>();
                List<NoteEditEngine.Notes.CNoteObject> noteCursorList = new List<NoteEditEngine.Notes.CNoteObject>();

                // ParseXmlToNote
                NoteEditEngine.BaseEditWnd.ParseXmlToNote(xeNote, m_fsp1.XmlDoc, listAllNotes, noteStampList, noteTextList, noteCursorList, 
                    "", Global.ProjectFolder + "/images", "", false);

                CFrameSegList lastList = new CFrameSegList();
                foreach (CFrameSeg item in m_frameSegList.m_Item)
                {
                    lastList.Add(item.m_nPos, item.m_nPosEnd, item.m_nSrcPos, item.m_nSrcPosEnd);
                }

                int nLastSrcPosEnd = 0;
                for (int i = 0; i < lastList.Count; ++i)
                {
                    CFrameSeg item = lastList.m_Item[i];
                    int deltaPos = 0;

                    // blank segment
                    if (item.m_nSrcPos == item.m_nSrcPosEnd)
                    {
                        if (item.m_nSrcPos != nLastSrcPosEnd)
                        {
                            // remove the cut part before the blank segment
                            deltaPos = -(item.m_nSrcPos - nLastSrcPosEnd);
                            NoteEditEngine.NoteEditUtility.ModifyNoteForRemoveSeg(listAllNotes, nLastSrcPosEnd, item.m_nSrcPos);
                            int removedDelta = deltaPos;

                            // then insert the blank duration
                            deltaPos = item.m_nPosEnd - item.m_nPos;
                            for (int j = listAllNotes.Count - 1; j >= 0; --j)
                            {
                                NoteEditEngine.Notes.CNoteObject note = listAllNotes[j];
                                // At the boundary itself, an end time is pushed only when it has
                                // no end animation, and a start time only when it has a start
                                // animation.
                                if (note.m_nEndTime > nLastSrcPosEnd ||
                                    (note.m_nEndTime == nLastSrcPosEnd && note.m_EndAni == NoteEditEngine.Notes.TypeOfNoteAni.NO_ANI_TYPE))
                                    note.m_nEndTime += deltaPos;
                                if (note.m_nStartTime > nLastSrcPosEnd ||
                                    (note.m_nStartTime == nLastSrcPosEnd && note.m_StartAni != NoteEditEngine.Notes.TypeOfNoteAni.NO_ANI_TYPE))
                                    note.m_nStartTime += deltaPos;
                            }
                            deltaPos = removedDelta + deltaPos;
                        }
                        else
                        {
                            deltaPos = item.m_nPosEnd - item.m_nPos;
                            for (int j = listAllNotes.Count - 1; j >= 0; --j)
                            {
                                NoteEditEngine.Notes.CNoteObject note = listAllNotes[j];
                                if (note.m_nEndTime > item.m_nSrcPosEnd ||
                                    (note.m_nEndTime == item.m_nSrcPosEnd && note.m_EndAni == NoteEditEngine.Notes.TypeOfNoteAni.NO_ANI_TYPE))
                                    note.m_nEndTime += deltaPos;
                                if (note.m_nStartTime > item.m_nSrcPosEnd ||
                                    (note.m_nStartTime == item.m_nSrcPosEnd && note.m_StartAni != NoteEditEngine.Notes.TypeOfNoteAni.NO_ANI_TYPE))
                                    note.m_nStartTime += deltaPos;
                            }
                        }
                    }
                    // a part before this segment was cut
                    else if (item.m_nSrcPos != nLastSrcPosEnd)
                    {
                        deltaPos = -(item.m_nSrcPos - nLastSrcPosEnd);
                        NoteEditEngine.NoteEditUtility.ModifyNoteForRemoveSeg(listAllNotes, nLastSrcPosEnd, item.m_nSrcPos);
                    }

                    nLastSrcPosEnd = item.m_nSrcPosEnd + deltaPos;
                    for (int j = i + 1; j < lastList.Count; ++j)
                    {
                        CFrameSeg laterItem = lastList.m_Item[j];
                        laterItem.m_nSrcPos += deltaPos;
                        laterItem.m_nSrcPosEnd += deltaPos;
                    }
                }

                // update listAllNotes to xeNote
                xeNote.RemoveAll();
                NoteEditEngine.BaseEditWnd.DumpNoteToXml(m_fsp1.XmlDoc, listAllNotes, xeNote, false, false, -1);
            }
        }
        /// <summary>
        /// Moves zoom times through the frames, working on a copy. A blank frame pushes zooms at or
        /// after its source point by its length. A frame shorter than 100 ms on the timeline
        /// collapses to zero length, with its source end pulled back by the same amount. Zooms in
        /// its remaining source span snap to its start, or are dropped when the next zoom already
        /// sits there, and later zooms shift back by that span. The next frame is realigned to
        /// start where the collapsed one ends.
        /// </summary>
        private void ModifyZooms()
        {
            if (m_fsp1.ZoomList.Count == 0)
                return;

            // 临时副本
            List<ZoomPosInfo> zoomPosInfo = new List<ZoomPosInfo>();
            foreach (ZoomPosInfo item in m_fsp1.ZoomList)
            {
                zoomPosInfo.Add(new ZoomPosInfo(item));
            }

            CFrameSegList lastList = new CFrameSegList();
            foreach (CFrameSeg item in m_frameSegList.m_Item)
            {
                lastList.Add(item.m_nPos, item.m_nPosEnd, item.m_nSrcPos, item.m_nSrcPosEnd);
            }

            for (int i = 0; i < lastList.Count; ++i)
            {
                int deltaPos = 0;

                CFrameSeg item = lastList.m_Item[i];
                // blank segment: shift zooms after it
                if (item.m_nSrcPos == item.m_nSrcPosEnd)
                {
                    deltaPos = item.m_nPosEnd - item.m_nPos;
                    foreach (ZoomPosInfo zoomPos in zoomPosInfo)
                    {
                        if (zoomPos.nTime >= item.m_nSrcPos)
                        {
                            zoomPos.nTime += deltaPos;
                        }
                    }
                }
                // segment shorter than 0.1s
                else if (item.m_nPosEnd - item.m_nPos < 100)
                {
                    int interval = item.m_nPosEnd - item.m_nPos;
                    item.m_nPosEnd = item.m_nPos;
                    item.m_nSrcPosEnd -= interval;

                    deltaPos = -(item.m_nSrcPosEnd - item.m_nSrcPos);
                    for (int j = zoomPosInfo.Count - 1; j >= 0; --j)
                    {
                        ZoomPosInfo zoomPos = zoomPosInfo[j];

                        // It's between [item.m_nSrcPos item.m_nSrcPosEnd)
                        if (item.m_nSrcPos <= zoomPos.nTime && zoomPos.nTime < item.m_nSrcPosEnd)
                        {
                            // is Left-Side boundary and Left Zoom and need Merge
                            if ((j < (zoomPosInfo.Count - 1)) &&
                                (zoomPosInfo[j + 1].nTime == item.m_nSrcPos))
                            {
                                // Merge
                                zoomPosInfo.RemoveAt(j);
                            }
                            else
                            {
                                zoomPos.nTime = item.m_nSrcPos;
                            }
                        }
                        else if (zoomPos.nTime >= item.m_nSrcPosEnd)
                        {
                            zoomPos.nTime += deltaPos;
                        }
                    }

                    // align the next segment
                    if (i + 1 < lastList.Count)
                    {
                        CFrameSeg nextItem = lastList.m_Item[i + 1];
                        {
                            nextItem.m_nSrcPos = item.m_nSrcPosEnd;
                            nextItem.m_nPos = item.m_nPosEnd;
                        }
                    }
                }

                for (int j = i + 1; j < lastList.Count; ++j)
                {
                    CFrameSeg laterItem = lastList.m_Item[j];
                    laterItem.m_nSrcPos += deltaPos;
                    laterItem.m_nSrcPosEnd += deltaPos;
                }
            }

            m_fsp1.ZoomList.Clear();
            m_fsp1.ZoomList.AddRange(zoomPosInfo);
        }
        /// <summary>
        /// Applies the ModifyZooms walk to quiz times, except that a blank frame pushes only
        /// quizzes strictly after its source point. The result replaces the quiz XML.
        /// </summary>
        private void ModifyQuizs()
        {
            XmlElement xeQuiz = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/quiz");
            if (xeQuiz == null)
                return;

            // 临时副本
            List<QuizInfo> quizInfo = new List<QuizInfo>();
            Helper.ParseXmlToQuiz(xeQuiz, m_fsp1.XmlDoc, quizInfo);
            if (quizInfo.Count == 0)
                return;

            List<QuizInfo> quizInfoCopy = new List<QuizInfo>();
            foreach (QuizInfo item in quizInfo)
            {
                quizInfoCopy.Add(new QuizInfo(item));
            }

            CFrameSegList lastList = new CFrameSegList();
            foreach (CFrameSeg item in m_frameSegList.m_Item)
            {
                lastList.Add(item.m_nPos, item.m_nPosEnd, item.m_nSrcPos, item.m_nSrcPosEnd);
            }

            for (int i = 0; i < lastList.Count; ++i)
            {
                int deltaPos = 0;

                CFrameSeg item = lastList.m_Item[i];
                // blank segment: shift quizzes after it
                if (item.m_nSrcPos == item.m_nSrcPosEnd)
                {
                    deltaPos = item.m_nPosEnd - item.m_nPos;
                    foreach (QuizInfo quiz in quizInfoCopy)
                    {
                        // not included left bound
                        if (quiz.m_nQuizTime > item.m_nSrcPos)
                        {
                            quiz.m_nQuizTime += deltaPos;
                        }
                    }
                }
                // segment shorter than 0.1s
                else if (item.m_nPosEnd - item.m_nPos < 100)
                {
                    int interval = item.m_nPosEnd - item.m_nPos;
                    item.m_nPosEnd = item.m_nPos;
                    item.m_nSrcPosEnd -= interval;

                    deltaPos = -(item.m_nSrcPosEnd - item.m_nSrcPos);
                    for (int j = quizInfoCopy.Count - 1; j >= 0; --j)
                    {
                        QuizInfo quiz = quizInfoCopy[j];

                        // It's between [item.m_nSrcPos item.m_nSrcPosEnd)
                        if (item.m_nSrcPos <= quiz.m_nQuizTime && quiz.m_nQuizTime < item.m_nSrcPosEnd)
                        {
                            // is Left-Side boundary and need Merge
                            if ((j < (quizInfoCopy.Count - 1)) &&
                                (quizInfoCopy[j + 1].m_nQuizTime == item.m_nSrcPos))
                            {
                                // Merge
                                quizInfoCopy.RemoveAt(j);
                            }
                            else
                            {
                                quiz.m_nQuizTime = item.m_nSrcPos;
                            }
                        }
                        else if (quiz.m_nQuizTime >= item.m_nSrcPosEnd)
                        {
                            quiz.m_nQuizTime += deltaPos;
                        }
                    }

                    // align the next segment
                    if (i + 1 < lastList.Count)
                    {
                        CFrameSeg nextItem = lastList.m_Item[i + 1];
                        {
                            nextItem.m_nSrcPos = item.m_nSrcPosEnd;
                            nextItem.m_nPos = item.m_nPosEnd;
                        }
                    }
                }

                for (int j = i + 1; j < lastList.Count; ++j)
                {
                    CFrameSeg laterItem = lastList.m_Item[j];
                    laterItem.m_nSrcPos += deltaPos;
                    laterItem.m_nSrcPosEnd += deltaPos;
                }
            }

            quizInfo.Clear();
            quizInfo.AddRange(quizInfoCopy);
            // save to fsp.
            xeQuiz.RemoveAll();
            Helper.DumpQuizToXml(m_fsp1.XmlDoc, quizInfo, xeQuiz);
        }
        /// <summary>
        /// Applies the ModifyNotes walk to subtitles, with cuts handled by
        /// ModifySubTitleForRemoveSeg. At a blank-frame boundary, end times at the boundary are
        /// pushed while begin times there stay. Display end times are computed first, and the
        /// parsed font size, position and colours are written back unchanged.
        /// </summary>
        private void ModifySubTitles()
        {
            XmlElement xeSubTitle = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/subtitle");
            if (xeSubTitle == null)
                return;
            
            // 临时副本
            List<SubTitleInfo> subtitleInfoCopy = new List<SubTitleInfo>();
            int fontSize = 0;
            SubTitleInfo.SubTitleType subTitleType = SubTitleInfo.SubTitleType.SUBTITLE_AT_DOWN;
            Color fontTextColor = Color.Black;
            Color fontBkColor = Color.White;

            Helper.ParseXmlToSubTitle(xeSubTitle, m_fsp1.XmlDoc, subtitleInfoCopy, ref fontSize, ref subTitleType, ref fontTextColor, ref fontBkColor);
            Helper.UpdateSubTitleDrawEndTime(subtitleInfoCopy, m_fsp1.XmlDoc);

            CFrameSegList lastList = new CFrameSegList();
            foreach (CFrameSeg item in m_frameSegList.m_Item)
            {
                lastList.Add(item.m_nPos, item.m_nPosEnd, item.m_nSrcPos, item.m_nSrcPosEnd);
            }

            int nLastSrcPosEnd = 0;
            for (int i = 0; i < lastList.Count; ++i)
            {
                int deltaPos = 0;

                CFrameSeg item = lastList.m_Item[i];
                // blank segment
                if (item.m_nSrcPos == item.m_nSrcPosEnd)
                {
                    if (item.m_nSrcPos != nLastSrcPosEnd)
                    {
                        // remove the cut part before the blank segment
                        deltaPos = -(item.m_nSrcPos - nLastSrcPosEnd);
                        Helper.ModifySubTitleForRemoveSeg(subtitleInfoCopy, nLastSrcPosEnd, item.m_nSrcPos);
                        int removedDelta = deltaPos;

                        // then insert the blank duration
                        deltaPos = item.m_nPosEnd - item.m_nPos;
                        for (int j = subtitleInfoCopy.Count - 1; j >= 0; --j)
                        {
                            SubTitleInfo subTitle = subtitleInfoCopy[j];
                            if (subTitle.m_nEndTime >= nLastSrcPosEnd)
                                subTitle.m_nEndTime += deltaPos;
                            if (subTitle.m_nBeginTime > nLastSrcPosEnd)
                                subTitle.m_nBeginTime += deltaPos;
                        }
                        deltaPos = removedDelta + deltaPos;
                    }
                    else
                    {
                        deltaPos = item.m_nPosEnd - item.m_nPos;
                        for (int j = subtitleInfoCopy.Count - 1; j >= 0; --j)
                        {
                            SubTitleInfo subTitle = subtitleInfoCopy[j];
                            if (subTitle.m_nEndTime >= item.m_nSrcPosEnd)
                                subTitle.m_nEndTime += deltaPos;
                            if (subTitle.m_nBeginTime > item.m_nSrcPosEnd)
                                subTitle.m_nBeginTime += deltaPos;
                        }
                    }
                }
                // a part before this segment was cut
                else if (item.m_nSrcPos != nLastSrcPosEnd)
                {
                    deltaPos = -(item.m_nSrcPos - nLastSrcPosEnd);
                    Helper.ModifySubTitleForRemoveSeg(subtitleInfoCopy, nLastSrcPosEnd, item.m_nSrcPos);
                }

                nLastSrcPosEnd = item.m_nSrcPosEnd + deltaPos;
                for (int j = i + 1; j < lastList.Count; ++j)
                {
                    CFrameSeg laterItem = lastList.m_Item[j];
                    laterItem.m_nSrcPos += deltaPos;
                    laterItem.m_nSrcPosEnd += deltaPos;
                }
            }

            // save to fsp.
            xeSubTitle.RemoveAll();
            Helper.DumpSubTitleToXml(m_fsp1.XmlDoc, subtitleInfoCopy, xeSubTitle, fontSize, subTitleType, fontTextColor, fontBkColor, false);
        }
        #endregion
        /// <summary>
        /// Standard designer disposal of the component container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAdvEditor));
            this.ToolBar1 = new System.Windows.Forms.ToolStrip();
            this.ToolbarUndo = new System.Windows.Forms.ToolStripButton();
            this.ToolbarRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolbarSave = new System.Windows.Forms.ToolStripButton();
            this.ToolbarExit = new System.Windows.Forms.ToolStripButton();
            this.VcrCtrl = new System.Windows.Forms.Panel();
            this.chkAuto = new System.Windows.Forms.CheckBox();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdPrev = new System.Windows.Forms.Button();
            this.cmdStop = new System.Windows.Forms.Button();
            this.cmdPlay = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lPlayInfo = new System.Windows.Forms.Label();
            this.lSeek = new System.Windows.Forms.Label();
            this.panelWaveEditor = new System.Windows.Forms.Panel();
            this.panelTrackGroup = new System.Windows.Forms.Panel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.lineRed = new System.Windows.Forms.Label();
            this.lineGray = new System.Windows.Forms.Label();
            this.panelRuler = new System.Windows.Forms.Panel();
            this.panelTrack2 = new System.Windows.Forms.Panel();
            this.panelTrack1 = new System.Windows.Forms.Panel();
            this.hScrWave = new System.Windows.Forms.HScrollBar();
            this.panelWaveCtrl = new System.Windows.Forms.Panel();
            this.cmdZoomOut = new System.Windows.Forms.Button();
            this.cmdZoomIn = new System.Windows.Forms.Button();
            this.cmdVolDown = new System.Windows.Forms.Button();
            this.cmdVolUp = new System.Windows.Forms.Button();
            this.cmdRecAudio = new System.Windows.Forms.Button();
            this.cmdImportAudio = new System.Windows.Forms.Button();
            this.panelTrackHeader2 = new System.Windows.Forms.Panel();
            this.lTrack2 = new System.Windows.Forms.Label();
            this.panelTrackHeader1 = new System.Windows.Forms.Panel();
            this.lTrack1 = new System.Windows.Forms.Label();
            this.VideoFrame = new System.Windows.Forms.Panel();
            this.picVideo = new System.Windows.Forms.PictureBox();
            this.fspBorder = new System.Windows.Forms.Panel();
            this.FsFrame = new System.Windows.Forms.Panel();
            this.m_ListView = new PowerCam.CustomListView();
            this.colTitle = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLen = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colPos = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colEnd = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colRecDate = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.fsPlayer = new AxPLAYERLib_x64.AxocxPlayer();
            this.tmrLayout = new System.Windows.Forms.Timer(this.components);
            this.tmrTouchReg = new System.Windows.Forms.Timer(this.components);
            this.tmrFrame = new System.Windows.Forms.Timer(this.components);
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.LvMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSplit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSetVol = new System.Windows.Forms.ToolStripMenuItem();
            this.ProgCtrl = new FsProgCtrl();
            this.ToolBar1.SuspendLayout();
            this.VcrCtrl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelWaveEditor.SuspendLayout();
            this.panelTrackGroup.SuspendLayout();
            this.panelContainer.SuspendLayout();
            this.panelWaveCtrl.SuspendLayout();
            this.panelTrackHeader2.SuspendLayout();
            this.panelTrackHeader1.SuspendLayout();
            this.VideoFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVideo)).BeginInit();
            this.FsFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fsPlayer)).BeginInit();
            this.LvMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolBar1
            // 
            this.ToolBar1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ToolBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolbarUndo,
            this.ToolbarRedo,
            this.toolStripSeparator1,
            this.ToolbarSave,
            this.ToolbarExit});
            this.ToolBar1.Location = new System.Drawing.Point(0, 0);
            this.ToolBar1.Name = "ToolBar1";
            this.ToolBar1.Size = new System.Drawing.Size(1120, 47);
            this.ToolBar1.TabIndex = 0;
            this.ToolBar1.Text = "toolStrip1";
            // 
            // ToolbarUndo
            // 
            this.ToolbarUndo.Image = global::AdvEditor.Properties.Resources.Undo;
            this.ToolbarUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarUndo.Name = "ToolbarUndo";
            this.ToolbarUndo.Size = new System.Drawing.Size(44, 44);
            this.ToolbarUndo.Text = "Undo";
            this.ToolbarUndo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarUndo.Click += new System.EventHandler(this.ToolbarUndo_Click);
            // 
            // ToolbarRedo
            // 
            this.ToolbarRedo.Image = global::AdvEditor.Properties.Resources.Redo;
            this.ToolbarRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarRedo.Name = "ToolbarRedo";
            this.ToolbarRedo.Size = new System.Drawing.Size(43, 44);
            this.ToolbarRedo.Text = "Redo";
            this.ToolbarRedo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarRedo.Click += new System.EventHandler(this.ToolbarRedo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 47);
            // 
            // ToolbarSave
            // 
            this.ToolbarSave.Image = global::AdvEditor.Properties.Resources.Save;
            this.ToolbarSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarSave.Name = "ToolbarSave";
            this.ToolbarSave.Size = new System.Drawing.Size(39, 44);
            this.ToolbarSave.Text = "Save";
            this.ToolbarSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarSave.Click += new System.EventHandler(this.ToolbarSave_Click);
            // 
            // ToolbarExit
            // 
            this.ToolbarExit.Image = global::AdvEditor.Properties.Resources.Exit;
            this.ToolbarExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarExit.Name = "ToolbarExit";
            this.ToolbarExit.Size = new System.Drawing.Size(32, 44);
            this.ToolbarExit.Text = "Exit";
            this.ToolbarExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarExit.Click += new System.EventHandler(this.ToolbarExit_Click);
            // 
            // VcrCtrl
            // 
            this.VcrCtrl.Controls.Add(this.chkAuto);
            this.VcrCtrl.Controls.Add(this.cmdNext);
            this.VcrCtrl.Controls.Add(this.cmdPrev);
            this.VcrCtrl.Controls.Add(this.cmdStop);
            this.VcrCtrl.Controls.Add(this.cmdPlay);
            this.VcrCtrl.Controls.Add(this.panel1);
            this.VcrCtrl.Controls.Add(this.lSeek);
            this.VcrCtrl.Location = new System.Drawing.Point(220, 385);
            this.VcrCtrl.Name = "VcrCtrl";
            this.VcrCtrl.Size = new System.Drawing.Size(697, 20);
            this.VcrCtrl.TabIndex = 1;
            // 
            // chkAuto
            // 
            this.chkAuto.AutoSize = true;
            this.chkAuto.Location = new System.Drawing.Point(544, 2);
            this.chkAuto.Name = "chkAuto";
            this.chkAuto.Size = new System.Drawing.Size(72, 16);
            this.chkAuto.TabIndex = 6;
            this.chkAuto.Text = "連續播放";
            this.chkAuto.UseVisualStyleBackColor = true;
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(472, 0);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(57, 20);
            this.cmdNext.TabIndex = 5;
            this.cmdNext.Text = "NextSlide";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdPrev
            // 
            this.cmdPrev.Location = new System.Drawing.Point(416, 0);
            this.cmdPrev.Name = "cmdPrev";
            this.cmdPrev.Size = new System.Drawing.Size(57, 20);
            this.cmdPrev.TabIndex = 4;
            this.cmdPrev.Text = "PrevSlide";
            this.cmdPrev.UseVisualStyleBackColor = true;
            this.cmdPrev.Click += new System.EventHandler(this.cmdPrev_Click);
            // 
            // cmdStop
            // 
            this.cmdStop.Location = new System.Drawing.Point(352, 0);
            this.cmdStop.Name = "cmdStop";
            this.cmdStop.Size = new System.Drawing.Size(57, 20);
            this.cmdStop.TabIndex = 3;
            this.cmdStop.Text = "Stop";
            this.cmdStop.UseVisualStyleBackColor = true;
            this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
            // 
            // cmdPlay
            // 
            this.cmdPlay.Location = new System.Drawing.Point(296, 0);
            this.cmdPlay.Name = "cmdPlay";
            this.cmdPlay.Size = new System.Drawing.Size(57, 20);
            this.cmdPlay.TabIndex = 2;
            this.cmdPlay.Text = "Play";
            this.cmdPlay.UseVisualStyleBackColor = true;
            this.cmdPlay.Click += new System.EventHandler(this.cmdPlay_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lPlayInfo);
            this.panel1.Location = new System.Drawing.Point(56, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(231, 20);
            this.panel1.TabIndex = 1;
            // 
            // lPlayInfo
            // 
            this.lPlayInfo.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPlayInfo.ForeColor = System.Drawing.Color.Yellow;
            this.lPlayInfo.Location = new System.Drawing.Point(8, 0);
            this.lPlayInfo.Name = "lPlayInfo";
            this.lPlayInfo.Size = new System.Drawing.Size(220, 17);
            this.lPlayInfo.TabIndex = 0;
            this.lPlayInfo.Text = "0:00:00.0 / 0:00:00.0";
            this.lPlayInfo.Click += new System.EventHandler(this.lPlayInfo_Click);
            // 
            // lSeek
            // 
            this.lSeek.BackColor = System.Drawing.Color.Red;
            this.lSeek.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSeek.ForeColor = System.Drawing.Color.White;
            this.lSeek.Location = new System.Drawing.Point(0, 1);
            this.lSeek.Name = "lSeek";
            this.lSeek.Size = new System.Drawing.Size(53, 18);
            this.lSeek.TabIndex = 0;
            this.lSeek.Text = "Seeking";
            this.lSeek.Visible = false;
            // 
            // panelWaveEditor
            // 
            this.panelWaveEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.panelWaveEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWaveEditor.Controls.Add(this.panelTrackGroup);
            this.panelWaveEditor.Controls.Add(this.hScrWave);
            this.panelWaveEditor.Controls.Add(this.panelWaveCtrl);
            this.panelWaveEditor.Controls.Add(this.panelTrackHeader2);
            this.panelWaveEditor.Controls.Add(this.panelTrackHeader1);
            this.panelWaveEditor.Location = new System.Drawing.Point(8, 410);
            this.panelWaveEditor.Name = "panelWaveEditor";
            this.panelWaveEditor.Size = new System.Drawing.Size(1025, 138);
            this.panelWaveEditor.TabIndex = 2;
            // 
            // panelTrackGroup
            // 
            this.panelTrackGroup.Controls.Add(this.panelContainer);
            this.panelTrackGroup.Location = new System.Drawing.Point(200, 0);
            this.panelTrackGroup.Name = "panelTrackGroup";
            this.panelTrackGroup.Size = new System.Drawing.Size(824, 119);
            this.panelTrackGroup.TabIndex = 9;
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.lineRed);
            this.panelContainer.Controls.Add(this.lineGray);
            this.panelContainer.Controls.Add(this.panelRuler);
            this.panelContainer.Controls.Add(this.panelTrack2);
            this.panelContainer.Controls.Add(this.panelTrack1);
            this.panelContainer.Location = new System.Drawing.Point(0, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(824, 119);
            this.panelContainer.TabIndex = 10;
            // 
            // lineRed
            // 
            this.lineRed.BackColor = System.Drawing.Color.Red;
            this.lineRed.Location = new System.Drawing.Point(500, 0);
            this.lineRed.Name = "lineRed";
            this.lineRed.Size = new System.Drawing.Size(1, 119);
            this.lineRed.TabIndex = 8;
            this.lineRed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lineRed_MouseDown);
            this.lineRed.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lineRed_MouseMove);
            this.lineRed.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lineRed_MouseUp);
            // 
            // lineGray
            // 
            this.lineGray.Location = new System.Drawing.Point(463, 0);
            this.lineGray.Name = "lineGray";
            this.lineGray.Size = new System.Drawing.Size(1, 119);
            this.lineGray.TabIndex = 7;
            this.lineGray.Visible = false;
            // 
            // panelRuler
            // 
            this.panelRuler.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelRuler.Location = new System.Drawing.Point(0, 0);
            this.panelRuler.Name = "panelRuler";
            this.panelRuler.Size = new System.Drawing.Size(824, 23);
            this.panelRuler.TabIndex = 6;
            this.panelRuler.Paint += new System.Windows.Forms.PaintEventHandler(this.panelRuler_Paint);
            this.panelRuler.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelRuler_MouseDown);
            this.panelRuler.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelRuler_MouseMove);
            this.panelRuler.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelRuler_MouseUp);
            // 
            // panelTrack2
            // 
            this.panelTrack2.BackColor = System.Drawing.SystemColors.Control;
            this.panelTrack2.Location = new System.Drawing.Point(0, 72);
            this.panelTrack2.Name = "panelTrack2";
            this.panelTrack2.Size = new System.Drawing.Size(823, 47);
            this.panelTrack2.TabIndex = 5;
            this.panelTrack2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelTrack_MouseDown);
            // 
            // panelTrack1
            // 
            this.panelTrack1.BackColor = System.Drawing.SystemColors.Control;
            this.panelTrack1.Location = new System.Drawing.Point(0, 24);
            this.panelTrack1.Name = "panelTrack1";
            this.panelTrack1.Size = new System.Drawing.Size(823, 47);
            this.panelTrack1.TabIndex = 4;
            this.panelTrack1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelTrack_MouseDown);
            // 
            // hScrWave
            // 
            this.hScrWave.Location = new System.Drawing.Point(200, 120);
            this.hScrWave.Name = "hScrWave";
            this.hScrWave.Size = new System.Drawing.Size(823, 17);
            this.hScrWave.TabIndex = 3;
            this.hScrWave.ValueChanged += new System.EventHandler(this.hScrWave_ValueChanged);
            // 
            // panelWaveCtrl
            // 
            this.panelWaveCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.panelWaveCtrl.Controls.Add(this.cmdZoomOut);
            this.panelWaveCtrl.Controls.Add(this.cmdZoomIn);
            this.panelWaveCtrl.Controls.Add(this.cmdVolDown);
            this.panelWaveCtrl.Controls.Add(this.cmdVolUp);
            this.panelWaveCtrl.Controls.Add(this.cmdRecAudio);
            this.panelWaveCtrl.Controls.Add(this.cmdImportAudio);
            this.panelWaveCtrl.Location = new System.Drawing.Point(0, 0);
            this.panelWaveCtrl.Name = "panelWaveCtrl";
            this.panelWaveCtrl.Size = new System.Drawing.Size(199, 23);
            this.panelWaveCtrl.TabIndex = 2;
            // 
            // cmdZoomOut
            // 
            this.cmdZoomOut.Image = global::AdvEditor.Properties.Resources.zoom_out;
            this.cmdZoomOut.Location = new System.Drawing.Point(165, 0);
            this.cmdZoomOut.Name = "cmdZoomOut";
            this.cmdZoomOut.Size = new System.Drawing.Size(34, 23);
            this.cmdZoomOut.TabIndex = 5;
            this.cmdZoomOut.UseVisualStyleBackColor = true;
            this.cmdZoomOut.Click += new System.EventHandler(this.cmdZoomOut_Click);
            // 
            // cmdZoomIn
            // 
            this.cmdZoomIn.Image = global::AdvEditor.Properties.Resources.zoom_in;
            this.cmdZoomIn.Location = new System.Drawing.Point(132, 0);
            this.cmdZoomIn.Name = "cmdZoomIn";
            this.cmdZoomIn.Size = new System.Drawing.Size(33, 23);
            this.cmdZoomIn.TabIndex = 4;
            this.cmdZoomIn.UseVisualStyleBackColor = true;
            this.cmdZoomIn.Click += new System.EventHandler(this.cmdZoomIn_Click);
            // 
            // cmdVolDown
            // 
            this.cmdVolDown.Image = global::AdvEditor.Properties.Resources.VolDown;
            this.cmdVolDown.Location = new System.Drawing.Point(99, 0);
            this.cmdVolDown.Name = "cmdVolDown";
            this.cmdVolDown.Size = new System.Drawing.Size(33, 23);
            this.cmdVolDown.TabIndex = 3;
            this.cmdVolDown.UseVisualStyleBackColor = true;
            this.cmdVolDown.Click += new System.EventHandler(this.cmdVolDown_Click);
            // 
            // cmdVolUp
            // 
            this.cmdVolUp.Image = global::AdvEditor.Properties.Resources.VolUp;
            this.cmdVolUp.Location = new System.Drawing.Point(66, 0);
            this.cmdVolUp.Name = "cmdVolUp";
            this.cmdVolUp.Size = new System.Drawing.Size(33, 23);
            this.cmdVolUp.TabIndex = 2;
            this.cmdVolUp.UseVisualStyleBackColor = true;
            this.cmdVolUp.Click += new System.EventHandler(this.cmdVolUp_Click);
            // 
            // cmdRecAudio
            // 
            this.cmdRecAudio.Image = global::AdvEditor.Properties.Resources.RecAudio;
            this.cmdRecAudio.Location = new System.Drawing.Point(33, 0);
            this.cmdRecAudio.Name = "cmdRecAudio";
            this.cmdRecAudio.Size = new System.Drawing.Size(33, 23);
            this.cmdRecAudio.TabIndex = 1;
            this.cmdRecAudio.UseVisualStyleBackColor = true;
            this.cmdRecAudio.Click += new System.EventHandler(this.cmdRecAudio_Click);
            // 
            // cmdImportAudio
            // 
            this.cmdImportAudio.Image = global::AdvEditor.Properties.Resources.ImportAudio;
            this.cmdImportAudio.Location = new System.Drawing.Point(0, 0);
            this.cmdImportAudio.Name = "cmdImportAudio";
            this.cmdImportAudio.Size = new System.Drawing.Size(33, 23);
            this.cmdImportAudio.TabIndex = 0;
            this.cmdImportAudio.UseVisualStyleBackColor = true;
            this.cmdImportAudio.Click += new System.EventHandler(this.cmdImportAudio_Click);
            // 
            // panelTrackHeader2
            // 
            this.panelTrackHeader2.BackColor = System.Drawing.SystemColors.Control;
            this.panelTrackHeader2.Controls.Add(this.lTrack2);
            this.panelTrackHeader2.Location = new System.Drawing.Point(0, 72);
            this.panelTrackHeader2.Name = "panelTrackHeader2";
            this.panelTrackHeader2.Size = new System.Drawing.Size(199, 47);
            this.panelTrackHeader2.TabIndex = 1;
            this.panelTrackHeader2.Click += new System.EventHandler(this.panelTrackHeader_Click);
            // 
            // lTrack2
            // 
            this.lTrack2.AutoSize = true;
            this.lTrack2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTrack2.Location = new System.Drawing.Point(8, 14);
            this.lTrack2.Name = "lTrack2";
            this.lTrack2.Size = new System.Drawing.Size(50, 16);
            this.lTrack2.TabIndex = 0;
            this.lTrack2.Text = "Track2";
            // 
            // panelTrackHeader1
            // 
            this.panelTrackHeader1.BackColor = System.Drawing.SystemColors.Control;
            this.panelTrackHeader1.Controls.Add(this.lTrack1);
            this.panelTrackHeader1.Location = new System.Drawing.Point(0, 24);
            this.panelTrackHeader1.Name = "panelTrackHeader1";
            this.panelTrackHeader1.Size = new System.Drawing.Size(199, 47);
            this.panelTrackHeader1.TabIndex = 0;
            this.panelTrackHeader1.Click += new System.EventHandler(this.panelTrackHeader_Click);
            // 
            // lTrack1
            // 
            this.lTrack1.AutoSize = true;
            this.lTrack1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTrack1.Location = new System.Drawing.Point(8, 14);
            this.lTrack1.Name = "lTrack1";
            this.lTrack1.Size = new System.Drawing.Size(50, 16);
            this.lTrack1.TabIndex = 0;
            this.lTrack1.Text = "Track1";
            // 
            // VideoFrame
            // 
            this.VideoFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.VideoFrame.Controls.Add(this.picVideo);
            this.VideoFrame.Location = new System.Drawing.Point(8, 243);
            this.VideoFrame.Name = "VideoFrame";
            this.VideoFrame.Size = new System.Drawing.Size(192, 137);
            this.VideoFrame.TabIndex = 9;
            // 
            // picVideo
            // 
            this.picVideo.BackColor = System.Drawing.Color.White;
            this.picVideo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picVideo.Enabled = false;
            this.picVideo.Location = new System.Drawing.Point(15, 7);
            this.picVideo.Name = "picVideo";
            this.picVideo.Size = new System.Drawing.Size(162, 122);
            this.picVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picVideo.TabIndex = 4;
            this.picVideo.TabStop = false;
            // 
            // fspBorder
            // 
            this.fspBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.fspBorder.Location = new System.Drawing.Point(125, 12);
            this.fspBorder.Name = "fspBorder";
            this.fspBorder.Size = new System.Drawing.Size(423, 269);
            this.fspBorder.TabIndex = 1;
            // 
            // FsFrame
            // 
            this.FsFrame.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.FsFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FsFrame.Controls.Add(this.fspBorder);
            this.FsFrame.Location = new System.Drawing.Point(253, 50);
            this.FsFrame.Name = "FsFrame";
            this.FsFrame.Size = new System.Drawing.Size(673, 311);
            this.FsFrame.TabIndex = 10;
            // 
            // m_ListView
            // 
            this.m_ListView.AllowDrop = true;
            this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTitle,
            this.colLen,
            this.colPos,
            this.colEnd,
            this.colType,
            this.colRecDate});
            this.m_ListView.FullRowSelect = true;
            this.m_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_ListView.HideSelection = false;
            this.m_ListView.Location = new System.Drawing.Point(8, 50);
            this.m_ListView.MultiSelect = false;
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.ShowItemToolTips = true;
            this.m_ListView.Size = new System.Drawing.Size(193, 187);
            this.m_ListView.TabIndex = 11;
            this.m_ListView.UseCompatibleStateImageBehavior = false;
            this.m_ListView.View = System.Windows.Forms.View.Details;
            this.m_ListView.SelectedIndexChanged += new System.EventHandler(this.m_ListView_SelectedIndexChanged);
            this.m_ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_ListView_KeyUp);
            this.m_ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ListView_MouseUp);
            // 
            // colTitle
            // 
            this.colTitle.Text = "title";
            this.colTitle.Width = 153;
            // 
            // colLen
            // 
            this.colLen.Text = "duration";
            this.colLen.Width = 40;
            // 
            // colPos
            // 
            this.colPos.Text = "Pos";
            this.colPos.Width = 50;
            // 
            // colEnd
            // 
            this.colEnd.Text = "End";
            this.colEnd.Width = 50;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 80;
            // 
            // colRecDate
            // 
            this.colRecDate.Text = "RecDate";
            this.colRecDate.Width = 150;
            // 
            // fsPlayer
            // 
            this.fsPlayer.Enabled = true;
            this.fsPlayer.Location = new System.Drawing.Point(536, 156);
            this.fsPlayer.Name = "fsPlayer";
            this.fsPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("fsPlayer.OcxState")));
            this.fsPlayer.Size = new System.Drawing.Size(172, 150);
            this.fsPlayer.TabIndex = 13;
            this.fsPlayer.OnSeekFinish += new System.EventHandler(this.fsPlayer_OnSeekFinish);
            // 
            // tmrLayout
            // 
            this.tmrLayout.Interval = 50;
            this.tmrLayout.Tick += new System.EventHandler(this.tmrLayout_Tick);
            // 
            // tmrTouchReg
            // 
            this.tmrTouchReg.Interval = 2000;
            this.tmrTouchReg.Tick += new System.EventHandler(this.tmrTouchReg_Tick);
            // 
            // tmrFrame
            // 
            this.tmrFrame.Tick += new System.EventHandler(this.tmrFrame_Tick);
            // 
            // LvMenu
            // 
            this.LvMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSplit,
            this.mnuRemove,
            this.toolStripSeparator2,
            this.mnuSetVol});
            this.LvMenu.Name = "LvMenu";
            this.LvMenu.Size = new System.Drawing.Size(124, 76);
            // 
            // mnuSplit
            // 
            this.mnuSplit.Name = "mnuSplit";
            this.mnuSplit.Size = new System.Drawing.Size(123, 22);
            this.mnuSplit.Text = "Split";
            this.mnuSplit.Click += new System.EventHandler(this.mnuSplit_Click);
            // 
            // mnuRemove
            // 
            this.mnuRemove.Name = "mnuRemove";
            this.mnuRemove.Size = new System.Drawing.Size(123, 22);
            this.mnuRemove.Text = "Remove";
            this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(120, 6);
            // 
            // mnuSetVol
            // 
            this.mnuSetVol.Name = "mnuSetVol";
            this.mnuSetVol.Size = new System.Drawing.Size(123, 22);
            this.mnuSetVol.Text = "SetVol";
            this.mnuSetVol.Click += new System.EventHandler(this.mnuSetVol_Click);
            // 
            // ProgCtrl
            // 
            this.ProgCtrl.Location = new System.Drawing.Point(230, 368);
            this.ProgCtrl.Name = "ProgCtrl";
            this.ProgCtrl.Size = new System.Drawing.Size(667, 10);
            this.ProgCtrl.TabIndex = 12;
            this.ProgCtrl.value = 0.4F;
            this.ProgCtrl.ValueChange += new System.EventHandler(this.fsAdvProgCtrl_ValueChange);
            this.ProgCtrl.MouseMoveChange += new System.EventHandler<PowerCam.ProgCtrlMouseMoveEventArgs>(this.fsAdvProgCtrl_MouseMoveChange);
            // 
            // frmAdvEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1120, 557);
            this.Controls.Add(this.fsPlayer);
            this.Controls.Add(this.ProgCtrl);
            this.Controls.Add(this.m_ListView);
            this.Controls.Add(this.FsFrame);
            this.Controls.Add(this.VideoFrame);
            this.Controls.Add(this.panelWaveEditor);
            this.Controls.Add(this.VcrCtrl);
            this.Controls.Add(this.ToolBar1);
            this.Icon = PowerCam.Properties.Resources.e10;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmAdvEditor";
            this.Text = "frmAdvEditor";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAdvEditor_FormClosing);
            this.Load += new System.EventHandler(this.frmAdvEditor_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAdvEditor_KeyDown);
            this.Resize += new System.EventHandler(this.frmAdvEditor_Resize);
            this.ToolBar1.ResumeLayout(false);
            this.ToolBar1.PerformLayout();
            this.VcrCtrl.ResumeLayout(false);
            this.VcrCtrl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panelWaveEditor.ResumeLayout(false);
            this.panelTrackGroup.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelWaveCtrl.ResumeLayout(false);
            this.panelTrackHeader2.ResumeLayout(false);
            this.panelTrackHeader2.PerformLayout();
            this.panelTrackHeader1.ResumeLayout(false);
            this.panelTrackHeader1.PerformLayout();
            this.VideoFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picVideo)).EndInit();
            this.FsFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fsPlayer)).EndInit();
            this.LvMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip ToolBar1;
        private System.Windows.Forms.ToolStripButton ToolbarUndo;
        private System.Windows.Forms.ToolStripButton ToolbarRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton ToolbarSave;
        private System.Windows.Forms.ToolStripButton ToolbarExit;
        private System.Windows.Forms.Panel VcrCtrl;
        /// <summary>
        /// Shown while a seek is pending.
        /// </summary>
        private System.Windows.Forms.Label lSeek;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lPlayInfo;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.Button cmdPrev;
        private System.Windows.Forms.Button cmdStop;
        private System.Windows.Forms.Button cmdPlay;
        /// <summary>
        /// When checked, playback continues into the next slide at each slide end.
        /// </summary>
        private System.Windows.Forms.CheckBox chkAuto;
        private System.Windows.Forms.Panel panelWaveEditor;
        private System.Windows.Forms.Panel panelTrackHeader1;
        private System.Windows.Forms.Panel panelTrackHeader2;
        private System.Windows.Forms.Panel panelWaveCtrl;
        private System.Windows.Forms.Button cmdImportAudio;
        private System.Windows.Forms.Button cmdRecAudio;
        private System.Windows.Forms.Button cmdVolUp;
        private System.Windows.Forms.Button cmdVolDown;
        private System.Windows.Forms.Button cmdZoomIn;
        private System.Windows.Forms.Button cmdZoomOut;
        private System.Windows.Forms.Label lTrack2;
        private System.Windows.Forms.Label lTrack1;
        private System.Windows.Forms.HScrollBar hScrWave;
        private System.Windows.Forms.Panel panelTrack1;
        private System.Windows.Forms.Panel panelTrack2;
        private System.Windows.Forms.Panel panelRuler;
        /// <summary>
        /// Visible only while dragging on the ruler, marking where the release will seek.
        /// </summary>
        private System.Windows.Forms.Label lineGray;
        /// <summary>
        /// The play line inside panelContainer; its Left is the pixel of the current position, used
        /// for splitting and selection.
        /// </summary>
        private System.Windows.Forms.Label lineRed;
        private System.Windows.Forms.Panel VideoFrame;
        private System.Windows.Forms.PictureBox picVideo;
        private System.Windows.Forms.Panel fspBorder;
        private System.Windows.Forms.Panel FsFrame;
        private PowerCam.CustomListView m_ListView;
        private System.Windows.Forms.ColumnHeader colTitle;
        private System.Windows.Forms.ColumnHeader colLen;
        private System.Windows.Forms.ColumnHeader colPos;
        private System.Windows.Forms.ColumnHeader colEnd;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colRecDate;
        private FsProgCtrl ProgCtrl;
        /// <summary>
        /// The ActiveX player. This form treats PlayState 1 as playing and 0 as stopped, seeks
        /// through SetPos and learns of arrival from OnSeekFinish.
        /// </summary>
        private AxPLAYERLib_x64.AxocxPlayer fsPlayer;
        /// <summary>
        /// One-shot 50 ms timer that finishes setup after Load.
        /// </summary>
        private System.Windows.Forms.Timer tmrLayout;
        /// <summary>
        /// Fires every 2000 ms to write the touch time.
        /// </summary>
        private System.Windows.Forms.Timer tmrTouchReg;
        /// <summary>
        /// Drives the position display while playing, at the default 100 ms interval.
        /// </summary>
        private System.Windows.Forms.Timer tmrFrame;
        private System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.ContextMenuStrip LvMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuSplit;
        private System.Windows.Forms.ToolStripMenuItem mnuRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuSetVol;
        /// <summary>
        /// The visible window onto the tracks; zoom and scrolling compare content width against its
        /// width.
        /// </summary>
        private System.Windows.Forms.Panel panelTrackGroup;
        /// <summary>
        /// Holds the ruler and tracks at MAX_PICBOX_WIDTH and moves left inside panelTrackGroup
        /// when scrolling.
        /// </summary>
        private System.Windows.Forms.Panel panelContainer;
    }
}
