// Stand-in (outside code) for AxPLAYERLib_x64.AxocxPlayer, the maker's video player (an ActiveX
// renderer of a project). It is a plain Control, not an AxHost. It keeps the file it is given
// (project.fsp), the duration of that project's media (ProjectMedia), the position (ms on the
// play list's timeline), the play state, the speed, the play list, the zoom/note buffers, the
// cursor settings, the noise level and what the editor sets on it. While it plays, the position
// moves on with the clock (times Speed / 10) and stops at the end of the play list (or of the
// media when no play list is set). SetPos moves at once; OnSeekFinish follows from the message
// loop, as the player's own seek ends after SetPos has returned.
// Frames (DrawCurSrcVideo, DrawCurFsForThemeEdit) are taken from the media through ffmpeg; the
// control itself paints a plain black area with the position.
//
// Play states reported (PlayState), and what each name used in the code stands for:
//   0  stopped      PLAYERLib_x64.PlayState.psStopped; frmAdvEditor's "PlayState == 0"
//   1  playing      PlayState.psPlaying, PLAYERLib.MpcPlayStateConstants.mpcpsPlaying,
//                   ePS_PackedPlayState.ePS_Playing, FsPlayState.Play, frmEditor's
//                   FsPlayStatePlay and FsPlayerStatePlaying, the literal 1 (frmAdvEditor)
//   3  paused       frmEditor's FsPlayStatePause
//   5  not ready    no file opened yet (a seek would be the other busy time, but this player seeks
//                   at once): PlayState.psUnInit, MpcPlayStateConstants.mpcpsOpening,
//                   ePS_PackedPlayState.ePS_Loading, FsPlayState.Exit, frmEditor's
//                   FsPlayStateExecuting and FsPlayerStateSeeking
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PowerCam;

namespace AxPLAYERLib_x64
{
    public class AxocxPlayer : Control, ISupportInitialize
    {
        private const int StateStopped = 0;
        private const int StatePlaying = 1;
        private const int StatePaused = 3;
        private const int StateNotReady = 5;

        private bool m_bInitializing;
        private string m_strFile;
        private ProjectMedia m_media = new ProjectMedia();
        private int m_nState = StateNotReady;
        // Position at the last start, stop or seek; while playing, m_swPlay runs from there.
        private int m_nPos;
        private readonly Stopwatch m_swPlay = new Stopwatch();
        private readonly Timer m_tmrPlay = new Timer();
        private int m_nSpeed = 10;
        private bool m_bSeekFinishPending;

        private FS_AudioSegment[] m_audioSeg = new FS_AudioSegment[0];
        private FS_FrameSegment[] m_frameSeg = new FS_FrameSegment[0];


        // The last frame taken, so that repeated paints of the same position run ffmpeg once.
        private string m_strFrameKey;
        private Bitmap m_bmpFrame;

        public int CursorRedBorder;
        public int CursorYellowBG;
        public int RealCursor;
        public int ShowMenu;
        public int uiMode;

        public event EventHandler OnSeekFinish;

        // What the editor sets and this stand-in only keeps (it renders no zoom, notes, cursor,
        // background music or teacher video window).
        internal string PlayListFiles { get; private set; }
        internal string ZoomBuffer { get; private set; }
        internal string NoteBuffer { get; private set; }
        internal string CursorFile { get; private set; }
        internal string BGMFile { get; private set; }
        internal int BGMVolume { get; private set; }
        internal int BGMBitrate { get; private set; }
        internal int BGMRepeat { get; private set; }
        internal int NoiseSuppressionLevel { get; private set; }
        internal string Language { get; private set; }
        internal int AutoVideoWindow { get; private set; }
        internal Rectangle VideoWindow { get; private set; }

        public AxocxPlayer()
        {
            m_tmrPlay.Interval = 40;
            m_tmrPlay.Tick += tmrPlay_Tick;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
            m_bInitializing = true;
        }

        public void EndInit()
        {
            m_bInitializing = false;
            Invalidate();
        }

