/*
 * Implements the editor form's toolbar actions on the slide list held in m_List. These actions
 * remove or delete rows and carry their notes, quizzes, subtitles and zoom points along, move
 * rows, and indent titles with a "..." prefix. The file also converts or normalizes imported video
 * behind a polled progress window, switches the right-hand panels, and applies themes and teacher
 * chroma keys to selected rows. Most handlers do nothing while seeking or while the player is in
 * the executing state. Otherwise they stop playback, collect the selected row indices, change each
 * row and call m_List.SetGroup before every change after the first. They then refresh through
 * SetNoteBuffer, SetToolbar or fsPlayer.SetPos(fsPlayer.GetPos()).
 */
namespace Editor
{
    using BasicUtility;
    using NoteEditEngine;
    using NoteEditEngine.Notes;
    using NoteEditEngine.Tab;
    using PowerCam;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public partial class frmEditor : Form, IUndoMgr, IProjectOp, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Removes (op "remove") or deletes (op "delete") every selected row. For "remove", each
        /// selected positioned row must first pass a check against its previous row, and any
        /// failure returns before the list is touched. The surviving previous row takes copies of
        /// the removed row's notes, quizzes and subtitles. For "delete", zoom points inside the
        /// row's time span are dropped. Afterwards the selection moves near the last processed row.
        /// </summary>
        private void RemoveRow(string op = "remove")
        {
            // nPositioned counts every row with a real position, and nSelectedPositioned counts the
            // selected ones among them. A position of "-1" marks a row that is not counted here.
            int nPositioned = 0;
            int nSelectedPositioned = 0;
            List<int> listSelected = new List<int>();
            // Scans from the bottom so listSelected is in descending order. Processing higher rows
            // first keeps the lower selected indices valid; for example, with rows 2 and 5
            // selected the list is [5, 2], and removing 5 leaves row 2 where it was.
            for (int i = this.m_List.Rows() - 1; i >= 0; i--)
            {
                if (this.m_List.Selected(i))
                {
                    listSelected.Add(i);
                    if (this.m_List.GetPos(i) != "-1")
                    {
                        nSelectedPositioned++;
                    }
                }
                if (this.m_List.GetPos(i) != "-1")
                {
                    nPositioned++;
                }
            }
            // Refuses when the selection covers every positioned row. For example, positions 0,
            // "-1", 100 with rows 0 and 2 selected give 2 == 2. With no positioned rows at all,
            // both counts are zero and the message also shows.
            if (nPositioned == nSelectedPositioned)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgDeleteAll", ""));
            }
            else
            {
                // The whole selection is validated before any row changes, so a failed check
                // leaves the list untouched.
                if ((op == "remove") && (listSelected.Count >= 1))
                {
                    foreach (int nSelected in listSelected)
                    {
                        if (this.m_List.GetPos(nSelected) != "-1")
                        {
                            // A result of -1 from GetPrevFs stops the whole removal with the
                            // first-row message.
                            int nPrevRow = this.m_List.GetPrevFs(nSelected);
                            if (nPrevRow == -1)
                            {
                                MessageBox.Show(Lang.GetResource(base.Name, "msgRemoveFirstRow", ""));
                                return;
                            }
                            // The previous row's end must equal this row's position as strings.
                            // For example, an end of "3000" against a position of "3000" passes,
                            // while "2990" against "3000" shows the message and returns.
                            if (this.m_List.GetEnd(nPrevRow) != this.m_List.GetPos(nSelected))
                            {
                                MessageBox.Show(Lang.GetResource(base.Name, "msgRemoveSave", ""));
                                return;
                            }
                        }
                    }
                }
                // Read before any change so the zoom buffer is re-exported at the end even if the
                // deletes empty the zoom list.
                bool bHadZoom = this.m_List.m_listZoomPosInfo.Count > 0;
                // Redraw stays off for the whole batch and is turned back on once after it.
                this.m_List.Redraw = false;
                int nRow = 0;
                for (int j = 0; j < listSelected.Count; j++)
                {
                    if (j > 0)
                    {
                        this.m_List.SetGroup();
                    }
                    nRow = listSelected[j];
                    if (op == "remove")
                    {
                        // The row's note, quiz and subtitle lists are read before Remove, since
                        // the row is gone afterwards. Because rows go in descending order, content
                        // cascades upward. With rows 2 and 3 selected, row 3's items move into row
                        // 2, then row 2's items, including those from row 3, move into row 1.
                        List<CNoteObject> note = this.m_List.GetNote(nRow);
                        List<QuizInfo> quiz = this.m_List.GetQuiz(nRow);
                        List<SubTitleInfo> subTitle = this.m_List.GetSubTitle(nRow);
                        this.m_List.Remove(nRow, "remove");
                        // Row 0 has no row before it, so its notes, quizzes and subtitles are not
                        // carried anywhere.
                        if (((note != null) && (note.Count > 0)) && (nRow > 0))
                        {
                            this.m_List.SetGroup();
                            // CheckInNote is called on the receiving row before its note list is
                            // changed in place. The notes are then appended as Duplicate copies,
                            // not shared objects.
                            this.m_List.CheckInNote(nRow - 1, -1);
                            List<CNoteObject> listPrevNote = this.m_List.GetNote(nRow - 1);
                            foreach (CNoteObject noteObj in note)
                            {
                                listPrevNote.Add(noteObj.Duplicate());
                            }
                        }
                        if (((quiz != null) && (quiz.Count > 0)) && (nRow > 0))
                        {
                            this.m_List.SetGroup();
                            // Same pattern as notes: check in the receiving row first, then append
                            // copies made with the QuizInfo copy constructor.
                            this.m_List.CheckInQuiz(nRow - 1, -1);
                            List<QuizInfo> listPrevQuiz = this.m_List.GetQuiz(nRow - 1);
                            foreach (QuizInfo quizInfo in quiz)
                            {
                                listPrevQuiz.Add(new QuizInfo(quizInfo));
                            }
                        }
                        if (((subTitle != null) && (subTitle.Count > 0)) && (nRow > 0))
                        {
                            this.m_List.SetGroup();
                            this.m_List.CheckInSubTitle(nRow - 1, -1);
                            List<SubTitleInfo> listPrevSubTitle = this.m_List.GetSubTitle(nRow - 1);
                            foreach (SubTitleInfo subTitleInfo in subTitle)
                            {
                                listPrevSubTitle.Add(new SubTitleInfo(subTitleInfo));
                            }
                            // After subtitles are merged, the previous row's subtitle draw end
                            // time is recomputed.
                            this.UpdateSlideSubTitleDrawEndTime(nRow - 1);
                        }
                        else if (nRow > 0)
                        {
                            List<SubTitleInfo> listPrevSubTitle = this.m_List.GetSubTitle(nRow - 1);
                            if ((listPrevSubTitle != null) && (listPrevSubTitle.Count > 0))
                            {
                                this.m_List.SetGroup();
                                this.m_List.CheckInSubTitle(nRow - 1, -1);
                                this.UpdateSlideSubTitleDrawEndTime(nRow - 1);
                            }
                        }
                    }
                    if (op == "delete")
                    {
                        // Both times are parsed before Delete because the row data is gone
                        // afterwards; a "-1" position parses to -1.
                        int nDelBegin = Convert.ToInt32(this.m_List.GetPos(nRow));
                        int nDelEnd = Convert.ToInt32(this.m_List.GetEnd(nRow));
                        this.m_List.Delete(nRow);
                        List<ZoomPosInfo> listZoomInRange = new List<ZoomPosInfo>();
                        // Matching zoom points go into a separate list and are removed after the
                        // scan, since removing inside the foreach over the same list would throw.
                        // The range is half-open: with a begin of 1000 and an end of 3000, points
                        // at 1000 and 2999 go and a point at 3000 stays.
                        foreach (ZoomPosInfo zoomInfo in this.m_List.m_listZoomPosInfo)
                        {
                            if ((nDelBegin <= zoomInfo.nTime) && (zoomInfo.nTime < nDelEnd))
                            {
                                listZoomInRange.Add(zoomInfo);
                            }
                        }
                        if (listZoomInRange.Count > 0)
                        {
                            this.m_List.SetGroup();
                            this.m_List.CheckInZoom(-1);
                            foreach (ZoomPosInfo zoomInRange in listZoomInRange)
                            {
                                this.m_List.m_listZoomPosInfo.Remove(zoomInRange);
                            }
                        }
                    }
                }
                this.m_List.Redraw = true;
                // nRow holds the last processed row, which is the lowest selected index. With
                // "remove" the selection goes to the row above it, so [5, 2] selects row 1. With
                // "delete" it stays at that index. Both are then clamped into range.
                if (op == "remove")
                {
                    nRow--;
                }
                if (nRow >= this.m_List.Rows())
                {
                    nRow = this.m_List.Rows() - 1;
                }
                // An empty list makes Rows() - 1 equal -1, so the index is lifted back to 0.
                if (nRow < 0)
                {
                    nRow = 0;
                }
                // Only when zoom points existed before: the player is stopped and the current zoom
                // list is re-exported into the player's zoom buffer.
                if (bHadZoom)
                {
                    this.fsPlayer.Stop();
                    this.fsPlayer.SetZoomBuffer(this.ExportZoomPosXmlBuff());
                }
                this.m_List.SelectedRow = nRow;
            }
        }

        private void ToolbarEdit_Click(object sender, EventArgs e)
        {
            // Ignored while seeking or while the player is in the executing state.
            if (!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayStateExecuting))
            {
                if (this.m_bWriteLog)
                {
                    this.WriteLog("ToolbarEdit_Click\tslide " + this.m_List.m_nCurrIndex.ToString());
                }
                this.ExecStop(false);
                // Rows whose URL contains "fs_attach.html" are not put into label editing. The
                // m_List row index is used directly as the m_ListView item index.
                if (this.m_List.GetUrl(this.m_List.SelectedRow).IndexOf("fs_attach.html") < 0)
                {
                    this.m_ListView.Items[this.m_List.SelectedRow].BeginEdit();
                }
            }
        }

        private void ToolbarUp_Click(object sender, EventArgs e)
        {
            if (!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayStateExecuting))
            {
                // Selected rows are gathered in ascending order. Row 2 then moves to 1 before row
                // 3 moves to 2, so neighbouring selected rows keep their order.
                this.ExecStop(false);
                List<int> list = new List<int>();
                for (int i = 0; i < this.m_List.Rows(); i++)
                {
                    if (this.m_List.Selected(i))
                    {
                        list.Add(i);
                    }
                }
                // The log lists the m_ListView selected indices, not the m_List selection gathered
                // above.
                if (this.m_bWriteLog)
                {
                    string str = "";
                    foreach (int nSelected in this.m_ListView.SelectedIndices)
                    {
                        if (str != "")
                        {
                            str = str + ", ";
                        }
                        str = str + nSelected.ToString();
                    }
                    this.WriteLog("ToolbarUp_Click\tselected slide: " + str);
                }
                // The play head is converted to a position inside the current slide before the
                // moves. After them it is converted back for m_nCurrIndex and sought, so playback
                // keeps the same offset within the slide.
                int fsPos = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.fsPlayer.GetPos());
                this.m_List.Redraw = false;
                for (int j = 0; j < list.Count; j++)
                {
                    if (j > 0)
                    {
                        this.m_List.SetGroup();
                    }
                    this.m_List.MoveUp(list[j]);
                }
                this.m_List.Redraw = true;
                this.fsSeekTo(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, fsPos));
            }
        }

        private void ToolbarDown_Click(object sender, EventArgs e)
        {
            if (!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayStateExecuting))
            {
                this.ExecStop(false);
                List<int> list = new List<int>();
                // Gathered bottom-up, the reverse of moving up: with rows 2 and 3 selected, row 3
                // moves to 4 before row 2 moves to 3.
                for (int i = this.m_List.Rows() - 1; i >= 0; i--)
                {
                    if (this.m_List.Selected(i))
                    {
                        list.Add(i);
                    }
                }
                if (this.m_bWriteLog)
                {
                    string str = "";
                    foreach (int nSelected in this.m_ListView.SelectedIndices)
                    {
                        if (str != "")
                        {
                            str = str + ", ";
                        }
                        str = str + nSelected.ToString();
                    }
                    this.WriteLog("ToolbarDown_Click\tselected slide: " + str);
                }
                // Same slide-relative position round trip as moving up, so the play head follows
                // the current slide to its new place.
                int fsPos = this.m_List.FsPosToSlidePos(this.m_List.m_nCurrIndex, this.fsPlayer.GetPos());
                this.m_List.Redraw = false;
                for (int j = 0; j < list.Count; j++)
                {
                    if (j > 0)
                    {
                        this.m_List.SetGroup();
                    }
                    this.m_List.MoveDown(list[j]);
                }
                this.m_List.Redraw = true;
                this.fsSeekTo(this.m_List.SliderPosToFsPos(this.m_List.m_nCurrIndex, fsPos));
            }
        }

        private void ToolbarLeft_Click(object sender, EventArgs e)
        {
            this.WriteLog("ToolbarLeft_Click");
            if (!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayStateExecuting))
            {
                this.ExecStop(false);
                // bChanged tracks whether any title changed yet, so SetGroup is called only before
                // the second and later real changes, not before skipped rows.
                bool bChanged = false;
                this.m_List.Redraw = false;
                for (int i = 0; i < this.m_List.Rows(); i++)
                {
                    if (this.m_List.Selected(i))
                    {
                        string str = this.m_List.GetTitle(i);
                        // Strips one leading "..." from a selected title. For example,
                        // "......Intro" becomes "...Intro", and "Intro" is left alone.
                        if ((str.Length >= 3) && (str.Substring(0, 3) == "..."))
                        {
                            if (bChanged)
                            {
                                this.m_List.SetGroup();
                            }
                            this.m_List.SetTitle(i, str.Substring(3), false);
                            bChanged = true;
                        }
                    }
                }
                this.m_List.Redraw = true;
                this.SetToolbar();
            }
        }

        private void ToolbarRight_Click(object sender, EventArgs e)
        {
            this.WriteLog("ToolbarRight_Click");
            if (!this.m_bSeeking && (this.fsPlayer.PlayState != FsPlayStateExecuting))
            {
                this.ExecStop(false);
                bool bChanged = false;
                this.m_List.Redraw = false;
                for (int i = 0; i < this.m_List.Rows(); i++)
                {
                    if (this.m_List.Selected(i))
                    {
                        string str = this.m_List.GetTitle(i);
                        // Adds "..." only to titles that do not already start with it. "Intro"
                        // becomes "...Intro", while "...Intro" is unchanged, so repeated clicks
                        // never add a second level.
                        if ((str.Length < 3) || (str.Substring(0, 3) != "..."))
                        {
                            if (bChanged)
                            {
                                this.m_List.SetGroup();
                            }
                            this.m_List.SetTitle(i, "..." + str, false);
                            bChanged = true;
                        }
                    }
                }
                this.m_List.Redraw = true;
                this.SetToolbar();
            }
        }

        private string ConvertVideoToFs(string strVideoFile)
        {
            // Converts a video file into the project's media.fs in three polled stages. Frames are
            // encoded to media.fsv, the audio is extracted with ffmpeg and encoded to media.fsa,
            // and the two are merged. The method returns the media.fs path, or "" when the video
            // is rejected.
            CVideoInfo info = new CVideoInfo();
            if (!info.GetInfo(strVideoFile, true))
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgVideoFormatNotSupported", ""));
                return "";
            }
            // Rejects frames above 0xa00000 (10,485,760) pixels. For example, 3840x2160 is
            // 8,294,400 and passes, while 4096x2600 is 10,649,600 and is rejected.
            if ((info.Width * info.Height) > 0xa00000)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgNotSupportHighRes", ""));
                return "";
            }
            if (info.Rotate != 0)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgNotSupportRotate", ""));
                return "";
            }
            // Videos over 600 seconds only trigger a notice; conversion still goes ahead.
            if (info.DurationInSec > 600)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgConvertNeedTime", ""));
            }
            string strTitle = Lang.GetResource(base.Name, "msgConvertVideoToFs", "");
            string strEncodeFrame = Lang.GetResource(base.Name, "msgEncodeFrame", "");
            string strEncodeAudio = Lang.GetResource(base.Name, "msgEncodeAudio", "");
            string strMergeAV = Lang.GetResource(base.Name, "msgMergeAV", "");
            int percent = 0;
            frmProgress progress = new frmProgress(strTitle + " - " + strEncodeFrame, strEncodeFrame + percent.ToString() + " %");
            progress.SetProgress(0);
            progress.Show(this);
            // Any earlier media.fsv is deleted before the import writes a new one.
            string fileName = Global.ProjectFolder + "/media.fsv";
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            int nHeight = info.Height;
            int nWidth = info.Width;
            // With a display ratio present, the width is recomputed from the height. For example,
            // a height of 480 at 16:9 gives 480 * 16 / 9 = 853.33, which rounds to 853.
            if ((info.DisplayRatioH > 0) && (info.DisplayRatioW > 0))
            {
                nWidth = (int) Math.Round((((float) nHeight) * ((float) info.DisplayRatioW)) / ((float) info.DisplayRatioH));
            }
            // Both sides are trimmed down to multiples of 4: 853 becomes 852, and 480 stays 480.
            nHeight -= nHeight % 4;
            nWidth -= nWidth % 4;
            FsApi.fsImportVideo(strVideoFile, Global.AppPath, fileName, nWidth, nHeight, info.DurationInSec);
            // Polls the import every 100 ms and pumps UI messages so the progress window repaints.
            // The loop ends only when the reported percent reaches 100.
            while (percent < 100)
            {
                percent = FsApi.GetImportVideoProgress();
                progress.SetProgress(percent);
                progress.SetStatus(strEncodeFrame + percent.ToString() + " %");
                Application.DoEvents();
                Thread.Sleep(100);
            }
            string path = Global.ProjectFolder + "/media.wav";
            string strFsaFile = Global.ProjectFolder + "/media.fsa";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (File.Exists(strFsaFile))
            {
                File.Delete(strFsaFile);
            }
            // ffmpeg writes a 32000 Hz, mono, signed 16-bit WAV next to the project, and the call
            // waits for it to finish.
            Global.ShExecAndWait(Global.AppPath + "/ffmpeg.exe", "-i \"" + strVideoFile + "\" -ar 32000 -ac 1 -sample_fmt s16 \"" + path + "\"", true);
            progress.Text = strTitle + " - " + strEncodeAudio;
            percent = 0;
            progress.SetProgress(0);
            progress.SetStatus(strEncodeAudio + percent.ToString() + " %");
            // The encoded length is rounded up to a multiple of 100 before the audio import. For
            // example, 12345 becomes 12400, while 12300 is unchanged.
            int fsLength = FsApi.GetLength(fileName);
            if ((fsLength % 100) != 0)
            {
                fsLength += 100 - (fsLength % 100);
            }
            // The same bitrate is set for the wave import and passed to the merge.
            int audioBitrate = Global.Fsp.GetAudioBitrate();
            FsApi.fsSetAudioBitrate(audioBitrate);
            FsApi.fsImportWave(path, strFsaFile, fsLength);
            while (percent < 100)
            {
                percent = FsApi.GetImportProgress();
                progress.SetProgress(percent);
                progress.SetStatus(strEncodeAudio + percent.ToString() + " %");
                Application.DoEvents();
                Thread.Sleep(100);
            }
            string strFsFile = Global.ProjectFolder + "/media.fs";
            if (File.Exists(strFsFile))
            {
                File.Delete(strFsFile);
            }
            progress.Text = strTitle + " - " + strMergeAV;
            progress.SetProgress(0);
            progress.SetStatus(strMergeAV + percent.ToString() + " %");
            percent = 0;
            FsApi.fsMergeAVFile(fileName, strFsaFile, strFsFile, audioBitrate);
            while (percent < 100)
            {
                percent = FsApi.GetMergeAVProgress();
                progress.SetProgress(percent);
                progress.SetStatus(strMergeAV + percent.ToString() + " %");
                Application.DoEvents();
                Thread.Sleep(100);
            }
            // The intermediate video, wave and audio files are deleted after the merge; only
            // media.fs is kept.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (File.Exists(strFsaFile))
            {
                File.Delete(strFsaFile);
            }
            progress.Close();
            progress.Dispose();
            progress = null;
            return strFsFile;
        }

        /// <summary>
        /// Thread entry point used by NormalizeVideo. It reads m_NormalizeVideoInfo and
        /// m_strNormalizeVideoPath, so both must be set before the thread starts.
        /// </summary>
        private void DoNormalizeVideo()
        {
            this.m_NormalizeVideoInfo.NormalizeVideo(this.m_strNormalizeVideoPath);
        }

        /// <summary>
        /// Produces an .mp4 copy of the video in the project folder and returns its path, or ""
        /// when the video is rejected. The out values are zero on rejection; otherwise they hold
        /// the source width, height and duration in milliseconds, with no display-ratio adjustment.
        /// </summary>
        private string NormalizeVideo(string strVideoFile, out int nVideoWidth, out int nVideoHeight, out int nVideoDuration)
        {
            nVideoWidth = 0;
            nVideoHeight = 0;
            nVideoDuration = 0;
            CVideoInfo info = new CVideoInfo();
            if (!info.GetInfo(strVideoFile, true))
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgVideoFormatNotSupported", ""));
                return "";
            }
            if ((info.Width * info.Height) > 0xa00000)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgNotSupportHighRes", ""));
                return "";
            }
            if (info.Rotate != 0)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgNotSupportRotate", ""));
                return "";
            }
            nVideoWidth = info.Width;
            nVideoHeight = info.Height;
            nVideoDuration = info.DurationInMs;
            string targetFileName = Global.GenerateFileName(Global.ProjectFolder, "Fs", ".mp4");
            // A supported format is copied unchanged and returned at once, with no thread and no
            // progress window.
            if (info.IsSupportedFormat())
            {
                File.Copy(strVideoFile, targetFileName);
                return targetFileName;
            }
            if (info.DurationInSec > 600)
            {
                MessageBox.Show(Lang.GetResource(base.Name, "msgConvertNeedTime", ""));
            }
            string resource = Lang.GetResource(base.Name, "msgConvertVideoToFs", "");
            int percent = 0;
            frmProgress progress = new frmProgress(resource, resource + " " + percent.ToString() + "%");
            progress.SetProgress(0);
            progress.Show(this);
            // The info object and target path are handed to DoNormalizeVideo through fields set
            // before Start. They are cleared after the thread ends.
            this.m_NormalizeVideoInfo = info;
            this.m_strNormalizeVideoPath = targetFileName;
            this.m_thNormalizeVideo = new Thread(new ThreadStart(this.DoNormalizeVideo));
            this.m_thNormalizeVideo.Start();
            // Polls until the worker thread exits. GetNormalizeVideoProgress is scaled by 100, so
            // 0.42 shows as 42 %.
            while (this.m_thNormalizeVideo.IsAlive)
            {
                percent = (int) (info.GetNormalizeVideoProgress() * 100f);
                progress.SetProgress(percent);
                progress.SetStatus(resource + " " + percent.ToString() + " %");
                Application.DoEvents();
                Thread.Sleep(100);
            }
            progress.Close();
            progress.Dispose();
            progress = null;
            this.m_NormalizeVideoInfo = null;
            this.m_thNormalizeVideo = null;
            return targetFileName;
        }

        private void ToolbarNoteList_Click(object sender, EventArgs e)
        {
            // Shows the note list panel. Playback is paused through the play button first, and the
            // player is re-set to its current position after the layout changes.
            if (!(this.m_bSeeking || (this.fsPlayer.PlayState == FsPlayStateExecuting)))
            {
                this.WriteLog("ToolbarNoteList_Click");
                if (this.fsPlayer.PlayState == FsPlayStatePlay)
                {
                    this.cmdPlay.PerformClick();
                }
                this.ShowRightPanel(this.ToolbarNoteList);
                this.InitialNoteEditLayout();
                this.fsPlayer.SetPos(this.fsPlayer.GetPos());
            }
        }

        private void ToolbarQuizList_Click(object sender, EventArgs e)
        {
            if (!(this.m_bSeeking || (this.fsPlayer.PlayState == FsPlayStateExecuting)))
            {
                this.WriteLog("ToolbarQuizList_Click");
                if (this.fsPlayer.PlayState == FsPlayStatePlay)
                {
                    this.cmdPlay.PerformClick();
                }
                this.ShowRightPanel(this.ToolbarQuizList);
                this.InitialNoteEditLayout();
                this.fsPlayer.SetPos(this.fsPlayer.GetPos());
            }
        }

        private void ToolbarSubTitleList_Click(object sender, EventArgs e)
        {
            if (!(this.m_bSeeking || (this.fsPlayer.PlayState == FsPlayStateExecuting)))
            {
                this.WriteLog("ToolbarSubTitleList_Click");
                if (this.fsPlayer.PlayState == FsPlayStatePlay)
                {
                    this.cmdPlay.PerformClick();
                }
                this.ShowRightPanel(this.ToolbarSubTitleList);
                this.InitialNoteEditLayout();
                this.fsPlayer.SetPos(this.fsPlayer.GetPos());
            }
        }

        /// <summary>
        /// Unlike the other panel buttons, this one has no seeking or executing guard. It switches
        /// the preview into theme mode.
        /// </summary>
        private void ToolbarThemeList_Click(object sender, EventArgs e)
        {
            if (this.fsPlayer.PlayState == FsPlayStatePlay)
            {
                this.cmdPlay.PerformClick();
            }
            this.ShowRightPanel(this.ToolbarThemeList);
            this.SwitchThemePreviewMode();
        }

        /// <summary>
        /// Shows only the panel whose button matches btnTrigger and disables that button. Every
        /// other panel is hidden and its button enabled, so a button that matches no set hides all
        /// panels.
        /// </summary>
        private void ShowRightPanel(ToolStripButton btnTrigger)
        {
            foreach (RightPanelSet set in this.m_listRightPanel)
            {
                if (set.m_ToolBarButton == btnTrigger)
                {
                    set.m_ToolBarButton.Enabled = false;
                    set.m_RightPanel.Visible = true;
                }
                else
                {
                    set.m_ToolBarButton.Enabled = true;
                    set.m_RightPanel.Visible = false;
                }
            }
        }

        /// <summary>
        /// Hides only the quiz panel and re-enables its toolbar button, then restores the note edit
        /// layout.
        /// </summary>
        private void btnQuizListClose_Click(object sender, EventArgs e)
        {
            if (!(this.m_bSeeking || (this.fsPlayer.PlayState == FsPlayStateExecuting)))
            {
                this.WriteLog("btnQuizListClose_Click");
                if (this.fsPlayer.PlayState == FsPlayStatePlay)
                {
                    this.cmdPlay.PerformClick();
                }
                this.QuizRightPanel.Visible = false;
                this.ToolbarQuizList.Enabled = true;
                this.InitialNoteEditLayout();
                this.fsPlayer.SetPos(this.fsPlayer.GetPos());
            }
        }

        private void btnSubTitleListClose_Click(object sender, EventArgs e)
        {
            if (!(this.m_bSeeking || (this.fsPlayer.PlayState == FsPlayStateExecuting)))
            {
                this.WriteLog("btnSubTitleListClose_Click");
                if (this.fsPlayer.PlayState == FsPlayStatePlay)
                {
                    this.cmdPlay.PerformClick();
                }
                this.SubTitleRightPanel.Visible = false;
                this.ToolbarSubTitleList.Enabled = true;
                this.InitialNoteEditLayout();
                this.fsPlayer.SetPos(this.fsPlayer.GetPos());
            }
        }

        /// <summary>
        /// Closing the theme panel returns the preview to normal mode, the counterpart of
        /// ToolbarThemeList_Click.
        /// </summary>
        private void btnThemeListClose_Click(object sender, EventArgs e)
        {
            if (this.fsPlayer.PlayState == FsPlayStatePlay)
            {
                this.cmdPlay.PerformClick();
            }
            this.ThemeRightPanel.Visible = false;
            this.ToolbarThemeList.Enabled = true;
            this.SwitchNormalPreviewMode();
        }

        /// <summary>
        /// Selects the theme list item for the current slide, where a null or empty ID means the
        /// default theme. When no item carries the ID, the slide's theme is cleared and item 0 is
        /// selected, so the list must hold at least one item.
        /// </summary>
        private void UpdateThemeSelection()
        {
            string id = this.m_List.GetThemeID(this.m_List.m_nCurrIndex);
            int index = 0;
            if (string.IsNullOrEmpty(id))
            {
                id = this.m_strDefaultThemeID;
            }
            bool bFound = false;
            for (int i = 0; i < this.ApplyThemeListView.Items.Count; i++)
            {
                ApplyThemeTag tag = (ApplyThemeTag) this.ApplyThemeListView.Items[i].Tag;
                if (tag.strThemeID == id)
                {
                    index = i;
                    bFound = true;
                    break;
                }
            }
            if (!bFound)
            {
                this.m_List.SetThemeID(this.m_List.m_nCurrIndex, null, false);
            }
            // The bFound stops SelectedIndexChanged from applying the theme again while the
            // selection is set from code.
            this.m_bUpdatingThemeListView = true;
            this.ApplyThemeListView.Items[index].Selected = true;
            this.m_bUpdatingThemeListView = false;
        }

        /// <summary>
        /// Applies the chosen theme to every selected row unless the selection is being set from
        /// code. Choosing the default theme stores null, so those rows follow whatever the default
        /// later becomes.
        /// </summary>
        private void ApplyThemeListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.m_bUpdatingThemeListView && (this.ApplyThemeListView.SelectedItems.Count > 0))
            {
                string strThemeID = ((ApplyThemeTag) this.ApplyThemeListView.SelectedItems[0].Tag).strThemeID;
                if (!this.m_bSeeking)
                {
                    this.ExecStop(false);
                    List<int> list = new List<int>();
                    for (int i = 0; i < this.m_List.Rows(); i++)
                    {
                        if (this.m_List.Selected(i))
                        {
                            list.Add(i);
                        }
                    }
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (j > 0)
                        {
                            this.m_List.SetGroup();
                        }
                        if (strThemeID == this.m_strDefaultThemeID)
                        {
                            this.m_List.SetThemeID(list[j], null, false);
                        }
                        else
                        {
                            this.m_List.SetThemeID(list[j], strThemeID, false);
                        }
                    }
                    this.SetNoteBuffer();
                    this.fsPlayer.SetPos(this.fsPlayer.GetPos());
                    // Invalidation is locked while the edit window's notes are replaced with the
                    // current slide's theme notes.
                    this.EditNoteWnd.LockInvalidate(true);
                    this.EditNoteWnd.UnSelectAll();
                    this.EditNoteWnd.m_listNote = this.GenerateThemeNote(this.m_List.m_nCurrIndex);
                    this.EditNoteWnd.LockInvalidate(false);
                    this.SetToolbar();
                }
            }
        }

        private void ApplyThemeListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click opens the theme context menu at the cursor.
                this.ApplyThemeMenu.Show(Cursor.Position);
            }
        }

        private void mnuSetDefaultTheme_Click(object sender, EventArgs e)
        {
            // With no item selected there is no theme to make the default.
            if (this.ApplyThemeListView.SelectedItems.Count == 0)
            {
                return;
            }
            // Makes the chosen theme the default. Selected rows that name it explicitly are then
            // reset to null, since null already means the default.
            this.m_strDefaultThemeID = ((ApplyThemeTag) this.ApplyThemeListView.SelectedItems[0].Tag).strThemeID;
            List<int> list = new List<int>();
            for (int i = 0; i < this.m_List.Rows(); i++)
            {
                if (this.m_List.Selected(i))
                {
                    list.Add(i);
                }
            }
            // bNoneReset stays true until the first reset, so SetGroup is called only before the
            // second and later resets.
            bool bNoneReset = true;
            for (int j = 0; j < list.Count; j++)
            {
                if (!bNoneReset)
                {
                    this.m_List.SetGroup();
                }
                if (this.m_List.GetThemeID(list[j]) == this.m_strDefaultThemeID)
                {
                    this.m_List.SetThemeID(list[j], null, false);
                    bNoneReset = false;
                }
            }
            this.ExecStop(false);
            this.SetNoteBuffer();
            this.fsPlayer.SetPos(this.fsPlayer.GetPos());
            this.SetToolbar();
        }

        /// <summary>
        /// A null or empty ID counts as existing, because it stands for the default theme;
        /// otherwise the ID must match an item in the theme list.
        /// </summary>
        private bool IsThemeExist(string strThemeID)
        {
            if (string.IsNullOrEmpty(strThemeID))
            {
                return true;
            }
            foreach (ListViewItem item in this.ApplyThemeListView.Items)
            {
                if (strThemeID == ((ApplyThemeTag) item.Tag).strThemeID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Brings theme references back in line with the list. A missing default becomes the empty
        /// GUID string, and rows naming a missing theme are reset to null.
        /// </summary>
        private void CheckThemeExist()
        {
            if (!this.IsThemeExist(this.m_strDefaultThemeID))
            {
                this.m_strDefaultThemeID = Guid.Empty.ToString();
            }
            for (int i = 0; i < this.m_List.Rows(); i++)
            {
                if (!this.IsThemeExist(this.m_List.GetThemeID(i)))
                {
                    this.m_List.SetThemeID(i, null, true);
                }
            }
        }

        private void OpenThemeEditor_Click(object sender, EventArgs e)
        {
            // Collects each non-null theme ID once in row order. For example, rows with A, null,
            // B, A give "A,B".
            List<string> list = new List<string>();
            for (int i = 0; i < this.m_List.Rows(); i++)
            {
                string item = this.m_List.GetThemeID(i);
                if ((item != null) && (list.IndexOf(item) < 0))
                {
                    list.Add(item);
                }
            }
            string strThemeIDs = "";
            foreach (string strThemeID in list)
            {
                if (strThemeIDs != "")
                {
                    strThemeIDs = strThemeIDs + ",";
                }
                strThemeIDs = strThemeIDs + strThemeID;
            }
            // The form is hidden around the external theme editor call and brought back to the
            // front after it.
            base.Hide();
            frmExecCmd.Start(Global.AppPath + "/fsThemeEditor.exe", "\"" + Global.SingleProjectFile + "\" \"" + Global.ProjectFolder + "\" from:editor " + strThemeIDs);
            base.Show();
            base.BringToFront();
            // Project data is extracted again from the single project file, and images_tmp is
            // copied over images.
            FsApi.GetExtendDataFromProject(Global.SingleProjectFile, Global.ProjectFolder + "/project.fsp", Global.ProjectFolder + "/cursor.gif", Global.ProjectFolder + "/photo.gif", Global.ProjectFolder + "/inteIndex.txt", Global.ProjectFolder + "/BGM.fsa", Global.ProjectFolder + "/images_tmp");
            Global.FsCopyFolder(Global.ProjectFolder + "/images_tmp", Global.ProjectFolder + "/images", true);
            this.m_fsp1 = new ProjectFsp();
            this.m_fsp1.Load(Global.ProjectFolder + "/project.fsp", false, "project/");
            // The theme list is rebuilt before CheckThemeExist, which checks IDs against it.
            // UpdateThemeSelection comes after it so it sees the cleaned IDs.
            this.InitialApplyThemeListView();
            this.CheckThemeExist();
            this.EditNoteWnd.m_listNote = this.GenerateThemeNote(this.m_List.m_nCurrIndex);
            this.UpdateThemeSelection();
            this.SetNoteBuffer();
            this.fsPlayer.SetPos(this.fsPlayer.GetPos());
        }

        private void EditNoteWnd_OnEverCamTeacherChromaKeyItemClick(object sender, EventArgs e)
        {
            int width = 0;
            int height = 0;
            // Without a current video size (either side zero) nothing happens.
            this.fsPlayer.GetCurVideoSize(out width, out height);
            if ((width != 0) && (height != 0))
            {
                this.ExecStop(false);
                // The current source frame is drawn into a 24-bit bitmap through a device context,
                // which is released before the Graphics object is disposed.
                Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    IntPtr hdc = graphics.GetHdc();
                    this.fsPlayer.DrawCurSrcVideo(hdc);
                    graphics.ReleaseHdc(hdc);
                }
                int nChromaKeyColorSpaceType = 0;
                // The slide's chroma key entries are copied element by element into a temporary
                // grid note, so the dialog edits that copy rather than the slide data.
                NoteEditApi.ChromaKeyInfo[] teacherChromaKey = this.m_List.GetTeacherChromaKey(this.m_List.m_nCurrIndex, ref nChromaKeyColorSpaceType);
                CNoteTeacherGrid gridNote = new CNoteTeacherGrid();
                gridNote.m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[teacherChromaKey.Length];
                for (int i = 0; i < gridNote.m_arrayChromaKeyInfo.Length; i++)
                {
                    gridNote.m_arrayChromaKeyInfo[i] = teacherChromaKey[i];
                }
                gridNote.m_nChromaKeyColorSpaceType = nChromaKeyColorSpaceType;
                FrmChromaKey key = new FrmChromaKey();
                key.SetSourceBitmap(image);
                key.SetNote(gridNote);
                if (key.ShowDialog() == DialogResult.OK)
                {
                    // A null array left by the dialog is replaced with an empty one before it is
                    // stored.
                    if (gridNote.m_arrayChromaKeyInfo == null)
                    {
                        gridNote.m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[0];
                    }
                    List<int> list = new List<int>();
                    for (int j = 0; j < this.m_List.Rows(); j++)
                    {
                        if (this.m_List.Selected(j))
                        {
                            list.Add(j);
                        }
                    }
                    // On OK, the same chroma key settings go to every selected row, not only the
                    // current slide.
                    for (int k = 0; k < list.Count; k++)
                    {
                        if (k > 0)
                        {
                            this.m_List.SetGroup();
                        }
                        this.m_List.SetTeacherChromaKey(list[k], gridNote.m_arrayChromaKeyInfo, gridNote.m_nChromaKeyColorSpaceType, false);
                    }
                    this.SetNoteBuffer();
                    this.fsPlayer.SetPos(this.fsPlayer.GetPos());
                    this.SetToolbar();
                }
                // The dialog and bitmap are disposed whether or not OK was chosen.
                key.Dispose();
                image.Dispose();
            }
        }
    }
}
