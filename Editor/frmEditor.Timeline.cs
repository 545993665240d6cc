/*
 * Keeps the editor's toolbar, slide view, timeline control and player position in step as the user
 * selects slides, plays, seeks and drags items on the timeline. Positions move between three
 * scales through m_List: the whole-movie player position (FsPos), the offset inside the current
 * slide (slide position, 0 to m_nSlideLen), and the source recording time stored in notes, zoom
 * points and trim markers. Timeline handlers turn a slide position or percentage into a player
 * position, snap it to a 100 multiple and call fsSeekTo. m_bSeeking is true while a seek runs and
 * blocks reloads and further seeks. fsPlayer_OnSeekFinish then clears it, rebuilds the toolbar and
 * note overlay, and resumes playback if a drag paused it.
 */
namespace Editor
{
    using BasicUtility;
    using NoteEditEngine;
    using NoteEditEngine.Notes;
    using PowerCam;
    using PowerCam.Check;
    using PowerCam.Check.Int;
    using PowerCam.Libs;
    using PowerCam.PlayerObjs;
    using PowerCam.Utility;
    using PowerCam.Utility.Int;
    using PowerCam.Vo;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Timers;
    using System.Windows.Forms;

    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Recomputes the enabled state of every toolbar button and of the frame, previous and next
        /// buttons. In index mode only the two index buttons can be enabled. Otherwise every item
        /// is first enabled and then switched off case by case, so a button not named below stays
        /// enabled. Save is enabled when an undo step exists, when the media.fs.__ file exists in
        /// the project folder, or when any of the pending settings checked below differs from its
        /// default.
        /// </summary>
        public void SetToolbar()
        {
            if (this.m_bInteIndexMode)
            {
                foreach (ToolStripItem item in this.ToolBar.Items)
                {
                    if ((item == this.ToolbarAddIndex) || (item == this.ToolbarRemoveIndex))
                    {
                        item.Enabled = true;
                    }
                    else
                    {
                        item.Enabled = false;
                    }
                }
                this.SetToolbar_AddRemoveIndex();
            }
            else
            {
                foreach (ToolStripItem item in this.ToolBar.Items)
                {
                    item.Enabled = true;
                }
                if (this.m_List.CanUndo())
                {
                    this.ToolbarSave.Enabled = true;
                    this.ToolbarUndo.Enabled = true;
                }
                else
                {
                    if (File.Exists(Global.ProjectFolder + @"/media.fs.__"))
                    {
                        this.ToolbarSave.Enabled = true;
                    }
                    else
                    {
                        this.ToolbarSave.Enabled = false;
                    }
                    this.ToolbarUndo.Enabled = false;
                }
                // Any pending change that is not on the undo list also enables Save, even when the
                // undo list is empty: index type, cursor options, audio volume segments, a chosen
                // cursor picture, deleted interaction entries, noise suppression, subtitle
                // settings or theme.
                if ((((this.IsIndexTypeChanged() || this.IsRealCursorChanged()) || (this.IsCursorYellowBGChanged() || this.IsCursorClickRedBorderChanged())) || ((this.m_pAudioVolSegment.IsModified() || (this.m_strCursorPicFile != "")) || ((this.m_InteList.DelCount() > 0) || (this.m_nAudioNoiseSuppressionLevel != 0)))) || (this.IsSubTitleSettingChanged() || this.IsDefaultThemeChanged()))
                {
                    this.ToolbarSave.Enabled = true;
                }
                this.ToolbarRedo.Enabled = this.m_List.CanRedo();
                if (this.IsThemePreviewMode())
                {
                    this.ToolbarDelete.Enabled = false;
                    this.ToolbarEdit.Enabled = false;
                    this.ToolbarUp.Enabled = false;
                    this.ToolbarDown.Enabled = false;
                    this.ToolbarLeft.Enabled = false;
                    this.ToolbarRight.Enabled = false;
                    this.ToolbarNoteList.Enabled = false;
                    this.ToolbarQuizList.Enabled = false;
                    this.ToolbarSubTitleList.Enabled = false;
                    this.ToolbarInsertVideo.Enabled = false;
                    this.ToolbarThemeList.Enabled = false;
                    this.ToolbarImport.Enabled = false;
                    this.ToolbarExport.Enabled = false;
                }
                else
                {
                    this.ToolbarDelete.Enabled = true;
                    this.ToolbarUp.Enabled = true;
                    this.ToolbarDown.Enabled = true;
                    // Each list button is enabled only while its right-hand panel is hidden, so a
                    // panel cannot be opened twice.
                    this.ToolbarNoteList.Enabled = !this.RightPanel.Visible;
                    this.ToolbarQuizList.Enabled = !this.QuizRightPanel.Visible;
                    this.ToolbarSubTitleList.Enabled = !this.SubTitleRightPanel.Visible;
                    this.ToolbarThemeList.Enabled = !this.ThemeRightPanel.Visible;
                }
                this.SetToolbar_AddRemoveIndex();
                this.cmdPrevFrame.Enabled = true;
                this.cmdNextFrame.Enabled = true;
                // Rows with a non-empty URL have no frames to step through, so frame stepping is
                // turned off for them.
                if (this.m_List.GetUrl(this.m_List.SelectedRow) != "")
                {
                    this.cmdPrevFrame.Enabled = false;
                    this.cmdNextFrame.Enabled = false;
                }
                this.cmdPrev.Enabled = true;
                this.cmdNext.Enabled = true;
                // At the first row Up and Previous are disabled, and at the last row Down and
                // Next. The code reads Items[0] and the last item, so the list view must hold at
                // least one row here.
                if (this.m_ListView.Items[0].Selected)
                {
                    this.ToolbarUp.Enabled = false;
                    this.cmdPrev.Enabled = false;
                }
                if (this.m_ListView.Items[this.m_ListView.Items.Count - 1].Selected)
                {
                    this.ToolbarDown.Enabled = false;
                    this.cmdNext.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Decides the add and remove index buttons from the selected rows. If any selected row's
        /// position string is "-1", both are disabled and the scan stops. Remove stays enabled only
        /// if every selected row has some earlier row whose position is not "-1". For example,
        /// selecting row 0 leaves the inner loop empty, so Remove is disabled while Add stays
        /// enabled.
        /// </summary>
        private void SetToolbar_AddRemoveIndex()
        {
            if (this.IsThemePreviewMode())
            {
                this.ToolbarAddIndex.Enabled = false;
                this.ToolbarRemoveIndex.Enabled = false;
            }
            else
            {
                this.ToolbarAddIndex.Enabled = true;
                this.ToolbarRemoveIndex.Enabled = true;
                foreach (int nSelected in this.m_ListView.SelectedIndices)
                {
                    if (this.m_List.GetPos(nSelected) == "-1")
                    {
                        this.ToolbarAddIndex.Enabled = false;
                        this.ToolbarRemoveIndex.Enabled = false;
                        break;
                    }
                    bool bRecordedAbove = false;
                    for (int i = nSelected - 1; i >= 0; i--)
                    {
                        if (this.m_List.GetPos(i) != "-1")
                        {
                            bRecordedAbove = true;
                            break;
                        }
                    }
                    if (!bRecordedAbove)
                    {
                        this.ToolbarRemoveIndex.Enabled = false;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Shows slide nIndex in the player, note editor and timeline. The set-position, volume and
        /// trim windows are closed first because their values are tied to the slide being left.
        /// Nothing else happens while a seek is running. The index is clamped to the row range:
        /// with 5 rows, 9 becomes 4 and -2 becomes 0.
        /// </summary>
        public void LoadSlide(int nIndex)
        {
            if ((this.m_frmSetPos != null) && !this.m_frmSetPos.IsDisposed)
            {
                this.m_frmSetPos.Close();
                this.m_frmSetPos = null;
            }
            if ((this.m_frmSetVol != null) && !this.m_frmSetVol.IsDisposed)
            {
                this.m_frmSetVol.Close();
                this.m_frmSetVol = null;
            }
            if ((this.m_frmTrimSetting != null) && !this.m_frmTrimSetting.IsDisposed)
            {
                this.m_frmTrimSetting.Close();
                this.m_frmTrimSetting = null;
            }
            if (!this.m_bSeeking)
            {
                nIndex = Math.Max(0, nIndex);
                nIndex = Math.Min(this.m_List.Rows() - 1, nIndex);
                this.TmrFrame.Enabled = false;
                // SelectedRow is set even for a URL row, but the player and timeline are
                // reconfigured only for rows whose URL is empty.
                this.m_List.SelectedRow = nIndex;
                if (this.m_List.GetUrl(nIndex) == "")
                {
                    this.m_bLoadHtml = false;
                    if (!this.fsPlayer.Visible)
                    {
                        this.fsPlayer.Visible = true;
                        this.cmdPlay.Enabled = true;
                        this.cmdStop.Enabled = true;
                        this.cmdNextFrame.Enabled = true;
                        this.cmdPrevFrame.Enabled = true;
                        this.ProgCtrl.Enabled = true;
                    }
                    // Redraws are locked while both note lists are swapped, so the editor never
                    // paints one slide's notes with another slide's subtitles. In theme preview
                    // the notes come from GenerateThemeNote instead of the row's tag.
                    this.EditNoteWnd.LockInvalidate(true);
                    this.EditNoteWnd.UnSelectAll();
                    if (!this.IsThemePreviewMode())
                    {
                        this.EditNoteWnd.m_listNote = ((EditorTag) this.m_ListView.Items[nIndex].Tag).listNote;
                    }
                    else
                    {
                        this.EditNoteWnd.m_listNote = this.GenerateThemeNote(nIndex);
                    }
                    this.EditNoteWnd.m_listSubTitle = ((EditorTag) this.m_ListView.Items[nIndex].Tag).listSubTitle;
                    this.EditNoteWnd.LockInvalidate(false);
                    this.UpdateNoteList();
                    this.UpdateQuizList();
                    this.UpdateSubTitleList();
                    this.UpdateThemeSelection();
                    this.ConfigWaveDraw();
                    // A zoomed timeline (VisibleBegin < VisibleEnd) is reset to the full slide.
                    // Both ends are set to 0, the wave view gets the same empty range, and only
                    // the zoom-in button is left visible.
                    if (this.ProgCtrl.VisibleBegin < this.ProgCtrl.VisibleEnd)
                    {
                        this.m_pWaveDraw.SetVisibleRange(0, 0);
                        this.ProgCtrl.VisibleEnd = 0;
                        this.ProgCtrl.VisibleBegin = 0;
                        this.cmdZoomOut.Visible = false;
                        this.cmdZoomIn.Visible = true;
                        this.cmdZoomLeft.Visible = false;
                        this.cmdZoomRight.Visible = false;
                    }
                    this.ConfigProgCtrl();
                    // A pending m_nFsPos is used once and then reset to -1. Without it, the player
                    // seeks to the start of the slide (slide position 0).
                    if (this.m_List.m_nFsPos != -1)
                    {
                        this.fsSeekTo(this.m_List.m_nFsPos);
                        this.m_List.m_nFsPos = -1;
                    }
                    else
                    {
                        this.fsSeekTo(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, 0));
                    }
                    this.ConfigFsFrame();
                    this.m_List.SetFocus();
                }
            }
        }

        /// <summary>
        /// WM_USER_FRAMETICK, posted by TmrFrame_Elapsed, runs the frame tick on the UI thread.
        /// Every message, including this one, still reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_USER_FRAMETICK)
            {
                this.TmrFrame_Tick(this, new EventArgs());
            }
            base.WndProc(ref m);
        }

        private void TmrFrame_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Hands the timer tick to the UI thread: System.Timers.Timer fires on a pool thread,
            // and SendMessage blocks until WndProc runs TmrFrame_Tick there. WM_USER_FRAMETICK is
            // WM_APP + 1 (Mono itself sends WM_USER + 1 as its mouse-enter message).
            WinApi.SendMessage(this.m_hWndForThreadUse, WM_USER_FRAMETICK, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Runs on every frame tick during playback. It keeps the timeline and position label on
        /// the playhead and acts once the playhead is within 200 ms of the current slide's end.
        /// </summary>
        private void TmrFrame_Tick(object sender, EventArgs e)
        {
            int nFsPos = this.fsPlayer.GetPos();
            this.ConfigEditZoom();
            int nSlideEndFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, this.m_nSlideLen);
            // Example: if the slide ends at player position 60000, this branch starts at 59800.
            // With auto-advance on and rows left, it waits until 60000 to switch slides. Otherwise
            // it stops playback right away, so the last 200 ms are not played.
            if (nFsPos >= (nSlideEndFsPos - 200))
            {
                if (this.chkAuto.Checked && (this.m_List.m_nCurrIndex != (this.m_List.Rows() - 1)))
                {
                    if (nFsPos >= nSlideEndFsPos)
                    {
                        this.m_List.m_nCurrIndex = this.m_List.GetIndexByFsPos(nFsPos);
                        // m_bSeeking is raised only while the list selection changes, so LoadSlide
                        // and the timeline handlers ignore that change. This tick then reloads the
                        // new slide's view itself without seeking, and the player keeps playing.
                        this.m_bSeeking = true;
                        this.m_ListView.SelectedItems.Clear();
                        this.m_ListView.Items[this.m_List.m_nCurrIndex].Selected = true;
                        this.m_bSeeking = false;
                        this.ConfigWaveDraw();
                        if (this.ProgCtrl.VisibleBegin < this.ProgCtrl.VisibleEnd)
                        {
                            this.m_pWaveDraw.SetVisibleRange(0, 0);
                            this.ProgCtrl.VisibleEnd = 0;
                            this.ProgCtrl.VisibleBegin = 0;
                            this.cmdZoomOut.Visible = false;
                            this.cmdZoomIn.Visible = true;
                            this.cmdZoomLeft.Visible = false;
                            this.cmdZoomRight.Visible = false;
                        }
                        // The new slide's length comes from GetRemoveSegLen, and the timeline gets
                        // that length as its total duration before its zoom markers and slider
                        // position are set.
                        this.m_nSlideLen = this.m_List.GetRemoveSegLen(this.m_List.m_nCurrIndex);
                        this.ProgCtrl.SetTotalDuration(this.m_nSlideLen);
                        this.ConfigProgCtrl();
                        this.SetSliderPos(nFsPos);
                        int left;
                        int top;
                        int playerWidth;
                        int playerHeight;
                        this.fsPlayer.GetPreviewPosition(out left, out top, out playerWidth, out playerHeight);
                        this.EditNoteWnd.SetSizeInfo(left, top, playerWidth, playerHeight, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight);
                        this.EditNoteWnd.UnSelectAll();
                        if (!this.IsThemePreviewMode())
                        {
                            this.EditNoteWnd.m_listNote = ((EditorTag) this.m_ListView.Items[this.m_List.m_nCurrIndex].Tag).listNote;
                        }
                        else
                        {
                            this.EditNoteWnd.m_listNote = this.GenerateThemeNote(this.m_List.m_nCurrIndex);
                        }
                        this.UpdateNoteList();
                        this.UpdateQuizList();
                        this.UpdateSubTitleList();
                    }
                }
                else
                {
                    // The label and slider jump to the slide end. If the playhead has passed the
                    // end, it is parked 100 ms before it, which keeps the player inside this
                    // slide.
                    this.SetPosInfo(nSlideEndFsPos);
                    if (nFsPos >= nSlideEndFsPos)
                    {
                        this.fsPlayer.Pause();
                        this.fsPlayer.SetPos(nSlideEndFsPos - 100);
                    }
                    this.ExecStop(false);
                    this.WriteLog("TmrFrame_Tick\tStop");
                }
            }
            else
            {
                // While the timeline is zoomed in, the view scrolls in 15000 ms steps
                // whenever the playhead leaves it. The step back is clamped at 0.
                if (this.ProgCtrl.VisibleBegin < this.ProgCtrl.VisibleEnd)
                {
                    int nSlidePos = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, nFsPos);
                    if (this.ProgCtrl.VisibleEnd < nSlidePos)
                    {
                        this.UpdateVisibleRange(this.ProgCtrl.VisibleEnd + 15000);
                    }
                    else if (nSlidePos < this.ProgCtrl.VisibleBegin)
                    {
                        this.UpdateVisibleRange(Math.Max(this.ProgCtrl.VisibleBegin - 15000, 0));
                    }
                }
                this.SetPosInfo(nFsPos);
            }
        }

        /// <summary>
        /// Maps a timeline fraction (0 to 1) to a slide position in the visible range, or in the
        /// whole slide when not zoomed. For example, with a visible range of 30000 to 45000, 0.5
        /// gives 37500. Unzoomed with m_nSlideLen 60000, 0.25 gives 15000. The result is floored.
        /// </summary>
        private int SlidePercentToSlidePos(float fPos)
        {
            int visibleBegin = this.ProgCtrl.VisibleBegin;
            int visibleEnd = this.ProgCtrl.VisibleEnd;
            if (visibleBegin < visibleEnd)
            {
                return (int) Math.Floor((fPos * (visibleEnd - visibleBegin)) + visibleBegin);
            }
            return (int) Math.Floor(this.m_nSlideLen * fPos);
        }

        /// <summary>
        /// Inverse of SlidePercentToSlidePos, with no clamping, so positions outside the visible
        /// range give values below 0 or above 1. SetSliderPos calls it only when m_nSlideLen is not
        /// 0.
        /// </summary>
        private float SlidePosToSlidePercent(int nPos)
        {
            int visibleBegin = this.ProgCtrl.VisibleBegin;
            int visibleEnd = this.ProgCtrl.VisibleEnd;
            if (visibleBegin < visibleEnd)
            {
                return ((((float) nPos) - ((float) visibleBegin)) / ((float) (visibleEnd - visibleBegin)));
            }
            return (((float) nPos) / ((float) this.m_nSlideLen));
        }

        /// <summary>
        /// Hover preview over the timeline. The tooltip text is compared first, so the thumbnail is
        /// only fetched and redrawn when the formatted time changes. Nothing happens when the total
        /// duration is 0 or the current row's position is "-1".
        /// </summary>
        private void ProgCtrl_MouseMoveChange(object sender, ProgCtrlMouseMoveEventArgs e)
        {
            if (this.m_List.m_nDuration != 0)
            {
                if (this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1")
                {
                    int slidePos = this.SlidePercentToSlidePos(e.HoverValue);
                    string timeString = FsTime.FormatTimeMs(slidePos / 100);
                    if (this.ToolTip.GetToolTip(this.ProgCtrl) != timeString)
                    {
                        if (this.m_pFsFrame != IntPtr.Zero)
                        {
                            // The frame is taken at the source time rounded down to a 100
                            // multiple. This matches the times given to the frame source in
                            // ConfigFsFrame.
                            int nTime = this.m_List.FsPosToSrcPos(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, slidePos), false);
                            nTime -= nTime % 100;
                            using (Graphics graphics = Graphics.FromImage(this.m_bmpThumbnail))
                            {
                                IntPtr hdc = graphics.GetHdc();
                                FsApi.FsFrameGetFrame(this.m_pFsFrame, hdc, nTime);
                                graphics.ReleaseHdc(hdc);
                            }
                            int width = this.m_bmpThumbnail.Width;
                            int height = this.m_bmpThumbnail.Height;
                            Point point = base.PointToClient(Cursor.Position);
                            // The thumbnail is centred on the cursor and placed 10 px above the
                            // timeline. It is pushed back only at the right edge of the form's
                            // client area.
                            Point location = new Point(point.X - (width / 2), (this.ProgCtrl.Top - height) - 10);
                            if ((location.X + this.m_panelThumbnail.Width) > base.ClientSize.Width)
                            {
                                location.X = base.ClientSize.Width - this.m_panelThumbnail.Width;
                            }
                            this.m_panelThumbnail.Location = location;
                            if (!this.m_panelThumbnail.Visible)
                            {
                                this.m_panelThumbnail.Visible = true;
                            }
                            else
                            {
                                this.m_panelThumbnail.Invalidate();
                                this.m_panelThumbnail.Update();
                            }
                        }
                        this.ToolTip.SetToolTip(this.ProgCtrl, timeString);
                    }
                }
            }
        }

        private void ProgCtrl_MouseLeave(object sender, EventArgs e)
        {
            this.m_panelThumbnail.Visible = false;
        }

        private void m_panelThumbnail_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawImage(this.m_bmpThumbnail, 0, 0);
        }

        /// <summary>
        /// Seeks the player when the user moves the timeline slider. If the player was playing, it
        /// is paused and m_bAutoPlay is set so that fsPlayer_OnSeekFinish resumes playback. The
        /// target is clamped to [slide begin, slide end - 1] and rounded down to a 100 multiple.
        /// For example, with the end at 60000, a drag to the end gives 59999 and then 59900.
        /// </summary>
        private void ProgCtrl_ValueChange(object sender, EventArgs e)
        {
            if ((!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayState.Exit)) && (this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1"))
            {
                int slidePos = this.SlidePercentToSlidePos(this.ProgCtrl.value);
                if (this.fsPlayer.PlayState == FsPlayState.Play)
                {
                    this.m_bAutoPlay = true;
                    this.fsPlayer.Pause();
                    this.TmrFrame.Enabled = false;
                }
                int nFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, slidePos);
                int nSlideEndFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, this.m_nSlideLen);
                int nSlideBeginFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, 0);
                if (nFsPos >= nSlideEndFsPos)
                {
                    nFsPos = nSlideEndFsPos - 1;
                }
                else if (nFsPos < nSlideBeginFsPos)
                {
                    nFsPos = nSlideBeginFsPos;
                }
                nFsPos -= nFsPos % 100;
                this.WriteLog("ProgCtrl_ValueChange\tFsPos " + nFsPos.ToString());
                this.fsSeekTo(nFsPos);
            }
        }

        /// <summary>
        /// Same seek as ProgCtrl_ValueChange, but the event already carries a slide position (a
        /// clicked zoom point), so no percentage conversion is needed.
        /// </summary>
        private void ProgCtrl_OnSeekZoomPos(object sender, SetPosEventArgs e)
        {
            if ((!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayState.Exit)) && (this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1"))
            {
                int slidePos = e.SeekPos;
                if (this.fsPlayer.PlayState == FsPlayState.Play)
                {
                    this.m_bAutoPlay = true;
                    this.fsPlayer.Pause();
                    this.TmrFrame.Enabled = false;
                }
                this.WriteLog("ProgCtrl_OnSeekZoomPos\tSlide Pos " + slidePos.ToString());
                int nFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, slidePos);
                int nSlideEndFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, this.m_nSlideLen);
                int nSlideBeginFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, 0);
                if (nFsPos >= nSlideEndFsPos)
                {
                    nFsPos = nSlideEndFsPos - 1;
                }
                else if (nFsPos < nSlideBeginFsPos)
                {
                    nFsPos = nSlideBeginFsPos;
                }
                nFsPos -= nFsPos % 100;
                this.fsSeekTo(nFsPos);
            }
        }

        /// <summary>
        /// Removes the zoom point under e.DeletePos. The slide position is mapped to source time,
        /// and only an entry whose nTime equals it exactly is removed, the first one if there are
        /// several. CheckInZoom receives the player position before the list changes. The player is
        /// then stopped, given a zoom buffer rebuilt from the list, and set back to its position,
        /// so playback shows the change. If nothing matches, the player is still rebuilt.
        /// </summary>
        private void ProgCtrl_OnDeleteZoomPos(object sender, DeleteZoomPosEventArgs e)
        {
            if (this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1")
            {
                this.WriteLog("ProgCtrl_OnDeleteZoomPos\te.DeletePos " + e.DeletePos.ToString());
                this.m_List.CheckInZoom(this.fsPlayer.GetPos());
                int nTime = this.m_List.FsPosToSrcPos(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, e.DeletePos), false);
                for (int i = 0; i < this.m_List.m_listZoomPosInfo.Count; i++)
                {
                    ZoomPosInfo info = this.m_List.m_listZoomPosInfo[i];
                    if (info.nTime == nTime)
                    {
                        this.m_List.m_listZoomPosInfo.RemoveAt(i);
                        break;
                    }
                }
                this.fsPlayer.Stop();
                this.fsPlayer.SetZoomBuffer(this.ExportZoomPosXmlBuff());
                this.fsPlayer.SetPos(this.fsPlayer.GetPos());
                this.ConfigEditZoom();
                this.ConfigProgCtrl();
                this.SetToolbar();
            }
        }

        /// <summary>
        /// Opens the duration dialog for the zoom point at e.AdjustPos, matched by exact source
        /// time as in ProgCtrl_OnDeleteZoomPos. Points whose time is in GetFspAndResChangeIndexList
        /// are refused with a message. Only on OK is the new start duration stored and the player
        /// rebuilt, in the same order as after a delete. The dialog is disposed on either result.
        /// </summary>
        private void ProgCtrl_OnStartZoomDurationAdjust(object sender, AdjustZoomDurationEventArgs e)
        {
            if (this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1")
            {
                int nTime = this.m_List.FsPosToSrcPos(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, e.AdjustPos), false);
                ZoomPosInfo info = null;
                foreach (ZoomPosInfo zoomInfo in this.m_List.m_listZoomPosInfo)
                {
                    if (zoomInfo.nTime == nTime)
                    {
                        info = zoomInfo;
                        break;
                    }
                }
                if (info == null)
                {
                    MessageBox.Show("error, not find zoom pos");
                }
                else
                {
                    List<int> fspAndResChangeIndexList = this.GetFspAndResChangeIndexList();
                    if (fspAndResChangeIndexList.IndexOf(info.nTime) >= 0)
                    {
                        MessageBox.Show(Lang.GetResource(base.Name, "msgCannotAdjustZoomDurationInBeginOfSlide", ""));
                    }
                    else
                    {
                        frmZoomDur dur = new frmZoomDur(info.nStartZoomDuration);
                        if (dur.ShowDialog(this) == DialogResult.OK)
                        {
                            this.m_List.CheckInZoom(this.fsPlayer.GetPos());
                            info.nStartZoomDuration = dur.GetZoomDuration();
                            this.fsPlayer.Stop();
                            this.fsPlayer.SetZoomBuffer(this.ExportZoomPosXmlBuff());
                            this.fsPlayer.SetPos(this.fsPlayer.GetPos());
                            this.ConfigEditZoom();
                            this.ConfigProgCtrl();
                            this.SetToolbar();
                        }
                        dur.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Sets a trim marker from a timeline fraction. The mark-in converts with false and the
        /// mark-out with true as the second FsPosToSrcPos argument, then the time is rounded down
        /// to a 100 multiple. -1 means a marker is unset. Once both are set, they are swapped if
        /// reversed: setting the end to 3000 while the begin is 5000 leaves begin 3000 and end
        /// 5000.
        /// </summary>
        private void ProgCtrl_ModifyMarkInOut(object sender, ProgCtrlModifyMarkInOutEventArgs e)
        {
            int slidePos = this.SlidePercentToSlidePos(e.Value);
            int nFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, slidePos);
            int nTime = this.m_List.FsPosToSrcPos(nFsPos, !e.IsMarkIn);
            nTime -= nTime % 100;
            if (e.IsMarkIn)
            {
                this.m_nTrimBeginMarker = nTime;
            }
            else
            {
                this.m_nTrimEndMarker = nTime;
            }
            if (((this.m_nTrimBeginMarker != -1) && (this.m_nTrimEndMarker != -1)) && (this.m_nTrimEndMarker < this.m_nTrimBeginMarker))
            {
                int nOldEndMarker = this.m_nTrimEndMarker;
                this.m_nTrimEndMarker = this.m_nTrimBeginMarker;
                this.m_nTrimBeginMarker = nOldEndMarker;
            }
            if (this.m_frmTrimSetting != null)
            {
                this.m_frmTrimSetting.UpdateRemoveSegmentBtn();
            }
        }

        /// <summary>
        /// Moves the whole trim range while keeping its length, measured in player positions. The
        /// start is capped so the range cannot pass the slide end, and snaps to the end when the
        /// mark-out reaches fraction 1. For example, with a 60000 slide and a 10000 trim, a drag to
        /// 55000 is capped to 50000.
        /// </summary>
        private void ProgCtrl_MoveMarkInOut(object sender, ProgCtrlMoveMarkInOutEventArgs e)
        {
            int slidePos = this.SlidePercentToSlidePos(e.MarkInValue);
            int nTrimLen = this.m_List.SrcPosToFsPos(this.m_nTrimEndMarker, true) - this.m_List.SrcPosToFsPos(this.m_nTrimBeginMarker, false);
            slidePos = Math.Min(slidePos, this.m_nSlideLen - nTrimLen);
            if (e.MarkOutValue == 1f)
            {
                slidePos = this.m_nSlideLen - nTrimLen;
            }
            int nBeginFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, slidePos);
            nBeginFsPos -= nBeginFsPos % 100;
            this.m_nTrimBeginMarker = this.m_List.FsPosToSrcPos(nBeginFsPos, false);
            this.m_nTrimEndMarker = this.m_List.FsPosToSrcPos(nBeginFsPos + nTrimLen, true);
        }

        /// <summary>
        /// Moves one edge of the selected note. e.Value is used directly as a slide position. A
        /// note with m_bPauseVideo keeps its end at start plus the duration spin box whenever its
        /// start moves. After an end edit the player seeks to that edge, clamped to one before the
        /// slide end and rounded down.
        /// </summary>
        private void ProgCtrl_OnModifyNoteBeginEnd(object sender, ProgCtrlModifyNoteBeginEndEventArgs e)
        {
            CNoteObject selectedNote = this.EditNoteWnd.GetSelectedNote();
            if (selectedNote != null)
            {
                int nFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, e.Value);
                nFsPos -= nFsPos % 100;
                int nSrcPos = this.m_List.FsPosToSrcPos(nFsPos, !e.IsNoteBegin);
                if (e.IsNoteBegin)
                {
                    selectedNote.m_nStartTime = nSrcPos;
                    if (selectedNote.m_bPauseVideo)
                    {
                        selectedNote.m_nEndTime = selectedNote.m_nStartTime + this.DurationSpinEdit.TimespanInMs;
                    }
                }
                else
                {
                    selectedNote.m_nEndTime = nSrcPos;
                    int nSlideEndFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, this.m_nSlideLen);
                    if (nFsPos >= nSlideEndFsPos)
                    {
                        nFsPos = nSlideEndFsPos - 1;
                    }
                    nFsPos -= nFsPos % 100;
                }
                this.UpdateAnimationTab();
                this.UpdateNoteList();
                this.fsSeekTo(nFsPos);
            }
        }

        /// <summary>
        /// Drags the selected note as a whole, keeping its length in player positions. The same
        /// capping and end-snapping rules as ProgCtrl_MoveMarkInOut apply, but here with integer
        /// slide positions. The player then seeks to the new start so the editor shows the note.
        /// </summary>
        private void ProgCtrl_OnMoveNoteBeginEnd(object sender, ProgCtrlMoveNoteBeginEndEventArgs e)
        {
            CNoteObject selectedNote = this.EditNoteWnd.GetSelectedNote();
            if (selectedNote != null)
            {
                int nSlidePos = e.NoteBeginValue;
                int nNoteLen = this.m_List.SrcPosToFsPos(selectedNote.m_nEndTime, true) - this.m_List.SrcPosToFsPos(selectedNote.m_nStartTime, false);
                nSlidePos = Math.Min(nSlidePos, this.m_nSlideLen - nNoteLen);
                if (e.NoteEndValue == this.m_nSlideLen)
                {
                    nSlidePos = this.m_nSlideLen - nNoteLen;
                }
                int nBeginFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, nSlidePos);
                nBeginFsPos -= nBeginFsPos % 100;
                selectedNote.m_nStartTime = this.m_List.FsPosToSrcPos(nBeginFsPos, false);
                selectedNote.m_nEndTime = this.m_List.FsPosToSrcPos(nBeginFsPos + nNoteLen, true);
                this.UpdateAnimationTab();
                this.UpdateNoteList();
                this.fsSeekTo(nBeginFsPos);
            }
        }

        /// <summary>
        /// Calls CheckInUndo(1, null) when the timeline starts a note time change, before the
        /// handlers above change the note.
        /// </summary>
        private void ProgCtrl_OnBeginModifyNoteTime(object sender, EventArgs e)
        {
            this.CheckInUndo(1, null);
        }

        /// <summary>
        /// Hands the timeline the current slide's zoom points as slide positions. Only points whose
        /// source time lies in [slide begin, slide end) are included, so a point exactly at the end
        /// belongs to the next slide.
        /// </summary>
        private void ConfigProgCtrl()
        {
            int nSlideBegin = Convert.ToInt32(this.m_List.GetPos(this.m_List.m_nCurrIndex));
            int nSlideEnd = Convert.ToInt32(this.m_List.GetEnd(this.m_List.m_nCurrIndex));
            List<int> listZoomPos = new List<int>();
            foreach (ZoomPosInfo info in this.m_List.m_listZoomPosInfo)
            {
                if ((nSlideBegin <= info.nTime) && (info.nTime < nSlideEnd))
                {
                    listZoomPos.Add(this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.m_List.SrcPosToFsPos(info.nTime, false)));
                }
            }
            this.ProgCtrl.ListZoomPos = listZoomPos;
        }

        /// <summary>
        /// Gives the frame source the source times that the hover preview can request. The timeline
        /// is sampled about every 2 px of its width (minus 3), and each time is rounded down to
        /// 100. A time is kept only if it is greater than the last one kept, so the array is
        /// strictly increasing. For example, a width of 403 gives a step of 0.005, about 200
        /// samples.
        /// </summary>
        private void ConfigFsFrame()
        {
            if (this.m_pFsFrame != IntPtr.Zero)
            {
                int nLastTime = -1;
                List<int> listTime = new List<int>();
                float fStep = (1f / ((float) (this.ProgCtrl.Width - 3))) * 2f;
                float fPercent = 0f;
                while (fPercent < 1f)
                {
                    int nSlidePos = this.SlidePercentToSlidePos(fPercent);
                    int nTime = this.m_List.FsPosToSrcPos(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, nSlidePos), false);
                    nTime -= nTime % 100;
                    if (nLastTime < 0)
                    {
                        listTime.Add(nTime);
                        nLastTime = nTime;
                    }
                    else if ((nTime - nLastTime) > 0)
                    {
                        listTime.Add(nTime);
                        nLastTime = nTime;
                    }
                    fPercent += fStep;
                }
                int[] array = listTime.ToArray();
                FsApi.FsFrameSetTime(this.m_pFsFrame, array, array.Length);
            }
        }

        /// <summary>
        /// Opens the set-position window for the current slide after closing any earlier one and
        /// stopping playback. Its limit is the slide length from GetRemoveSegLen, and each change
        /// arrives in frmSetPos_OnTimeSpanChanged.
        /// </summary>
        private void lPlayInfo_Click(object sender, EventArgs e)
        {
            if (this.m_frmSetPos != null)
            {
                this.m_frmSetPos.Close();
                this.m_frmSetPos = null;
            }
            if (this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1")
            {
                this.ExecStop(false);
                this.m_frmSetPos = new frmSetPos();
                this.m_frmSetPos.Timespan = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.fsPlayer.GetPos());
                this.m_frmSetPos.MaxTimespan = this.m_List.GetRemoveSegLen(this.m_List.m_nCurrIndex);
                this.m_frmSetPos.TimespanChanged += new EventHandler<SetPosEventArgs>(this.frmSetPos_OnTimeSpanChanged);
                this.m_frmSetPos.Show();
            }
        }

        private void frmSetPos_OnTimeSpanChanged(object sender, SetPosEventArgs e)
        {
            if ((this.m_List.GetPos(this.m_List.m_nCurrIndex) != "-1") && (!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayState.Exit)))
            {
                if (this.fsPlayer.PlayState == FsPlayState.Play)
                {
                    // A playing player is toggled through the Play button before the seek.
                    this.cmdPlay.PerformClick();
                }
                int nFsPos = this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, e.SeekPos);
                // The entered position is rounded up to the next 100 multiple, unlike the timeline
                // handlers, which round down: 1234 becomes 1300, and 1200 stays 1200.
                if ((nFsPos % 100) != 0)
                {
                    nFsPos = (nFsPos + 100) - (nFsPos % 100);
                }
                this.fsSeekTo(nFsPos);
            }
        }

        /// <summary>
        /// Moves the slider and updates the "elapsed / slide length" label for a player position. A
        /// position before the slide start stops playback and shows a message. Anything past the
        /// total duration is capped at that duration.
        /// </summary>
        public void SetPosInfo(int nFsPos)
        {
            if (nFsPos < this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, 0))
            {
                this.ExecStop(false);
                MessageBox.Show("set too small");
            }
            else
            {
                nFsPos = Math.Min(nFsPos, this.m_List.m_nDuration);
                this.SetSliderPos(nFsPos);
                int nMs = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, nFsPos);
                this.lPlayInfo.Text = FsTime.GetTime2(nMs) + " / " + FsTime.GetTime2(this.m_nSlideLen);
            }
        }

        /// <summary>
        /// Puts the slider at a player position. When zoomed and the position lies outside the
        /// visible range, the range is moved to it first, so the value stays between 0 and 1.
        /// Nothing happens when the slide length is 0.
        /// </summary>
        private void SetSliderPos(int nMsFsTime)
        {
            if (this.m_nSlideLen != 0)
            {
                int nPos = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, nMsFsTime);
                if (this.ProgCtrl.VisibleBegin < this.ProgCtrl.VisibleEnd)
                {
                    if ((nPos < this.ProgCtrl.VisibleBegin) || (this.ProgCtrl.VisibleEnd < nPos))
                    {
                        this.UpdateVisibleRange(nPos);
                    }
                }
                this.ProgCtrl.value = this.SlidePosToSlidePercent(nPos);
                this.UpdateZoomLeftRightEnable();
            }
        }

        /// <summary>
        /// Runs when a seek completes. It clears the seek state and re-enables the controls and
        /// toolbar, then selects the row that holds the new position. It also passes the player's
        /// preview rectangle and the source frame geometry at that time to the note editor, so
        /// overlays line up with the video.
        /// </summary>
        private void fsPlayer_OnSeekFinish(object sender, EventArgs e)
        {
            this.m_bSeeking = false;
            this.lSeek.Visible = false;
            this.SetCtrlsEnabled(true);
            this.SetToolbar();
            int nFsPos = this.fsPlayer.GetPos();
            this.m_List.SelectedRow = this.m_List.GetIndexByFsPos(nFsPos);
            this.SetSliderPos(nFsPos);
            int nCurrentSrcPos = this.m_List.FsPosToSrcPos(nFsPos, false);
            int beginPos = Convert.ToInt32(this.m_List.GetPos(this.m_List.m_nCurrIndex));
            int endPos = Convert.ToInt32(this.m_List.GetEnd(this.m_List.m_nCurrIndex));
            int left;
            int top;
            int playerWidth;
            int playerHeight;
            this.fsPlayer.GetPreviewPosition(out left, out top, out playerWidth, out playerHeight);
            this.EditNoteWnd.SetSizeInfo(left, top, playerWidth, playerHeight, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight);
            int nSrcWidth;
            int nSrcHeight;
            this.fsPlayer.GetFsSrcPosition(nCurrentSrcPos, out left, out top, out playerWidth, out playerHeight, out nSrcWidth, out nSrcHeight);
            this.EditNoteWnd.SetFsSrcPosition(left, top, playerWidth, playerHeight, nSrcWidth, nSrcHeight);
            this.EditNoteWnd.SetCurPos(nCurrentSrcPos, beginPos, endPos);
            this.ConfigEditZoom();
            nFsPos = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, nFsPos);
            this.lPlayInfo.Text = FsTime.GetTime2(nFsPos) + " / " + FsTime.GetTime2(this.m_nSlideLen);
            // If the seek came from a slider drag during playback, Play is clicked again and the
            // flag cleared, and the note editor's visibility is left unchanged. Otherwise the note
            // editor is shown only in edit mode.
            if (this.m_bAutoPlay)
            {
                this.cmdPlay.PerformClick();
                this.m_bAutoPlay = false;
            }
            else if (this.IsEditMode())
            {
                this.EditNoteWnd.Visible = true;
            }
            else
            {
                this.EditNoteWnd.Visible = false;
            }
        }

        /// <summary>
        /// Does the same note editor geometry update as fsPlayer_OnSeekFinish for the current
        /// position, without changing any seek state. It then shows the note editor and repaints it
        /// at once.
        /// </summary>
        private void ShowEditNoteWnd()
        {
            int nFsPos = this.fsPlayer.GetPos();
            int nCurrentSrcPos = this.m_List.FsPosToSrcPos(nFsPos, false);
            int beginPos = Convert.ToInt32(this.m_List.GetPos(this.m_List.m_nCurrIndex));
            int endPos = Convert.ToInt32(this.m_List.GetEnd(this.m_List.m_nCurrIndex));
            int left;
            int top;
            int playerWidth;
            int playerHeight;
            this.fsPlayer.GetPreviewPosition(out left, out top, out playerWidth, out playerHeight);
            this.EditNoteWnd.SetSizeInfo(left, top, playerWidth, playerHeight, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight);
            int nSrcWidth;
            int nSrcHeight;
            this.fsPlayer.GetFsSrcPosition(nCurrentSrcPos, out left, out top, out playerWidth, out playerHeight, out nSrcWidth, out nSrcHeight);
            this.EditNoteWnd.SetFsSrcPosition(left, top, playerWidth, playerHeight, nSrcWidth, nSrcHeight);
            this.EditNoteWnd.SetCurPos(nCurrentSrcPos, beginPos, endPos);
            this.EditNoteWnd.Visible = true;
            this.EditNoteWnd.Refresh();
        }

        /// <summary>
        /// Disables the list and the buttons that would change or leave the project during a seek.
        /// In index mode fsPlayer_OnSeekFinish's SetToolbar turns the toolbar buttons back off
        /// apart from the two index buttons, and in normal mode it re-enables them subject to its
        /// own rules.
        /// </summary>
        private void SetSeekUI()
        {
            this.m_ListView.Enabled = false;
            this.ToolbarDelete.Enabled = false;
            this.ToolbarUp.Enabled = false;
            this.ToolbarDown.Enabled = false;
            this.ToolbarSave.Enabled = false;
            this.ToolbarExit.Enabled = false;
        }

        private void ClearAllTimer()
        {
            this.TmrFrame.Enabled = false;
        }

        /// <summary>
        /// The context menu copies the enabled state of the matching toolbar buttons, so SetToolbar
        /// alone decides both. Merge follows the remove index button.
        /// </summary>
        private void ShowLvMenu()
        {
            this.mnuDelete.Enabled = this.ToolbarDelete.Enabled;
            this.mnuMerge.Enabled = this.ToolbarRemoveIndex.Enabled;
            this.mnuEdit.Enabled = this.ToolbarEdit.Enabled;
            this.mnuUp.Enabled = this.ToolbarUp.Enabled;
            this.mnuDown.Enabled = this.ToolbarDown.Enabled;
            this.mnuUnindent.Enabled = this.ToolbarLeft.Enabled;
            this.mnuIndent.Enabled = this.ToolbarRight.Enabled;
            this.mnuExport.Enabled = this.ToolbarExport.Enabled;
            this.LvMenu.Show(Cursor.Position);
        }

        /// <summary>
        /// Only a right-button release opens the context menu.
        /// </summary>
        private void m_ListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.ShowLvMenu();
            }
        }
    }
}