        #region File and play list
        /// <summary>
        /// Opens a project (its project.fsp): position 0, stopped. A missing file leaves the
        /// player not ready.
        /// </summary>
        public void SetFile(string strFile)
        {
            StopClock();
            m_strFile = strFile;
            m_media = ProjectMedia.Open(strFile);
            m_audioSeg = new FS_AudioSegment[0];
            m_frameSeg = new FS_FrameSegment[0];
            PlayListFiles = null;
            m_nPos = 0;
            m_nState = File.Exists(strFile) ? StateStopped : StateNotReady;
            Invalidate();
        }

        public int GetDuration()
        {
            return m_media.m_nDuration;
        }

        /// <summary>
        /// The play list: source files joined by "?", the audio segments and the frame segments
        /// (the frame segments map the player's timeline onto source positions).
        /// </summary>
        public unsafe void SetPlayList(string strFiles, int nFileCount, ref byte audioSeg, int nAudioSegCount, ref byte frameSeg, int nFrameSegCount)
        {
            PlayListFiles = strFiles;
            m_audioSeg = new FS_AudioSegment[Math.Max(nAudioSegCount, 0)];
            fixed (byte* p = &audioSeg)
            {
                for (int i = 0; i < m_audioSeg.Length; i++)
                    m_audioSeg[i] = ((FS_AudioSegment*)p)[i];
            }
            m_frameSeg = new FS_FrameSegment[Math.Max(nFrameSegCount, 0)];
            fixed (byte* p = &frameSeg)
            {
                for (int i = 0; i < m_frameSeg.Length; i++)
                    m_frameSeg[i] = ((FS_FrameSegment*)p)[i];
            }
        }

        /// <summary>
        /// Where playing stops: the end of the play list, or of the media without one.
        /// </summary>
        private int PlayEnd
        {
            get
            {
                if (m_frameSeg.Length == 0)
                    return m_media.m_nDuration;
                uint nEnd = 0;
                foreach (FS_FrameSegment seg in m_frameSeg)
                    nEnd = Math.Max(nEnd, seg.posEnd);
                return (int)nEnd;
            }
        }

        /// <summary>
        /// The source position shown at player position nPos: through the frame segment holding
        /// it (a segment whose source range is empty shows one still frame); nPos itself without
        /// a play list.
        /// </summary>
        private int SrcPosOf(int nPos)
        {
            foreach (FS_FrameSegment seg in m_frameSeg)
            {
                if (seg.pos <= nPos && nPos < seg.posEnd)
                    return (int)Math.Min(seg.srcPos + (uint)(nPos - seg.pos), Math.Max(seg.srcPos, seg.srcPosEnd));
            }
            return nPos;
        }
        #endregion

        #region Playing
        public int PlayState
        {
            get
            {
                UpdateClock();
                return m_nState;
            }
        }

        /// <summary>
        /// Speed in tenths: 10 is normal, 20 twice as fast.
        /// </summary>
        public int Speed
        {
            get { return m_nSpeed; }
            set
            {
                // The part played so far counts at the old speed.
                m_nPos = CurrentPos();
                if (m_swPlay.IsRunning)
                    m_swPlay.Restart();
                m_nSpeed = value;
            }
        }

        public int GetPos()
        {
            return UpdateClock();
        }

        public void Play()
        {
            UpdateClock();
            if (m_nState == StateNotReady || m_nState == StatePlaying)
                return;
            m_nState = StatePlaying;
            m_swPlay.Restart();
            m_tmrPlay.Start();
        }

        public void Pause()
        {
            UpdateClock();
            if (m_nState == StateNotReady)
                return;
            StopClock();
            m_nState = StatePaused;
            Invalidate();
        }

        public void Stop()
        {
            UpdateClock();
            if (m_nState == StateNotReady)
                return;
            StopClock();
            m_nState = StateStopped;
            Invalidate();
        }

        /// <summary>
        /// Moves to nPos (kept inside the play list); OnSeekFinish follows from the message loop,
        /// once for the seeks made before it comes. Playing goes on from there.
        /// </summary>
        public void SetPos(int nPos)
        {
            m_nPos = Math.Max(0, Math.Min(nPos, Math.Max(PlayEnd, 0)));
            if (m_swPlay.IsRunning)
                m_swPlay.Restart();
            Invalidate();
            if (m_bSeekFinishPending)
                return;
            m_bSeekFinishPending = true;
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(RaiseSeekFinish));
            else
                RaiseSeekFinish();
        }

