/*
 * Lets the editor cut a marked source range out of the current slide and keep every timed item on
 * that slide consistent with the cut. It also builds play lists, checks whether the project has
 * been split, renders adjusted audio into new media files, and handles the cursor, timeline zoom,
 * speed and note-tool controls. RemoveTrimSegment reads the markers m_nTrimBeginMarker and
 * m_nTrimEndMarker, which CanRemoveSegment tests and OnTrimSettingClose resets to -1. For each
 * kind of item it changes, it calls SetGroup and a CheckIn method on m_List before the first
 * change. Afterwards it rebuilds the timeline through ConfigWaveDraw, the zoom helpers and
 * fsSeekTo. Most members share m_List.m_nCurrIndex, fsPlayer and ProgCtrl, and the note tool
 * buttons switch EditNoteWnd modes through UnCheckedOtherToolBtn.
 */
namespace Editor
{
    using BasicUtility;
    using Microsoft.Win32;
    using NoteEditEngine;
    using NoteEditEngine.Notes;
    using PowerCam;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Cuts the current slide's source range from m_nTrimBeginMarker to m_nTrimEndMarker, then
        /// brings notes, zoom keys, quizzes and subtitles in line with the cut. Each kind is
        /// checked in to m_List, after SetGroup, only just before its first change, so a kind that
        /// stays untouched adds no check-in. Afterwards the timeline, waveform and playhead are
        /// rebuilt, and both markers go back to -1.
        /// </summary>
        public void RemoveTrimSegment()
        {
            // The markers are source positions. They are mapped to fs positions and then to
            // positions within the current slide, with false as SrcPosToFsPos's second argument
            // for the begin and true for the end, so fsEnd minus fsBegin is the marked length in
            // slide terms.
            int fsBegin = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.m_List.SrcPosToFsPos(this.m_nTrimBeginMarker, false));
            int fsEnd = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.m_List.SrcPosToFsPos(this.m_nTrimEndMarker, true));
            // When the marked length equals GetRemoveSegLen for the slide, the cut would cover
            // everything left of the slide, so it is refused with a message.
            if ((fsEnd - fsBegin) == this.m_List.GetRemoveSegLen(this.m_List.m_nCurrIndex))
            {
                // The trim setting window is hidden while the message box is open and shown again
                // once the box is closed.
                this.m_frmTrimSetting.Hide();
                MessageBox.Show(Lang.GetResource(base.Name, "msgCannotRemoveAllSegment", ""));
                this.m_frmTrimSetting.Show();
            }
            else
            {
                this.WriteLog("RemoveTrimSegment\t" + this.m_nTrimBeginMarker.ToString() + " to " + this.m_nTrimEndMarker.ToString());
                // The playhead is read in source time before RemoveSeg changes the fs mapping, so
                // the final seek can convert it back through the new mapping.
                int nPlaySrcPos = this.m_List.FsPosToSrcPos(this.fsPlayer.GetPos(), false);
                this.m_List.RemoveSeg(this.m_nTrimBeginMarker, this.m_nTrimEndMarker);
                List<CNoteObject> note = this.m_List.GetNote(this.m_List.m_nCurrIndex);
                if ((note != null) && (note.Count > 0))
                {
                    // All note selection is cleared before any note is removed or split.
                    EditNoteWnd.UnSelectAll();
                    // This flag makes the SetGroup and CheckInNote pair run once, before the first
                    // note change, however many notes are touched.
                    bool bNoteCheckedIn = false;
                    List<int> pos = new List<int>();
                    List<bool> segl0 = new List<bool>();
                    // GenerateSegInfo fills segl0 with a keep flag per segment and pos with the
                    // boundaries, segment k running from pos[k] to pos[k + 1], so pos holds one
                    // entry more than segl0.
                    this.m_List.GenerateSegInfo(this.m_List.m_nCurrIndex, segl0, pos);
                    // Neighbouring segments with the same flag are merged by dropping the later
                    // flag and the boundary between them. Walking from the end keeps the indices
                    // still to visit valid. Example: flags T,F,F,T with pos 0,10,20,30,40 become
                    // T,F,T with 0,10,30,40, so 10 to 30 is seen as one removed run.
                    for (int j = segl0.Count - 2; j >= 0; j--)
                    {
                        if (segl0[j] == segl0[j + 1])
                        {
                            segl0.RemoveAt(j + 1);
                            pos.RemoveAt(j + 1);
                        }
                    }
                    // Notes are walked from last to first so that removing one does not shift the
                    // notes not yet visited.
                    for (int i = note.Count - 1; i >= 0; i--)
                    {
                        CNoteObject cNoteObject = note[i];
                        for (int k = 0; k < segl0.Count; k++)
                        {
                            // Only runs whose flag is false, that is removed runs, affect notes.
                            if (!segl0[k])
                            {
                                int nRemovedBegin = pos[k];
                                int nRemovedEnd = pos[k + 1];
                                // A note lying wholly inside a removed run is dropped. Example: a
                                // note from 12 to 18 with the run 10 to 30 is removed.
                                if ((nRemovedBegin <= cNoteObject.m_nStartTime) && (cNoteObject.m_nEndTime <= nRemovedEnd))
                                {
                                    if (!bNoteCheckedIn)
                                    {
                                        bNoteCheckedIn = true;
                                        this.m_List.SetGroup();
                                        this.m_List.CheckInNote(this.m_List.m_nCurrIndex, -1);
                                    }
                                    note.Remove(cNoteObject);
                                }
                                else if ((cNoteObject.m_nStartTime < nRemovedEnd) && (nRemovedEnd < cNoteObject.m_nEndTime))
                                {
                                    if (!bNoteCheckedIn)
                                    {
                                        bNoteCheckedIn = true;
                                        this.m_List.SetGroup();
                                        this.m_List.CheckInNote(this.m_List.m_nCurrIndex, -1);
                                    }
                                    // A note that begins before the run's end and lasts past it is
                                    // cut by SplitTrim at that end, passing false.
                                    cNoteObject.SplitTrim(nRemovedEnd, false);
                                }
                                else if ((cNoteObject.m_nStartTime < nRemovedBegin) && (nRemovedBegin < cNoteObject.m_nEndTime))
                                {
                                    if (!bNoteCheckedIn)
                                    {
                                        bNoteCheckedIn = true;
                                        this.m_List.SetGroup();
                                        this.m_List.CheckInNote(this.m_List.m_nCurrIndex, -1);
                                    }
                                    // A note that begins before the run's start and lasts past it
                                    // is cut by SplitTrim at that start, passing true.
                                    cNoteObject.SplitTrim(nRemovedBegin, true);
                                }
                            }
                        }
                    }
                    // The note list is refreshed whenever the slide has notes, even if none of
                    // them changed.
                    this.UpdateNoteList();
                }
                // Zoom keys are matched against the raw markers in source time, as a half-open
                // range: a key at the begin marker is inside the cut, and a key at the end marker
                // is not.
                if (this.m_List.m_listZoomPosInfo.Count > 0)
                {
                    List<ZoomPosInfo> listZoomInCut = new List<ZoomPosInfo>();
                    foreach (ZoomPosInfo info in this.m_List.m_listZoomPosInfo)
                    {
                        if ((this.m_nTrimBeginMarker <= info.nTime) && (info.nTime < this.m_nTrimEndMarker))
                        {
                            listZoomInCut.Add(info);
                        }
                    }
                    if (listZoomInCut.Count > 0)
                    {
                        // The zoom list is checked in once, before any key is moved or taken out.
                        this.m_List.SetGroup();
                        this.m_List.CheckInZoom(-1);
                        // Zoom keys inside the cut are always removed. The shown code only rescues
                        // one of them when RemoveAllZoomKeysInCut returns false.
                        if (!this.RemoveAllZoomKeysInCut())
                        {
                            ZoomPosInfo infoAtEnd = null;
                            ZoomPosInfo infoBeforeCut = null;
                            // Only keys from this slide's start onward can become infoBeforeCut,
                            // so a key from an earlier slide never supplies the rectangle.
                            int nSlideBegin = Convert.ToInt32(this.m_List.GetPos(this.m_List.m_nCurrIndex));
                            // infoBeforeCut ends as the last key between the slide start and the cut.
                            // infoAtEnd is a key sitting exactly on the end marker, if there is one.
                            foreach (ZoomPosInfo zoomInfo in this.m_List.m_listZoomPosInfo)
                            {
                                if ((nSlideBegin <= zoomInfo.nTime) && (zoomInfo.nTime < this.m_nTrimBeginMarker))
                                {
                                    infoBeforeCut = zoomInfo;
                                }
                                if (zoomInfo.nTime == this.m_nTrimEndMarker)
                                {
                                    infoAtEnd = zoomInfo;
                                    break;
                                }
                            }
                            // If no key starts exactly where the cut ends, the last key inside the
                            // cut is moved to the end marker and kept. This only happens when its
                            // rectangle differs from the one in effect before the cut, which is
                            // infoBeforeCut's rectangle or, failing that, the full source size. That way
                            // the zoom state after the cut stays as it was.
                            if (infoAtEnd == null)
                            {
                                ZoomPosInfo infoLastInCut = listZoomInCut[listZoomInCut.Count - 1];
                                // A new Rectangle starts at 0,0 with zero size. Without an earlier
                                // key it stays at 0,0 and only its size is filled in below.
                                Rectangle rectangle = new Rectangle();
                                if (infoBeforeCut != null)
                                {
                                    rectangle = infoBeforeCut.rcZoomPos;
                                }
                                else
                                {
                                    int nLeft;
                                    int nTop;
                                    int nWidth;
                                    int nHeight;
                                    int nSrcWidth;
                                    int nSrcHeight;
                                    // Of the outputs, only nSrcWidth and nSrcHeight are used; the
                                    // other four are ignored.
                                    this.fsPlayer.GetFsSrcPosition(this.m_nTrimBeginMarker, out nLeft, out nTop, out nWidth, out nHeight, out nSrcWidth, out nSrcHeight);
                                    rectangle.Width = nSrcWidth;
                                    rectangle.Height = nSrcHeight;
                                }
                                if (rectangle != infoLastInCut.rcZoomPos)
                                {
                                    // Moving the key to the end marker and taking it out of
                                    // listZoomInCut is what keeps it out of the removal loop
                                    // below.
                                    infoLastInCut.nTime = this.m_nTrimEndMarker;
                                    listZoomInCut.Remove(infoLastInCut);
                                }
                            }
                        }
                        // Every key still collected is taken out of the slide's zoom list.
                        foreach (ZoomPosInfo infoInCut in listZoomInCut)
                        {
                            this.m_List.m_listZoomPosInfo.Remove(infoInCut);
                        }
                        // The player is stopped and handed the zoom keys again as XML from
                        // ExportZoomPosXmlBuff, so playback uses the edited list.
                        this.fsPlayer.Stop();
                        this.fsPlayer.SetZoomBuffer(this.ExportZoomPosXmlBuff());
                    }
                }
                List<QuizInfo> quiz = this.m_List.GetQuiz(this.m_List.m_nCurrIndex);
                if ((quiz != null) && (quiz.Count > 0))
                {
                    // Quiz entries use the same half-open range as zoom keys, so a quiz exactly at
                    // the end marker survives.
                    List<QuizInfo> listQuizInCut = new List<QuizInfo>();
                    foreach (QuizInfo quizInfo in quiz)
                    {
                        if ((this.m_nTrimBeginMarker <= quizInfo.m_nQuizTime) && (quizInfo.m_nQuizTime < this.m_nTrimEndMarker))
                        {
                            listQuizInCut.Add(quizInfo);
                        }
                    }
                    if (listQuizInCut.Count > 0)
                    {
                        this.m_List.SetGroup();
                        // The quiz list is checked in only when at least one quiz falls inside the
                        // cut.
                        this.m_List.CheckInQuiz(this.m_List.m_nCurrIndex, -1);
                        foreach (QuizInfo quizInCut in listQuizInCut)
                        {
                            quiz.Remove(quizInCut);
                        }
                    }
                    // UpdateQuizList runs whenever the slide has quizzes, whether or not any were
                    // removed.
                    this.UpdateQuizList();
                }
                List<SubTitleInfo> listSubTitle = this.m_List.GetSubTitle(this.m_List.m_nCurrIndex);
                if ((listSubTitle != null) && (listSubTitle.Count > 0))
                {
                    // Subtitles follow the note pattern with a fresh GenerateSegInfo and the same
                    // merge, but they are trimmed by moving their times instead of being split.
                    bool bSubTitleCheckedIn = false;
                    List<int> listPos = new List<int>();
                    List<bool> listKeep = new List<bool>();
                    this.m_List.GenerateSegInfo(this.m_List.m_nCurrIndex, listKeep, listPos);
                    for (int m = listKeep.Count - 2; m >= 0; m--)
                    {
                        if (listKeep[m] == listKeep[m + 1])
                        {
                            listKeep.RemoveAt(m + 1);
                            listPos.RemoveAt(m + 1);
                        }
                    }
                    for (int n = listSubTitle.Count - 1; n >= 0; n--)
                    {
                        SubTitleInfo item = listSubTitle[n];
                        for (int k = 0; k < listKeep.Count; k++)
                        {
                            if (!listKeep[k])
                            {
                                int nRemovedBegin = listPos[k];
                                int nRemovedEnd = listPos[k + 1];
                                // A subtitle lying wholly inside a removed run is dropped.
                                if ((nRemovedBegin <= item.m_nBeginTime) && (item.m_nEndTime <= nRemovedEnd))
                                {
                                    if (!bSubTitleCheckedIn)
                                    {
                                        bSubTitleCheckedIn = true;
                                        this.m_List.SetGroup();
                                        this.m_List.CheckInSubTitle(this.m_List.m_nCurrIndex, -1);
                                    }
                                    listSubTitle.Remove(item);
                                }
                                else if ((item.m_nBeginTime < nRemovedEnd) && (nRemovedEnd < item.m_nEndTime))
                                {
                                    if (!bSubTitleCheckedIn)
                                    {
                                        bSubTitleCheckedIn = true;
                                        this.m_List.SetGroup();
                                        this.m_List.CheckInSubTitle(this.m_List.m_nCurrIndex, -1);
                                    }
                                    // Example: a subtitle from 25 to 40 with the removed run 10 to
                                    // 30 begins at 30 afterwards.
                                    item.m_nBeginTime = nRemovedEnd;
                                }
                                else if ((item.m_nBeginTime < nRemovedBegin) && (nRemovedBegin < item.m_nEndTime))
                                {
                                    if (!bSubTitleCheckedIn)
                                    {
                                        bSubTitleCheckedIn = true;
                                        this.m_List.SetGroup();
                                        this.m_List.CheckInSubTitle(this.m_List.m_nCurrIndex, -1);
                                    }
                                    // Example: a subtitle from 5 to 15 with the removed run 10 to
                                    // 30 ends at 10 afterwards.
                                    item.m_nEndTime = nRemovedBegin;
                                }
                            }
                        }
                    }
                    // Draw end times are recomputed for the slide before the subtitle list is
                    // refreshed.
                    this.UpdateSlideSubTitleDrawEndTime(this.m_List.m_nCurrIndex);
                    this.UpdateSubTitleList();
                }
                // The toolbar and totals are refreshed in this order, so ProgCtrl has the
                // shortened length from GetRemoveSegLen before ConfigWaveDraw and ConfigProgCtrl
                // run.
                this.SetToolbar();
                this.UpdateTotalDuration();
                this.m_nSlideLen = this.m_List.GetRemoveSegLen(this.m_List.m_nCurrIndex);
                this.ProgCtrl.SetTotalDuration(this.m_nSlideLen);
                this.ConfigWaveDraw();
                // A visible range whose begin is below its end means the timeline is zoomed in. In
                // that case the view is re-centred on fsEnd, the slide position of the old end
                // marker. Both ends at 0 is the unzoomed state set by cmdZoomOut_Click.
                if (this.ProgCtrl.VisibleBegin < this.ProgCtrl.VisibleEnd)
                {
                    this.UpdateVisibleRange(fsEnd);
                }
                this.ConfigProgCtrl();
                // Rounds the saved playhead down to a multiple of 100, for example 12345 becomes
                // 12300. The next line caps it at the slide's end.
                nPlaySrcPos -= nPlaySrcPos % 100;
                nPlaySrcPos = Math.Min(nPlaySrcPos, Convert.ToInt32(this.m_List.GetEnd(this.m_List.m_nCurrIndex)));
                // A playhead that was inside a cut reaching the slide's end is sent 100 before the
                // begin marker. A playhead inside a cut that ends earlier is sent to the end
                // marker. Any other playhead stays at its own source position.
                if (((this.m_nTrimBeginMarker <= nPlaySrcPos) && (nPlaySrcPos <= this.m_nTrimEndMarker)) && (this.m_nTrimEndMarker == Convert.ToInt32(this.m_List.GetEnd(this.m_List.m_nCurrIndex))))
                {
                    this.fsSeekTo(this.m_List.SrcPosToFsPos(this.m_nTrimBeginMarker - 100, false));
                }
                else if ((this.m_nTrimBeginMarker <= nPlaySrcPos) && (nPlaySrcPos < this.m_nTrimEndMarker))
                {
                    this.fsSeekTo(this.m_List.SrcPosToFsPos(this.m_nTrimEndMarker, false));
                }
                else
                {
                    this.fsSeekTo(this.m_List.SrcPosToFsPos(nPlaySrcPos, false));
                }
                // -1 is the unset value that CanRemoveSegment rejects.
                this.m_nTrimBeginMarker = -1;
                this.m_nTrimEndMarker = -1;
                this.UpdateTrimMarker();
            }
        }

        /// <summary>
        /// Runs when the trim setting window closes: it clears both trim markers and turns off
        /// in/out marking on the progress control.
        /// </summary>
        public void OnTrimSettingClose()
        {
            this.m_nTrimBeginMarker = -1;
            this.m_nTrimEndMarker = -1;
            this.UpdateTrimMarker();
            this.ProgCtrl.EnableMarkInOut = false;
        }

        public bool CanRemoveSegment()
        {
            // True only when both markers are set and the end lies strictly after the begin; equal
            // markers, for example both at 5000, give false.
            return ((this.m_nTrimBeginMarker != -1) && ((this.m_nTrimEndMarker != -1) && (this.m_nTrimEndMarker > this.m_nTrimBeginMarker)));
        }

        private void SetCtrlsEnabled(bool bEnable)
        {
            // The progress control stays disabled while the note window is editing zoom or a quiz
            // editor form exists, even when bEnable is true.
            this.ProgCtrl.Enabled = (bEnable && !this.EditNoteWnd.IsEditingZoom()) && (this.m_frmQuizEditor == null);
            // The index form is changed only if it exists and has not been disposed.
            if ((this.m_frmInteIndex != null) && !this.m_frmInteIndex.IsDisposed)
            {
                this.m_frmInteIndex.Enabled = bEnable;
            }
            // The wait cursor shows while controls are disabled, and the default cursor returns
            // when they are enabled again.
            if (bEnable)
            {
                Cursor.Current = Cursors.Default;
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        private void PrepareFrameSegmentInfo(ref FS_FrameSegment frameSeg, ProjectFsp fsp)
        {
            // Fills one segment marked as the start of a slide that covers the whole fsp duration,
            // with source positions equal to play positions; for a duration of 90000 both ranges
            // are 0 to 90000.
            frameSeg.isBeginOfSlide = 1;
            frameSeg.pos = 0u;
            frameSeg.posEnd = Convert.ToUInt32(fsp.Duration);
            frameSeg.srcPos = frameSeg.pos;
            frameSeg.srcPosEnd = frameSeg.posEnd;
        }

        private void SetPlayList()
        {
            // Both buffers hold packed structs, and each count is the byte length divided by the
            // struct size. Element 0 is passed by reference as the start of each buffer, so
            // neither buffer may be empty.
            byte[] audioSegs = this.m_pAudioVolSegment.GetSegmentBytes(this.m_fsp1.Duration);
            byte[] frameSegs = this.m_List.PrepareFrameSegmentInfo();
            this.fsPlayer.SetPlayList(Global.SingleProjectFile, 1, ref audioSegs[0], audioSegs.Length / Marshal.SizeOf(typeof(FS_AudioSegment)), ref frameSegs[0], frameSegs.Length / Marshal.SizeOf(typeof(FS_FrameSegment)));
        }

        /// <summary>
        /// Returns true as soon as the project departs from one continuous, uncut layout. That
        /// happens when a file has a non-zero media start or a negative media end, when the checked
        /// rows do not run end to end from 0 to m_fsp1.Duration, or when a row holds more than one
        /// segment.
        /// </summary>
        private bool CheckSplit()
        {
            bool bFirstRow = true;
            bool bFoundRow = false;
            foreach (ProjectFileInfo info in this.m_fsp1.FileList)
            {
                if ((info.nMediaSrcPos != 0) || (info.nMediaSrcPosEnd < 0))
                {
                    return true;
                }
            }
            for (int i = 0; i < this.m_List.Rows(); i++)
            {
                int nNextRow;
                // Only rows with an empty URL are checked; every other row is skipped.
                if (this.m_List.GetUrl(i) == "")
                {
                    // Only the first checked row has to start at 0.
                    if (bFirstRow && (Convert.ToInt32(this.m_List.GetPos(i)) != 0))
                    {
                        return true;
                    }
                    bFirstRow = false;
                    if (!bFoundRow)
                    {
                        bFoundRow = true;
                    }
                    // Each checked row must end where the row returned by GetNextFs begins, and
                    // the last one must end at the project duration. Example: a row ending at
                    // 30000 followed by one starting at 31000 returns true.
                    nNextRow = this.m_List.GetNextFs(i);
                    if (nNextRow == -1)
                    {
                        if (Convert.ToInt32(this.m_List.GetEnd(i)) != this.m_fsp1.Duration)
                        {
                            return true;
                        }
                    }
                    else if (Convert.ToInt32(this.m_List.GetEnd(i)) != Convert.ToInt32(this.m_List.GetPos(nNextRow)))
                    {
                        return true;
                    }
                    List<int> pos = new List<int>();
                    List<bool> segl0 = new List<bool>();
                    this.m_List.GenerateSegInfo(i, segl0, pos);
                    // Two boundaries mean one segment. A cut adds more, for example
                    // 0,10000,20000,60000, which returns true.
                    if (pos.Count > 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For each project file that needs noise suppression or has a volume change in its source
        /// range, renders a new audio track and muxes it with the file's video through ffmpeg. The
        /// file entry is then pointed at the new file. A frmProgress window shows progress while
        /// the form is disabled.
        /// </summary>
        private bool DoFsAdvSaveEx()
        {
            FS_FrameSegment frameSeg = new FS_FrameSegment();
            this.PrepareFrameSegmentInfo(ref frameSeg, this.m_fsp1);
            // fibuf holds the volume segments for the whole project duration, packed as
            // FS_AudioSegment structs.
            byte[] fibuf = this.m_pAudioVolSegment.GetSegmentBytes(this.m_fsp1.Duration);
            byte[] bytes = frameSeg.getBytes();
            // The form's earlier Enabled state is saved here and restored at the end, instead of
            // always turning the form back on.
            bool enabled = Enabled;
            string title = Lang.GetResource(Name, "msgAdjVol", "Adjust volume");
            string status = Lang.GetResource(Name, "msgAdjusting", "Adjusting... (%s%%)");
            frmProgress frm = new frmProgress(title, status);
            frm.Show(this);
            Enabled = false;
            foreach (ProjectFileInfo info in this.m_fsp1.FileList)
            {
                // With suppression level 0, a file whose range plays at normal volume is left
                // untouched.
                if ((this.m_nAudioNoiseSuppressionLevel != 0) || !this.m_pAudioVolSegment.IsNormalVolume(info.nSrcPos, info.nSrcPosEnd, this.m_fsp1.Duration))
                {
                    // The rendered audio goes to a generated file in the project folder, which is
                    // deleted after muxing.
                    string audioFile = Global.GenerateFileName(Global.ProjectFolder, "internal", ".mp4");
                    string FsPath = Global.ProjectFolder + "/" + info.strFsPath;
                    FsApi.fsAudioAdvSaveEx(info.nSrcPos, info.nSrcPosEnd, FsPath, audioFile, ref fibuf[0], fibuf.Length / Marshal.SizeOf(typeof(FS_AudioSegment)), this.m_nAudioNoiseSuppressionLevel);
                    // The render is polled every 100 ms until the processed source time reaches
                    // the file's source end. DoEvents keeps the progress window responsive
                    // meanwhile.
                    for (int processedtime = FsApi.GetfsAudioAdvSaveExProcessedSrcTime(); processedtime < info.nSrcPosEnd; processedtime = FsApi.GetfsAudioAdvSaveExProcessedSrcTime())
                    {
                        // The percentage is relative to the whole project duration, not to this
                        // file. Example: 30000 processed of 120000 shows 25. The 100L makes the
                        // product a long, so large times do not overflow int.
                        int percent = (int)((processedtime * 100L) / this.m_fsp1.Duration);
                        frm.SetProgress(percent);
                        // Only the %s placeholder in the status text is replaced with the number.
                        frm.SetStatus(status.Replace("%s", percent.ToString()));
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    string out_file = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
                    // ffmpeg takes the video stream of the original file and the audio stream of
                    // the rendered file, and copies both into the new output without re-encoding.
                    string cmd = "-i \"%v\" -i \"%a\" -map 0:v -map 1:a -c copy \"%out\"";
                    cmd = cmd.Replace("%v", Global.ProjectFolder + "/" + info.strFsPath);
                    cmd = cmd.Replace("%a", audioFile);
                    cmd = cmd.Replace("%out", out_file);
                    Global.ShExecAndWait(Global.AppPath + "/ffmpeg.exe", cmd, true);
                    // Only the file name is stored, because strFsPath is read relative to the
                    // project folder above.
                    info.strFsPath = Path.GetFileName(out_file);
                    File.Delete(audioFile);
                }
            }
            this.Enabled = enabled;
            frm.Close();
            // Every path through the method returns true.
            return true;
        }

        private void lCursorSetting_Click(object sender, EventArgs e)
        {
            frmCursorSetting setting = new frmCursorSetting(this);
            setting.ShowDialog(this);
        }

        public bool IsDefaultCursor()
        {
            return this.chkDefaultCursor.Checked;
        }

        public void SetDefaultCursor(bool bDefault)
        {
            this.chkDefaultCursor.Checked = bDefault;
            // Setting Checked from code does not raise the checkbox's Click event, so the handler
            // is called directly to apply the change.
            this.chkDefaultCursor_Click(this, new EventArgs());
        }

        public void SetCursorPicture(string strCursorPath)
        {
            if (File.Exists(strCursorPath))
            {
                this.m_strCursorPicFile = strCursorPath;
                // The picture is copied over any earlier tmpCursorPic.gif in the project folder,
                // and the player loads that copy. A path that does not exist changes nothing.
                File.Copy(this.m_strCursorPicFile, Global.ProjectFolder + @"/tmpCursorPic.gif", true);
                this.fsPlayer.LoadCursorFile(Global.ProjectFolder + @"/tmpCursorPic.gif");
                this.fsPlayer.RealCursor = 0;
                this.SetToolbar();
                this.EditNoteWnd.Invalidate();
            }
        }

        public bool IsCursorYellowBG()
        {
            return this.m_bCursorYellowBG;
        }

        public bool IsCursorClickRedBorder()
        {
            return this.m_bCursorClickRedBorder;
        }

        public void SetCursorYellowBG(bool bEnable)
        {
            this.m_bCursorYellowBG = bEnable;
            // The player takes 1 or 0 instead of a bool. The toolbar and note window are then
            // refreshed to show the new setting.
            this.fsPlayer.CursorYellowBG = bEnable ? 1 : 0;
            this.SetToolbar();
            this.EditNoteWnd.Invalidate();
        }

        public void SetCursorClickRedBorder(bool bEnable)
        {
            this.m_bCursorClickRedBorder = bEnable;
            // Same steps as SetCursorYellowBG, applied to the red click border.
            this.fsPlayer.CursorRedBorder = bEnable ? 1 : 0;
            this.SetToolbar();
            this.EditNoteWnd.Invalidate();
        }

        private void ToolBar_Click(object sender, EventArgs e)
        {
            this.ToolBar.Focus();
        }

        private void m_ListView_DragDrop(object sender, DragEventArgs e)
        {
            // A negative InsertBefore means the drop has no target, and no slide moves.
            int insertBeforeSlidePos = this.m_ListView.InsertBefore;
            if (insertBeforeSlidePos >= 0)
            {
                // The playhead is saved as a position within the current slide and restored
                // through SliderPosToFsPos after the moves, so it stays at the same point in that
                // slide.
                int fsCurrPos = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.fsPlayer.GetPos());
                // Redraw stays off for all moves and is turned back on only after the last one.
                this.m_List.Redraw = false;
                List<int> listSelected = new List<int>();
                foreach (int nSelected in this.m_ListView.SelectedIndices)
                {
                    listSelected.Add(nSelected);
                }
                if (this.m_bWriteLog)
                {
                    string str = "";
                    foreach (int nSelected in listSelected)
                    {
                        if (str != "")
                        {
                            str = str + ", ";
                        }
                        str = str + nSelected.ToString();
                    }
                    this.WriteLog("m_ListView_DragDrop\tselected slide: " + str + " to insert before " + insertBeforeSlidePos.ToString());
                }
                // The first selected index is compared with the target to choose the direction of
                // the moves.
                if (insertBeforeSlidePos < listSelected[0])
                {
                    // When moving towards the start, each slide is placed at the target, which
                    // then steps on by one, so the moved slides keep their order. Example: slides
                    // 4 and 5 dropped before 1 end up at 1 and 2.
                    for (int i = 0; i < listSelected.Count; i++)
                    {
                        if (i > 0)
                        {
                            // SetGroup is called before every move except the first.
                            this.m_List.SetGroup();
                        }
                        this.m_List.Move(listSelected[i], insertBeforeSlidePos);
                        insertBeforeSlidePos++;
                    }
                }
                else
                {
                    for (int j = 0; j < listSelected.Count; j++)
                    {
                        if (j > 0)
                        {
                            this.m_List.SetGroup();
                        }
                        // When moving towards the end, each earlier move takes a slide from before
                        // the target and shifts the later selected ones back by one, hence the
                        // minus j. Example: with slides 1 and 2 dropped before 5, slide 1 moves
                        // first, and then the old slide 2 sits at index 1, which is 2 minus 1.
                        this.m_List.Move(listSelected[j] - j, insertBeforeSlidePos);
                    }
                }
                this.m_List.Redraw = true;
                this.fsSeekTo(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, fsCurrPos));
            }
        }

        /// <summary>
        /// Describes the current slide to the waveform drawer as XML. The document holds the
        /// slide's start and end, the draw area less 2 pixels in each dimension, one segment
        /// element per kept segment, and one volsegment element per volume segment with its
        /// percentage.
        /// </summary>
        private void ConfigWaveDraw()
        {

            List<bool> segl0 = new List<bool>();
            List<int> pos = new List<int>();
            this.m_List.GenerateSegInfo(this.m_List.m_nCurrIndex, segl0, pos);
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);
            Rectangle drawRect = this.ProgCtrl.GetDrawRect();
            XmlElement node = doc.CreateElement("WaveInfo");
            node.SetAttribute("start", this.m_List.GetPos(this.m_List.m_nCurrIndex));
            node.SetAttribute("end", this.m_List.GetEnd(this.m_List.m_nCurrIndex));
            node.SetAttribute("DrawWidth", (drawRect.Width - 2).ToString());
            node.SetAttribute("DrawHeight", (drawRect.Height - 2).ToString());
            doc.AppendChild(node);
            // Segments whose flag is false are left out of the XML.
            for (int i = 0; i < segl0.Count; i++)
            {
                XmlElement segElement;
                if (segl0[i])
                {
                    segElement = doc.CreateElement("segment");
                    segElement.SetAttribute("start", pos[i].ToString());
                    segElement.SetAttribute("end", pos[i + 1].ToString());
                    node.AppendChild(segElement);
                }
            }
            // Volume segments span the whole project duration and carry source positions, not
            // slide positions.
            FS_AudioSegment[] segmentInfo = this.m_pAudioVolSegment.GetSegmentInfo(this.m_fsp1.Duration);
            for (int j = 0; j < segmentInfo.Length; j++)
            {
                XmlElement volElement = doc.CreateElement("volsegment");
                volElement.SetAttribute("start", segmentInfo[j].srcPos.ToString());
                volElement.SetAttribute("end", segmentInfo[j].srcPosEnd.ToString());
                volElement.SetAttribute("vol", segmentInfo[j].volPercent.ToString());
                node.AppendChild(volElement);
            }
            // The drawer is detached from ProgCtrl while its XML is reloaded, then attached again
            // and repainted.
            this.ProgCtrl.SetWaveDraw(null);
            this.m_pWaveDraw.LoadXmlFromBuff(doc.OuterXml);
            this.ProgCtrl.SetWaveDraw(this.m_pWaveDraw);
            this.ProgCtrl.Invalidate();
        }

        /// <summary>
        /// Zooms the timeline around the playhead's slide position and redraws the markers and
        /// slider. It then swaps the buttons so that zoom out and both scroll buttons show.
        /// </summary>
        private void cmdZoomIn_Click(object sender, EventArgs e)
        {
            int fsPos = this.fsPlayer.GetPos();
            int nFocus = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, fsPos);
            this.UpdateVisibleRange(nFocus);
            this.UpdateTrimMarker();
            this.SetSliderPos(fsPos);
            this.cmdZoomIn.Visible = false;
            this.cmdZoomOut.Visible = true;
            this.cmdZoomLeft.Visible = true;
            this.cmdZoomRight.Visible = true;
        }

        private void cmdZoomOut_Click(object sender, EventArgs e)
        {
            int fsPos = this.fsPlayer.GetPos();
            // Zero for both ends of the visible range is the unzoomed state, which
            // RemoveTrimSegment detects by testing VisibleBegin < VisibleEnd.
            this.m_pWaveDraw.SetVisibleRange(0, 0);
            this.ProgCtrl.VisibleEnd = 0;
            this.ProgCtrl.VisibleBegin = 0;
            this.UpdateTrimMarker();
            this.SetSliderPos(fsPos);
            this.cmdZoomOut.Visible = false;
            this.cmdZoomIn.Visible = true;
            this.cmdZoomLeft.Visible = false;
            this.cmdZoomRight.Visible = false;
        }

        private void cmdZoomLeft_Click(object sender, EventArgs e)
        {
            // nFocus is the centre of the visible range, and fsPosition is the slider value
            // converted by SlidePercentToSlidePos.
            int nFocus = (this.ProgCtrl.VisibleBegin + this.ProgCtrl.VisibleEnd) / 2;
            int fsPosition = this.SlidePercentToSlidePos(this.ProgCtrl.value);
            // If the slider sits past the point 5000 before the visible end, the view is centred
            // 15000 before the slider; otherwise the centre moves 5000 towards the start. Example:
            // with the view at 20000 to 50000, a slider at 47000 centres on 32000, and a slider at
            // 30000 centres on 30000.
            if ((this.ProgCtrl.VisibleEnd - 5000) < fsPosition)
            {
                this.UpdateVisibleRange(fsPosition - 15000);
            }
            else
            {
                this.UpdateVisibleRange(nFocus - 5000);
            }
            this.UpdateTrimMarker();
            this.SetSliderPos(this.fsPlayer.GetPos());
        }

        private void cmdZoomRight_Click(object sender, EventArgs e)
        {
            int nFocus = (this.ProgCtrl.VisibleBegin + this.ProgCtrl.VisibleEnd) / 2;
            int fsPosition = this.SlidePercentToSlidePos(this.ProgCtrl.value);
            // Mirror of the left scroll. Example: with the view at 20000 to 50000, a slider at
            // 22000 centres on 37000, and a slider at 40000 centres on 40000.
            if ((this.ProgCtrl.VisibleBegin + 5000) > fsPosition)
            {
                this.UpdateVisibleRange(fsPosition + 15000);
            }
            else
            {
                this.UpdateVisibleRange(nFocus + 5000);
            }
            this.UpdateTrimMarker();
            this.SetSliderPos(this.fsPlayer.GetPos());
        }

        private void mnu_SpeedMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem) sender;
            // The last character of the menu text is dropped and the rest is parsed as a number,
            // which is stored times ten: "1.5x" becomes 15. The texts use a dot whatever the
            // culture.
            float fSpeed = Convert.ToSingle(item.Text.Substring(0, item.Text.Length - 1), CultureInfo.InvariantCulture);
            this.fsPlayer.Speed = (int) Math.Round(fSpeed * 10f);
            this.cmdSpeed.Text = item.Text;
        }

        private void cmdSpeed_Click(object sender, EventArgs e)
        {
            // The menu item whose text matches the speed button is checked and every other item is
            // unchecked. The menu then opens at the mouse.
            foreach (ToolStripMenuItem item in this.SpeedMenu.Items)
            {
                if (item.Text == this.cmdSpeed.Text)
                {
                    item.Checked = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
            this.SpeedMenu.Show(Cursor.Position);
        }

        /// <summary>
        /// Adding a note releases every note tool button, because null excludes none.
        /// </summary>
        private void OnNoteAdd(object sender, EventArgs e)
        {
            this.UpdateNoteList();
            this.UnCheckedOtherToolBtn(null);
        }

        private void OnNoteAddCancel(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(null);
        }

        private void OnNoteRemove(object sender, EventArgs e)
        {
            this.UpdateNoteList();
        }

        private void OnNoteSelectChange(object sender, EventArgs e)
        {
            // Selection is not synced while in theme modified mode.
            if (!this.IsEverCamThemeModifiedMode())
            {
                this.UpdateNoteSelection();
            }
        }

        /// <summary>
        /// In theme modified mode, the selected note's current state is recorded in
        /// listThemeNoteModified of the current slide's tag, matched by m_strAlias. A matching
        /// entry takes the rectangle and, when both are shapes, the text; an alias not yet recorded
        /// is added as a duplicate.
        /// </summary>
        private void OnNoteAdjusting(object sender, EventArgs e)
        {
            if (this.IsEverCamThemeModifiedMode())
            {
                CNoteObject selectedNote = this.EditNoteWnd.GetSelectedNote();
                List<CNoteObject> listThemeNoteModified = ((EditorTag) this.m_ListView.Items[this.m_List.m_nCurrIndex].Tag).listThemeNoteModified;
                if (listThemeNoteModified == null)
                {
                    listThemeNoteModified = new List<CNoteObject>();
                }
                bool bFound = false;
                foreach (CNoteObject cNoteObject in listThemeNoteModified)
                {
                    if (cNoteObject.m_strAlias == selectedNote.m_strAlias)
                    {
                        bFound = true;
                        if ((cNoteObject is CNoteShape) && (selectedNote is CNoteShape))
                        {
                            ((CNoteShape) cNoteObject).m_ntNoteText.m_strText = ((CNoteShape) selectedNote).m_ntNoteText.m_strText;
                        }
                        cNoteObject.m_rcRect = selectedNote.m_rcRect;
                        break;
                    }
                }
                if (!bFound)
                {
                    listThemeNoteModified.Add(selectedNote.Duplicate());
                }
            }
        }

        private void OnNoteAdjustFinished(object sender, EventArgs e)
        {
            // For a CNoteFsGrid note in theme location mode, the note buffer is sent again and the
            // player is set to its own current position.
            if (this.IsEverCamThemeModifiedLocationMode())
            {
                CNoteObject selectedNote = this.EditNoteWnd.GetSelectedNote();
                if (selectedNote is CNoteFsGrid)
                {
                    this.SetNoteBuffer();
                    this.fsPlayer.SetPos(this.fsPlayer.GetPos());
                }
            }
        }

        private void OnNoteFsObjEdited(object sender, EventArgs e)
        {
        }

        private void OnNoteZOrderChanged(object sender, EventArgs e)
        {
            this.UpdateNoteList();
        }

        private void EditNoteWnd_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unchecks every checked ImageButton on NoteToolPanel except btnClicked; passing null
        /// unchecks them all. Controls of other types are ignored.
        /// </summary>
        private void UnCheckedOtherToolBtn(ImageButton btnClicked)
        {
            foreach (Control control in this.NoteToolPanel.Controls)
            {
                if (((control != btnClicked) && (control is ImageButton)) && ((ImageButton) control).Checked)
                {
                    ((ImageButton) control).Checked = false;
                }
            }
        }

        /// <summary>
        /// Each tool button first releases the other buttons. Its own Checked state then picks
        /// either its add mode or Normal, and a log line names the choice.
        /// </summary>
        private void RectToolBtn_Click(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(this.RectToolBtn);
            if (this.RectToolBtn.Checked)
            {
                this.WriteLog("RectToolBtn_Click\tAddRectTool");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddRectTool);
            }
            else
            {
                this.WriteLog("RectToolBtn_Click\tNormal");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
            }
        }

        /// <summary>
        /// Same toggle as the rectangle tool, using AddTextTool.
        /// </summary>
        private void TextToolBtn_Click(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(this.TextToolBtn);
            if (this.TextToolBtn.Checked)
            {
                this.WriteLog("TextToolBtn_Click\tAddTextTool");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddTextTool);
            }
            else
            {
                this.WriteLog("TextToolBtn_Click\tNormal");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
            }
        }

        /// <summary>
        /// Same toggle, using AddTextVerticalTool.
        /// </summary>
        private void TextBoxVToolBtn_Click(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(this.TextBoxVToolBtn);
            if (this.TextBoxVToolBtn.Checked)
            {
                this.WriteLog("TextBoxVToolBtn_Click\tAddTextVerticalTool");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddTextVerticalTool);
            }
            else
            {
                this.WriteLog("TextBoxVToolBtn_Click\tNormal");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
            }
        }

        /// <summary>
        /// Same toggle, using AddLineTool.
        /// </summary>
        private void LineToolBtn_Click(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(this.LineToolBtn);
            if (this.LineToolBtn.Checked)
            {
                this.WriteLog("LineToolBtn_Click\tAddLineTool");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddLineTool);
            }
            else
            {
                this.WriteLog("LineToolBtn_Click\tNormal");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
            }
        }

        /// <summary>
        /// Same toggle, using AddArrowTool.
        /// </summary>
        private void ArrowToolBtn_Click(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(this.ArrowToolBtn);
            if (this.ArrowToolBtn.Checked)
            {
                this.WriteLog("ArrowToolBtn_Click\tAddArrowTool");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddArrowTool);
            }
            else
            {
                this.WriteLog("ArrowToolBtn_Click\tNormal");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
            }
        }

        /// <summary>
        /// Same toggle, using AddCircleTool.
        /// </summary>
        private void CircleToolBtn_Click(object sender, EventArgs e)
        {
            this.UnCheckedOtherToolBtn(this.CircleToolBtn);
            if (this.CircleToolBtn.Checked)
            {
                this.WriteLog("CircleToolBtn_Click\tAddCircleTool");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddCircleTool);
            }
            else
            {
                this.WriteLog("CircleToolBtn_Click\tNormal");
                this.EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
            }
        }
    }
}
