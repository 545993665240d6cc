/*
 * Handles the quiz and subtitle lists of the current slide, which is the entry m_List.m_nCurrIndex
 * in m_ListView, whose EditorTag holds listQuiz and listSubTitle. Quiz actions open frmQuizEditor
 * next to the right panel and lock the rest of the window through EnableCtrlForQuiz. Subtitle
 * actions edit begin and end times and text in place, keeping listSubTitle and SubTitleListView at
 * the same indices. Times are stored as source positions and converted through m_List to player
 * positions, which are rounded down to 100, and to slide positions for display. Before changing
 * data, the handlers call m_List.CheckInQuiz or m_List.CheckInSubTitle, and the spin-edit handlers
 * are shielded from their own programmatic updates by m_bUpdatingSpinTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BasicUtility;
using PowerCam;
using NoteEditEngine;

namespace Editor
{
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Compared with fsPlayer.PlayState. A playing player is paused through cmdPlay before any
        /// seek or edit, and a seeking player makes the subtitle handlers return at once.
        /// </summary>
        private const int FsPlayerStatePlaying = 1;
        private const int FsPlayerStateSeeking = 5;
        /// <summary>
        /// SC_CLOSE command and MF_ENABLED / MF_GRAYED flags for the Win32 EnableMenuItem call,
        /// used to gray the window's close item while a quiz editor is open.
        /// </summary>
        private const uint SysMenuCloseCommand = 0xF060;
        private const uint SysMenuItemEnabled = 0;
        private const uint SysMenuItemGrayed = 1;

        /// <summary>
        /// Opens a blank quiz editor at the player's current position. The position is converted to
        /// a slide-relative time, so the QuizInfo starts in slide coordinates, not source
        /// coordinates.
        /// </summary>
        private void QuizAddBtn_Click(object sender, EventArgs e)
        {
            int nCurIndex = m_List.m_nCurrIndex;
            int nCurrSrcFsPos = fsPlayer.GetPos();
            int nCurrSlidePos = m_List.FsPosToSlidePos(nCurIndex, nCurrSrcFsPos);
            QuizInfo quizInfo = new QuizInfo(nCurrSlidePos);

            // The last argument, m_nSlideLen - 1, is passed as the upper time limit for the quiz.
            // The first argument, false, opens the editor in edit mode rather than view mode.
            m_frmQuizEditor = new frmQuizEditor(false, quizInfo, m_nSlideLen - 1);
            m_frmQuizEditor.FormClosed += new FormClosedEventHandler(m_frmQuizEditor_FormClosed);
            m_frmQuizEditor.OnSwitchQuizPosType += new EventHandler<SwitchQuizPosEventArgs>(m_frmQuizEditor_OnSwitchQuizPosType);
            // Shifts the editor left by its extra width over QuizRightPanel so its right edge
            // lines up with the panel. For example, an editor 400 wide over a panel 300 wide moves
            // 100 to the left.
            Point pointDes = PointToClient(QuizRightPanel.Location);
            pointDes.X -= (m_frmQuizEditor.Width - QuizRightPanel.Width);
            m_frmQuizEditor.Location = pointDes;
            m_frmQuizEditor.Show(this);
            // Locks the main window while the modeless editor is open. The FormClosed handler
            // subscribed above is where it is expected to be unlocked.
            EnableCtrlForQuiz(false);
            EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.Edit_QuizPos);

            // A direction of -1 is passed when the quiz has no custom position. Otherwise the
            // stored direction is used. Both cases then set the stored X/Y point.
            if (quizInfo.m_bCustomPos)
            {
                EditNoteWnd.SetQuizDirection(quizInfo.m_nQuizDirection);
            }
            else
            {
                EditNoteWnd.SetQuizDirection(-1);
            }
            EditNoteWnd.SetQuizPos(quizInfo.m_fCustomPosX, quizInfo.m_fCustomPosY);
            EditNoteWnd.Invalidate();
        }

        /// <summary>
        /// Rebuilds QuizListView from the current slide's listQuiz, one row per quiz with its title
        /// and time, in list order, so row i matches listQuiz[i]. The list stays empty when no
        /// slide is selected in m_ListView.
        /// </summary>
        private void UpdateQuizList()
        {
            QuizListView.Items.Clear();
            if (m_ListView.SelectedItems.Count > 0)
            {
                foreach (QuizInfo quizInfo in (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listQuiz)
                {
                    string strTitle = quizInfo.m_strQuizTitle;
                    
                    ListViewItem lvi = new ListViewItem(strTitle);

                    // Quiz times are stored as source positions. They go source → player position
                    // → slide position so the displayed time is relative to the slide start.
                    int nSlidePos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(quizInfo.m_nQuizTime, false));
                    string strTime = PowerCam.FsTime.GetString(nSlidePos, "sec", false, false);
                    lvi.SubItems.Add(strTime);

                    QuizListView.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// Opens the selected quiz read-only. It works on a copy whose time is converted to slide
        /// position, so the stored QuizInfo keeps its source time. The note window is repainted
        /// only when bInvalidateNoteWnd is true; the mouse-click path passes false.
        /// </summary>
        private void ViewQuiz(bool bInvalidateNoteWnd)
        {
            if (QuizListView.SelectedIndices.Count > 0)
            {
                int nIndex = QuizListView.SelectedIndices[0];
                QuizInfo temporaryQuizInfo = new QuizInfo((m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listQuiz[nIndex]);
                temporaryQuizInfo.m_nQuizTime = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(temporaryQuizInfo.m_nQuizTime, false));
                
                m_frmQuizEditor = new frmQuizEditor(true, temporaryQuizInfo, m_nSlideLen - 1);
                m_frmQuizEditor.FormClosed += new FormClosedEventHandler(m_frmQuizEditor_FormClosed);
                m_frmQuizEditor.OnSwitchQuizPosType += new EventHandler<SwitchQuizPosEventArgs>(m_frmQuizEditor_OnSwitchQuizPosType);
                // Only the view mode subscribes to OnSwitchToEditMode, which lets the viewer
                // switch over to editing.
                m_frmQuizEditor.OnSwitchToEditMode += new EventHandler(m_frmQuizEditor_OnSwitchToEditMode);
                Point pointDes = PointToClient(QuizRightPanel.Location);
                pointDes.X -= (m_frmQuizEditor.Width - QuizRightPanel.Width);
                m_frmQuizEditor.Location = pointDes;
                m_frmQuizEditor.Show(this);
                EnableCtrlForQuiz(false);
                EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.View_QuizPos);
                if (temporaryQuizInfo.m_bCustomPos)
                {
                    EditNoteWnd.SetQuizDirection(temporaryQuizInfo.m_nQuizDirection);
                }
                else
                {
                    EditNoteWnd.SetQuizDirection(-1);
                }
                EditNoteWnd.SetQuizPos(temporaryQuizInfo.m_fCustomPosX, temporaryQuizInfo.m_fCustomPosY);
                if (bInvalidateNoteWnd)
                {
                    EditNoteWnd.Invalidate();
                }
            }
        }

        /// <summary>
        /// Pauses playback, seeks to the clicked quiz's time, then views it on a left click or
        /// shows the context menu on a right click that lands on the focused row.
        /// </summary>
        private void QuizListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (QuizListView.SelectedIndices.Count > 0)
            {
                int nIndex = QuizListView.SelectedIndices[0];
                QuizInfo quizInfo = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listQuiz[nIndex];

                if (fsPlayer.PlayState == FsPlayerStatePlaying)
                {
                    cmdPlay.PerformClick();
                }

                // Player positions of the slide's start and end bound the seek, so a quiz stored
                // outside the slide's range still seeks inside this slide.
                int nTabEndTimeInSlide = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, m_nSlideLen);
                int nTabBeginTimeInSlide = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, 0);
                int nSrcFsPos = m_List.SrcPosToFsPos(quizInfo.m_nQuizTime, false);
                if (nSrcFsPos >= nTabEndTimeInSlide)
                {
                    nSrcFsPos = nTabEndTimeInSlide - 1;
                }
                else if (nSrcFsPos < nTabBeginTimeInSlide)
                {
                    nSrcFsPos = nTabBeginTimeInSlide;
                }
                // Rounds down to a multiple of 100, for example 12345 → 12300, the same step used
                // for every subtitle time in this file.
                nSrcFsPos = nSrcFsPos - (nSrcFsPos % 100);
                fsSeekTo(nSrcFsPos);

                if (e.Button == MouseButtons.Left)
                {
                    ViewQuiz(false);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (QuizListView.FocusedItem.Bounds.Contains(e.Location))
                    {
                        QuizListViewMenu.Show(Cursor.Position);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected quiz for editing on a slide-relative copy, as ViewQuiz does.
        /// m_ExitType is set to Modify so the close handler can tell this apart from adding a new
        /// quiz.
        /// </summary>
        private void QuizEditMenuItem_Click(object sender, EventArgs e)
        {
            if (QuizListView.SelectedIndices.Count > 0)
            {
                int nIndex = QuizListView.SelectedIndices[0];
                QuizInfo temporaryQuizInfo = new QuizInfo((m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listQuiz[nIndex]);
                temporaryQuizInfo.m_nQuizTime = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(temporaryQuizInfo.m_nQuizTime, false));
                m_frmQuizEditor = new frmQuizEditor(false, temporaryQuizInfo, m_nSlideLen - 1);
                m_frmQuizEditor.m_ExitType = frmQuizExitType.Modify;
                m_frmQuizEditor.FormClosed += new FormClosedEventHandler(m_frmQuizEditor_FormClosed);
                m_frmQuizEditor.OnSwitchQuizPosType += new EventHandler<SwitchQuizPosEventArgs>(m_frmQuizEditor_OnSwitchQuizPosType);
                Point pointDes = PointToClient(QuizRightPanel.Location);
                pointDes.X -= (m_frmQuizEditor.Width - QuizRightPanel.Width);
                m_frmQuizEditor.Location = pointDes;
                m_frmQuizEditor.Show(this);
                EnableCtrlForQuiz(false);
                EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.Edit_QuizPos);

                if (temporaryQuizInfo.m_bCustomPos)
                {
                    EditNoteWnd.SetQuizDirection(temporaryQuizInfo.m_nQuizDirection);
                }
                else
                {
                    EditNoteWnd.SetQuizDirection(-1);
                }
                EditNoteWnd.SetQuizPos(temporaryQuizInfo.m_fCustomPosX, temporaryQuizInfo.m_fCustomPosY);
                EditNoteWnd.Invalidate();
            }
        }

        private void QuizViewMenuItem_Click(object sender, EventArgs e)
        {
            ViewQuiz(true);
        }

        /// <summary>
        /// Calls CheckInQuiz before removing the selected quiz, then rebuilds the list and
        /// refreshes the toolbar. QuizListView row i maps to listQuiz[i] because UpdateQuizList
        /// fills it in list order.
        /// </summary>
        private void QuizDeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (QuizListView.SelectedIndices.Count > 0)
            {
                m_List.CheckInQuiz(m_List.m_nCurrIndex, -1);

                int nIndex = QuizListView.SelectedIndices[0];
                (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listQuiz.RemoveAt(nIndex);
                UpdateQuizList();
                SetToolbar();
            }
        }

        /// <summary>
        /// Turns the toolbar, right panels, playback and progress controls, slide list, index and
        /// cursor controls, system-menu close item and any open zoom forms on or off together.
        /// Calls with false and true must be paired, or the window stays locked.
        /// </summary>
        private void EnableCtrlForQuiz(bool bEnabled)
        {
            ToolBar.Enabled = bEnabled;

            foreach (RightPanelSet rightPanelSet in m_listRightPanel)
            {
                rightPanelSet.m_RightPanel.Enabled = bEnabled;
            }

            VcrCtrl.Enabled = bEnabled;
            ProgCtrl.Enabled = bEnabled;
            m_ListView.Enabled = bEnabled;
            lImportInteIndex.Enabled = bEnabled;
            chkIndexType.Enabled = bEnabled;
            chkDefaultCursor.Enabled = bEnabled;
            lCursorSetting.Enabled = bEnabled;

            // GetSystemMenu with false returns the window's existing system menu, so only its
            // close item changes state.
            if (bEnabled)
            {
                WinApi.EnableMenuItem(WinApi.GetSystemMenu(this.Handle, false), SysMenuCloseCommand, SysMenuItemEnabled);
            }
            else
            {
                WinApi.EnableMenuItem(WinApi.GetSystemMenu(this.Handle, false), SysMenuCloseCommand, SysMenuItemGrayed);
            }

            if (m_frmAddZoom != null)
            {
                m_frmAddZoom.Enabled = bEnabled;
            }
            if (m_frmEditZoom != null)
            {
                m_frmEditZoom.Enabled = bEnabled;
            }
        }

        /// <summary>
        /// Adds a subtitle starting at the current player position with an open end (-1) and
        /// placeholder text, inserts it in time order, and opens its label for editing. The text is
        /// saved or the entry dropped in SubTitleListView_AfterLabelEdit.
        /// </summary>
        private void SubTitleAddBtn_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            int nSrcFsPos = fsPlayer.GetPos();

            SubTitleInfo subTitleInfo = new SubTitleInfo();
            // Begin times are converted with the flag false and end times with true throughout
            // this file. Keep that pairing when adding new conversions.
            subTitleInfo.m_nBeginTime = m_List.FsPosToSrcPos(nSrcFsPos, false);
            subTitleInfo.m_nEndTime = -1;
            subTitleInfo.m_strText = "Please Enter SubTitle";

            int nInsertIndex = 0;
            List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
            // TryInsertSubTitle places the entry in listSubTitle and reports its index. When it
            // fails, it warns that the time overlaps another subtitle and nothing is added.
            if (TryInsertSubTitle(listSubTitle, subTitleInfo, ref nInsertIndex) == false)
            {
                MessageBox.Show("時間與別的字幕重疊");
                return;
            }
            else
            {
                UpdateSubTitleDrawEndTime(nInsertIndex);
                EditNoteWnd.Invalidate();
            }

            // Set before the row is selected, so the SelectedIndexChanged raised by
            // newItem.Selected skips seeking and spin updates that would read this still-pending
            // entry.
            m_bAddingSubTitle = true;

            ListViewItem newItem = new ListViewItem(subTitleInfo.m_strText);
            newItem.Tag = subTitleInfo;

            // Inserted at the same index as in listSubTitle so row i of SubTitleListView keeps
            // matching listSubTitle[i].
            SubTitleListView.Items.Insert(nInsertIndex, newItem);

            newItem.Selected = true;
            newItem.EnsureVisible();
            newItem.BeginEdit();

            WriteLog("SubTitleAddBtn_Click\tStart time " + nSrcFsPos.ToString());
        }

        /// <summary>
        /// Shows the subtitle style dialog seeded with the note window's current font size, type
        /// and fill/border colours, and applies all four only when it returns OK.
        /// </summary>
        private void SubTitleSettingBtn_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            frmSubTitleSetting frmSubTitleSetting = new frmSubTitleSetting(EditNoteWnd.m_nSubTitleFontSize, EditNoteWnd.m_SubTitleType, EditNoteWnd.m_clrFill, EditNoteWnd.m_clrBorder);
            if (frmSubTitleSetting.ShowDialog() == DialogResult.OK)
            {
                WriteLog("SubTitleSettingBtn_Click");
                EditNoteWnd.SetSubTitleInfo(frmSubTitleSetting.m_nFontSize, frmSubTitleSetting.m_nType, frmSubTitleSetting.m_clrFill, frmSubTitleSetting.m_clrBorder);
                SetToolbar();
            }
        }

        /// <summary>
        /// Reports whether the subtitle style differs from the m_nOld… / m_clrOld… values saved
        /// elsewhere. Colours are compared by ToArgb, so a named colour and an unnamed one with the
        /// same ARGB count as equal, which Color equality alone would not do.
        /// </summary>
        private bool IsSubTitleSettingChanged() 
        {
            if (m_nOldSubTitleFontSize != EditNoteWnd.m_nSubTitleFontSize)
            {
                return true;
            }
            else if (m_OldSubTitleType != EditNoteWnd.m_SubTitleType)
            {
                return true;
            }
            else if ( m_clrOldSubTitleFill.ToArgb() != EditNoteWnd.m_clrFill.ToArgb())
            {
                return true;
            }
            else if (m_clrOldSubTitleBorder.ToArgb() != EditNoteWnd.m_clrBorder.ToArgb())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When exactly one subtitle is selected and none is being added, pauses and seeks to its
        /// begin time, clamped and rounded as for quizzes. The spin edits are refreshed in every
        /// case, including when nothing is selected.
        /// </summary>
        private void SubTitleListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SubTitleListView.SelectedIndices.Count == 1 && false == m_bAddingSubTitle)
            {
                if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
                {
                    return;
                }

                if (fsPlayer.PlayState == FsPlayerStatePlaying)
                {
                    cmdPlay.PerformClick();
                }

                int nIndex = SubTitleListView.SelectedIndices[0];
                SubTitleInfo subTitleInfo = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle[nIndex];

                int nTabEndTimeInSlide = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, m_nSlideLen);
                int nTabBeginTimeInSlide = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, 0);
                int nSrcFsPos = m_List.SrcPosToFsPos(subTitleInfo.m_nBeginTime, false);
                if (nSrcFsPos >= nTabEndTimeInSlide)
                {
                    nSrcFsPos = nTabEndTimeInSlide - 1;
                }
                else if (nSrcFsPos < nTabBeginTimeInSlide)
                {
                    nSrcFsPos = nTabBeginTimeInSlide;
                }
                nSrcFsPos = nSrcFsPos - (nSrcFsPos % 100);
                fsSeekTo(nSrcFsPos);
            }

            UpdateSubTitleSpinTime();
        }

        /// <summary>
        /// Disables the time spins and set-time buttons while a label is being edited.
        /// SubTitleListView_AfterLabelEdit turns them back on. When the player is seeking it
        /// returns before disabling them.
        /// </summary>
        private void SubTitleListView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            SubTitleBeginTimeSpinEdit.Enabled = false;
            SubTitleEndTimeSpinEdit.Enabled = false;
            SetSubTitleBeginTimeBtn.Enabled = false;
            SetSubTitleEndTimeBtn.Enabled = false;
        }

        /// <summary>
        /// Commits or abandons a label edit. A null label (edit cancelled or text unchanged) or a
        /// blank label drops a subtitle that is still being added, or keeps the old text of an
        /// existing one.
        /// </summary>
        private void SubTitleListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            bool bEmpty = (e.Label != null) && (e.Label.Trim() == "");
            if (e.Label == null || bEmpty)
            {
                // A subtitle being added was already inserted into both lists by
                // SubTitleAddBtn_Click, so abandoning it removes it from both at the same index.
                if (m_bAddingSubTitle)
                {
                    (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle.RemoveAt(e.Item);
                    SubTitleListView.Items.RemoveAt(e.Item);
                    EditNoteWnd.Invalidate();
                }
                else
                {
                    SubTitleBeginTimeSpinEdit.Enabled = true;
                    SubTitleEndTimeSpinEdit.Enabled = true;
                    SetSubTitleBeginTimeBtn.Enabled = true;
                    SetSubTitleEndTimeBtn.Enabled = true;
                }

                SetToolbar();

                m_bAddingSubTitle = false;
                // CancelEdit keeps the ListView from taking the empty or null label as the row
                // text.
                e.CancelEdit = true;
                return;
            }

            if (m_bAddingSubTitle)
            {
                // Takes the new entry out, calls CheckInSubTitle, then puts it back at the same
                // index with its text. CheckInSubTitle therefore runs while the pending entry is
                // out of the list.
                List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
                SubTitleInfo subTitleInfo = listSubTitle[e.Item];
                listSubTitle.RemoveAt(e.Item);

                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                subTitleInfo.m_strText = e.Label;
                listSubTitle.Insert(e.Item, subTitleInfo);
                // Recomputes the draw end time from the preceding entry (e.Item - 1), which is -1
                // when the new subtitle is first.
                UpdateSubTitleDrawEndTime(e.Item - 1);
            }
            else
            {
                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle[e.Item].m_strText = e.Label;
            }

            EditNoteWnd.Invalidate();
            SetToolbar();

            SubTitleBeginTimeSpinEdit.Enabled = true;
            SubTitleEndTimeSpinEdit.Enabled = true;
            SetSubTitleBeginTimeBtn.Enabled = true;
            SetSubTitleEndTimeBtn.Enabled = true;
            m_bAddingSubTitle = false;
        }
        
        /// <summary>
        /// Applies a begin time typed into the spin. The spin value is slide-relative ms; it is
        /// mapped to a player position, rounded down to 100, then to a source position. If
        /// CanSetSubTitleTime refuses it, the spin is reset from the stored subtitle.
        /// </summary>
        private void SubTitleBeginTimeSpinEdit_ValueChange(object sender, EventArgs e)
        {
            // Set while the code itself writes TimespanInMs, so those writes do not re-enter this
            // handler.
            if (m_bUpdatingSpinTime)
            {
                return;
            }

            if (SubTitleListView.SelectedIndices.Count == 0)
            {
                return;
            }

            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            int nIndex = SubTitleListView.SelectedIndices[0];
            List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
            int nSrcFsPos = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, SubTitleBeginTimeSpinEdit.TimespanInMs);
            nSrcFsPos = nSrcFsPos - (nSrcFsPos % 100);
            int nInSrcFsPos = m_List.FsPosToSrcPos(nSrcFsPos, false);
            SubTitleInfo subTitleInfo = listSubTitle[nIndex];

            if (CanSetSubTitleTime(subTitleInfo, nInSrcFsPos, true))
            {
                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                // The entry is removed and reinserted because a new begin time can change its
                // place in the time-ordered list.
                listSubTitle.Remove(subTitleInfo);
                subTitleInfo.m_nBeginTime = nInSrcFsPos;

                // A begin at or past a fixed end makes the end open (-1) again. With begin 5000
                // and end 4000, the end becomes -1; an end that is already -1 is left alone.
                if (subTitleInfo.m_nBeginTime >= subTitleInfo.m_nEndTime && subTitleInfo.m_nEndTime != -1)
                {
                    subTitleInfo.m_nEndTime = -1;
                }

                int nInsertIndex = 0;
                if (TryInsertSubTitle(listSubTitle, subTitleInfo, ref nInsertIndex) == false)
                {
                    MessageBox.Show("時間與別的字幕重疊");
                    return;
                }
                else
                {
                    // Draw end times of the whole slide are recomputed because reordering changes
                    // which entry follows which. The list is then rebuilt and the moved entry
                    // selected at its new index.
                    UpdateSlideSubTitleDrawEndTime(m_List.m_nCurrIndex);
                    UpdateSubTitleList();
                    SubTitleListView.Items[nInsertIndex].Selected = true;
                    SetToolbar();
                    WriteLog("SubTitleBeginTimeSpinEdit_ValueChange\tm_nBeginTime " + subTitleInfo.m_nBeginTime.ToString());
                }
            }
            else
            {
                UpdateSubTitleSpinTime();
            }
        }

        /// <summary>
        /// Applies an end time typed into the spin, converted the same way as begin times but with
        /// the end flag true. Only the end changes, so the entry keeps its place in the list.
        /// </summary>
        private void SubTitleEndTimeSpinEdit_ValueChange(object sender, EventArgs e)
        {
            if (m_bUpdatingSpinTime)
            {
                return;
            }

            if (SubTitleListView.SelectedIndices.Count == 0)
            {
                return;
            }

            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }


            SubTitleInfo subTitleInfo = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle[SubTitleListView.SelectedIndices[0]];
            int nSrcFsPos = m_List.SliderPosToFsPos(m_List.m_nCurrIndex, SubTitleEndTimeSpinEdit.TimespanInMs);
            nSrcFsPos = nSrcFsPos - (nSrcFsPos % 100);
            int nInSrcFsPos = m_List.FsPosToSrcPos(nSrcFsPos, true);

            if (CanSetSubTitleTime(subTitleInfo, nInSrcFsPos, false))
            {
                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                subTitleInfo.m_nEndTime = nInSrcFsPos;
                // A fixed end also becomes the draw end, the value the end spin displays.
                subTitleInfo.m_nDrawEndTime = subTitleInfo.m_nEndTime;
                bool bOldValue = m_bUpdatingSpinTime;
                m_bUpdatingSpinTime = true;
                // Writes the rounded value back into the spin under the m_bUpdatingSpinTime guard,
                // so the spin shows what was stored and this handler does not run again.
                SubTitleEndTimeSpinEdit.TimespanInMs = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subTitleInfo.m_nEndTime, true));
                m_bUpdatingSpinTime = bOldValue;

                UpdateSubTitleBeginEndSpinBoundary();
                SetToolbar();
                WriteLog("SubTitleEndTimeSpinEdit_ValueChange\tm_nEndTime " + subTitleInfo.m_nEndTime.ToString());
            }
            else
            {
                UpdateSubTitleSpinTime();
            }
        }

        /// <summary>
        /// Sets the selected subtitle's begin to the player's current position rounded down to 100.
        /// Apart from that, it follows the same checks, reordering and refresh as
        /// SubTitleBeginTimeSpinEdit_ValueChange.
        /// </summary>
        private void SetSubTitleBeginTimeBtn_Click(object sender, EventArgs e)
        {
            if (SubTitleListView.SelectedIndices.Count == 0)
            {
                return;
            }

            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            int nIndex = SubTitleListView.SelectedIndices[0];
            List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
            SubTitleInfo subTitleInfo = listSubTitle[nIndex];

            int nCurrSrcFsPos = fsPlayer.GetPos();
            nCurrSrcFsPos -= (nCurrSrcFsPos % 100);
            int nInSrcFsPos = m_List.FsPosToSrcPos(nCurrSrcFsPos, false);

            if (CanSetSubTitleTime(subTitleInfo, nInSrcFsPos, true))
            {
                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                listSubTitle.Remove(subTitleInfo);
                subTitleInfo.m_nBeginTime = nInSrcFsPos;
                if (subTitleInfo.m_nBeginTime >= subTitleInfo.m_nEndTime && subTitleInfo.m_nEndTime != -1)
                {
                    subTitleInfo.m_nEndTime = -1;
                }

                int nInsertIndex = 0;
                if (TryInsertSubTitle(listSubTitle, subTitleInfo, ref nInsertIndex) == false)
                {
                    MessageBox.Show("時間與別的字幕重疊");
                    return;
                }
                else
                {
                    UpdateSlideSubTitleDrawEndTime(m_List.m_nCurrIndex);
                    UpdateSubTitleList();
                    SubTitleListView.Items[nInsertIndex].Selected = true;
                    SetToolbar();
                    WriteLog("SetSubTitleBeginTimeBtn_Click\tm_nBeginTime " + subTitleInfo.m_nBeginTime.ToString());
                }
            }
        }

        /// <summary>
        /// Sets the selected subtitle's end to the player's current position rounded down to 100,
        /// mirroring SubTitleEndTimeSpinEdit_ValueChange.
        /// </summary>
        private void SetSubTitleEndTimeBtn_Click(object sender, EventArgs e)
        {
            if (SubTitleListView.SelectedIndices.Count == 0)
            {
                return;
            }

            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            SubTitleInfo subTitleInfo = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle[SubTitleListView.SelectedIndices[0]];

            int nCurrSrcFsPos = fsPlayer.GetPos();
            nCurrSrcFsPos -= (nCurrSrcFsPos % 100);
            int nInSrcFsPos = m_List.FsPosToSrcPos(nCurrSrcFsPos, true);

            if (CanSetSubTitleTime(subTitleInfo, nInSrcFsPos, false))
            {
                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                subTitleInfo.m_nEndTime = nInSrcFsPos;
                subTitleInfo.m_nDrawEndTime = subTitleInfo.m_nEndTime;
                bool bOldValue = m_bUpdatingSpinTime;
                m_bUpdatingSpinTime = true;
                SubTitleEndTimeSpinEdit.TimespanInMs = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subTitleInfo.m_nEndTime, true));
                m_bUpdatingSpinTime = bOldValue;

                UpdateSubTitleBeginEndSpinBoundary();
                SetToolbar();
                WriteLog("SetSubTitleEndTimeBtn_Click\tm_nEndTime " + subTitleInfo.m_nEndTime.ToString());
            }
        }

         /// <summary>
         /// Opens the context menu on a right-button release only when it lands on the focused row.
         /// </summary>
         private void SubTitleListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && SubTitleListView.FocusedItem != null)
            {
                if (SubTitleListView.FocusedItem.Bounds.Contains(e.Location))
                {
                    SubTitleListViewMenu.Show(Cursor.Position);
                }
            }
        }

        private void SubTitleEditMenuItem_Click(object sender, EventArgs e)
        {
            if (SubTitleListView.SelectedItems.Count > 0)
            {
                SubTitleListView.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// Pauses playback, optionally logs the selected indices, calls CheckInSubTitle, then
        /// deletes the subtitle at the first selected index from both lists and recomputes the
        /// preceding entry's draw end time.
        /// </summary>
        private void SubTitleDeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }

            if (fsPlayer.PlayState == FsPlayerStatePlaying)
            {
                cmdPlay.PerformClick();
            }

            if (SubTitleListView.SelectedIndices.Count > 0)
            {
                if (m_bWriteLog)
                {
                    string strSelected = "";
                    // Builds a comma-separated list of indices, for example "0, 2, 5"; a separator
                    // is added only before the second and later items.
                    foreach (int nSelected in SubTitleListView.SelectedIndices)
                    {
                        if (strSelected != "")
                        {
                            strSelected += ", ";
                        }
                        strSelected += nSelected.ToString();
                    }
                    WriteLog("SubTitleDeleteMenuItem_Click\tselected subtitle: " + strSelected);
                }
                
                m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);

                int nIndex = SubTitleListView.SelectedIndices[0];
                (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle.RemoveAt(nIndex);
                SubTitleListView.Items.RemoveAt(nIndex);
                UpdateSubTitleDrawEndTime(nIndex - 1);
                EditNoteWnd.Invalidate();
                SetToolbar();
            }
        }

        /// <summary>
        /// Rebuilds SubTitleListView from listSubTitle in list order, with each row tagged with its
        /// SubTitleInfo, then refreshes the spins for whatever is now selected.
        /// </summary>
        private void UpdateSubTitleList()
        {
            SubTitleListView.Items.Clear();
            foreach (SubTitleInfo subTitleInfo in (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle)
            {
                ListViewItem lvi = new ListViewItem(subTitleInfo.m_strText);
                lvi.Tag = subTitleInfo;
                SubTitleListView.Items.Add(lvi);
            }

            UpdateSubTitleSpinTime();
        }

        /// <summary>
        /// Loads the selected subtitle's begin and draw end into the spins as slide-relative ms, or
        /// disables the spins and buttons when nothing is selected. Ranges are widened to the whole
        /// slide before the values are set and narrowed afterwards by
        /// UpdateSubTitleBeginEndSpinBoundary.
        /// </summary>
        private void UpdateSubTitleSpinTime()
        {
            if (SubTitleListView.SelectedIndices.Count > 0)
            {
                SubTitleInfo subTitleInfo = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle[SubTitleListView.SelectedIndices[0]];

                bool bOldValue = m_bUpdatingSpinTime;
                m_bUpdatingSpinTime = true;
                SubTitleBeginTimeSpinEdit.Enabled = true;
                SubTitleBeginTimeSpinEdit.Minimum = 0;
                SubTitleBeginTimeSpinEdit.Maximum = m_nSlideLen;
                SubTitleBeginTimeSpinEdit.TimespanInMs = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subTitleInfo.m_nBeginTime, false));
                SubTitleEndTimeSpinEdit.Enabled = true;
                SubTitleEndTimeSpinEdit.Minimum = 0;
                SubTitleEndTimeSpinEdit.Maximum = m_nSlideLen;
                // The end spin shows m_nDrawEndTime rather than m_nEndTime, so an open end (-1)
                // still displays a concrete time.
                SubTitleEndTimeSpinEdit.TimespanInMs = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subTitleInfo.m_nDrawEndTime, true));
                m_bUpdatingSpinTime = bOldValue;
                SetSubTitleBeginTimeBtn.Enabled = true;
                SetSubTitleEndTimeBtn.Enabled = true;
            }
            else
            {
                SubTitleBeginTimeSpinEdit.Enabled = false;
                SubTitleBeginTimeSpinEdit.SetDisableText();
                SubTitleEndTimeSpinEdit.Enabled = false;
                SubTitleEndTimeSpinEdit.SetDisableText();
                SetSubTitleBeginTimeBtn.Enabled = false;
                SetSubTitleEndTimeBtn.Enabled = false;
            }

            UpdateSubTitleBeginEndSpinBoundary();
        }


        /// <summary>
        /// Keeps begin and end at least 128 ms apart. The begin maximum is the draw end minus 128,
        /// floored at 0, and the end minimum is the begin plus 128, capped at one below the end
        /// maximum.
        /// </summary>
        private void UpdateSubTitleBeginEndSpinBoundary()
        {
            if (SubTitleListView.SelectedIndices.Count > 0)
            {
                SubTitleInfo subTitleInfo = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle[SubTitleListView.SelectedIndices[0]];
                m_bUpdatingSpinTime = true;
                SubTitleBeginTimeSpinEdit.Minimum = 0;
                // For example, a draw end at slide time 5000 limits begin to 4872, and a draw end
                // of 100 gives 0 rather than a negative bound.
                SubTitleBeginTimeSpinEdit.Maximum = Math.Max(m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subTitleInfo.m_nDrawEndTime, true)) - 128, 0);
                SubTitleEndTimeSpinEdit.Maximum = m_nSlideLen;
                // For example, with a begin of 1000 the end minimum is 1128. With a slide only
                // 1100 long, it is capped at 1099 so the minimum stays below the maximum.
                SubTitleEndTimeSpinEdit.Minimum = Math.Min(m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subTitleInfo.m_nBeginTime, false)) + 128, SubTitleEndTimeSpinEdit.Maximum - 1);
                // Clears the guard to false instead of restoring a saved value as the other
                // writers do. A caller that relies on m_bUpdatingSpinTime must not set it before
                // calling this.
                m_bUpdatingSpinTime = false;
            }
        }
    }
}