        private void RaiseSeekFinish()
        {
            m_bSeekFinishPending = false;
            if (OnSeekFinish != null)
                OnSeekFinish(this, EventArgs.Empty);
        }

        /// <summary>
        /// The position now: while playing, the start position plus the time since, times the
        /// speed, up to the end of the play list.
        /// </summary>
        private int CurrentPos()
        {
            if (m_nState != StatePlaying)
                return m_nPos;
            long lPos = m_nPos + m_swPlay.ElapsedMilliseconds * m_nSpeed / 10;
            return (int)Math.Min(lPos, Math.Max(PlayEnd, m_nPos));
        }

        /// <summary>
        /// The position now; a player that has played to the end stops there.
        /// </summary>
        private int UpdateClock()
        {
            int nPos = CurrentPos();
            if (m_nState == StatePlaying && nPos >= PlayEnd)
            {
                StopClock();
                m_nState = StateStopped;
                Invalidate();
            }
            return nPos;
        }

        private void StopClock()
        {
            m_nPos = CurrentPos();
            m_swPlay.Reset();
            m_tmrPlay.Stop();
        }

        private void tmrPlay_Tick(object sender, EventArgs e)
        {
            UpdateClock();
            Invalidate();
        }
        #endregion

        #region Settings the editor makes
        public void SetZoomBuffer(string strBuffer)
        {
            ZoomBuffer = strBuffer ?? "";
        }

        public void SetNoteBuffer(string strBuffer)
        {
            NoteBuffer = strBuffer ?? "";
        }

        public void LoadCursorFile(string strFile)
        {
            CursorFile = strFile;
        }

        public void SetBGMFile(string strFile, int nVolume, int nBitrate, int nRepeat)
        {
            BGMFile = strFile;
            BGMVolume = nVolume;
            BGMBitrate = nBitrate;
            BGMRepeat = nRepeat;
        }

        public void SetAudioNoiseSuppressionLevel(int nLevel)
        {
            NoiseSuppressionLevel = nLevel;
        }

        public void SetLanguage(string strLanguage)
        {
            Language = strLanguage;
        }

        /// <summary>
        /// 1: the teacher video window is placed by the player itself (theme preview); 0: where
        /// SetVideoWindowOffset puts it.
        /// </summary>
        public void SetAutoVideoWindow(int nAuto)
        {
            AutoVideoWindow = nAuto;
            Invalidate();
        }

        public void SetVideoWindowOffset(int nLeft, int nTop, int nWidth, int nHeight)
        {
            VideoWindow = new Rectangle(nLeft, nTop, nWidth, nHeight);
            Invalidate();
        }

        public void ResizeTo(int nWidth, int nHeight)
        {
            Size = new Size(nWidth, nHeight);
            Invalidate();
        }
        #endregion

        #region Geometry and frames
        /// <summary>
        /// Where the project's canvas (its largest frame size) is shown inside the player: as
        /// large as fits, centred.
        /// </summary>
        public void GetPreviewPosition(out int nLeft, out int nTop, out int nWidth, out int nHeight)
        {
            int nCanvasW, nCanvasH;
            m_media.GetCanvasSize(out nCanvasW, out nCanvasH);
            Rectangle rc = Fit(nCanvasW, nCanvasH, ClientRectangle);
            nLeft = rc.Left;
            nTop = rc.Top;
            nWidth = rc.Width;
            nHeight = rc.Height;
        }

        /// <summary>
        /// For source position nSrcPos: where its frame is shown inside the player (fitted into
        /// the preview), and the frame's own size.
        /// </summary>
        public void GetFsSrcPosition(int nSrcPos, out int nLeft, out int nTop, out int nWidth, out int nHeight, out int nSrcWidth, out int nSrcHeight)
        {
            int nPreviewL, nPreviewT, nPreviewW, nPreviewH;
            GetPreviewPosition(out nPreviewL, out nPreviewT, out nPreviewW, out nPreviewH);
            ProjectMedia.Piece piece = m_media.Find(nSrcPos);
            nSrcWidth = piece != null ? piece.nWidth : 0;
            nSrcHeight = piece != null ? piece.nHeight : 0;
            if (nSrcWidth <= 0 || nSrcHeight <= 0)
                m_media.GetCanvasSize(out nSrcWidth, out nSrcHeight);
            Rectangle rc = Fit(nSrcWidth, nSrcHeight, new Rectangle(nPreviewL, nPreviewT, nPreviewW, nPreviewH));
            nLeft = rc.Left;
            nTop = rc.Top;
            nWidth = rc.Width;
            nHeight = rc.Height;
        }

