/*
 * Routes editor keyboard shortcuts, supplies the project, undo, frame-painting and mode services
 * the note-editing engine calls back into, and handles the note list and text-styling panel. The
 * video painter renders the current source frame into a bitmap, fits it into the target rectangle
 * and optionally passes it through a chroma key. The split helpers divide notes, quizzes and
 * subtitles at one time position into left and right copies. The GetEachIndex helpers read the
 * project XML and group copies of items by index range. UpdatePos then moves those groups and the
 * zoom points onto one continuous timeline. Font controls push their values into EditNoteWnd and
 * rely on m_bUpdatingFontSize to avoid feeding programmatic updates back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PowerCam;
using NoteEditEngine.Notes;
using BasicUtility;
using Editor;
using NoteEditEngine;
using System.Drawing.Imaging;
 
namespace Editor
{
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        #region "Override ProcessCmdKey Function to let CameraRibbonButton able to Set Keys.Enter"

        /// <summary>
        /// Keys are tested in a fixed priority order and the first match wins: focus-related
        /// pass-throughs, subtitle delete, the subtitle text editor, the note text editor, note
        /// delete, then the Ctrl shortcuts. Returning true marks the key as consumed;
        /// base.ProcessCmdKey lets the focused control handle it normally.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // When focus is inside one of the three list views but not on the view itself, the key
            // goes to default processing so the control holding focus receives it unchanged.
            if (Global.IsFocusOn(m_ListView.Handle) && !m_ListView.Focused)
                return base.ProcessCmdKey(ref msg, keyData);
            if (Global.IsFocusOn(NoteObjListView.Handle) && !NoteObjListView.Focused)
                return base.ProcessCmdKey(ref msg, keyData);
            if (Global.IsFocusOn(SubTitleListView.Handle) && !SubTitleListView.Focused)
                return base.ProcessCmdKey(ref msg, keyData);
            // Delete on the subtitle list reuses the context-menu delete item, so it follows the
            // same path as deleting from the menu.
            if(SubTitleListView.Focused&& keyData == Keys.Delete && SubTitleListView.SelectedIndices.Count > 0)
            {
                SubTitleDeleteMenuItem.PerformClick();
                return true;
            }
            // While the subtitle text editor is shown, every key goes to default processing, so
            // none of the note shortcuts below fire during subtitle typing.
            if(txtSubTitleTextEditor.Visible)
                return base.ProcessCmdKey(ref msg, keyData);
            
            // This branch runs only when a note's text is being edited and the text editor itself
            // consumed the key; the note window is then refreshed so the change shows.
            if (BaseEditWnd.m_TextEditor.IsEditing() &&
                BaseEditWnd.m_TextEditor.HandleKeyDown(keyData))
            {
                EditNoteWnd.ResetIBeamTimer();
                EditNoteWnd.Invalidate();

                // Paste, cut and delete change the text content, so only these raise
                // OnNoteAdjusting; other consumed keys are still reported as handled without it.
                switch (keyData)
                {
                    case Keys.V | Keys.Control:
                    case Keys.X | Keys.Control:
                    case Keys.Delete:
                        OnNoteAdjusting(this, new EventArgs());
                        break;
                    default:
                        break;
                }

                return true;
            }
            // Delete removes the current note when the note window or note list has focus. The
            // undo snapshot is taken before removal so the removed note can be restored.
            if ((EditNoteWnd.Focused || NoteObjListView.Focused) &&
                keyData == Keys.Delete && EditNoteWnd.IsRemoveable())
            {
                CheckInUndo(1);
                EditNoteWnd.RemoveCurNote(false);
                return true;
            }
            // Copy and undo/redo break out to default processing when unavailable, while Ctrl+V is
            // always consumed here and passed to EditNoteWnd.PasteNote.
            switch (keyData)
            {
                case Keys.C | Keys.Control:
                    if (!EditNoteWnd.IsCopyable())
                        break;
                    EditNoteWnd.CopyCurNote();
                    return true;
                case Keys.V | Keys.Control:
                    EditNoteWnd.PasteNote();
                    return true;
                case Keys.Z | Keys.Control:
                    // Undo and redo go through the toolbar buttons so the same click handlers run;
                    // a disabled button means the key is not consumed.
                    if (!ToolbarUndo.Enabled)
                        break;
                    ToolbarUndo.PerformClick();
                    return true;
                case Keys.Y | Keys.Control:
                    if (!ToolbarRedo.Enabled)
                        break;
                    ToolbarRedo.PerformClick();
                    return true;
                default:
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region IProjectOp member functions

        /// <summary>
        /// Dirty and missing-resource notifications are accepted and ignored.
        /// </summary>
        public void SetProjectDirty() { }
        public void SetLoadProjectFontMissing() { }
        public void SetLoadProjectImageMissing() { }

        public string GetWorkingPath()
        {
            return Global.ProjectFolder;
        }

        public string GetGlobalFsPath()
        {
            return Global.SingleProjectFile;
        }

        /// <summary>
        /// Video import is always refused: it returns false and leaves every ref argument as it was
        /// passed in. Videos cannot be added, while images can.
        /// </summary>
        public bool SelectVideoToImport(ref string strVideoName,
                                        ref int nVideoWidth,
                                        ref int nVideoHeight,
                                        ref int nVideoDuration,
                                        ref Bitmap bmpThumb,
                                        ref string strOriginalVideoName)
        {
            return false;
        }

        public bool CanAddVideo()
        {
            return false;
        }

        public bool CanAddImage()
        {
            return true;
        }

        /// <summary>
        /// Any project version string is reported as compatible.
        /// </summary>
        public bool CheckProjectCompatible(string strProjectVer)
        {
            return true;
        }

        #endregion

        #region IUndoMgr member functions

        /// <summary>
        /// nType and extraInfo are not read here; the snapshot depends only on the current index,
        /// the player position and whether theme preview mode is active.
        /// </summary>
        public void CheckInUndo(int nType, object extraInfo = null)
        {
            if (!IsThemePreviewMode())
                m_List.CheckInNote(m_List.m_nCurrIndex, fsPlayer.GetPos());
            else
            {
                m_List.CheckInThemeNoteModified(m_List.m_nCurrIndex, fsPlayer.GetPos());
            }

            SetToolbar();
        }
        #endregion

        #region IFramePainter member functions

        /// <summary>
        /// Drawing of the current frame for theme editing is handed to the player.
        /// </summary>
        public void DrawFs(IntPtr hdc)
        {
            fsPlayer.DrawCurFsForThemeEdit(hdc);
        }

        /// <summary>
        /// Returns false when the player reports a zero video width or height. It fits the frame
        /// into the target rectangle with its aspect ratio kept and draws it, chroma-keyed when key
        /// entries exist. Comparing video-to-target ratios picks the limiting side. Example: video
        /// 640x360 into 400x400 gives 1.6 against 0.9, so the width limits it. The fitted height is
        /// 360*400/640 = 225, so the image is drawn at nY+87 with height 225.
        /// </summary>
        public bool DrawVideo(Graphics gDst, int nX, int nY, int nWidth, int nHeight)
        {
            int nVideoW = 0;
            int nVideoH = 0;
            fsPlayer.GetCurVideoSize(out nVideoW, out nVideoH);
            if (nVideoW == 0 || nVideoH == 0)
                return false;

            float fVideoRatio = (float)nVideoW / (float)nWidth;
            float fDstRatio = (float)nVideoH / (float)nHeight;
            if (fVideoRatio > fDstRatio)
            {
                int nNewHeight = nVideoH * nWidth / nVideoW;
                // The image is letterboxed only when the spare space is more than one twentieth of
                // the fitted size. A smaller gap, such as a fitted height of 380 in 390, stretches
                // the image to fill the rectangle.
                if (nHeight - nNewHeight > nNewHeight / 20f)
                {
                    nY += (nHeight - nNewHeight) / 2;
                    nHeight = nNewHeight;
                }
            }
            else
            {
                int nNewWidth = nVideoW * nHeight / nVideoH;
                if (nWidth - nNewWidth > nNewWidth / 20f)
                {
                    nX += (nWidth - nNewWidth) / 2;
                    nWidth = nNewWidth;
                }
            }

            // The source frame is rendered at the video's native size through a GDI device
            // context, and the context is released before the bitmap is used by GDI+ again.
            Bitmap bmpSrc = new Bitmap(nVideoW, nVideoH, PixelFormat.Format24bppRgb);
            using (Graphics gBmpSrc = Graphics.FromImage(bmpSrc))
            {
                IntPtr hdc = gBmpSrc.GetHdc();
                fsPlayer.DrawCurSrcVideo(hdc);
                gBmpSrc.ReleaseHdc(hdc);
            }

            int nColorSpaceType = 0;
            // Key colours come from the current index. With no entries, the source frame is drawn
            // directly and the conversion below is skipped.
            NoteEditApi.ChromaKeyInfo[] aChroma = m_List.GetTeacherChromaKey(m_List.m_nCurrIndex, ref nColorSpaceType);
            if (aChroma.Length == 0)
            {
                gDst.DrawImage(bmpSrc, nX, nY, nWidth, nHeight);
                bmpSrc.Dispose();
                return true;
            }

            // Both bitmaps share the video size. The source is locked read-only at 24 bits per
            // pixel, matching the depth passed to ChromaKey, and ChromaKey writes into the locked
            // 32-bit ARGB destination.
            Bitmap bmpDst = new Bitmap(nVideoW, nVideoH, PixelFormat.Format32bppArgb);
            BitmapData bmpSrcData = bmpSrc.LockBits(new Rectangle(0, 0, bmpSrc.Width, bmpSrc.Height),
                    ImageLockMode.ReadOnly, bmpSrc.PixelFormat);
            BitmapData bmpDstData = bmpDst.LockBits(new Rectangle(0, 0, bmpDst.Width, bmpDst.Height),
                    ImageLockMode.ReadWrite, bmpDst.PixelFormat);

            NoteEditApi.ChromaKey(bmpSrcData.Scan0, bmpSrc.Width, bmpSrc.Height, bmpSrcData.Stride, 24,
                                                      bmpDstData.Scan0, aChroma, aChroma.Length, nColorSpaceType, IntPtr.Zero);
            // Both bitmaps are unlocked before the destination is drawn and before the source is
            // disposed.
            bmpSrc.UnlockBits(bmpSrcData);
            bmpDst.UnlockBits(bmpDstData);
            bmpSrc.Dispose();

            gDst.DrawImage(bmpDst, nX, nY, nWidth, nHeight);
            bmpDst.Dispose();
            return true;
        }
        #endregion
                #region IModeChecker member functions

        /// <summary>
        /// Only the theme-modified checks depend on state: they follow theme preview mode. The
        /// location variant also requires the cmdDisableModifyThemeNoteLocation button to be
        /// visible.
        /// </summary>
        public bool IsThemeEditMode() { return false; }
        public bool IsMediaEditMode() { return false; }
        public bool IsMainEditMode() { return false; }
        public bool IsEverCamThemeModifiedMode() { return IsThemePreviewMode(); }
        public bool IsEverCamThemeModifiedLocationMode()
        {
            return IsEverCamThemeModifiedMode() && cmdDisableModifyThemeNoteLocation.Visible;
        }
        #endregion

        /// <summary>
        /// Places duplicates of each note on the left or right of nSplitPos and never changes the
        /// source notes. A note that strictly straddles the position is duplicated twice and each
        /// copy is trimmed to its side. A note ending at or before the position goes left, and one
        /// starting at or after it goes right. Example: split at 2000 trims 1000–3000 into both
        /// sides, while 1000–2000 goes left only. Returns true when anything was added to the right
        /// list.
        /// </summary>
        private bool SplitNote(List<CNoteObject> listNoteSrc, int nSplitPos,
                               List<CNoteObject> listNoteLeft, List<CNoteObject> listNoteRight)
        {
            bool bSplitted = false;
            CNoteObject copyNoteLeft, copyNoteRight;
            foreach (CNoteObject noteObj in listNoteSrc)
            {
                if (noteObj.m_nStartTime < nSplitPos && nSplitPos < noteObj.m_nEndTime)
                {
                    copyNoteLeft = noteObj.Duplicate();
                    copyNoteRight = noteObj.Duplicate();

                    copyNoteLeft.SplitTrim(nSplitPos, true);
                    copyNoteRight.SplitTrim(nSplitPos, false);

                    listNoteLeft.Add(copyNoteLeft);
                    listNoteRight.Add(copyNoteRight);
                    bSplitted = true;
                }
                else if (nSplitPos >= noteObj.m_nEndTime)
                    listNoteLeft.Add(noteObj.Duplicate());
                else if (noteObj.m_nStartTime >= nSplitPos)
                {
                    listNoteRight.Add(noteObj.Duplicate());
                    bSplitted = true;
                }
            }

            return bSplitted;
        }

        /// <summary>
        /// A quiz earlier than nSplitPos goes left; a quiz exactly at or after it goes right.
        /// Returns true when the right side received any quiz.
        /// </summary>
        private bool SplitQuiz(List<QuizInfo> listQuizSrc, int nSplitPos,
                               List<QuizInfo> listQuizLeft, List<QuizInfo> listQuizRight)
        {
            bool bSplitted = false;
            foreach (QuizInfo quizObj in listQuizSrc)
            {
                if (quizObj.m_nQuizTime < nSplitPos)
                    listQuizLeft.Add(new QuizInfo(quizObj));
                else
                {
                    listQuizRight.Add(new QuizInfo(quizObj));
                    bSplitted = true;
                }
            }

            return bSplitted;
        }

        /// <summary>
        /// An m_nEndTime of -1 is treated as an open end. A subtitle that straddles the position is
        /// copied twice: the left copy's end and draw end become nSplitPos, and the right copy's
        /// begin becomes nSplitPos. An open-ended subtitle that began earlier goes left only but
        /// still returns true. Example: begin 500, end -1, split 2000 puts it on the left and
        /// reports a split. An open-ended subtitle starting at or after the position goes right.
        /// </summary>
        private bool SplitSubTitle(List<SubTitleInfo> listSubTitleSrc, int nSplitPos,
                               List<SubTitleInfo> listSubTitleLeft, List<SubTitleInfo> listSubTitleRight)
        {
            bool bSplitted = false;
            SubTitleInfo copySubTitleLeft, copySubTitleRight;
            foreach (SubTitleInfo subtitleObj in listSubTitleSrc)
            {
                if (subtitleObj.m_nBeginTime < nSplitPos && nSplitPos < subtitleObj.m_nEndTime)
                {
                    copySubTitleLeft = new SubTitleInfo(subtitleObj);
                    copySubTitleRight = new SubTitleInfo(subtitleObj);

                    copySubTitleLeft.m_nEndTime = nSplitPos;
                    copySubTitleLeft.m_nDrawEndTime = nSplitPos;
                    copySubTitleRight.m_nBeginTime = nSplitPos;

                    listSubTitleLeft.Add(copySubTitleLeft);
                    listSubTitleRight.Add(copySubTitleRight);
                    bSplitted = true;
                }
                else if (subtitleObj.m_nBeginTime < nSplitPos && subtitleObj.m_nEndTime == -1)
                {
                    listSubTitleLeft.Add(new SubTitleInfo(subtitleObj));
                    bSplitted = true;
                }
                else if (subtitleObj.m_nEndTime != -1 && nSplitPos >= subtitleObj.m_nEndTime)
                    listSubTitleLeft.Add(new SubTitleInfo(subtitleObj));
                else if (subtitleObj.m_nBeginTime >= nSplitPos)
                {
                    listSubTitleRight.Add(new SubTitleInfo(subtitleObj));
                    bSplitted = true;
                }
            }

            return bSplitted;
        }

        /// <summary>
        /// Returns null when the project has no note element; the canvas size then comes from the
        /// file header. Otherwise it returns one list per ImportIndex entry, in the same order, so
        /// callers can index both lists by the same position.
        /// </summary>
        private List<List<CNoteObject>> GetEachIndexNote(List<FspIndex> ImportIndex, 
                                                         ProjectFsp proFsp, 
                                                         string strCurImgReferencePath,
                                                         ref int nNoteCanvasWidth, ref int nNoteCanvasHeight)
        {
            XmlElement xlNote = proFsp.XmlDoc.SelectSingleNode("powercam/project/note") as XmlElement;
            if (xlNote == null)
            {
                proFsp.GetFileHeaderDim(ref nNoteCanvasWidth, ref nNoteCanvasHeight);
                return null;
            }

            // TryParse leaves 0 on a missing or bad attribute, and a zero width or height falls
            // back to the file header dimensions.
            int.TryParse(xlNote.GetAttribute("canvasWidth"), out nNoteCanvasWidth);
            int.TryParse(xlNote.GetAttribute("canvasHeight"), out nNoteCanvasHeight);
            if (nNoteCanvasWidth == 0 || nNoteCanvasHeight == 0)
                proFsp.GetFileHeaderDim(ref nNoteCanvasWidth, ref nNoteCanvasHeight);

            List<CNoteObject> aNotes = new List<CNoteObject>();
            List<CNoteObject> aGifs = new List<CNoteObject>();
            List<CNoteObject> aAudios = new List<CNoteObject>();
            List<CNoteObject> aThemeNotes = new List<CNoteObject>();
            // Only the regular notes are used below; the GIF, audio and theme note lists are
            // filled but not grouped.
            BaseEditWnd.ParseXmlToNote(xlNote, proFsp.XmlDoc, aNotes, aGifs, aAudios, aThemeNotes,
                    "", strCurImgReferencePath, "", false);

            List<List<CNoteObject>> listEachNote = new List<List<CNoteObject>>();
            foreach (FspIndex indexItem in ImportIndex)
            {
                List<CNoteObject> alistIndexNote = new List<CNoteObject>();
                // An entry with a negative Pos still gets an empty list so positions stay aligned.
                // Otherwise a note belongs to the entry when its start time is in [Pos, PosEnd).
                // With Pos 0 and PosEnd "5000", a note starting at 4999 is included and one at
                // 5000 is not.
                if (indexItem.Pos >= 0)
                {
                    int nStartPos = indexItem.Pos;
                    int nEndPos = Convert.ToInt32(indexItem.PosEnd);
                    foreach (CNoteObject noteObj in aNotes)
                    {
                        if (nStartPos <= noteObj.m_nStartTime && noteObj.m_nStartTime < nEndPos)
                            alistIndexNote.Add(noteObj.Duplicate());
                    }
                }
                listEachNote.Add(alistIndexNote);
            }

            return listEachNote;
        }

        /// <summary>
        /// Same grouping as the note version, keyed on the quiz time. Returns null when the project
        /// has no quiz element.
        /// </summary>
        private List<List<QuizInfo>> GetEachIndexQuiz(List<FspIndex> ImportIndex, ProjectFsp proFsp)
        {
            XmlElement xlQuiz = proFsp.XmlDoc.SelectSingleNode("powercam/project/quiz") as XmlElement;
            if (xlQuiz == null)
                return null;
            List<QuizInfo> listQuiz = new List<QuizInfo>();
            PowerCam.Helper.ParseXmlToQuiz(xlQuiz, proFsp.XmlDoc, listQuiz);

            List<List<QuizInfo>> listEachQuiz = new List<List<QuizInfo>>();
            foreach (FspIndex indexItem in ImportIndex)
            {
                List<QuizInfo> alistIndexQuiz = new List<QuizInfo>();
                if (indexItem.Pos >= 0)
                {
                    int nStartPos = indexItem.Pos;
                    int nEndPos = Convert.ToInt32(indexItem.PosEnd);
                    foreach (QuizInfo quizObj in listQuiz)
                    {
                        if (nStartPos <= quizObj.m_nQuizTime && quizObj.m_nQuizTime < nEndPos)
                            alistIndexQuiz.Add(new QuizInfo(quizObj));
                    }
                }
                listEachQuiz.Add(alistIndexQuiz);
            }

            return listEachQuiz;
        }

        /// <summary>
        /// Same grouping keyed on subtitle begin time, returning null without a subtitle element.
        /// The default size, type and colours are only passed to the parser by reference, and their
        /// resulting values are not used.
        /// </summary>
        private List<List<SubTitleInfo>> GetEachIndexSubTitle(List<FspIndex> ImportIndex, ProjectFsp proFsp)
        {
            XmlElement xlSubTitle = proFsp.XmlDoc.SelectSingleNode("powercam/project/subtitle") as XmlElement;
            if (xlSubTitle == null)
                return null;
            List<SubTitleInfo> listSubTitle = new List<SubTitleInfo>();
            int defaultFontSize = 27;
            SubTitleInfo.SubTitleType type = SubTitleInfo.SubTitleType.SubTitleType_Embedded;
            Color constainerFontColor = Color.White;
            Color ContainerBackgroundColor = Color.Black;
            PowerCam.Helper.ParseXmlToSubTitle(xlSubTitle, proFsp.XmlDoc, listSubTitle, ref defaultFontSize, ref type, ref constainerFontColor, ref ContainerBackgroundColor);

            List<List<SubTitleInfo>> listEachSubTitle = new List<List<SubTitleInfo>>();
            foreach (FspIndex indexItem in ImportIndex)
            {
                List<SubTitleInfo> alistIndexSubTitle = new List<SubTitleInfo>();
                if (indexItem.Pos >= 0)
                {
                    int nStartPos = indexItem.Pos;
                    int nEndPos = Convert.ToInt32(indexItem.PosEnd);
                    foreach (SubTitleInfo subTitleObj in listSubTitle)
                    {
                        if (nStartPos <= subTitleObj.m_nBeginTime && subTitleObj.m_nBeginTime < nEndPos)
                            alistIndexSubTitle.Add(new SubTitleInfo(subTitleObj));
                    }
                }
                listEachSubTitle.Add(alistIndexSubTitle);
            }

            return listEachSubTitle;
        }

        /// <summary>
        /// Packs every index with Pos &gt;= 0 back to back from time 0 and shifts the grouped items
        /// by the same offset. It mutates IndexItem entries and the grouped objects in place.
        /// Example: ranges [2000,5000) and [8000,9000) become [0,3000) and [3000,4000), so a note
        /// at 8500 moves to 3500. Entries with negative Pos are left untouched and add no length.
        /// The grouped lists must line up with IndexItem by position.
        /// </summary>
        public void UpdatePos(List<FspIndex> IndexItem,
                              List<List<CNoteObject>> listEachIndexNote,
                              List<ZoomPosInfo> listZoom,
                              List<List<QuizInfo>> listEachIndexQuiz,
                              List<List<SubTitleInfo>> listEachIndexSubTitle)
        {
            int nAccumulatedLength = 0;
            List<ZoomPosInfo> listZoomTemp = new List<ZoomPosInfo>();
            for (int i = 0; i < IndexItem.Count; i++)
            {
                FspIndex indexItem = IndexItem[i];
                if (indexItem.Pos >= 0)
                {
                    int nStartPos = indexItem.Pos;
                    int nEndPos = Convert.ToInt32(indexItem.PosEnd);
                    int nLen = nEndPos - nStartPos;
                    if (listEachIndexNote != null)
                    {
                        // Only items whose start lies inside this range are shifted. End times
                        // move by the same amount even when they extend past the range end.
                        foreach (CNoteObject noteObj in listEachIndexNote[i])
                        {
                            if (nStartPos <= noteObj.m_nStartTime && noteObj.m_nStartTime < nEndPos)
                            {
                                noteObj.m_nStartTime = noteObj.m_nStartTime - nStartPos + nAccumulatedLength;
                                noteObj.m_nEndTime = noteObj.m_nEndTime - nStartPos + nAccumulatedLength;
                            }
                        }
                    }

                    if (listZoom != null)
                    {
                        // Zoom points are a single flat list, so each range selects its own
                        // points. Copies are shifted, and points outside every kept range are
                        // dropped when the list is rebuilt.
                        foreach (ZoomPosInfo zoomObj in listZoom)
                        {
                            if (nStartPos <= zoomObj.nTime && zoomObj.nTime < nEndPos)
                            {
                                ZoomPosInfo newZoomObj = new ZoomPosInfo(zoomObj);
                                newZoomObj.nTime = newZoomObj.nTime - nStartPos + nAccumulatedLength;
                                listZoomTemp.Add(newZoomObj);
                            }
                        }
                    }

                    if (listEachIndexQuiz != null)
                    {
                        foreach (QuizInfo quizObj in listEachIndexQuiz[i])
                        {
                            if (nStartPos <= quizObj.m_nQuizTime && quizObj.m_nQuizTime < nEndPos)
                            {
                                quizObj.m_nQuizTime = quizObj.m_nQuizTime - nStartPos + nAccumulatedLength;
                            }
                        }
                    }

                    if (listEachIndexSubTitle != null)
                    {
                        foreach (SubTitleInfo subTitleObj in listEachIndexSubTitle[i])
                        {
                            if (nStartPos <= subTitleObj.m_nBeginTime && subTitleObj.m_nBeginTime < nEndPos)
                            {
                                subTitleObj.m_nBeginTime = subTitleObj.m_nBeginTime - nStartPos + nAccumulatedLength;
                                // A -1 end or draw end is left as -1 so open-ended subtitles stay
                                // open.
                                if (subTitleObj.m_nEndTime != -1)
                                {
                                    subTitleObj.m_nEndTime = subTitleObj.m_nEndTime - nStartPos + nAccumulatedLength;
                                }
                                if (subTitleObj.m_nDrawEndTime != -1)
                                {
                                    subTitleObj.m_nDrawEndTime = subTitleObj.m_nDrawEndTime - nStartPos + nAccumulatedLength;

                                }
                            }
                        }
                    }

                    // The index is rewritten to its packed position; PosEnd is stored as a string.
                    indexItem.Pos = nAccumulatedLength;
                    indexItem.PosEnd = (nAccumulatedLength + nLen).ToString();
                    nAccumulatedLength += nLen;
                }
            }
            
            // Zoom points are sorted by their new times, then replace the caller's list contents.
            // With a null listZoom nothing is written back.
            listZoomTemp.Sort(delegate(ZoomPosInfo x, ZoomPosInfo y)
            {
                return x.nTime.CompareTo(y.nTime);
            });
            if (listZoom != null)
            {
                listZoom.Clear();
                listZoom.AddRange(listZoomTemp);
            }
        }

        #region Note Object List function
        /// <summary>
        /// Seeks the player to the start of the single selected note; multiple or zero selections
        /// do nothing.
        /// </summary>
        private void NoteObjListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (NoteObjListView.SelectedItems.Count == 1)
            {
                CNoteObject noteObj = (CNoteObject)NoteObjListView.SelectedItems[0].Tag;
                int nNoteStartPos = noteObj.m_nStartTime;

                // Seeking is ignored while a seek is running or the player is busy; playback is
                // toggled off first through the play button.
                if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
                    return;

                // An index position of "-1" means there is nothing to seek in, so the request is
                // dropped.
                if (m_List.GetPos(m_List.m_nCurrIndex) == "-1")
                    return;

                if (fsPlayer.PlayState == FsPlayerStatePlaying)
                    cmdPlay.PerformClick();
                
                // The note start is converted to a player position and then clamped to the current
                // slide. Example: 12345 with slide range 10000–12000 becomes 11999, then 11900
                // after rounding down.
                int nNewPos = m_List.SrcPosToFsPos(nNoteStartPos, false);
                int nEndPos = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, m_nSlideLen);
                int nStartPos = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, 0);
                // keep the seek position inside the current slide
                if (nNewPos >= nEndPos)
                    nNewPos = nEndPos - 1;
                else if (nNewPos < nStartPos)
                    nNewPos = nStartPos;
                // round down to a multiple of 100ms
                nNewPos = nNewPos - (nNewPos % 100);
                fsSeekTo(nNewPos);
            }
        }

        /// <summary>
        /// Ignored while seeking. Otherwise playback is stopped before the selected list item
        /// enters label editing.
        /// </summary>
        private void mnuNLEdit_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
                return;

            ExecStop(false);
            if (NoteObjListView.SelectedItems.Count == 1)
                NoteObjListView.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// Follows the same remove path as the Delete key, with the undo snapshot taken before the
        /// note is removed.
        /// </summary>
        private void mnuNLDelete_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
                return;

            ExecStop(false);
            if (EditNoteWnd.IsRemoveable())
            {
                CheckInUndo(1);
                EditNoteWnd.RemoveCurNote(false);
            }
        }
        #endregion

        #region Right Panel - Object Editor

        /// <summary>
        /// Pauses playback, hides the object panel, re-enables the note list toolbar button and
        /// rebuilds the editing layout.
        /// </summary>
        private void btnObjectListClose_Click(object sender, EventArgs e)
        {
            WriteLog("btnObjectListClose_Click");
            if (fsPlayer.PlayState == FsPlayerStatePlaying)
                cmdPlay.PerformClick();

            RightPanel.Visible = false;

            ToolbarNoteList.Enabled = true;

            InitialNoteEditLayout();

            // force the main timer to update media current pos
            // otherwise it may be 0 when no mouse/key event occur yet
            fsPlayer.SetPos(fsPlayer.GetPos());
        }
        #endregion

        #region RightPanel-ObjectEditor-TextSticker-Related
        /// <summary>
        /// While m_bUpdatingFontSize is set, combo changes are ignored, so setting the controls
        /// from code does not write the values back to the note.
        /// </summary>
        private void cmbFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUpdatingFontSize)
                return;

            WriteLog("cmbFontName_SelectedIndexChanged\t" + cmbFontName.Text);
            EditNoteWnd.SetFontFamily(new FontFamily(cmbFontName.Text));
        }

        private void cmbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUpdatingFontSize)
                return;

            WriteLog("cmbFontSize_SelectedIndexChanged\t" + cmbFontSize.Text);
            EditNoteWnd.SetFontSize(Convert.ToSingle(cmbFontSize.Text));
        }

        /// <summary>
        /// Typed text is applied only when it parses to a positive size. Zero, negative or
        /// unparsable text makes UpdateFontSizeCmb run instead of changing the note.
        /// </summary>
        private void cmbFontSize_TextUpdate(object sender, EventArgs e)
        {
            if (m_bUpdatingFontSize)
                return;

            try
            {
                float fFontSize = Convert.ToSingle(cmbFontSize.Text);

                if (fFontSize > 0)
                    EditNoteWnd.SetFontSize(fFontSize);
                else
                    UpdateFontSizeCmb();
            }
            catch
            {
                UpdateFontSizeCmb();
            }
        }

        /// <summary>
        /// Steps to the first list item larger than the current size, so it relies on the items
        /// being in ascending order. Example: items 8, 10, 12 and current 11 give 12. With no
        /// larger item, the current size is applied again.
        /// </summary>
        private void cmdFontSizeIncrease_Click(object sender, EventArgs e)
        {
            float fFontSize = Convert.ToSingle(cmbFontSize.Text);

            for (int i = 0; i < cmbFontSize.Items.Count; i++)
            {
                if (fFontSize < Convert.ToSingle(cmbFontSize.Items[i].ToString()))
                {
                    fFontSize = Convert.ToSingle(cmbFontSize.Items[i].ToString());
                    cmbFontSize.SelectedItem = cmbFontSize.Items[i];
                    break;
                }
            }

            WriteLog("cmdFontSizeIncrease_Click\t" + fFontSize.ToString());
            EditNoteWnd.SetFontSize(fFontSize);
        }

        /// <summary>
        /// Mirror of the increase step: it scans from the end for the first item smaller than the
        /// current size.
        /// </summary>
        private void cmdFontSizeDecrease_Click(object sender, EventArgs e)
        {
            float fFontSize = Convert.ToSingle(cmbFontSize.Text);

            for (int i = cmbFontSize.Items.Count - 1; i >= 0; i--)
            {
                if (fFontSize > Convert.ToSingle(cmbFontSize.Items[i].ToString()))
                {
                    fFontSize = Convert.ToSingle(cmbFontSize.Items[i].ToString());
                    cmbFontSize.SelectedItem = cmbFontSize.Items[i];
                    break;
                }
            }

            WriteLog("cmdFontSizeDecrease_Click\t" + fFontSize.ToString());
            EditNoteWnd.SetFontSize(fFontSize);
        }

        /// <summary>
        /// Each style button passes its current Checked state straight to the note window.
        /// </summary>
        private void cmdBold_Click(object sender, EventArgs e)
        {
            WriteLog("cmdFontSizeDecrease_Click\tSet Bold " + cmdBold.Checked.ToString());
            EditNoteWnd.SetBold(cmdBold.Checked);
        }

        private void cmdItalic_Click(object sender, EventArgs e)
        {
            WriteLog("cmdItalic_Click\tSet Italic " + cmdItalic.Checked.ToString());
            EditNoteWnd.SetItalic(cmdItalic.Checked);
        }

        private void cmdUnderline_Click(object sender, EventArgs e)
        {
            WriteLog("cmdUnderline_Click\tSet Underline " + cmdUnderline.Checked.ToString());
            EditNoteWnd.SetUnderline(cmdUnderline.Checked);
        }

        private void cmdFontShadow_Click(object sender, EventArgs e)
        {
            WriteLog("cmdFontShadow_Click\tSet FontShadow " + cmdFontShadow.Checked.ToString());
            EditNoteWnd.SetFontShadow(cmdFontShadow.Checked);
        }

        /// <summary>
        /// The three alignment buttons act as one group. If the click left this button unchecked,
        /// it is checked again and nothing else changes, so one alignment always stays selected.
        /// </summary>
        private void cmdAlignLeft_Click(object sender, EventArgs e)
        {
            WriteLog("cmdAlignLeft_Click\tAlignLeft " + cmdAlignLeft.Checked.ToString());

            if (!cmdAlignLeft.Checked)
            {
                cmdAlignLeft.Checked = true;
                return;
            }

            cmdAlignCenter.Checked = false;
            cmdAlignRight.Checked = false;

            EditNoteWnd.SetTextAlign(StringAlignment.Near);
        }

        private void cmdAlignCenter_Click(object sender, EventArgs e)
        {
            WriteLog("cmdAlignCenter_Click\tAlignCenter " + cmdAlignCenter.Checked.ToString());

            if (!cmdAlignCenter.Checked)
            {
                cmdAlignCenter.Checked = true;
                return;
            }

            cmdAlignLeft.Checked = false;
            cmdAlignRight.Checked = false;

            EditNoteWnd.SetTextAlign(StringAlignment.Center);
        }

        private void cmdAlignRight_Click(object sender, EventArgs e)
        {
            WriteLog("cmdAlignRight_Click\tAlignRight " + cmdAlignRight.Checked.ToString());

            if (!cmdAlignRight.Checked)
            {
                cmdAlignRight.Checked = true;
                return;
            }

            cmdAlignLeft.Checked = false;
            cmdAlignCenter.Checked = false;

            EditNoteWnd.SetTextAlign(StringAlignment.Far);
        }

        /// <summary>
        /// Opens only for a shape note. The picker is placed with its right edge at the button's
        /// left edge, converted to screen coordinates through the button's parent, and starts from
        /// the current text colour made fully opaque.
        /// </summary>
        private void cmdFontColor_Click(object sender, EventArgs e)
        {
            CNoteObject noteObj = EditNoteWnd.GetSelectedNote();
            if (noteObj == null || !(noteObj is CNoteShape))
                return;

            m_PPTColorPickerDropDown = new PowerPointColorPickerDropDown();
            Point ptDropDown = new Point(cmdFontColor.Location.X - m_PPTColorPickerDropDown.Width, cmdFontColor.Location.Y);
            ptDropDown = cmdFontColor.Parent.PointToScreen(ptDropDown);
            m_PPTColorPickerDropDown.Location = ptDropDown;
            m_PPTColorPickerDropDown.SelectedColor = Color.FromArgb(255, ((CNoteShape)noteObj).m_ntNoteText.m_clrColor);
            m_PPTColorPickerDropDown.FormClosed += new FormClosedEventHandler(FillTextColor_DropDownClosed);
            m_PPTColorPickerDropDown.Show();
        }

        /// <summary>
        /// The picker supplies only the colour; the selected note's existing text alpha is kept,
        /// defaulting to 255. Disposing the picker and clearing the field makes a later close with
        /// no picker apply nothing.
        /// </summary>
        private void FillTextColor_DropDownClosed(object sender, FormClosedEventArgs e)
        {
            if (m_PPTColorPickerDropDown != null)
            {
                int nAlpha = 255;
                CNoteObject noteObj = EditNoteWnd.GetSelectedNote();
                if (noteObj != null && noteObj is CNoteShape)
                    nAlpha = ((CNoteShape)noteObj).m_ntNoteText.m_clrColor.A;

                EditNoteWnd.SetTextColor(Color.FromArgb(nAlpha, m_PPTColorPickerDropDown.SelectedColor), true);

                //We're done with the window; close it down.
                m_PPTColorPickerDropDown.Dispose();
                m_PPTColorPickerDropDown = null;
            }
            EditNoteWnd.Invalidate();
        }

        /// <summary>
        /// Enables or disables every font control together, so the panel never shows a partly
        /// usable state.
        /// </summary>
        private void EnableFontPanel(bool bEnabled)
        {
            cmbFontName.Enabled = bEnabled;
            cmbFontSize.Enabled = bEnabled;
            panelFontSize.Enabled = bEnabled;
            panelFontStyle.Enabled = bEnabled;
            panelFontAlignment.Enabled = bEnabled;
            panelFontColor.Enabled = bEnabled;
        }
        #endregion
    }
}
