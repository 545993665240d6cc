/*
 * Runs the editor's toolbar commands (undo, redo, save, exit), the playback and frame-stepping
 * buttons, the progress bar's visible window and the volume and noise-suppression settings. Most
 * handlers return early while m_bSeeking is set or the player is uninitialised; fsSeekTo sets that
 * flag and disables the controls before asking the player for a new position. Saving runs in
 * stages: it stops playback, rebuilds the timeline when segments were removed and shifts notes,
 * quizzes and subtitles to match, re-renders audio if needed, and writes the project file. It then
 * zips the project over the archive, keeping a backup, and reloads the player from the result.
 * Undo, redo and save all finish by pushing notes and zoom data back into the player and reloading
 * the current slide.
 */
using NoteEditEngine;
using PowerCam;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Editor
{
    /// <summary>
    /// 影音編輯工具程式的進入點(Main Form)
    /// </summary>
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        #region interface
        /// <summary>
        /// Undoes the last list action, then rebuilds the player's note and zoom buffers from the
        /// restored state so playback matches the list.
        /// </summary>
        private void ToolbarUndo_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            WriteLog("ToolbarUndo_Click");

            // ExecStop(false) pauses in place and resets the play button; Stop then fully stops
            // the player before the list changes under it.
            ExecStop(false);
            fsPlayer.Stop();
            m_List.Undo();  // 回復 splitter (delete slide) 的動作
            SetNoteBuffer();
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());

            // A stored fs position of -1 means none was recorded, so the current index stays as
            // Undo left it; otherwise the slide containing that position is selected again.
            if (m_List.m_nFsPos != -1)
            {
                m_List.m_nCurrIndex = m_List.GetIndexByFsPos(m_List.m_nFsPos);
            }
            LoadSlide(m_List.m_nCurrIndex);
            SetToolbar();
            UpdateTotalDuration();
        }

        /// <summary>
        /// Mirrors ToolbarUndo_Click but replays the next action, with the same buffer refresh and
        /// slide reselection afterwards.
        /// </summary>
        private void ToolbarRedo_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            WriteLog("ToolbarRedo_Click");

            ExecStop(false);
            fsPlayer.Stop();
            m_List.Redo();   //回復刪除的動作
            SetNoteBuffer();
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());

            if (m_List.m_nFsPos != -1)
            {
                m_List.m_nCurrIndex = m_List.GetIndexByFsPos(m_List.m_nFsPos);
            }
            LoadSlide(m_List.m_nCurrIndex);
            SetToolbar();
            UpdateTotalDuration();
        }

        /// <summary>
        /// Writes every pending edit into the project folder, re-zips it over the single project
        /// archive and reloads the player from the result. Each early return leaves the archive
        /// untouched and re-enables the save button.
        /// </summary>
        private void ToolbarSave_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            WriteLog("===== begin save click =====");

            ExecStop(false);
            fsPlayer.Stop();

            // Cancels work on the thumbnail frame object; ReloadMedia later releases it and builds
            // a new one for the rewritten project.
            FsApi.FsFrameCancel(m_pFsFrame);

            m_pWaveDraw.ResetWaveInfo();
            // Captured before the volume segments are adjusted or reset, because it decides both
            // the audio re-render and the unused-file cleanup further down.
            bool bAudVolChanged = m_pAudioVolSegment.IsModified();

            ToolbarSave.Enabled = false;

            string strTempInteIndex = "";
            bool bChangeInteFile = false;
            // The new interactive index goes to a temp name that is not yet in use. It is moved
            // into the project folder only after the project file is saved.
            if (NeedChangeInteIndex())
            {
                do
                {
                    strTempInteIndex = Path.GetTempPath() + "inte_" + Path.GetRandomFileName();
                } while (File.Exists(strTempInteIndex));
                SaveInteIndex(strTempInteIndex);
                bChangeInteFile = true;
            }

            string strZipFile = Global.SingleProjectFile;
            string strSaveFolder = Directory.GetParent(strZipFile).FullName;
            // Scratch folder for the save; this method deletes it only on the audio-save failure
            // path.
            string strTempSaveFolder = Path.GetTempPath() + "_fs2";
            if (!Directory.Exists(strTempSaveFolder))
            {
                Directory.CreateDirectory(strTempSaveFolder);
            }

            bool bRepack = false;
            // CheckSplit reports that segments were removed, so the media must be split and
            // repacked and all timed objects remapped.
            if (CheckSplit())
            {
                bRepack = true;
                FileInfo fileInfo = new FileInfo(Global.SingleProjectFile);
                // Needs free space of three times the current archive size in the temp folder;
                // otherwise the save stops before anything is modified.
                if (!Global.CheckFreeSpace(strTempSaveFolder, fileInfo.Length * 3, false))
                {
                    ToolbarSave.Enabled = true;
                    return;
                }

                // fs_FrameSeg is the new timeline as a list of kept source spans. srcPos/srcPosEnd
                // are source positions, pos/posEnd their places in the output, and each pos starts
                // where the previous posEnd ended.
                List<FS_FrameSegment> fs_FrameSeg = new List<FS_FrameSegment>();
                for (int i = 0; i < m_List.Rows(); ++i)
                {
                    List<int> vecPos = new List<int>();
                    List<bool> vecFlag = new List<bool>();
                    // Span k runs from vecPos[k] to vecPos[k+1], so vecPos needs one more entry
                    // than vecFlag; a true flag marks a kept span.
                    m_List.GenerateSegInfo(i, vecFlag, vecPos);
                    // The slide's new start is the end of the output timeline built so far, or 0
                    // for the first kept span.
                    int nNewBeginTime = fs_FrameSeg.Count > 0 ? (int)fs_FrameSeg[fs_FrameSeg.Count - 1].posEnd : 0;
                    int nOldBeginTime = Convert.ToInt32(m_List.GetPos(i));
                    int nRemovedLen = 0;
                    for (int k = 0; k < vecFlag.Count; ++k)
                    {
                        if (vecFlag[k])
                        {
                            FS_FrameSegment fs_FrameSegement = new FS_FrameSegment();
                            // Example: kept source span 10000–25000 after an output end of 8000
                            // gets pos 8000 and posEnd 23000.
                            fs_FrameSegement.srcPos = (uint)vecPos[k];
                            fs_FrameSegement.srcPosEnd = (uint)vecPos[k + 1];
                            if (fs_FrameSeg.Count > 0)
                            {
                                fs_FrameSegement.pos = fs_FrameSeg[fs_FrameSeg.Count - 1].posEnd;
                            }
                            else
                            {
                                fs_FrameSegement.pos = 0;
                            }
                            fs_FrameSegement.posEnd = fs_FrameSegement.pos + fs_FrameSegement.srcPosEnd - fs_FrameSegement.srcPos;

                            // A kept span that starts exactly where the previous one ended in the
                            // source is merged into it rather than added. Example: previous src
                            // 0–5000 / pos 0–5000 plus src 5000–9000 becomes one entry, src 0–9000
                            // / pos 0–9000.
                            if (fs_FrameSeg.Count == 0 || fs_FrameSeg[fs_FrameSeg.Count - 1].srcPosEnd != fs_FrameSegement.srcPos)
                            {
                                fs_FrameSeg.Add(fs_FrameSegement);
                            }
                            else
                            {
                                // The entry is copied out, changed and stored back so the update
                                // reaches the list even when the element is a value type.
                                FS_FrameSegment fs_FrameSegPrev = fs_FrameSeg[fs_FrameSeg.Count - 1];
                                fs_FrameSegPrev.posEnd = fs_FrameSegement.posEnd;
                                fs_FrameSegPrev.srcPosEnd = fs_FrameSegement.srcPosEnd;
                                fs_FrameSeg[fs_FrameSeg.Count - 1] = fs_FrameSegPrev;
                            }
                        }
                        else
                        {
                            // Removed span: notes, quizzes and subtitles inside it are dropped or
                            // trimmed, and those after it move back by its length, before the
                            // slide-wide offset is applied. The span is taken less what the
                            // slide's earlier removed spans have already moved them back.
                            int nStartTime = vecPos[k] - nRemovedLen;
                            // Example: removed spans 10000–12000 and 20000–23000 in one slide. The
                            // first gives 10000–12000 and nRemovedLen 2000; the second becomes
                            // 18000–21000 and nRemovedLen 5000.
                            int nEndTime = vecPos[k + 1] - nRemovedLen;
                            nRemovedLen += nEndTime - nStartTime;

                            List<NoteEditEngine.Notes.CNoteObject> vecNote = ((EditorTag)m_ListView.Items[i].Tag).listNote;
                            NoteEditUtility.ModifyNoteForRemoveSeg(vecNote, nStartTime, nEndTime);

                            List<QuizInfo> vecQuiz = ((EditorTag)m_ListView.Items[i].Tag).listQuiz;
                            // Walks backwards so RemoveAt does not skip the next quiz. A quiz at
                            // or after the start and before the end is dropped; one at or after
                            // the end moves back by the span length.
                            for (int j = vecQuiz.Count - 1; j >= 0; --j)
                            {
                                if (nStartTime <= vecQuiz[j].m_nQuizTime && vecQuiz[j].m_nQuizTime < nEndTime)
                                    vecQuiz.RemoveAt(j);
                                else if (vecQuiz[j].m_nQuizTime >= nEndTime)
                                    vecQuiz[j].m_nQuizTime -= nEndTime - nStartTime;
                            }

                            List<SubTitleInfo> vecSub = ((EditorTag)m_ListView.Items[i].Tag).listSubTitle;
                            Helper.ModifySubTitleForRemoveSeg(vecSub, nStartTime, nEndTime);
                        }
                    }
                    // Moves everything from the slide's old start to its new one. Example: old
                    // start 30000, new start 23000 gives an offset of -7000.
                    int nOffset = nNewBeginTime - nOldBeginTime;
                    foreach (NoteEditEngine.Notes.CNoteObject note in ((EditorTag)m_ListView.Items[i].Tag).listNote)
                    {
                        note.m_nStartTime += nOffset;
                        note.m_nEndTime += nOffset;
                    }

                    foreach (QuizInfo quiz in ((EditorTag)m_ListView.Items[i].Tag).listQuiz)
                    {
                        quiz.m_nQuizTime += nOffset;
                    }

                    foreach (SubTitleInfo subtitle in ((EditorTag)m_ListView.Items[i].Tag).listSubTitle)
                    {
                        subtitle.m_nBeginTime += nOffset;
                        subtitle.m_nDrawEndTime += nOffset;
                        // An end time of -1 is left as is, so only real end times are shifted.
                        if (subtitle.m_nEndTime != -1) subtitle.m_nEndTime += nOffset;
                    }
                }
                // Zoom positions, volume segments (only when changed) and the project's own
                // positions are remapped. The volume call gets m_fsp1.Duration before
                // m_fsp1.AdjustPosForSplit runs.
                m_List.AdjustZoomPosForSplit();
                if (bAudVolChanged) m_pAudioVolSegment.AdjustPosForSplit(fs_FrameSeg, m_fsp1.Duration);
                m_fsp1.AdjustPosForSplit(fs_FrameSeg);
                // Splits the media with the project folder as both source and destination, after
                // which UpdatePos refreshes the list's slide positions.
                DoSplitVideo(m_fsp1, Global.ProjectFolder, Global.ProjectFolder);
                m_List.UpdatePos();
            }

            // A changed volume or a non-zero noise-suppression level needs the audio re-render. If
            // it fails, the scratch folder is removed and the save stops with the button enabled
            // again.
            if (bAudVolChanged || m_nAudioNoiseSuppressionLevel != 0)
            {
                bool bSaveFlag = false;
                bSaveFlag = DoFsAdvSaveEx();
                if (!bSaveFlag)
                {
                    Global.FsDeleteFolder(strTempSaveFolder);
                    ToolbarSave.Enabled = true;
                    return;
                }
            }

            // After a split or audio pass, .mp4 and .fsc files no longer named in the project's
            // file list are deleted from the project folder.
            if (bRepack || bAudVolChanged || m_nAudioNoiseSuppressionLevel != 0)
            {
                List<string> vecAvaiFile = new List<string>();
                Global.GetUsedFileName(m_fsp1.FileList, vecAvaiFile);
                Global.RemoveUnUsedFile(Global.ProjectFolder, vecAvaiFile, "*.mp4");
                Global.RemoveUnUsedFile(Global.ProjectFolder, vecAvaiFile, "*.fsc");
            }

            //save new fsp
            SaveProjectFsp();


            // The index file is moved in only now and reloaded against the project's current
            // duration.
            if (bChangeInteFile)
            {
                Global.FsMoveFile(strTempInteIndex, Global.ProjectFolder + "/inteIndex.txt", false);
                m_InteList.Load(Global.ProjectFolder + "/inteIndex.txt", m_fsp1.Duration);
            }
            // A non-empty m_strCursorPicFile means a new cursor is waiting in tmpCursorPic.gif. It
            // replaces icons/cursor.gif, is reloaded into the player, and the temp file is
            // removed.
            if (m_strCursorPicFile != "")
            {
                m_strCursorPicFile = "";
                File.Copy(Global.ProjectFolder + "/tmpCursorPic.gif", Global.ProjectFolder + "/icons/cursor.gif", true);
                fsPlayer.LoadCursorFile(Global.ProjectFolder + "/icons/cursor.gif");
                File.Delete(Global.ProjectFolder + "/tmpCursorPic.gif");
            }

            if (m_bFreeTag)
            {
                m_fsp1.SetFreeTag();
            }

            // The backup uses ".bak", or a random suffix added until the name is unused, so an old
            // backup is never overwritten.
            string strBakFile = Global.SingleProjectFile + ".bak";
            while (File.Exists(strBakFile))
            {
                strBakFile = Global.SingleProjectFile + "_" + Path.GetRandomFileName() + ".bak";
            }

            // The current archive is moved aside so the zip can be written to its path; the else
            // branch and the inner failure path move it back.
            File.Move(Global.SingleProjectFile, strBakFile);

            if (Global.ZipFolderTo(Global.ProjectFolder, Global.SingleProjectFile, true))
            {
                // An archive without index.html gets the template copied again and a second zip.
                // If that also fails, a dialog is shown and the backup is put back; the backup is
                // deleted once this branch ends.
                if (!Global.FileInZipFile(Global.SingleProjectFile, "index.html"))
                {
                    Global.FsDeleteFile(Global.SingleProjectFile);
                    Global.CopyTemplate(false);

                    if (!Global.ZipFolderTo(Global.ProjectFolder, Global.SingleProjectFile, true) || !Global.FileInZipFile(Global.SingleProjectFile, "index.html"))
                    {
                        frmZipFail dlg = new frmZipFail();
                        dlg.ShowDialog();
                        Global.FsDeleteFile(Global.SingleProjectFile);
                        Global.FsMoveFile(strBakFile, Global.SingleProjectFile, true);
                    }
                }
                Global.FsDeleteFile(strBakFile);
            }
            else
            {
                Global.FsDeleteFile(Global.SingleProjectFile);
                File.Move(strBakFile, Global.SingleProjectFile);
            }
            // Encrypts whatever archive now sits at the project path, whether newly zipped or
            // restored from the backup.
            FsApi.EncryptFsFile(Global.SingleProjectFile);
            // 清除所有操作記錄
            m_List.ActionReset();
            // 清除移除的 segment 信息
            m_List.m_RemoveSegment.Clear();

            // With the history and removed-segment records cleared, the segment info is rebuilt
            // from the saved state.
            m_List.UpdateTotalSegInfo();
            m_pWaveDraw.ResetWaveInfo();

            // The level is reset in both the field and the player, so the next save skips the
            // audio pass for it unless a level is set again.
            m_nAudioNoiseSuppressionLevel = 0;
            fsPlayer.SetAudioNoiseSuppressionLevel(m_nAudioNoiseSuppressionLevel);

            // Records the current subtitle font size, type and colours as the values of the saved
            // project.
            m_nOldSubTitleFontSize = EditNoteWnd.m_nSubTitleFontSize;
            m_OldSubTitleType = EditNoteWnd.m_SubTitleType;
            m_clrOldSubTitleFill = EditNoteWnd.m_clrFill;
            m_clrOldSubTitleBorder = EditNoteWnd.m_clrBorder;

            // Deletes the "media.fs.__" and "project.fsp.__" files from the project folder.
            Global.FsDeleteFile(Global.ProjectFolder + "/media.fs.__");
            Global.FsDeleteFile(Global.ProjectFolder + "/project.fsp.__");

            // Volume edits are now part of the media, so the segment table is reset and any open
            // volume window showing the old state is closed.
            m_pAudioVolSegment.Reset();
            if (m_frmSetVol != null)
            {
                m_frmSetVol.Close();
                m_frmSetVol = null;
            }
            // The player, thumbnails and waveform are rebuilt from the new project file before the
            // list's duration is taken from it.
            ReloadMedia();
            m_List.m_nDuration = m_fsp1.Duration;

            // Removed slides can leave the current index past the end; the last row is selected in
            // that case.
            if (m_List.m_nCurrIndex >= m_List.Rows())
            {
                m_List.SelectedRow = m_List.Rows() - 1;
            }

            // While the form is unloading, no slide is loaded.
            if (!m_bUnloading)
            {
                LoadSlide(m_List.SelectedRow);
            }

            SetToolbar();

            WriteLog("===== end save click =====");
        }

        /// <summary>
        /// Logs before the guard, so the click is recorded even when it is ignored.
        /// </summary>
        private void ToolbarExit_Click(object sender, EventArgs e)
        {
            WriteLog("ToolbarExit_Click");

            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            ExecStop(false);
            Close();
        }
        #endregion

        #region 輔助
        /// <summary>
        /// Reopens project.fsp in the player and rebuilds everything bound to the old file: the
        /// cursor, note and zoom buffers, video window settings, thumbnail frame and waveform.
        /// </summary>
        private void ReloadMedia()
        {
            // The speed is set to 10 while the file loads and restored afterwards, so any other
            // speed survives the reload.
            int nOldSpeed = fsPlayer.Speed;
            if (nOldSpeed != 10)
            {
                fsPlayer.Speed = 10;
            }

            fsPlayer.SetFile(Global.ProjectFolder + "/project.fsp");
            fsPlayer.LoadCursorFile(Global.ProjectFolder + "/icons/cursor.gif");
            SetNoteBuffer();
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());

            if (nOldSpeed != 10)
            {
                fsPlayer.Speed = nOldSpeed;
            }

            fsPlayer.SetAutoVideoWindow(IsThemePreviewMode() ? 1 : 0);
            SetVideoWindowOffset();

            FsApi.ReleaseFsFrame(m_pFsFrame);
            int nThumbnailHeight = 240;
            // Width follows the slide canvas aspect ratio at a height of 240; for a 16:9 canvas
            // that is 240 * 16 / 9 = 426 after integer division.
            int nThumbnailWidth = nThumbnailHeight * NoteEditUtility.nSlideCanvasWidth / NoteEditUtility.nSlideCanvasHeight;  // same radio as slide width and height
            m_pFsFrame = FsApi.CreateFsFrame(Global.ProjectFolder + "/project.fsp", nThumbnailWidth, nThumbnailHeight,
                                                Lang.GetResource(Name, "ThumbnailNotReady", ""));
            // The waveform is detached from the progress control before disposal, so the control
            // never holds a disposed object.
            ProgCtrl.SetWaveDraw(null);
            m_pWaveDraw.Dispose();
            m_pWaveDraw = new CFsWaveDraw(Global.ProjectFolder + "/project.fsp", ProgCtrl.Handle);
            ProgCtrl.SetWaveDraw(m_pWaveDraw);
        }

        /// <summary>
        /// On each tick, stores the current time under configure/touchTime in the registry.
        /// </summary>
        private void tmrTouchReg_Tick(object sender, EventArgs e)
        {
            FsRegistry.SaveSetting("configure", "touchTime",
                         DateTime.Now.ToString("yyyy/M/d HH:mm:ss"));
        }

        #region Play
        /// <summary>
        /// Toggles between play and pause. Pausing switches the button to play images, enables
        /// frame stepping, stops the frame timer and may scroll the visible range. Playing
        /// refreshes notes and hides the note editor.
        /// </summary>
        private void cmdPlay_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            if (fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psPlaying)
            {
                fsPlayer.Pause();

                if (IsEditMode())
                {
                    ShowEditNoteWnd();
                }

                ToolTip.SetToolTip(cmdPlay, m_strPlay);
                cmdPlay.Image = m_bmpPlay_Normal;
                cmdPlay.ImageHover = m_bmpPlay_Hover;
                cmdPlay.ImagePress = m_bmpPlay_Press;
                cmdPlay.ImageDisable = m_bmpPlay_Disable;
                cmdPlay.Invalidate();

                cmdNextFrame.Enabled = true;
                cmdPrevFrame.Enabled = true;

                TmrFrame.Enabled = false;

                int nFSPos = fsPlayer.GetPos();
                ConfigEditZoom();
                // The range is adjusted only when it is non-empty. If the paused position lies
                // outside it, the window moves 15000 in that direction.
                if (ProgCtrl.VisibleBegin < ProgCtrl.VisibleEnd)
                {
                    int nSlidePos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, nFSPos);
                    if (ProgCtrl.VisibleEnd < nSlidePos)
                    {
                        // Example: VisibleEnd 30000 and slide position 40000 call
                        // UpdateVisibleRange(45000), which shows 30000–60000 (clamped to the slide
                        // length).
                        UpdateVisibleRange(ProgCtrl.VisibleEnd + 15000);
                    }
                    else if (nSlidePos < ProgCtrl.VisibleBegin)
                    {
                        UpdateVisibleRange(Math.Max(ProgCtrl.VisibleBegin - 15000, 0));
                    }
                }

                SetPosInfo(nFSPos);
                SetToolbar();
                if (m_bWriteLog)
                {
                    WriteLog("pause\tFsPos " + nFSPos.ToString());
                }
            }
            else
            {
                if (m_bWriteLog)
                {
                    WriteLog("play\tFsPos " + fsPlayer.GetPos().ToString());
                }

                // 如果檢查後發現媒體物件停留的位置與最後編輯區間的下一個合理 frame 的位置，則不啟動媒體物件播放 frame，修正 1.從播放下一個投影片跳到現在點選的投影片 2. 另外處理最後一個投影片
                int nLastValidFSPos = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, m_nSlideLen);
                // Playback does not start when the player is within 200 of the last valid position
                // of the current slide.
                if (fsPlayer.GetPos() >= nLastValidFSPos - 200) return;

                // Notes are pushed to the player before play so it draws the current edits while
                // the editor window is hidden.
                SetNoteBuffer();

                EditNoteWnd.Visible = false;

                ToolTip.SetToolTip(cmdPlay, m_strPause);
                cmdPlay.Image = m_bmpPause_Normal;
                cmdPlay.ImageHover = m_bmpPause_Hover;
                cmdPlay.ImagePress = m_bmpPause_Press;
                cmdPlay.ImageDisable = m_bmpPause_Disable;
                cmdPlay.Invalidate();

                cmdNextFrame.Enabled = false;
                cmdPrevFrame.Enabled = false;
                cmdNext.Enabled = false;
                cmdPrev.Enabled = false;

                TmrFrame.Enabled = true;
                fsPlayer.Play();
            }
        }

        private void cmdStop_Click(object sender, EventArgs e)
        {
            WriteLog("cmdStop_Click");

            ExecStop();
        }

        // Stop
        private void ExecStop(bool bGotoStart = true)
        {
            if (m_bSeeking) return;
            if (fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psStopped && fsPlayer.GetPos() == m_List.SliderPosToFsPos(m_List.m_nCurrIndex, 0))
            {
                SetToolbar();
                return;
            }

            if (bGotoStart)
            {
                fsPlayer.Stop();
                fsSeekTo(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, 0));
            }
            else
            {
                fsPlayer.Pause();
                if (IsEditMode())
                {
                    ShowEditNoteWnd();
                }
            }

            ToolTip.SetToolTip(cmdPlay, m_strPlay);
            cmdPlay.Image = m_bmpPlay_Normal;
            cmdPlay.ImageHover = m_bmpPlay_Hover;
            cmdPlay.ImagePress = m_bmpPlay_Press;
            cmdPlay.ImageDisable = m_bmpPlay_Disable;
            cmdPlay.Invalidate();

            TmrFrame.Enabled = false;
            SetToolbar();
        }
        #endregion

        #region Browse
        /// <summary>
        /// Steps one 100-unit frame forward in source time. It pauses first, moves past invalid
        /// time with FixTimeToVaild_Next and rounds up to a multiple of 100. Example: source 12345
        /// becomes 12445 and then frame 12500, if that position is valid.
        /// </summary>
        private void cmdNextFrame_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            if (fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psPlaying) cmdPlay.PerformClick();

            if (m_bWriteLog)
            {
                WriteLog("cmdNextFrame_Click\tcurrent fs time " + fsPlayer.GetPos().ToString());
            }

            int nSrcPos = m_List.FsPosToSrcPos(fsPlayer.GetPos(), false);
            if (nSrcPos == -1) return;
            nSrcPos += 100;
            nSrcPos = m_List.FixTimeToVaild_Next(m_List.m_nCurrIndex, nSrcPos);
            if (nSrcPos == -1) return;

            // Adding 99 and removing the remainder rounds up to the next multiple of 100; an exact
            // multiple stays as it is.
            int nFramePos = nSrcPos + 100 - 1;
            nFramePos -= nFramePos % 100;
            if (nFramePos >= Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex))) return;  // already at the end of current slide

            nFramePos = m_List.SrcPosToFsPos(nFramePos, false);
            lSeek.Visible = true;  //"fsPlayer.Visible = false" will make a black screen so I change to use a label to notify the system is loading
            fsSeekTo(nFramePos);
        }

        /// <summary>
        /// Steps one frame back in the same way. Example: source 12345 becomes 12245 and rounds up
        /// to 12300. It stops if the frame falls before the slide's start.
        /// </summary>
        private void cmdPrevFrame_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            if (fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psPlaying) cmdPlay.PerformClick();

            if (m_bWriteLog)
            {
                WriteLog("cmdPrevFrame_Click\tcurrent fs time " + fsPlayer.GetPos().ToString());
            }

            int nSrcPos = m_List.FsPosToSrcPos(fsPlayer.GetPos(), false);
            if (nSrcPos == -1) return;
            nSrcPos -= 100;
            nSrcPos = m_List.FixTimeToVaild_Next(m_List.m_nCurrIndex, nSrcPos);
            if (nSrcPos == -1) return;

            int nFramePos = nSrcPos + 100 - 1;
            nFramePos -= nFramePos % 100;
            if (nFramePos < Convert.ToInt32(m_List.GetPos(m_List.m_nCurrIndex))) return;  // already at the begining of current slide

            nFramePos = m_List.SrcPosToFsPos(nFramePos, false);
            lSeek.Visible = true;  //"fsPlayer.Visible = false" will make a black screen so I change to use a label to notify the system is loading
            fsSeekTo(nFramePos);
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            // Nothing happens on the last slide; cmdPrev_Click likewise stops at index 0.
            if (m_List.m_nCurrIndex == m_List.Rows() - 1) return;

            WriteLog("cmdNext_Click\tcurrent slide " + m_List.m_nCurrIndex.ToString());

            LoadSlide(m_List.m_nCurrIndex + 1);
            SetToolbar();
        }

        private void cmdPrev_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            if (m_List.m_nCurrIndex == 0) return;

            WriteLog("cmdPrev_Click\tcurrent slide " + m_List.m_nCurrIndex.ToString());

            LoadSlide(m_List.m_nCurrIndex - 1);
            SetToolbar();
        }
        #endregion

        /// <summary>
        /// Left is enabled when the window is not at 0 and the slider is at least 5000 before its
        /// end. Right is enabled when the window is not at the slide end and the slider is at least
        /// 5000 after its start.
        /// </summary>
        private void UpdateZoomLeftRightEnable()
        {
            int nSliderPos = SlidePercentToSlidePos(ProgCtrl.value);
            cmdZoomLeft.Enabled = ProgCtrl.VisibleBegin != 0 && ProgCtrl.VisibleEnd - nSliderPos >= 5000;
            cmdZoomRight.Enabled = ProgCtrl.VisibleEnd != m_nSlideLen && nSliderPos - ProgCtrl.VisibleBegin >= 5000;
        }

        /// <summary>
        /// Shows a 30000-wide window around nSlidePos, with its start rounded to a multiple of 5000
        /// and the window moved inside 0..m_nSlideLen. Example: length 40000 and position 35000
        /// give 20000–50000, which becomes 10000–40000.
        /// </summary>
        private void UpdateVisibleRange(int nSlidePos)
        {
            int nSlideBeginPos = nSlidePos - 15000; ;
            nSlideBeginPos = (int)Math.Round(nSlideBeginPos / 5000.0) * 5000;
            int nSlideEndPos = nSlideBeginPos + 30000;
            if (nSlideBeginPos < 0)
            {
                nSlideEndPos -= nSlideBeginPos;
                nSlideBeginPos = 0;
            }
            if (nSlideEndPos > m_nSlideLen)
            {
                if (nSlideBeginPos == 0)
                {
                    nSlideEndPos = m_nSlideLen;
                }
                else
                {
                    nSlideBeginPos -= (nSlideEndPos - m_nSlideLen);
                    nSlideEndPos = m_nSlideLen;
                }
            }
            m_pWaveDraw.SetVisibleRange(nSlideBeginPos, nSlideEndPos);
            ProgCtrl.VisibleBegin = nSlideBeginPos;
            ProgCtrl.VisibleEnd = nSlideEndPos;
        }

        #region SetVol
        /// <summary>
        /// Runs the player library's audio analysis over one slide, polling every 100 ms while
        /// pumping messages. At progress 100 it reads mean and peak; a negative progress ends the
        /// loop without changing them. The analysis is stopped in either case.
        /// </summary>
        private void AnalysisAudio(int nSlide, ref int nMean, ref int nMax)
        {
            Int32 nBeginPos = Convert.ToInt32(m_List.GetPos(nSlide));
            Int32 nEndPos = Convert.ToInt32(m_List.GetEnd(nSlide));
            FsApi.fsAudioAnalysis(Global.ProjectFolder + "/project.fsp", nBeginPos, nEndPos, 0, 0);

            while (true)
            {
                Int32 nProgress = FsApi.GetfsAudioAnalysisProgress();
                if (nProgress == 100)
                {
                    FsApi.GetfsAudioAnalysisResult(ref nMean, ref nMax);
                    break;
                }
                else if (nProgress < 0)
                {
                    break;
                }

                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }

            FsApi.StopfsAudioAnalysis();
        }

        /// <summary>
        /// Closes any open volume window, then shows the volume dialog. m_nApplyVol of -1 asks for
        /// automatic levelling from analysis; any other value is a percentage of the current
        /// volume.
        /// </summary>
        private void cmdSetVol_Click(object sender, EventArgs e)
        {
            if (m_frmSetVol != null && !m_frmSetVol.IsDisposed)
            {
                m_frmSetVol.Close();
                m_frmSetVol = null;
            }
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;

            if (fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psPlaying) cmdPlay.PerformClick();

            int nCurSlidePos = Convert.ToInt32(m_List.GetPos(m_List.m_nCurrIndex));
            int nCurSlideEnd = Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex));
            frmSetVol2 dlg = new frmSetVol2();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.m_nApplyVol == -1)
                {
                    // The form is disabled and the zoom windows hidden while analysis runs; both
                    // are restored afterwards.
                    this.Enabled = false;
                    bool bZoom = (m_frmEditZoom != null && m_frmEditZoom.Visible);
                    bool bAddZoom = (m_frmAddZoom != null && m_frmAddZoom.Visible);
                    if (bZoom) m_frmEditZoom.Visible = false;
                    if (bAddZoom) m_frmAddZoom.Visible = false;

                    frmStatus dlgStatus = new frmStatus(Lang.GetResource(Name, "msgAnalysisAudio", ""));
                    dlgStatus.Show(this);
                    dlgStatus.Refresh();

                    string strMessage = "";
                    if (dlg.m_bApplyAll)
                    {
                        List<int> vecAvg = new List<int>();
                        // First pass: the shared mean target starts at 1980. When a slide's peak
                        // scaled by target/mean would pass 32768, the target drops to
                        // 32768*mean/max, but not below 990. Example: mean 1000, max 20000 gives
                        // ratio 198% and peak 39600, so the target becomes 1638.
                        const int nSrcMeanTarget = 1980, nSrcMaxAllow = 32768, nMeanFloor = 990;
                        int nNewMeanTarget = nSrcMeanTarget;
                        int nMean = 0, nMax = 0;
                        for (int i = 0; i < m_List.Rows(); ++i)
                        {
                            nMean = 0;
                            nMax = 0;
                            AnalysisAudio(i, ref nMean, ref nMax);
                            vecAvg.Add(nMean);

                            if (nMean > 0)
                            {
                                int nRatio = nNewMeanTarget * 100 / nMean;
                                int nNewMax = nMax * nRatio / 100;
                                if (nNewMax > nSrcMaxAllow)
                                {
                                    int nMin = nSrcMaxAllow * nMean / nMax;
                                    nMin = Math.Max(nMeanFloor, nMin);
                                    nNewMeanTarget = Math.Min(nNewMeanTarget, nMin);
                                }
                            }
                        }

                        // Second pass applies the shared target to each slide as a percent gain.
                        // Example: target 1638 and mean 800 give 204. Slides with a mean under a
                        // tenth of the target are left alone; a mean of 0 adds a failure line
                        // naming the 1-based slide.
                        for (int i = 0; i < m_List.Rows(); ++i)
                        {
                            int nSrcMean = vecAvg[i];
                            if (nSrcMean > 0)
                            {
                                int nSegVol = nNewMeanTarget * 100 / nSrcMean;
                                int nSegStart = Convert.ToInt32(m_List.GetPos(i));
                                int nSegEnd = Convert.ToInt32(m_List.GetEnd(i));
                                if (nSrcMean >= nNewMeanTarget / 10)
                                    m_pAudioVolSegment.SetSegmentVol(nSegStart, nSegEnd, nSegVol);
                            }
                            else
                            {
                                if (strMessage.Length > 0) strMessage += "\n";
                                strMessage += Lang.GetResource(Name, "msgAnalysisAudioFail", "").Replace("%s", (i + 1).ToString());
                            }
                        }
                    }
                    else
                    {
                        // The same rule for the current slide alone, with the constants multiplied
                        // by 100. If the peak would clip, the gain is the larger of the clip and
                        // floor ratios. Example: mean 1000, max 20000 gives 198, clipping gives
                        // 163, the floor 99, so 163.
                        int nMean = 0, nMax = 0;
                        AnalysisAudio(m_List.m_nCurrIndex, ref nMean, ref nMax);
                        if (nMean > 0)
                        {
                            int nRatio = 198000 / nMean;
                            int nNewMax = nMax * nRatio / 100;
                            if (nNewMax > 32768)
                            {
                                int nClipRatio = 3276800 / nMax;
                                int nFloorRatio = 99000 / nMean;
                                nRatio = Math.Max(nClipRatio, nFloorRatio);
                            }
                            if (nMean >= 198)
                                m_pAudioVolSegment.SetSegmentVol(nCurSlidePos, nCurSlideEnd, nRatio);
                        }
                        else
                        {
                            strMessage = Lang.GetResource(Name, "msgAnalysisAudioFail", "").Replace("%s", (m_List.m_nCurrIndex + 1).ToString());
                        }
                    }

                    if (bZoom) m_frmEditZoom.Visible = true;
                    if (bAddZoom) m_frmAddZoom.Visible = true;

                    this.Enabled = true;
                    dlgStatus.Close();
                    if (strMessage.Length > 0) MessageBox.Show(strMessage);
                }
                else
                {
                    // The dialog value scales the slide's present volume: current 120 and input 50
                    // give 60. Apply-all also passes the old volume to SetWholeVol.
                    int nOldVol = m_pAudioVolSegment.GetSegmentVol(nCurSlidePos, nCurSlideEnd);
                    if (dlg.m_bApplyAll)
                        m_pAudioVolSegment.SetWholeVol(dlg.m_nApplyVol * nOldVol / 100, nCurSlidePos, nCurSlideEnd, nOldVol);
                    else
                        m_pAudioVolSegment.SetSegmentVol(nCurSlidePos, nCurSlideEnd, dlg.m_nApplyVol * nOldVol / 100);
                }
                // The waveform is redrawn and the player re-sought to its own position so the new
                // volumes take effect.
                ConfigWaveDraw();
                m_pWaveDraw.SetVisibleRange(ProgCtrl.VisibleBegin, ProgCtrl.VisibleEnd);
                fsSeekTo(fsPlayer.GetPos());
            }
        }

        /// <summary>
        /// Applies the chosen noise-suppression level to the player and keeps it for the next save;
        /// setting the position again refreshes output at once.
        /// </summary>
        private void cmdSetNSLevel_Click(object sender, EventArgs e)
        {
            frmSetNSLevel dlg = new frmSetNSLevel();
            dlg.m_nAudioNSLevel = m_nAudioNoiseSuppressionLevel;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                if (m_bWriteLog)
                {
                    WriteLog("cmdSetNSLevel_Click\tlevel:" + dlg.m_nAudioNSLevel.ToString());
                }

                fsPlayer.SetAudioNoiseSuppressionLevel(dlg.m_nAudioNSLevel);
                m_nAudioNoiseSuppressionLevel = dlg.m_nAudioNSLevel;
                fsPlayer.SetPos(fsPlayer.GetPos());
            }
        }

        // --- 音量設定事件 -----
        private void frmSetVol_OnSetVol(object sender, SetVolEventArgs e)
        {
            // Applies a volume change from the volume window: pauses if playing, updates the
            // segment table, re-seeks, waits until the seek ends, then resumes or asks the window
            // to close.
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psUnInit) return;
            if (m_bWriteLog)
            {
                WriteLog("frmSetVol_OnSetVol\te.ApplyAll " + e.ApplyAll.ToString() + " e.Vol " + e.Vol.ToString());
            }
            bool bPlay = false;
            if (fsPlayer.PlayState == (int)PLAYERLib_x64.PlayState.psPlaying)
            {
                cmdPlay.PerformClick();
                bPlay = true;
            }

            int nCurSlidePos = Convert.ToInt32(m_List.GetPos(m_List.m_nCurrIndex));
            int nCurSlideEnd = Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex));
            if (e.ApplyAll)
            {
                m_pAudioVolSegment.SetWholeVol(e.Vol, nCurSlidePos, nCurSlideEnd, e.InitVol);
            }
            else
            {
                m_pAudioVolSegment.SetSegmentVol(nCurSlidePos, nCurSlideEnd, e.Vol);
            }
            ConfigWaveDraw();
            m_pWaveDraw.SetVisibleRange(ProgCtrl.VisibleBegin, ProgCtrl.VisibleEnd);
            fsSeekTo(fsPlayer.GetPos());
            // Pumps messages until m_bSeeking drops, so playback resumes only after the player has
            // reached the new position.
            while (m_bSeeking)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            if (bPlay)
            {
                cmdPlay.PerformClick();
            }
            else
            {
                e.bWantCloseForm = true;
            }
            e.bHandled = true;
        }

        #endregion


        /// <summary>
        /// Starts a seek, ignored while one is running or for a negative position. The flag and
        /// disabled controls block the other handlers until it ends. Slide index, slide length
        /// without removed segments, progress bar and playlist are updated before the player is
        /// moved.
        /// </summary>
        public void fsSeekTo(int nPos)
        {
            if (m_bSeeking || nPos < 0) return;

            SetCtrlsEnabled(false);
            lSeek.Visible = true;
            m_bSeeking = true;

            m_List.m_nCurrIndex = m_List.GetIndexByFsPos(nPos);
            m_nSlideLen = m_List.GetRemoveSegLen(m_List.m_nCurrIndex);
            ProgCtrl.SetTotalDuration(m_nSlideLen);
            SetSliderPos(nPos);
            SetPlayList();

            fsPlayer.SetPos(nPos);
        }
        #endregion
    }
}