        private static Rectangle Fit(int nWidth, int nHeight, Rectangle rcArea)
        {
            if (nWidth <= 0 || nHeight <= 0 || rcArea.Width <= 0 || rcArea.Height <= 0)
                return rcArea;
            int nFitW = rcArea.Width;
            int nFitH = (int)((long)nHeight * rcArea.Width / nWidth);
            if (nFitH > rcArea.Height)
            {
                nFitH = rcArea.Height;
                nFitW = (int)((long)nWidth * rcArea.Height / nHeight);
            }
            return new Rectangle(rcArea.Left + (rcArea.Width - nFitW) / 2, rcArea.Top + (rcArea.Height - nFitH) / 2, nFitW, nFitH);
        }

        /// <summary>
        /// The size of the teacher video at the current position; 0 x 0 when there is none.
        /// </summary>
        public void GetCurVideoSize(out int nWidth, out int nHeight)
        {
            ProjectMedia.Piece piece = m_media.Find(SrcPosOf(GetPos()));
            bool bVideo = piece != null && piece.strVideoPath != null;
            nWidth = bVideo ? piece.nVideoWidth : 0;
            nHeight = bVideo ? piece.nVideoHeight : 0;
        }

        /// <summary>
        /// Draws the teacher video's current frame, at its own size, into hdc.
        /// </summary>
        public void DrawCurSrcVideo(IntPtr hdc)
        {
            int nSrcPos = SrcPosOf(GetPos());
            ProjectMedia.Piece piece = m_media.Find(nSrcPos);
            if (piece == null || piece.strVideoPath == null)
                return;
            int nTime = piece.nVideoPos + Math.Max(0, nSrcPos - piece.nSrcPos);
            FfTool.DrawOnHdc(hdc, GetFrame(piece.strVideoPath, nTime, 0, 0), "");
        }

        /// <summary>
        /// Draws the current frame of the screen video, stretched over hdc's drawing area (for the
        /// theme editor's preview).
        /// </summary>
        public void DrawCurFsForThemeEdit(IntPtr hdc)
        {
            int nSrcPos = SrcPosOf(GetPos());
            ProjectMedia.Piece piece = m_media.Find(nSrcPos);
            if (piece == null)
                return;
            FfTool.DrawOnHdc(hdc, GetFrame(piece.strFsPath, ProjectMedia.MediaTime(piece, nSrcPos), piece.nWidth, piece.nHeight), "");
        }

        private Bitmap GetFrame(string strFile, int nTime, int nWidth, int nHeight)
        {
            string strKey = strFile + "|" + nTime + "|" + nWidth + "x" + nHeight;
            if (strKey != m_strFrameKey)
            {
                if (m_bmpFrame != null)
                    m_bmpFrame.Dispose();
                m_bmpFrame = FfTool.GrabFrame(strFile, nTime, nWidth, nHeight);
                m_strFrameKey = strKey;
            }
            return m_bmpFrame;
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black);
            if (m_bInitializing || m_nState == StateNotReady)
                return;
            string strPos = FormatTime(GetPos()) + " / " + FormatTime(m_media.m_nDuration);
            e.Graphics.DrawString(strPos, Font, Brushes.Gray, 4, 4);
        }

        private static string FormatTime(int nMs)
        {
            return TimeSpan.FromMilliseconds(nMs).ToString(@"mm\:ss\.f");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_tmrPlay.Dispose();
                if (m_bmpFrame != null)
                    m_bmpFrame.Dispose();
                m_bmpFrame = null;
            }
            base.Dispose(disposing);
        }
    }
}
