/*
 * Handles the editor form's list-view input, trim-marker placement, window closing, display-option
 * checks, layout of the player area and side panels, and the import of integration index entries.
 * Most handlers first return while a seek is running or the player reports the executing state, so
 * they don't touch the player mid-load. Trim markers are kept as source positions in
 * m_nTrimBeginMarker and m_nTrimEndMarker, with -1 meaning unset, and UpdateTrimMarker turns them
 * into progress-bar pixels. Importing integration entries splits rows of m_List and moves the
 * notes, quizzes and subtitles after each split point into the new row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AxPLAYERLib;
using BasicUtility;
using NoteEditEngine;
using NoteEditEngine.Notes;
using PowerCam;

namespace Editor
{
    public partial class frmEditor : System.Windows.Forms.Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Play-state values compared against fsPlayer.PlayState, and the window-style bit for the
        /// maximize box that frmEditor_Resize sets and clears.
        /// </summary>
        private const int FsPlayStatePlay = 1;
        private const int FsPlayStatePause = 3;
        private const int FsPlayStateExecuting = 5;
        private const int StyleMaximizeBox = 0x00010000;

        #region 滑鼠和鍵盤動作
        private void m_ListView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Key input is ignored while seeking or executing. SetToolbar runs after every other
            // key, so toolbar state follows any selection change.
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting) return;
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                // Delete is routed through the toolbar button, so keyboard deletion runs the same
                // handler as the button.
                ToolbarDelete.PerformClick();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.A && e.Control) // ctrl+A => Select all
            {
                // Redraw is turned off around the loop so each Selected assignment doesn't repaint
                // the list. It is restored to true afterwards.
                m_List.Redraw = false;
                foreach (ListViewItem item in m_ListView.Items)
                {
                    item.Selected = true;
                }
                m_List.Redraw = true;
            }
            SetToolbar();
        }

        private void m_ListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selection events that fire during a seek or while executing are ignored completely,
            // and the toolbar is not refreshed either.
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting) return;
            if (m_ListView.SelectedIndices.Count == 0)
            {
                SetToolbar();
                return;
            }
            if (m_ListView.SelectedIndices.Count == 1)
            {
                // A new slide loads only when exactly one row is selected and it differs from the
                // current index. That path returns before the SetToolbar call at the end.
                if (m_List.m_nCurrIndex != m_List.SelectedRow)
                {
                    if (m_bWriteLog)
                    {
                        String strSlide = "";
                        foreach (int i in m_ListView.SelectedIndices)
                        {
                            if (strSlide != "") strSlide += ",";
                            strSlide += i.ToString();
                        }
                        WriteLog("m_ListView_SelectedIndexChanged\t" + "selected slide:" + strSlide + " To LoadSlide " + m_List.SelectedRow.ToString());
                    }

                    // Playback is stopped before LoadSlide so the player doesn't keep running on
                    // the previous slide's media.
                    ExecStop(false);
                    LoadSlide(m_List.SelectedRow);
                    return;
                }
            }
            else
            {
                // With several rows selected, the current slide is left as it is; the selection is
                // only logged.
                if (m_bWriteLog)
                {
                    String strSlide = "";
                    foreach (int i in m_ListView.SelectedIndices)
                    {
                        if (strSlide != "") strSlide += ",";
                        strSlide += i.ToString();
                    }
                    WriteLog("m_ListView_SelectedIndexChanged\t" + "selected slide:" + strSlide + " To LoadSlide " + m_List.m_nCurrIndex.ToString());
                }
            }

            SetToolbar();
        }

        private void m_ListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // A label that is blank after trimming is rejected, so a title can't be set to
            // whitespace. A null label means the edit was cancelled, and both checks skip it.
            if (e.Label != null && e.Label.Trim() == "")
            {
                e.CancelEdit = true;
                return;
            }

            // During AfterLabelEdit the item still shows its old text, so this comparison finds a
            // real change before the title is checked in. An unchanged title creates no undo
            // entry.
            if (e.Label != null && e.Label != m_ListView.Items[e.Item].SubItems[0].Text)
            {
                m_List.CheckInTitle(e.Item);
                SetToolbar();
            }
        }

        private void TrimBtn_Click(object sender, System.EventArgs e)
        {
            // Any open trim window is closed first, even when the busy check below then returns
            // without opening a new one.
            if (m_frmTrimSetting != null)
            {
                m_frmTrimSetting.Close();
                m_frmTrimSetting = null;
            }

            // When video loading OR video playing, to prevent crash caused by loading
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting) return;
            // cmdPlay toggles playback, so clicking it while playing pauses the player before
            // markers are taken from its position.
            if (fsPlayer.PlayState == FsPlayStatePlay)
            {
                cmdPlay.PerformClick();
            }

            HandleAddDefaultTrimPos();

            // The trim window's left edge lines up with the trim button. Its bottom sits 10 pixels
            // above the progress control, both in screen coordinates.
            m_frmTrimSetting = new frmTrimSetting(this);
            m_frmTrimSetting.Left = TrimBtn.PointToScreen(new System.Drawing.Point(0, 0)).X;
            m_frmTrimSetting.Top = ProgCtrl.PointToScreen(new Point(0,0)).Y - m_frmTrimSetting.Height - 10;
            m_frmTrimSetting.Show(this);
        }

        private void HandleAddDefaultTrimPos()
        {
            // Default trim-in is the current player position in source units, rounded down to a
            // multiple of 100, e.g. 12345 becomes 12300.
            m_nTrimBeginMarker = m_List.FsPosToSrcPos(fsPlayer.GetPos(), false);
            m_nTrimBeginMarker = m_nTrimBeginMarker - (m_nTrimBeginMarker % 100);

            // Default trim-out is 10000 slide units after trim-in, clamped to the slide length.
            // With trim-in at slide position 55000 and m_nSlideLen 60000, the sum 65000 is cut to
            // 60000.
            int nCurrSlidePos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(m_nTrimBeginMarker, false));
            nCurrSlidePos += 10000;
            if (nCurrSlidePos > m_nSlideLen)
                nCurrSlidePos = m_nSlideLen;
            // The clamped slide position goes back through player position to a source position.
            // It uses the end-side conversion flag, unlike trim-in.
            m_nTrimEndMarker = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, nCurrSlidePos), true);
            UpdateTrimMarker();

            ProgCtrl.EnableMarkInOut = true;

            WriteLog("HandleAddDefaultTrimPos\t" + "Pos: " + m_nTrimBeginMarker.ToString());
        }

        #endregion
        #region 視窗位置和大小
        private void frmEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while a seek or execution is running, because teardown would stop
            // the player mid-operation.
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting)
            {
                e.Cancel = true;
                return;
            }
            // Closing is also cancelled while the add-zoom window exists but is hidden and the
            // theme preview is not shown.
            if (m_frmAddZoom != null && !m_frmAddZoom.Visible && !IsThemePreviewMode())
            {
                e.Cancel = true;
                return;
            }
            m_bUnloading = true;
            ExecStop(false);
            // The 200 ms pause after stopping gives drawing time to finish before windows and
            // folders are removed.
            System.Threading.Thread.Sleep(200); // Wait until it finishs drawing.

            if (m_frmTrimSetting != null)
            {
                m_frmTrimSetting.Close();
                m_frmTrimSetting = null;
            }

            // Any unsaved change (undo history, index type, audio volume segments, a non-zero
            // noise-suppression level, subtitle or theme settings) brings up the save prompt.
            // Cancel keeps the form open, Yes saves through the toolbar button, and No closes
            // without saving.
            if (m_List.CanUndo() || IsIndexTypeChanged() || m_pAudioVolSegment.IsModified() || m_nAudioNoiseSuppressionLevel != 0 || IsSubTitleSettingChanged() || IsDefaultThemeChanged())
            {
                DialogResult confirm = MessageBox.Show(Lang.GetResource(Name, "msgIsSave", ""),"EverCam Editor", MessageBoxButtons.YesNoCancel);
                if (confirm == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (confirm == DialogResult.Yes)
                {
                    ToolbarSave.PerformClick();
                }
            }
            else if (m_InteList.DelCount() > 0)
            {
                DialogResult confirm = MessageBox.Show(Lang.GetResource(Name, "msgInteIndexChanged", ""), "EverCam Editor", MessageBoxButtons.YesNoCancel);
                if (confirm == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (confirm == DialogResult.Yes)
                {
                    ToolbarSave.PerformClick();
                }
            }

            // The temporary folders and the project folder are deleted after the prompt, so a Yes
            // answer saves before its working files are removed.
            Global.ClearFolder();
            Global.FsDeleteFolder(Global.ProjectFolder);

            tmrTouchReg.Enabled = false;
            // The stored touch time is written ten seconds earlier than now, in the same format
            // that ImportInteIndex uses for row times.
            FsRegistry.SaveSetting("configure", "touchTime", (DateTime.Now - new TimeSpan(0, 0, 10)).ToString("yyyy/M/d HH:mm:ss"));

            if (m_frmSetPos != null)
            {
                m_frmSetPos.Close();
                m_frmSetPos = null;
            }
            if (m_frmSetVol != null)
            {
                m_frmSetVol.Close();
                m_frmSetVol = null;
            }

            WriteLog("frmEditor_FormClosing");
        }

        #endregion

        #region 顯示選項

        private void chkIndexType_Click(object sender, System.EventArgs e)
        {
            // SetToolbar is skipped during initialisation, but the index side is still applied.
            if (m_bInit) SetToolbar();

            // 設定Slider上的index顯示於右邊或左邊
            m_ListView.SetShowIndex(!chkIndexType.Checked);
        }

        private bool IsIndexTypeChanged()
        {
            // A checked box maps to "UL" and an unchecked one to "OL". The result is compared with
            // the value stored in the project to detect a change.
            String type = chkIndexType.Checked ? "UL" : "OL";
            return m_fsp1.IndexType != type;
        }

        
        private void chkDefaultCursor_Click(object sender, EventArgs e)
        {
            // Before initialisation finishes, the click changes neither the player cursor nor the
            // toolbar.
            if (!m_bInit) return;

            SetToolbar();

            // A checked box sets RealCursor to 0 and an unchecked one to 1. EditNoteWnd is
            // invalidated so the overlay repaints with the new cursor mode.
            this.fsPlayer.RealCursor = chkDefaultCursor.Checked ? 0 : 1;
            EditNoteWnd.Invalidate();
            WriteLog("chkDefaultCursor_Click\t" + "chkDefaultCursor.Checked = " + chkDefaultCursor.Checked.ToString());
        }

        private bool IsRealCursorChanged()
        {
            // The same mapping is used as in chkDefaultCursor_Click. Any stored value other than
            // the exact string expected, empty included, counts as a change.
            if (!chkDefaultCursor.Checked && m_fsp1.RealCursor != "1")
            {
                return true;
            }
            if (chkDefaultCursor.Checked && m_fsp1.RealCursor != "0")
            {
                return true;
            }
            return false;
        }

        private bool IsCursorYellowBGChanged()
        {
            // The flag true maps to "1" and false to "0". Any other stored string reports a
            // change.
            if (m_bCursorYellowBG && m_fsp1.CursorYellowBG != "1")
            {
                return true;
            }
            if (!m_bCursorYellowBG && m_fsp1.CursorYellowBG != "0")
            {
                return true;
            }
            return false;
        }

        private bool IsCursorClickRedBorderChanged()
        {
            // Follows the same "1"/"0" rule as IsCursorYellowBGChanged, applied to the red
            // click-border flag.
            if (m_bCursorClickRedBorder && m_fsp1.CursorClickRedBorder != "1")
            {
                return true;
            }
            if (!m_bCursorClickRedBorder && m_fsp1.CursorClickRedBorder != "0")
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Layout of whole frmEditor
        private void UpdatefrmAddZoomPos()
        {
            // The zoom windows are separate forms placed in screen coordinates, so they are hidden
            // in theme preview and moved again whenever the editor moves.
            if (m_frmAddZoom == null) return;
            if (IsThemePreviewMode())
            {
                m_frmAddZoom.Visible = false;
            }
            else
            {
                // The add-zoom window's bottom-right corner sits inside fspBorder's bottom-right
                // corner, 8 pixels from the right and 6 from the bottom. With the corner at
                // (900,600) and a 40×30 bitmap, it lands at (852,564).
                Point pos = fspBorder.PointToScreen(new System.Drawing.Point(fspBorder.ClientSize.Width, fspBorder.ClientSize.Height));
                pos.Offset(-Editor.Properties.Resources.AddZoom.Width - 8, -Editor.Properties.Resources.AddZoom.Height - 6);
                m_frmAddZoom.Location = pos;
                m_frmAddZoom.Visible = true;
            }
        }

        private void UpdatefrmEditZoomPos()
        {
            if (m_frmEditZoom == null) return;
            if (IsThemePreviewMode())
            {
                m_frmEditZoom.Visible = false;
            }
            else
            {
                // The edit-zoom window is anchored 108 pixels left of fspBorder's top-right corner
                // and 6 pixels below it.
                Point pos = fspBorder.PointToScreen(new System.Drawing.Point(fspBorder.ClientSize.Width, 0));
                pos.Offset(-108, 6);
                m_frmEditZoom.Location = pos;
                m_frmEditZoom.Visible = true;
            }
        }

        private void InitialNoteEditLayout()
        {
            // The frame's left and height depend on m_ListView and VideoFrame, so InitialLayout
            // positions those first.
            FsFrame.Left = m_ListView.Right + FSUtility.ScaleX_ByDpi(23);
            FsFrame.Height = VideoFrame.Bottom - m_ListView.Top - FSUtility.ScaleY_ByDpi(74);
            // 算出右邊最近的一個Panel的Left，會判斷Visible
            int nRightPos = this.ClientSize.Width;
            // The first visible panel in m_listRightPanel order sets the right limit. With no
            // visible panel, the frame stretches to the client width minus the margin.
            foreach (RightPanelSet set in m_listRightPanel)
            {
                if (set.m_RightPanel.Visible)
                {
                    nRightPos = set.m_RightPanel.Left;
                    break;
                }
            }
            FsFrame.Width = nRightPos - FsFrame.Left - FSUtility.ScaleX_ByDpi(24);

            // 重新設定FSP位置
            Helper.ComputeBorderPosition(FsFrame, fspBorder, m_fsp1);

            // The player sits inside the border with a 2-pixel offset and is 2 pixels smaller.
            // ResizeTo passes the new size to the player control itself.
            fsPlayer.Top = FsFrame.Top + fspBorder.Top + 2;
            fsPlayer.Left = FsFrame.Left + fspBorder.Left + 2;
            fsPlayer.Width = fspBorder.Width - 2;
            fsPlayer.Height = fspBorder.Height - 2;
            fsPlayer.ResizeTo(fsPlayer.Width, fsPlayer.Height);

            //修改VCP_NoteEdit的位置為和fsPlayer一致
            EditNoteWnd.Location = fsPlayer.Location;
            // The note-editing window takes the player's exact bounds so drawn notes line up with
            // the video.
            EditNoteWnd.Size = fsPlayer.Size;

            ProgCtrl.Left = FsFrame.Left;
            ProgCtrl.Top = FsFrame.Top + FsFrame.Height + FSUtility.ScaleY_ByDpi(9);
            ProgCtrl.Width = FsFrame.Width;

            // VcrCtrl is centred under the frame when it is narrower. Otherwise it is left-aligned
            // with the frame.
            if (VcrCtrl.Width < FsFrame.Width)
            {
                VcrCtrl.Left = FsFrame.Left + (FsFrame.Width - VcrCtrl.Width) / 2;
            }
            else
            {
                VcrCtrl.Left = FsFrame.Left;
            }
            VcrCtrl.Top = ProgCtrl.Bottom + FSUtility.ScaleY_ByDpi(3);
            // The zoom buttons sit just outside both ends of the progress bar, raised 2 pixels.
            cmdZoomLeft.Location = new Point(ProgCtrl.Left - cmdZoomLeft.Width, ProgCtrl.Top - 2);
            cmdZoomRight.Location = new Point(ProgCtrl.Right, ProgCtrl.Top - 2);

            // The zoom windows are created on the first layout pass only. Later calls just move
            // them, so their Click handlers are attached once.
            if (m_frmAddZoom == null)
            {
                m_frmAddZoom = new frmAddZoom();
                m_frmAddZoom.Show(this); // 一定要先show後才能指定Bitmap
                m_frmAddZoom.SetBitmap(Editor.Properties.Resources.AddZoom);
                m_frmAddZoom.Click += new EventHandler(m_frmAddZoom_Click);
            }
            UpdatefrmAddZoomPos();

            if (m_frmEditZoom == null)
            {
                m_frmEditZoom = new frmEditZoom();
                m_frmEditZoom.SetToolTip(Lang.GetResource(Name, "tipEditZoom", ""), EditNoteWnd);
                m_frmEditZoom.Show(this);
                // The edit-zoom window starts hidden, but UpdatefrmEditZoomPos below makes it
                // visible again unless the theme preview is showing.
                m_frmEditZoom.Visible = false;
                m_frmEditZoom.Click += new EventHandler(m_frmEditZoom_Click);
            }
            UpdatefrmEditZoomPos();
        }

        private void InitialLayout()
        {
            SetToolBarTips();

            //修改VideoFrame位置固定於Client Window下方
            VideoFrame.Top = this.ClientSize.Height - VideoFrame.Height - FSUtility.ScaleY_ByDpi(45);

            //修改IndexType位於ListView之底部
            chkIndexType.Top = VideoFrame.Top - FSUtility.ScaleY_ByDpi(25);

            // The labels are stacked upward from VideoFrame, and the list view then fills down to
            // them. Subtracting Height % 2 takes one pixel off when the old height was odd.
            lImportInteIndex.Top = chkIndexType.Top - FSUtility.ScaleY_ByDpi(19);
            lTotalDuration.Top = lImportInteIndex.Top;
            
            //修改編輯器區域尺寸
            m_ListView.Height = lImportInteIndex.Top - m_ListView.Top - FSUtility.ScaleY_ByDpi(8) - m_ListView.Height % 2;

            //修改ListView旁Panel的位置與尺寸
            RightPanel.Left = this.ClientSize.Width - RightPanel.Width;
            // Each right-side panel is pinned to the client's right edge, with the same height
            // rule: client height minus toolbar minus margin. Each inner list is then resized to
            // fill its panel.
            RightPanel.Height = ClientSize.Height - ToolBar.Height - FSUtility.ScaleY_ByDpi(45);

            //修改NoteObjList的尺寸（如有改動Panel尺寸，也需要改動內部ListView尺寸）
            NoteObjListView.Height = RightPanel.Height - FSUtility.ScaleY_ByDpi(10) - NoteObjListView.Top;

            //同上處理QuizRightPanel
            QuizRightPanel.Left = this.ClientSize.Width - QuizRightPanel.Width;
            QuizRightPanel.Height = ClientSize.Height - ToolBar.Height - FSUtility.ScaleY_ByDpi(45);

            //同上處理QuizList
            QuizListView.Height = QuizRightPanel.Height - FSUtility.ScaleY_ByDpi(10) - QuizListView.Top;

            //同上處理SubTitleRightPanel
            SubTitleRightPanel.Left = this.ClientSize.Width - SubTitleRightPanel.Width;
            SubTitleRightPanel.Height = ClientSize.Height - ToolBar.Height - FSUtility.ScaleY_ByDpi(45);

            //同上處理SubTitleList
            SubTitleListView.Height = SubTitleRightPanel.Height - FSUtility.ScaleY_ByDpi(10) - SubTitleListView.Top;

            //將儲存與取消按鈕移到新增與編輯按鈕的位置
            SubTitleTextEditorSaveBtn.Location = SubTitleAddBtn.Location;
            // The save and cancel buttons take the places of the add and edit buttons, which
            // suggests only one pair is shown at a time.
            SubTitleTextEditorCancelBtn.Location = SubTitleTextEditorBtn.Location;

            //修改lSubTitleTextEditorSample位於SubTitleRightPanel底部
            lSubTitleTextEditorSample.Top = SubTitleRightPanel.Height - FSUtility.ScaleY_ByDpi(10) - lSubTitleTextEditorSample.Height;
                
            //同上處理txtBox
            txtSubTitleTextEditor.Left = SubTitleTextEditorSaveBtn.Left;
            // The text box fills the space between its top and the sample label, which was already
            // moved to the panel bottom.
            txtSubTitleTextEditor.Height = lSubTitleTextEditorSample.Top - FSUtility.ScaleY_ByDpi(10) - txtSubTitleTextEditor.Top;
            // 修改DurationSpinEdit的位置與EndTimeSpinEdit的右邊緣對齊
            DurationSpinEdit.Left = EndTimeSpinEdit.Right - DurationSpinEdit.Width;

            //% 修改佈景的側欄位置
            ThemeRightPanel.Left = this.ClientSize.Width - ThemeRightPanel.Width;
            // The button offset from the panel bottom and the gap below the list are measured
            // before the panel is resized. They are then reapplied, so the buttons stay the same
            // distance from the new bottom.
            int nBottomButtonHeight = ThemeRightPanel.Height - cmdOpenThemeEditor.Top;            // 下方按鈕高度
            int nBarHeight = ThemeRightPanel.Height - ApplyThemeListView.Bottom;                  // ListView 與下方按鈕差距
            ThemeRightPanel.Height = ClientSize.Height - ToolBar.Height - FSUtility.ScaleY_ByDpi(45);   // 重新調整它的高度
            ApplyThemeListView.Height = ThemeRightPanel.Height - nBarHeight - ApplyThemeListView.Top;   // 重新調整ListView的高度
            cmdOpenThemeEditor.Top = ThemeRightPanel.Height - nBottomButtonHeight;
            cmdEnableModifyThemeNoteLocation.Top = cmdOpenThemeEditor.Top;
            // The disable button takes the enable button's location.
            cmdDisableModifyThemeNoteLocation.Location = cmdEnableModifyThemeNoteLocation.Location;

            // 微調FSFrame與Border
            InitialNoteEditLayout();

            //設定cmdSpeed的文字
            cmdSpeed.Text = mnu_1_0.Text;
            //Zoom in / out button position
            cmdZoomOut.Location = cmdZoomIn.Location;
            // Zoom-out shares zoom-in's location and starts hidden.
            cmdZoomOut.Visible = false;
        }

        private void frmEditor_Resize(object sender, EventArgs e)
        {
            // In Normal state the maximize-box bit is set. When maximized it is cleared if
            // present, so the maximize button is removed from the caption while the window is
            // maximized.
            int nStyle = WinApi.GetWindowLong(this.Handle, WinApi.GWL_STYLE);
            if (this.WindowState == FormWindowState.Normal)
            {
                nStyle |= StyleMaximizeBox;
                nStyle = WinApi.SetWindowLong(this.Handle, WinApi.GWL_STYLE, nStyle);
            }
            else if (this.WindowState == FormWindowState.Maximized && (nStyle & StyleMaximizeBox) != 0)
            {
                nStyle &= ~StyleMaximizeBox;
                nStyle = WinApi.SetWindowLong(this.Handle, WinApi.GWL_STYLE, nStyle);
            }
        }

        private void frmEditor_LocationChanged(object sender, EventArgs e)
        {
            // The owned zoom windows are positioned in screen coordinates, so they must follow
            // every move of the editor.
            UpdatefrmAddZoomPos();
            UpdatefrmEditZoomPos();
        }

        private bool IsEngVer()
        {
            // English is detected from the language resource alone. Any other value, or an empty
            // one, is treated as non-English.
            return Lang.GetResource("frmCommon", "lang", "") == "en";
        }

        private void SetToolBarTips()
        {
            // Only the English build overrides the tooltips. Other languages keep whatever
            // tooltips were assigned before.
            if (!IsEngVer()) return;
            ToolbarDelete.ToolTipText = "Delete Index";
            ToolbarAddIndex.ToolTipText = "Split Index";
            ToolbarRemoveIndex.ToolTipText = "Merge to the Previous Index";
            ToolbarEdit.ToolTipText = "Edit Title";

            ToolbarUp.ToolTipText = "Move Up";
            ToolbarDown.ToolTipText = "Move Down";
            ToolbarLeft.ToolTipText = "Unindent";
            ToolbarRight.ToolTipText = "Indent";

            ToolbarImport.ToolTipText = "Import Project";
            ToolbarExport.ToolTipText = "Export Project";

            ToolbarUndo.ToolTipText = "Undo";
            ToolbarRedo.ToolTipText = "Redo";

            ToolbarSave.ToolTipText = "Save Project";
            ToolbarExit.ToolTipText = "Exit";
        }

        #endregion

        #region Index Integration

        bool SaveInteIndex(string dstFile)
        {
            bool bBuildInteIndex = false;
            // With an empty integration list, the empty list is written to the file and the result
            // is reported as built.
            if (m_InteList.Count() == 0)
            {
                m_InteList.Save(dstFile);
                bBuildInteIndex = true;
                return bBuildInteIndex;
            }

            // Media segments from rows whose position is not "-1" are gathered in row order. Each
            // segment gets a destination position equal to the total length of the segments before
            // it, so segments of lengths 3000 and 2000 get 0 and 3000.
            List<TMediaSeg> listAllSeg = new List<TMediaSeg>();
            int nMediaDstPos = 0;
            for (int i = 0; i < m_List.Rows(); i++)
            {
                if (m_List.GetPos(i) == "-1") continue;

                List<int> listSeg = new List<int>();
                List<bool> listIsMedia = new List<bool>();
                m_List.GenerateSegInfo(i, listIsMedia, listSeg);
                for (int j = 0; j < listIsMedia.Count; j++)
                {
                    if (!listIsMedia[j]) continue;

                    TMediaSeg seg = new TMediaSeg();
                    seg.nPos = listSeg[j];
                    // GenerateSegInfo fills listSeg with boundaries, so segment j runs from
                    // listSeg[j] to listSeg[j+1].
                    seg.nPosEnd = listSeg[j + 1];
                    seg.nDstPos = nMediaDstPos;
                    listAllSeg.Add(seg);

                    nMediaDstPos += seg.nPosEnd - seg.nPos;
                }
            }
            // A bubble sort orders the segments by source start. Their destination positions stay
            // as assigned above.
            for (int i = listAllSeg.Count - 1; i >= 0; i--)
                for (int j = 0; j < i; j++)
                    if (listAllSeg[j].nPos > listAllSeg[j + 1].nPos)
                    {
                        TMediaSeg tmp = listAllSeg[j];
                        listAllSeg[j] = listAllSeg[j + 1];
                        listAllSeg[j + 1] = tmp;
                    }

            List<CInteItem> listOrg = new List<CInteItem>();
            m_InteList.GetInteAry(listOrg);
            List<CInteItem> listDst = new List<CInteItem>();

            int nOrgInteIdx = 0;
            int nMediaSegIdx = 0;
            // A merge walk over entries and segments, both in source order. An entry at or past
            // the current segment's end moves on to the next segment. An entry before the
            // segment's start is dropped, because it lies in removed media.
            while (nOrgInteIdx < listOrg.Count && nMediaSegIdx < listAllSeg.Count)
            {
                if (listOrg[nOrgInteIdx].m_nPos >= listAllSeg[nMediaSegIdx].nPosEnd)
                {
                    nMediaSegIdx++;
                    continue;
                }
                if (listOrg[nOrgInteIdx].m_nPos < listAllSeg[nMediaSegIdx].nPos)
                {
                    nOrgInteIdx++;
                    continue;
                }
                // 介於兩者之間
                int nShift = listAllSeg[nMediaSegIdx].nDstPos - listAllSeg[nMediaSegIdx].nPos;
                CInteItem item = new CInteItem();
                item.m_nPos = listOrg[nOrgInteIdx].m_nPos + nShift;
                item.m_strTitle = listOrg[nOrgInteIdx].m_strTitle;
                listDst.Add(item);
                nOrgInteIdx++;
            }
            // When no entry survives, a single entry at position -1 is written instead of an empty
            // list.
            if (listDst.Count == 0)
            {
                CInteItem item = new CInteItem();
                item.m_nPos = -1;
                listDst.Add(item);
            }
            else
                for (int i = listDst.Count - 1; i >= 0; i--)
                    for (int j = 0; j < i; j++)
                        if (listDst[j].m_nPos > listDst[j + 1].m_nPos)
                        {
                            CInteItem tmp = listDst[j];
                            listDst[j] = listDst[j + 1];
                            listDst[j + 1] = tmp;
                        }

            // The total is the sum of segment lengths, which equals the final destination
            // position, and it is passed to LoadAry as the length of the edited media.
            int nTotalFsPosEnd = 0;
            foreach (TMediaSeg target in listAllSeg)
                nTotalFsPosEnd += target.nPosEnd - target.nPos;

            CInteList dstInteList = new CInteList();
            dstInteList.LoadAry(listDst, nTotalFsPosEnd);
            dstInteList.Save(dstFile);
            bBuildInteIndex = true;

            return bBuildInteIndex;
        }
        bool NeedChangeInteIndex()
        {
            // With no entries and no deletions there is nothing to remap. Any deletion alone
            // already requires remapping.
            if (m_InteList.Count() + m_InteList.DelCount() == 0)
                return false;
            if (m_InteList.DelCount() > 0)
                return true;

            // bug#6441, sometimes m_nEnd is not equal to duration
            int i;
            // The last row with real media must end at the project duration. Otherwise the end of
            // the media was cut and positions have changed.
            for (i = m_List.Rows() - 1; i >= 0; i--)
            {
                if (Convert.ToInt32(m_List.GetPos(i)) >= 0)
                {
                    int nSegEnd = Convert.ToInt32(m_List.GetEnd(i));
                    if (nSegEnd == m_fsp1.Duration)
                        break;
                    else
                        return true;
                }
            }

            int nTotalPos = 0;
            bool bRmMedia = true;
            // Media rows must follow one another with no gaps, starting at 0. Rows 0–5000 then
            // 5000–9000 pass, while 0–5000 then 6000–9000 set bRmMedia false and need remapping.
            for (int nRow = 0; nRow < m_List.Rows(); nRow++)
            {
                int nSegPos = Convert.ToInt32(m_List.GetPos(nRow));
                if (nSegPos >= 0)
                {
                    if (nSegPos != nTotalPos)
                    {
                        bRmMedia = false;
                        break;
                    }
                    nTotalPos = Convert.ToInt32(m_List.GetEnd(nRow));
                }
            }
            if (!bRmMedia)
                return true;
            // Any removed segment also means the positions no longer match the source.
            if (m_List.m_RemoveSegment.Count > 0)
                return true;
            return false;
        }
        private void lImportInteIndex_Click(object sender, System.EventArgs e)
        {
            if (m_InteList.Count() == 0)
            {
                MessageBox.Show(PowerCam.Lang.GetResource(Name, "msgZeroInteIndex", ""));
                return;
            }
            // Entries can't be imported while positions are out of sync with the source media. The
            // user is told to save first.
            if (NeedChangeInteIndex())
            {
                MessageBox.Show(PowerCam.Lang.GetResource(Name, "msgImportSave", ""));
                return;
            }

            // nLeft is the side border width and nBottom is the caption plus bottom border. They
            // convert client coordinates of the label into window-relative placement of the popup.
            int nLeft = (Width - ClientSize.Width) / 2;
            int nBottom = Height - ClientSize.Height - nLeft;
            frmInteIndex frm = new frmInteIndex(m_InteList, m_List);
            frm.Load += new EventHandler(frmInteIndex_Load);
            frm.FormClosed += new FormClosedEventHandler(frmInteIndex_FormClosed);
            frm.OnSetPos += new EventHandler<SetPosEventArgs>(frmInteIndex_OnSetPos);
            frm.Left = lImportInteIndex.Right + nLeft;
            int nTop = lImportInteIndex.Bottom - frm.Height + nBottom;
            // The popup's bottom lines up with the label's bottom, and its top is clamped to 0 so
            // it stays on screen.
            nTop = Math.Max(0, nTop);
            frm.Top = nTop;
            frm.Show(this);
        }

        public bool ImportInteIndex()
        {
            // Returns false without importing while busy, so the caller can tell nothing was
            // applied.
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting)
            {
                return false;
            }
            if (fsPlayer.PlayState == FsPlayStatePlay)
            {
                cmdPlay.PerformClick();
            }

            List<CInteItem> listAry = new List<CInteItem>();
            m_InteList.GetSelectedInteAry(listAry);
            m_List.Redraw = false;

            bool isFirst = true;
            foreach (CInteItem item in listAry)
            {
                // m_List.SetGroup is called before every entry except the first, and again before
                // each write-back of split notes, quizzes and subtitles.
                if (!isFirst)
                    m_List.SetGroup();
                isFirst = false;

                bool bOverlap = false;
                // GetIndexBySrcPos finds the row holding the entry's shifted position. bOverlap
                // reports that a row already starts there, so only its title is replaced.
                int nIndex = m_List.GetIndexBySrcPos(item.m_nPosShift, ref bOverlap);
                string title = item.m_strTitle;
                if (string.IsNullOrWhiteSpace(title))
                    title = "No title";
                if (bOverlap)
                {
                    m_List.SetTitle(nIndex, title, false);
                }
                else // 包到note, quiz, subtitle時一併時移
                {
                    List<CNoteObject> newNote = new List<CNoteObject>();
                    List<CNoteObject> next_note = new List<CNoteObject>();
                    List<CNoteObject> prev_note = m_List.GetNote(nIndex);
                    // Each split divides the row's items at the entry position: items before it go
                    // to the new* list, items after it to the next_* list. The bool reports
                    // whether anything had to be divided.
                    bool bNoteSplit = SplitNote(prev_note, item.m_nPosShift, newNote, next_note);

                    List<QuizInfo> newQuiz = new List<QuizInfo>();
                    List<QuizInfo> next_quiz = new List<QuizInfo>();

                    List<QuizInfo> prev_quiz = m_List.GetQuiz(nIndex);
                    bool bQuizSplit = SplitQuiz(prev_quiz, item.m_nPosShift, newQuiz, next_quiz);

                    List<SubTitleInfo> newSubTitle = new List<SubTitleInfo>();
                    List<SubTitleInfo> next_subtitle = new List<SubTitleInfo>();
                    List<SubTitleInfo> prev_subtitle = m_List.GetSubTitle(nIndex);
                    bool bSubTitleSplit = SplitSubTitle(prev_subtitle, item.m_nPosShift, newSubTitle, next_subtitle);

                    // The new row starts at the entry position, keeps the old row's end and theme,
                    // and receives the later items. The old row is then cut back to the items
                    // before the split.
                    m_List.Insert(nIndex + 1, title, item.m_nPosShift.ToString(), DateTime.Now.ToString("yyyy/M/d HH:mm:ss"), "",
                                m_List.GetEnd(nIndex), next_note, next_quiz, next_subtitle, m_List.GetThemeID(nIndex), null, true);

                    if (bNoteSplit)
                    {
                        m_List.SetGroup();
                        m_List.CheckInNote(nIndex, -1);
                        m_List.SetNote(nIndex, newNote);
                    }
                    if (bQuizSplit)
                    {
                        m_List.SetGroup();
                        m_List.CheckInQuiz(nIndex, -1);
                        m_List.SetQuiz(nIndex, newQuiz);
                    }
                    if (bSubTitleSplit)
                    {
                        m_List.SetGroup();
                        m_List.CheckInSubTitle(nIndex, -1);
                        m_List.SetSubTitle(nIndex, newSubTitle);
                        // 重畫選取的 slide 的 subtitle 長度
                        UpdateSlideSubTitleDrawEndTime(nIndex);
                    }
                }
            }
            m_List.Redraw = true;
            // listAry[0] needs at least one selected entry. frmInteIndex_FormClosed calls this
            // only when the selection count is above zero.
            LoadSlide(m_List.GetIndexBySrcPos(listAry[0].m_nPosShift));
            SetToolbar();

            return true;
        }

        private void frmInteIndex_Load(object sender, System.EventArgs e)
        {
            // m_bInteIndexMode is set while the integration window is open, so SetToolbar can
            // reflect that mode. It is cleared on close.
            m_bInteIndexMode = true;
            SetToolbar();
        }

        private void frmInteIndex_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Closing the window imports whatever entries are still selected at that moment.
            if (m_InteList.SelectionCount() > 0)
            {
                ImportInteIndex();
            }

            m_bInteIndexMode = false;
            SetToolbar();
        }

        private void frmInteIndex_OnSetPos(object sender, SetPosEventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting)
            {
                return;
            }
            WriteLog("frmInteIndex_OnSetPos\tSeekPos " + e.SeekPos.ToString());
            // A running player is paused and a paused one stopped, and m_bAutoPlay records that it
            // was active. The frame timer is turned off before seeking.
            if (fsPlayer.PlayState == FsPlayStatePlay)
            {
                m_bAutoPlay = true;
                fsPlayer.Pause();
                TmrFrame.Enabled = false;
            }
            else if (fsPlayer.PlayState == FsPlayStatePause)
            {
                m_bAutoPlay = true;
                fsPlayer.Stop();
                TmrFrame.Enabled = false;
            }
            // SeekPos is a source position and is converted to a player position before seeking.
            fsSeekTo(m_List.SrcPosToFsPos(e.SeekPos, false));
        }
        #endregion

        #region Trim Editer Marker

        /// <summary>
        /// Convert the Trim-In / Trim-Out Markers to the Progress Control's Pos.
        /// After Decide the Marker position, this function will be called.
        /// </summary>
        public void UpdateTrimMarker()
        {
            // If both markers are set but reversed, they are swapped, so trim-in is always the
            // earlier one.
            if (m_nTrimBeginMarker != -1 && m_nTrimEndMarker != -1 && m_nTrimEndMarker < m_nTrimBeginMarker)
            {
                int n = m_nTrimEndMarker;
                m_nTrimEndMarker = m_nTrimBeginMarker;
                m_nTrimBeginMarker = n;
            }

            if (m_nTrimBeginMarker != -1)
            {
                int nCurrSlidePos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(m_nTrimBeginMarker, false));
                // The marker becomes a pixel on the progress bar, with 3 pixels of width held back
                // and a 1-pixel offset. With width 403 and the marker at 50 %, floor(400 × 0.5) +
                // 1 gives 201.
                int nPos = (int)Math.Floor((ProgCtrl.Width - 3) * SlidePosToSlidePercent(nCurrSlidePos));
                ProgCtrl.MarkInPos = nPos + 1;
            }
            else
            {
                // An unset marker is sent to the control as Int32.MinValue.
                ProgCtrl.MarkInPos = Int32.MinValue;
            }

            if (m_nTrimEndMarker != -1)
            {
                int nCurrSlidePos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(m_nTrimEndMarker, true));
                int nPos = (int)Math.Floor((ProgCtrl.Width - 3) * SlidePosToSlidePercent(nCurrSlidePos));         
                ProgCtrl.MarkOutPos = nPos + 1;
            }
            else
            {
                ProgCtrl.MarkOutPos = Int32.MinValue;
            }

        }

        /// <summary>
        /// Use currently position as Trim-In Marker
        /// </summary>
        public void AddTrimBegin()
        {
            // The start-side conversion is used and the result rounded down to a multiple of 100,
            // like the default trim-in.
            m_nTrimBeginMarker = m_List.FsPosToSrcPos(fsPlayer.GetPos(),false);
            m_nTrimBeginMarker = m_nTrimBeginMarker - (m_nTrimBeginMarker % 100);

            UpdateTrimMarker();
            WriteLog("AddTrimBegin\t" + m_nTrimBeginMarker.ToString());
        }

        /// <summary>
        /// Use currently position as Trim-Out Marker
        /// </summary>
        public void AddTrimEnd()
        {
            // The end-side conversion is used and the result rounded down to a multiple of 100. It
            // is then clamped to the current row's end, so trim-out can't pass the slide it
            // belongs to.
            m_nTrimEndMarker = m_List.FsPosToSrcPos(fsPlayer.GetPos(), true);
            m_nTrimEndMarker = m_nTrimEndMarker - (m_nTrimEndMarker % 100);

            //exit the BUG: prjnote 4267
            if (m_nTrimEndMarker > Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex)))
            {
                m_nTrimEndMarker = Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex));
            }

            UpdateTrimMarker();
            
            WriteLog("AddTrimEnd\t" + m_nTrimEndMarker.ToString());
        }

        #endregion
    }
}
