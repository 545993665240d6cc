/*
 * Keeps the font toolbar in step with the selected text shape, runs the zoom-editing workflow on
 * the player control, builds the XML buffers the player renders, and handles quiz-editor
 * callbacks. A zoom edit follows a fixed order. A menu click pauses playback. SwitchAddZoomMode or
 * SwitchEditZoomMode then disables the surrounding controls, clears the player's zoom buffer and
 * puts EditNoteWnd into a zoom mode. OnAddZoomDone, OnEditZoomDone or OnModifyZoomCanceled then
 * updates m_List.m_listZoomPosInfo, re-enables the controls, reloads the player with
 * ExportZoomPosXmlBuff and refreshes the edit button through ConfigEditZoom. Zoom lookups round
 * the player position down to a multiple of 100, convert it to a source position, and rely on the
 * zoom list being sorted by nTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using NoteEditEngine;
using NoteEditEngine.Notes;
using Engine.Action;
using BasicUtility;
using PowerCam;

using Axocx;

namespace Editor
{
    public partial class frmEditor : Form,
        IProjectOp,
        IUndoMgr,
        IFramePainter,
        IModeChecker
    {
        #region UI create funcs

        /// <summary>
        /// Copies the selected shape's font name, size, style flags and alignment into the toolbar
        /// controls. Any other selection, including none, only disables the panel.
        /// m_bUpdatingFontSize is held true while the two combos are set from code and is cleared
        /// once they are done.
        /// </summary>
        void UpdateFontPanel()
        {
            CNoteObject noteSelected = EditNoteWnd.GetSelectedNote();
            if (noteSelected is CNoteShape)
            {
                EnableFontPanel(true);
                m_bUpdatingFontSize = true;
                CNoteShape note = (CNoteShape)noteSelected;
                // Matches by comparing the item text with the family name. If no item matches, the
                // combo keeps its previous selection.
                foreach (Object item in cmbFontName.Items)
                {
                    if (item.ToString() == note.m_ntNoteText.m_fontFamily.Name)
                    {
                        cmbFontName.SelectedItem = item;
                        break;
                    }
                }
                // Sizes are compared as float strings, e.g. 12f gives "12" and 10.5f gives "10.5".
                // When the size is not a list item it is written into the combo's text, so odd
                // sizes still show.
                bool bList = false;
                foreach (Object item in cmbFontSize.Items)
                {
                    if (item.ToString() == note.m_ntNoteText.m_fFontSize.ToString())
                    {
                        cmbFontSize.SelectedItem = item;
                        bList = true;
                        break;
                    }
                }
                if (!bList)
                    cmbFontSize.Text = note.m_ntNoteText.m_fFontSize.ToString();
                m_bUpdatingFontSize = false;

                cmdBold.Checked = note.m_ntNoteText.m_bBold;
                cmdItalic.Checked = note.m_ntNoteText.m_bItalic;
                cmdUnderline.Checked = note.m_ntNoteText.m_bUnderline;
                cmdFontShadow.Checked = note.m_ntNoteText.m_TextShadow.Visible;

                // Near, Center and Far map to left, center and right. At most one of the three
                // buttons ends up checked.
                cmdAlignLeft.Checked = note.m_ntNoteText.m_Alignment == StringAlignment.Near;
                cmdAlignCenter.Checked = note.m_ntNoteText.m_Alignment == StringAlignment.Center;
                cmdAlignRight.Checked = note.m_ntNoteText.m_Alignment == StringAlignment.Far;
            }
            else
            {
                EnableFontPanel(false);
            }
        }

        /// <summary>
        /// Sets only the size combo, using 16 when the selection is not a shape. It uses the same
        /// list-or-text matching as UpdateFontPanel and the same guard flag.
        /// </summary>
        void UpdateFontSizeCmb()
        {
            m_bUpdatingFontSize = true;
            float fFontSize = 16;
            CNoteObject noteSelected = EditNoteWnd.GetSelectedNote();
            if (noteSelected is CNoteShape)
                fFontSize = ((CNoteShape)noteSelected).m_ntNoteText.m_fFontSize;

            bool bList = false;
            foreach (Object item in cmbFontSize.Items)
            {
                if (item.ToString() == fFontSize.ToString())
                {
                    cmbFontSize.SelectedItem = item;
                    bList = true;
                    break;
                }
            }
            if (!bList)
                cmbFontSize.Text = fFontSize.ToString();

            m_bUpdatingFontSize = false;
        }

        #endregion

        #region Zoom control

        /// <summary>
        /// Ignored while seeking or while the player is opening. A playing video is first paused by
        /// clicking the play button, so zoom editing always starts from a paused player.
        /// </summary>
        private void m_frmAddZoom_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib.MpcPlayStateConstants.mpcpsOpening)
                return; // seeking or buffering

            if (fsPlayer.PlayState == (int)PLAYERLib.MpcPlayStateConstants.mpcpsPlaying)
            {
                cmdPlay.PerformClick(); // change to pause mode first
            }
            SwitchAddZoomMode();
        }

        /// <summary>
        /// Same guards as the add-zoom click, but it enters the mode that edits an existing zoom
        /// rectangle.
        /// </summary>
        private void m_frmEditZoom_Click(object sender, EventArgs e)
        {
            if (m_bSeeking || fsPlayer.PlayState == (int)PLAYERLib.MpcPlayStateConstants.mpcpsOpening)
                return; // seeking or buffering

            if (fsPlayer.PlayState == (int)PLAYERLib.MpcPlayStateConstants.mpcpsPlaying)
            {
                cmdPlay.PerformClick(); // change to pause mode first
            }
            SwitchEditZoomMode();
        }

        /// <summary>
        /// Locks or unlocks everything outside the zoom editor: toolbar, right panels, VCR and
        /// progress controls, and index and cursor options. It also greys the system menu's Close
        /// item, so the window cannot be closed from that menu while a zoom edit is pending.
        /// </summary>
        void EnableCtrlForZoom(bool bEnabled)
        {
            ToolBar.Enabled = bEnabled;
            foreach (RightPanelSet set in m_listRightPanel)
            {
                set.m_RightPanel.Enabled = bEnabled;
            }
            VcrCtrl.Enabled = bEnabled;
            ProgCtrl.Enabled = bEnabled;

            m_ListView.Enabled = bEnabled;
            lImportInteIndex.Enabled = bEnabled;
            chkIndexType.Enabled = bEnabled;
            chkDefaultCursor.Enabled = bEnabled;
            lCursorSetting.Enabled = bEnabled;

            if (bEnabled)
            {
                WinApi.EnableMenuItem(WinApi.GetSystemMenu(this.Handle, false), SysMenuCloseCommand, SysMenuItemEnabled);
            }
            else
            {
                WinApi.EnableMenuItem(WinApi.GetSystemMenu(this.Handle, false), SysMenuCloseCommand, SysMenuItemGrayed);
            }
        }

        /// <summary>
        /// Enters add-zoom mode. It hides both floating zoom buttons, locks the other controls, may
        /// show a one-time hint, and seeds EditNoteWnd with either the zoom already in effect or a
        /// centred default rectangle.
        /// </summary>
        void SwitchAddZoomMode()
        {
            this.Focus();
            m_frmEditZoom.Hide();
            m_frmAddZoom.Hide();

            EnableCtrlForZoom(false);

            // The hint shows until the user ticks the "don't show again" box, which stores "0"
            // under the same key.
            if (FsRegistry.GetSetting("configure", "AddZoomPromote", "1") == "1")
            {
                bool bIKnown = false;
                frmMsgBox.ShowEx(
                    Lang.GetResource(this.Name, "msgAddZoomPromote", ""),
                    ref bIKnown,
                    MessageBoxButtons.OK,
                    "",
                    Lang.GetResource(this.Name, "msgNoPromoteNext", ""),
                    false,
                    true,
                    null,
                    Lang.GetResource(this.Name, "msgIKnown", ""),
                    "",
                    true);
                if (bIKnown)
                {
                    FsRegistry.SaveSetting("configure", "AddZoomPromote", "0");
                }
            }

            // The player is stopped and given an empty zoom buffer so the frame shows unzoomed
            // while the rectangle is drawn. The position read here is restored by SetPos below.
            fsPlayer.Stop();
            fsPlayer.SetZoomBuffer("");
            int nFsPos = fsPlayer.GetPos();
            int nSrcPos = m_List.FsPosToSrcPos(nFsPos, false);
            int nLeft, nTop, nWidth, nHeight, nSrcWidth, nSrcHeight;
            fsPlayer.GetFsSrcPosition(nSrcPos, out nLeft, out nTop, out nWidth, out nHeight, out nSrcWidth, out nSrcHeight);

            Rectangle rt;
            rt = new Rectangle();
            // With no zoom in effect, the default box is 360 high, or 80% of the source height
            // when that is 360 or less. Its width keeps the source aspect ratio and it is centred.
            // A 1280x720 source gives 640x360 at (320,180). A 400x300 source gives 320x240 at
            // (40,30).
            if (!HasEditedZoom(out rt))
            {
                if (nSrcHeight > 360)
                    rt.Height = 360;
                else
                    rt.Height = (int)(nSrcHeight * 0.8);
                rt.Width = rt.Height * nSrcWidth / nSrcHeight;
                rt.Offset((nSrcWidth - rt.Width) / 2, (nSrcHeight - rt.Height) / 2);
            }

            EditNoteWnd.ZoomRectangle = rt;
            fsPlayer.SetPos(nFsPos);
            EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.Edit_AddZoom);
        }

        /// <summary>
        /// Like SwitchAddZoomMode, but no rectangle is seeded. Editing works on whatever
        /// ZoomRectangle ConfigEditZoom last set for the current position.
        /// </summary>
        void SwitchEditZoomMode()
        {
            this.Focus();
            m_frmEditZoom.Hide();
            m_frmAddZoom.Hide();

            EnableCtrlForZoom(false);

            fsPlayer.Stop();
            fsPlayer.SetZoomBuffer("");
            // Re-seeking to the current position makes the player redraw the frame without the
            // cleared zoom buffer.
            fsPlayer.SetPos(fsPlayer.GetPos());
            EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.Edit_EditZoom);
        }

        /// <summary>
        /// Returns the index of the zoom entry in effect at the current position within the current
        /// slide, or -1. The list must be sorted by nTime. The backward scan finds the first entry
        /// at or after the slide start. The forward scan then keeps the last entry not after the
        /// current source position.
        /// </summary>
        int GetCurZoomPosIndex()
        {
            if (m_List.m_listZoomPosInfo.Count == 0)
                return -1;

            int nFsPos = fsPlayer.GetPos();
            // Rounds down to a multiple of 100, e.g. 12345 becomes 12300, so nearby positions
            // resolve to the same zoom key.
            nFsPos = nFsPos - (nFsPos % 100);
            int nSrcPos = m_List.FsPosToSrcPos(nFsPos, false);

            // 1, process the condition that cur edit time pos is before the zoom pos of current slide index
            int nCurSlidePos = Convert.ToInt32(m_List.GetPos(m_List.m_nCurrIndex));
            // Walks back to the last entry at or before the slide start. If that entry is not
            // exactly at the slide start, or none exists, i moves to the next entry, so zooms from
            // earlier slides are never returned.
            int i = m_List.m_listZoomPosInfo.Count - 1;
            for (; i >= 0; i--)
            {
                if (m_List.m_listZoomPosInfo[i].nTime <= nCurSlidePos)
                    break;
            }
            if (i == -1 || m_List.m_listZoomPosInfo[i].nTime != nCurSlidePos)
                ++i;

            // Example: entries at 0, 5000 and 12000 with the slide starting at 4000. The first
            // candidate is index 1. At source position 4500 the result is -1, because 5000 > 4500.
            if (i >= m_List.m_listZoomPosInfo.Count || m_List.m_listZoomPosInfo[i].nTime > nSrcPos) // 2, no zoom
                return -1;

            // 2, process other case
            int nRetIndex = i;
            // Continuing that example at source position 9000: index 1 (5000) is kept and index 2
            // (12000) stops the scan, so 1 is returned.
            for (; i < m_List.m_listZoomPosInfo.Count; i++)
            {
                if (m_List.m_listZoomPosInfo[i].nTime > nSrcPos)
                    break;
                nRetIndex = i;
            }
            return nRetIndex;
        }

        /// <summary>
        /// Outputs the rectangle of the zoom in effect at the current position. When there is none
        /// it returns false and leaves rcCurZoom as an empty Rectangle.
        /// </summary>
        bool HasEditedZoom(out Rectangle rcCurZoom)
        {
            rcCurZoom = new Rectangle();
            int nIndex = GetCurZoomPosIndex();
            if (nIndex >= 0 && nIndex < m_List.m_listZoomPosInfo.Count)
            {
                rcCurZoom = m_List.m_listZoomPosInfo[nIndex].rcZoomPos;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A rectangle counts as no zoom when it is empty or exactly covers the whole source frame.
        /// OnAddZoomDone and OnEditZoomDone store that full frame when the user clears the box.
        /// </summary>
        private bool IsNoZoomRect(Rectangle rcZoom, int nSrcWidth, int nSrcHeight)
        {
            if (rcZoom.IsEmpty || rcZoom == new Rectangle(0, 0, nSrcWidth, nSrcHeight))
                return true;
            return false;
        }

        private bool RemoveAllZoomKeysInCut()
        {
            return true;
        }

        /// <summary>
        /// Syncs EditNoteWnd.ZoomRectangle and the edit-zoom button with the current position. The
        /// button is visible only when a real zoom, not a full-frame one, is in effect. It does
        /// nothing while a zoom is being edited or in theme preview.
        /// </summary>
        void ConfigEditZoom()
        {
            if (EditNoteWnd.IsEditingZoom())
                return; 
            if (IsThemePreviewMode())
                return;
            
            int nFsPos = fsPlayer.GetPos();

            nFsPos = nFsPos - (nFsPos % 100);
            // nFsPos now holds a source position, which is what GetFsSrcPosition is given below.
            nFsPos = m_List.FsPosToSrcPos(nFsPos, false);

            Rectangle rt;
            rt = new Rectangle();
            bool bShowRect = false;
            if (HasEditedZoom(out rt))
            {
                int nLeft, nTop, nWidth, nHeight, nSrcWidth, nSrcHeight;
                fsPlayer.GetFsSrcPosition(nFsPos, out nLeft, out nTop, out nWidth, out nHeight, out nSrcWidth, out nSrcHeight);
                m_frmEditZoom.SetZoomRect(rt, new Rectangle(0, 0, nSrcWidth, nSrcHeight));
                if (IsNoZoomRect(rt, nSrcWidth, nSrcHeight))
                {
                    bShowRect = false;
                }
                else
                {
                    bShowRect = true;
                }
            }
            else
            {
                bShowRect = false;
            }

            // Set even when no zoom exists, so the window's rectangle becomes empty instead of
            // keeping a stale one.
            EditNoteWnd.ZoomRectangle = rt;
            if (m_frmEditZoom != null && bShowRect != m_frmEditZoom.Visible)
            {
                m_frmEditZoom.Visible = bShowRect; // don't call Show or Hide
                this.Focus();
            }
        }

        /// <summary>
        /// Commits an add-zoom edit. An empty rectangle is saved as a full-frame key. A key already
        /// at exactly this source time is overwritten; otherwise a new key is inserted, together
        /// with full-frame keys at each resolution change before its end. The player is then
        /// reloaded with the rebuilt zoom XML.
        /// </summary>
        private void OnAddZoomDone(object sender, EventArgs e)
        {
            EnableCtrlForZoom(true);
            m_frmAddZoom.Show();

            int nCurZoomPosIndex = GetCurZoomPosIndex();

            // Nothing is stored when the user drew no box and no zoom is in effect, since that
            // would only add a full-frame key where there is no zoom.
            if (!EditNoteWnd.ZoomRectangle.IsEmpty ||
                (nCurZoomPosIndex >= 0 && nCurZoomPosIndex < m_List.m_listZoomPosInfo.Count))
            {
                int nFsPos = fsPlayer.GetPos();
                nFsPos = nFsPos - (nFsPos % 100);
                int nSrcPos = m_List.FsPosToSrcPos(nFsPos, false);

                m_List.CheckInZoom(fsPlayer.GetPos());

                Rectangle rcZoom = EditNoteWnd.ZoomRectangle;

                // An empty box means zoom out. It is stored as the whole source frame at this
                // position, which IsNoZoomRect later treats as no zoom.
                if (rcZoom.IsEmpty)
                {
                    int nLeft, nTop, nWidth, nHeight, nSrcWidth, nSrcHeight;
                    fsPlayer.GetFsSrcPosition(nSrcPos, out nLeft, out nTop, out nWidth, out nHeight, out nSrcWidth, out nSrcHeight);
                    rcZoom.Width = nSrcWidth;
                    rcZoom.Height = nSrcHeight;
                }

                WriteLog("OnAddZoomDone\tSrcPos " + nSrcPos + " " + rcZoom.ToString());

                // Overwrites only when the entry in effect sits at this very source time. An
                // earlier entry that merely covers this position gets a new key after it instead.
                if (0 <= nCurZoomPosIndex && nCurZoomPosIndex < m_List.m_listZoomPosInfo.Count
                    && m_List.m_listZoomPosInfo[nCurZoomPosIndex].nTime == nSrcPos)
                {
                    m_List.m_listZoomPosInfo[nCurZoomPosIndex].rcZoomPos = rcZoom;
                }
                else
                {
                    ZoomPosInfo aZoomPos = new ZoomPosInfo();
                    aZoomPos.nTime = nSrcPos;
                    aZoomPos.rcZoomPos = rcZoom;

                    // Bound the new zoom's reach by the next zoom entry, or by the total duration
                    // when the current entry is the last one, then clip it to the end of the
                    // current slide. This reads the list before the new item is added, so the next
                    // index is still correct. When the current index is -1, the next entry is the
                    // first one after this position, and the duration is used if there is none.
                    int nNextZoomPosIndex = nCurZoomPosIndex >= 0 ? nCurZoomPosIndex + 1 : m_List.m_listZoomPosInfo.FindIndex(z => z.nTime > nSrcPos);
                    int nSlideEndSrcPos = (nNextZoomPosIndex < 0 || nNextZoomPosIndex == m_List.m_listZoomPosInfo.Count) ? m_List.m_nDuration : m_List.m_listZoomPosInfo[nNextZoomPosIndex].nTime;
                    nSlideEndSrcPos = Math.Min(nSlideEndSrcPos, Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex)));

                    m_List.m_listZoomPosInfo.Add(aZoomPos);

                    // Each resolution change between the new key and nSlideEndSrcPos gets a
                    // full-frame key sized to the frame there, which ends the new zoom at that
                    // change. The loop stops once the next change position is not below
                    // nSlideEndSrcPos.
                    int nNextResChangeIndexPos = m_fsp1.FindNextResChangeIndexPos(nSrcPos);
                    while (nNextResChangeIndexPos < nSlideEndSrcPos)
                    {
                        ZoomPosInfo aZoomPosTemp = new ZoomPosInfo();
                        aZoomPosTemp.nTime = nNextResChangeIndexPos;
                        int nLeft, nTop, nWidth, nHeight, nSrcWidth, nSrcHeight;
                        fsPlayer.GetFsSrcPosition(nNextResChangeIndexPos, out nLeft, out nTop, out nWidth, out nHeight, out nSrcWidth, out nSrcHeight);
                        aZoomPosTemp.rcZoomPos.Width = nSrcWidth;
                        aZoomPosTemp.rcZoomPos.Height = nSrcHeight;
                        m_List.m_listZoomPosInfo.Add(aZoomPosTemp);

                        nNextResChangeIndexPos = m_fsp1.FindNextResChangeIndexPos(nNextResChangeIndexPos);
                    }

                    // Restores ascending nTime order after the appends, which GetCurZoomPosIndex
                    // and ExportZoomPosXmlBuff depend on.
                    m_List.m_listZoomPosInfo.Sort(delegate(ZoomPosInfo x, ZoomPosInfo y) { return x.nTime.CompareTo(y.nTime); });
                }
            }

            // Stop, new zoom buffer, then a seek to the same position is the reload order used by
            // every zoom handler. The refreshes after it read the updated list.
            fsPlayer.Stop();
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());
            fsPlayer.SetPos(fsPlayer.GetPos());
            ConfigEditZoom();
            ConfigProgCtrl();
            SetToolbar();
        }

        /// <summary>
        /// Returns the sorted source positions where the player restarts at full frame: every slide
        /// start plus each resolution change from 0 up to m_nDuration. Example: slides at 0 and
        /// 30000, a change at 45000 and a duration of 60000 give [0, 30000, 45000].
        /// </summary>
        List<int> GetFspAndResChangeIndexList()
        {
            List<int> listRetSrcPos = new List<int>();

            int i;
            for (i = 0; i < m_List.Rows(); ++i)
                listRetSrcPos.Add(Convert.ToInt32(m_List.GetPos(i)));
            listRetSrcPos.Sort();

            int nSrcPos = 0;
            while (nSrcPos < m_List.m_nDuration)
            {
                // Position 0 is checked first and then each change found after it. Positions
                // already present as slide starts are not added twice.
                if (listRetSrcPos.IndexOf(nSrcPos) < 0) // no index
                    listRetSrcPos.Add(nSrcPos);
                nSrcPos = m_fsp1.FindNextResChangeIndexPos(nSrcPos);
            }

            listRetSrcPos.Sort();
            return listRetSrcPos;
        }

        /// <summary>
        /// Builds theme notes for every slide, or only slide nSlide when it is not -1. A slide with
        /// no theme id uses m_strDefaultThemeID. Each note of the matching theme in
        /// ApplyThemeListView is copied, timed to the slide's start and end, given the slide's
        /// chroma keys, and given any per-slide text and rectangle overrides.
        /// </summary>
        List<NoteEditEngine.Notes.CNoteObject> GenerateThemeNote(int nSlide = -1)
        {
            List<NoteEditEngine.Notes.CNoteObject> listNote = new List<NoteEditEngine.Notes.CNoteObject>();

            for (int i = 0; i < m_List.Rows(); i++) 
            {
                if (nSlide == -1 || nSlide == i)
                {
                    String strThemeID = m_List.GetThemeID(i);
                    int nTeacherColorSpaceType = 0;
                    NoteEditEngine.NoteEditApi.ChromaKeyInfo[] teacher_chk_info = m_List.GetTeacherChromaKey(i, ref nTeacherColorSpaceType);
                    int nFsColorSpaceType = 0;
                    NoteEditEngine.NoteEditApi.ChromaKeyInfo[] cam_chk_info = m_List.GetFsChromaKey(i, ref nFsColorSpaceType);
                    if (String.IsNullOrEmpty(strThemeID))
                    {
                        strThemeID = m_strDefaultThemeID;
                    }
                    if (strThemeID != Guid.Empty.ToString())
                    {
                        foreach (ListViewItem item in ApplyThemeListView.Items)
                        {
                            ApplyThemeTag tag = (ApplyThemeTag)item.Tag;

                            if (tag.strThemeID == strThemeID)
                            {
                                List<CNoteObject> note_list_slide = m_List.GetThemeNoteModified(i);
                                int nStart = Convert.ToInt32(m_List.GetPos(i));
                                int nEnd = Convert.ToInt32(m_List.GetEnd(i));
                                foreach (NoteEditEngine.Notes.CNoteObject noteTheme in tag.listThemeNote)
                                {
                                    // Duplicate keeps the template notes in the list view tag
                                    // unchanged when times and overrides are applied.
                                    CNoteObject note = noteTheme.Duplicate();
                                    note.m_nStartTime = nStart;
                                    note.m_nEndTime = nEnd;
                                    if (note is CNoteTeacherGrid)
                                    {
                                        CNoteTeacherGrid gridTeacher = (CNoteTeacherGrid)note;
                                        gridTeacher.m_nChromaKeyColorSpaceType = nTeacherColorSpaceType;
                                        // Each grid note gets its own newly allocated array filled
                                        // from the slide's chroma key data, so it never holds the
                                        // array the slide returned. A grid's visibility follows
                                        // its hide flag.
                                        gridTeacher.m_arrayChromaKeyInfo = new NoteEditEngine.NoteEditApi.ChromaKeyInfo[teacher_chk_info.Length];
                                        for (int ii = 0; ii < gridTeacher.m_arrayChromaKeyInfo.Length; ii++)
                                        {
                                            gridTeacher.m_arrayChromaKeyInfo[ii] = teacher_chk_info[ii];
                                        }
                                        note.m_bVisible = !gridTeacher.m_bHide;
                                    }
                                    else if (note is CNoteFsGrid)
                                    {
                                        CNoteFsGrid gridFs = (CNoteFsGrid)note;
                                        gridFs.m_nChromaKeyColorSpaceType = nFsColorSpaceType;
                                        gridFs.m_arrayChromaKeyInfo = new NoteEditEngine.NoteEditApi.ChromaKeyInfo[cam_chk_info.Length];
                                        for (int ii = 0; ii < gridFs.m_arrayChromaKeyInfo.Length; ii++)
                                        {
                                            gridFs.m_arrayChromaKeyInfo[ii] = cam_chk_info[ii];
                                        }
                                        note.m_bVisible = !gridFs.m_bHide;
                                    }
                                    // The first slide note with the same alias wins. Its rectangle
                                    // is always copied, but its text only when both notes are
                                    // shapes.
                                    foreach (NoteEditEngine.Notes.CNoteObject noteSlide in note_list_slide)
                                    {
                                        if (noteSlide.m_strAlias == note.m_strAlias)
                                        {
                                            if(noteSlide is CNoteShape && note is CNoteShape)
                                                ((CNoteShape)note).m_ntNoteText.m_strText = ((CNoteShape)noteSlide).m_ntNoteText.m_strText;
                                            note.m_rcRect = noteSlide.m_rcRect;
                                            break;
                                        }
                                    }
                                    listNote.Add(note);
                                }
                            }
                        }
                    }
                }
            }

            return listNote;
        }

        /// <summary>
        /// Builds the overlay XML the player draws: an objects root with all notes, a subtitle
        /// element and a themes element. Notes and subtitles come from every list item whose tag is
        /// an EditorTag. Theme notes come only in theme preview. When all three lists are empty the
        /// player gets an empty string instead of a document.
        /// </summary>
        void SetNoteBuffer()
        {
            string strXmlBuff = "";

            List<CNoteObject> listNote = new List<CNoteObject>();
            List<SubTitleInfo> listSubTitle = new List<SubTitleInfo>();
            foreach (ListViewItem item in m_ListView.Items)
            {
                if (item.Tag is EditorTag)
                {
                    listNote.AddRange(((EditorTag)item.Tag).listNote);
                    listSubTitle.AddRange(((EditorTag)item.Tag).listSubTitle);
                }
            }

            List<CNoteObject> listTheme = IsThemePreviewMode() ? GenerateThemeNote() : new List<CNoteObject>();

            if (listNote.Count > 0 || listSubTitle.Count > 0 || listTheme.Count > 0)
            {
                XmlDocument xDoc = new System.Xml.XmlDocument();
                XmlDeclaration dec = xDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xDoc.AppendChild(dec);
                XmlElement nodeObjects = xDoc.CreateElement("objects");
                xDoc.AppendChild(nodeObjects);
                
                BaseEditWnd.DumpNoteToXml(xDoc, listNote, nodeObjects, true, false, -1);

                // The subtitle and themes elements are written even when their own lists are
                // empty, as long as any list had content.
                XmlElement eSubTitle = xDoc.CreateElement("subtitle");
                nodeObjects.AppendChild(eSubTitle);
                Helper.DumpSubTitleToXml(xDoc, listSubTitle, eSubTitle, EditNoteWnd.m_nSubTitleFontSize, EditNoteWnd.m_SubTitleType, EditNoteWnd.m_clrFill, EditNoteWnd.m_clrBorder, true);

                XmlElement eThemes = xDoc.CreateElement("themes");
                nodeObjects.AppendChild(eThemes);
                if (IsThemePreviewMode())
                {
                    // listTheme
                    BaseEditWnd.DumpNoteToXml(xDoc, listTheme, eThemes, true, false, -1);
                }

                strXmlBuff = xDoc.OuterXml;
            }

            fsPlayer.SetNoteBuffer(strXmlBuff);
        }

        /// <summary>
        /// Produces the zoom XML by merging the sorted zoom keys with the slide and resolution
        /// boundaries from GetFspAndResChangeIndexList. Each boundary with no key of its own gets a
        /// full-frame item marked slideBegin. With no zoom keys it returns an empty string, so the
        /// player applies no zoom.
        /// </summary>
        string ExportZoomPosXmlBuff()
        {
            if (m_List.m_listZoomPosInfo.Count == 0)
                return "";

            List<int> listSlideAndFspPos = GetFspAndResChangeIndexList();

            XmlDocument xDoc = new XmlDocument();
            XmlDeclaration dec = xDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xDoc.AppendChild(dec);

            XmlNode nodeZoom = xDoc.CreateElement("zoom");

            int nZoomListIndex = 0;
            foreach (ZoomPosInfo item in m_List.m_listZoomPosInfo)
            {
                // Boundaries before this key become full-frame items sized from the keyframe
                // there. They carry no StartZoomDur attribute.
                for (; nZoomListIndex < listSlideAndFspPos.Count && listSlideAndFspPos[nZoomListIndex] < item.nTime; nZoomListIndex++)
                {
                    int nWidth = 0, nHeight = 0;
                    m_fsp1.GetKeyframeDim(listSlideAndFspPos[nZoomListIndex], ref nWidth, ref nHeight);

                    XmlElement ele = xDoc.CreateElement("item");
                    ele.SetAttribute("time", listSlideAndFspPos[nZoomListIndex].ToString());
                    ele.SetAttribute("x", "0");
                    ele.SetAttribute("y", "0");
                    ele.SetAttribute("width", nWidth.ToString());
                    ele.SetAttribute("height", nHeight.ToString());
                    ele.SetAttribute("slideBegin", "True");
                    nodeZoom.AppendChild(ele);
                }

                // After that loop the boundary at nZoomListIndex is not before the key, so bFind
                // and bSlideChange are both true only when it is at exactly the key's time. That
                // boundary is then used up by the key.
                bool bFind = nZoomListIndex < listSlideAndFspPos.Count && listSlideAndFspPos[nZoomListIndex] <= item.nTime;
                bool bSlideChange = nZoomListIndex < listSlideAndFspPos.Count && listSlideAndFspPos[nZoomListIndex] == item.nTime;

                XmlElement e = xDoc.CreateElement("item");
                e.SetAttribute("time", item.nTime.ToString());
                e.SetAttribute("x", item.rcZoomPos.X.ToString());
                e.SetAttribute("y", item.rcZoomPos.Y.ToString());
                e.SetAttribute("width", item.rcZoomPos.Width.ToString());
                e.SetAttribute("height", item.rcZoomPos.Height.ToString());
                e.SetAttribute("StartZoomDur", item.nStartZoomDuration.ToString());
                e.SetAttribute("slideBegin", bSlideChange.ToString());
                nodeZoom.AppendChild(e);

                if (bFind)
                    nZoomListIndex++;
            }
            // Example: boundaries [0, 30000, 45000] with keys at 10000 and 30000 give items 0
            // (full, True), 10000 (False), 30000 (True) and then 45000 (full, True) from this
            // trailing loop.
            for (; nZoomListIndex < listSlideAndFspPos.Count; nZoomListIndex++)
            {
                int nWidth = 0, nHeight = 0;
                m_fsp1.GetKeyframeDim(listSlideAndFspPos[nZoomListIndex], ref nWidth, ref nHeight);

                XmlElement ele = xDoc.CreateElement("item");
                ele.SetAttribute("time", listSlideAndFspPos[nZoomListIndex].ToString());
                ele.SetAttribute("x", "0");
                ele.SetAttribute("y", "0");
                ele.SetAttribute("width", nWidth.ToString());
                ele.SetAttribute("height", nHeight.ToString());
                ele.SetAttribute("slideBegin", "True");
                nodeZoom.AppendChild(ele);
            }

            xDoc.AppendChild(nodeZoom);

            return xDoc.OuterXml;
        }

        /// <summary>
        /// Rescales note rectangles and font sizes from the old canvas to the new one, keeping the
        /// aspect ratio. The smaller of the two scale factors is used and the content is centred on
        /// the other axis. Example: 800x600 to 1280x720 gives a factor of 1.2 and an x offset of
        /// (1280-960)/2 = 160, so a left edge of 100 becomes 280.
        /// </summary>
        void AdjustPosWhileResolutionChange(
            List<CNoteObject> listNote,
            List<QuizInfo> listQuiz,
            int nOriCanvasWidth,
            int nOriCanvasHeight,
            int nCurCanvasWidth,
            int nCurCanvasHeight)
        {
            float fZoomX = (float)nCurCanvasWidth / (float)nOriCanvasWidth;
            float fZoomY = (float)nCurCanvasHeight / (float)nOriCanvasHeight;
            if (fZoomX > fZoomY)
            {
                int nOffsetX = (nCurCanvasWidth - (nCurCanvasHeight * nOriCanvasWidth / nOriCanvasHeight)) / 2;
                foreach (CNoteObject note in listNote)
                {
                    note.m_rcRect.left = nOffsetX + (int)Math.Round(note.m_rcRect.left * fZoomY);
                    note.m_rcRect.right = nOffsetX + (int)Math.Round(note.m_rcRect.right * fZoomY);
                    note.m_rcRect.top = (int)Math.Round(note.m_rcRect.top * fZoomY);
                    note.m_rcRect.bottom = (int)Math.Round(note.m_rcRect.bottom * fZoomY);
                    if (note is CNoteShape)
                    {
                        CNoteShape shape = (CNoteShape)note;
                        shape.m_ntNoteText.m_fFontSize *= fZoomY;
                    }
                }
            }
            else
            {
                // The same fit for the case where width is the limiting side: notes scale by
                // fZoomX and move down by half the leftover height.
                int nOffsetY = (nCurCanvasHeight - (nCurCanvasWidth * nOriCanvasHeight / nOriCanvasWidth)) / 2;
                foreach (CNoteObject note in listNote)
                {
                    note.m_rcRect.left = (int)Math.Round(note.m_rcRect.left * fZoomX);
                    note.m_rcRect.right = (int)Math.Round(note.m_rcRect.right * fZoomX);
                    note.m_rcRect.top = nOffsetY + (int)Math.Round(note.m_rcRect.top * fZoomX);
                    note.m_rcRect.bottom = nOffsetY + (int)Math.Round(note.m_rcRect.bottom * fZoomX);
                    if (note is CNoteShape)
                    {
                        CNoteShape shape = (CNoteShape)note;
                        shape.m_ntNoteText.m_fFontSize *= fZoomX;
                    }
                }
            }
        }

        /// <summary>
        /// True only when a zoom key sits at exactly the current source position, after the same
        /// rounding to 100. Being inside a zoom's span is not enough.
        /// </summary>
        bool IsInZoomPos()
        {
            if (m_List.m_listZoomPosInfo.Count == 0)
                return false;

            int nFsPos = fsPlayer.GetPos();
            nFsPos = nFsPos - (nFsPos % 100);
            int nSrcPos = m_List.FsPosToSrcPos(nFsPos, false);

            foreach (ZoomPosInfo item in m_List.m_listZoomPosInfo)
            {
                if (item.nTime == nSrcPos)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Leaves zoom editing without changing the list. Reloading the buffer from the unchanged
        /// list and calling ConfigEditZoom drops the rectangle that was being drawn.
        /// </summary>
        private void OnModifyZoomCanceled(object sender, EventArgs e)
        {
            EnableCtrlForZoom(true);
            m_frmAddZoom.Show();
            fsPlayer.Stop();
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());
            fsPlayer.SetPos(fsPlayer.GetPos());
            ConfigEditZoom();
        }

        /// <summary>
        /// Commits an edit to the zoom in effect, which may be a key earlier than the current
        /// position. Its time stays the same. An empty rectangle becomes that key's full source
        /// frame, measured at the key's own time.
        /// </summary>
        private void OnEditZoomDone(object sender, EventArgs e)
        {
            EnableCtrlForZoom(true);
            m_frmAddZoom.Show();

            m_List.CheckInZoom(fsPlayer.GetPos());

            int nCurIndex = GetCurZoomPosIndex();
            if (0 <= nCurIndex && nCurIndex < m_List.m_listZoomPosInfo.Count)
            {
                Rectangle rcZoom = EditNoteWnd.ZoomRectangle;

                if (rcZoom.IsEmpty)
                {
                    int nLeft, nTop, nWidth, nHeight, nSrcWidth, nSrcHeight;
                    fsPlayer.GetFsSrcPosition(m_List.m_listZoomPosInfo[nCurIndex].nTime, out nLeft, out nTop, out nWidth, out nHeight, out nSrcWidth, out nSrcHeight);
                    rcZoom.Width = nSrcWidth;
                    rcZoom.Height = nSrcHeight;
                }

                m_List.m_listZoomPosInfo[nCurIndex].rcZoomPos = rcZoom;

                WriteLog("OnEditZoomDone\t" + rcZoom.ToString());
            }

            fsPlayer.Stop();
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());
            fsPlayer.SetPos(fsPlayer.GetPos());
            ConfigEditZoom();
            ConfigProgCtrl();
            SetToolbar();
        }

        /// <summary>
        /// Ending a zoom is allowed only while the edit-zoom button shows a real zoom in effect,
        /// EditNoteWnd does not report no-zoom, and the current position is not already a zoom key.
        /// </summary>
        private void OnCheckCanEndZoom(object sender, CheckCanEndZoomEventArgs e)
        {
            e.bCan = m_frmEditZoom != null &&
                m_frmEditZoom.Visible &&
                !EditNoteWnd.IsNoZoom() &&
                !IsInZoomPos();
        }
        #endregion // zoom control

        #region Quiz & Select Themes

        /// <summary>
        /// On OK, the quiz editor's result is applied to the current slide's quiz list and the list
        /// is kept sorted by quiz time. In every case the editor is then disposed and the window
        /// returns to normal editing. Delete and Modify use the first selected row of QuizListView
        /// as the index into listQuiz, so the two must be in the same order.
        /// </summary>
        private void m_frmQuizEditor_FormClosed(object sender, FormClosedEventArgs e)
        {

            if (m_frmQuizEditor.DialogResult == DialogResult.OK)
            {
                m_List.CheckInQuiz(m_List.m_nCurrIndex, -1);

                switch (m_frmQuizEditor.m_ExitType)
                {
                    case frmQuizExitType.Add:
                        {
                            QuizInfo info = new QuizInfo(m_frmQuizEditor.GetResult());
                            // The editor returns a slider position. It is converted to a player
                            // position for the current slide and then to a source position before
                            // storing.
                            info.m_nQuizTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, info.m_nQuizTime), false);
                            ((EditorTag)m_ListView.Items[m_List.m_nCurrIndex].Tag).listQuiz.Add(info);
                            ((EditorTag)m_ListView.Items[m_List.m_nCurrIndex].Tag).listQuiz.Sort(
                                delegate(QuizInfo x, QuizInfo y)
                                {
                                    return x.m_nQuizTime.CompareTo(y.m_nQuizTime);
                                }
                            );

                            break;
                        }
                    case frmQuizExitType.Delete:
                        {
                            int nQuizInfoListIndex = QuizListView.SelectedIndices[0];
                            ((EditorTag)m_ListView.Items[m_List.m_nCurrIndex].Tag).listQuiz.RemoveAt(nQuizInfoListIndex);
                            break;
                        }
                    case frmQuizExitType.Modify:
                        {
                            int nQuizInfoListIndex = QuizListView.SelectedIndices[0];
                            QuizInfo info = new QuizInfo(m_frmQuizEditor.GetResult());
                            info.m_nQuizTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, info.m_nQuizTime), false);
                            ((EditorTag)m_ListView.Items[m_List.m_nCurrIndex].Tag).listQuiz[nQuizInfoListIndex] = info;
                            ((EditorTag)m_ListView.Items[m_List.m_nCurrIndex].Tag).listQuiz.Sort(
                                delegate(QuizInfo x, QuizInfo y)
                                {
                                    return x.m_nQuizTime.CompareTo(y.m_nQuizTime);
                                }
                            );
                            break;
                        }
                }

                UpdateQuizList();
                SetToolbar();
            }

            // The field is set to null so EditNoteWnd_OnMoveQuizPosDone stops forwarding positions
            // once the editor is gone.
            m_frmQuizEditor.Dispose();
            m_frmQuizEditor = null;

            EnableCtrlForQuiz(true);
            EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.Edit_Normal);
            EditNoteWnd.Invalidate();
        }

        /// <summary>
        /// Redraws the quiz with the direction chosen in the editor.
        /// </summary>
        private void m_frmQuizEditor_OnSwitchQuizPosType(object sender, SwitchQuizPosEventArgs e)
        {
            EditNoteWnd.SetQuizDirection(e.nDirection);
            EditNoteWnd.Invalidate();
        }

        /// <summary>
        /// Lets the user drag the quiz position in the note window. EditNoteWnd_OnMoveQuizPosDone
        /// reports the result.
        /// </summary>
        private void m_frmQuizEditor_OnSwitchToEditMode(object sender, EventArgs e)
        {
            EditNoteWnd.SetEditorNoteWndEditMode(EditorNoteWndEditMode.Edit_QuizPos);
            EditNoteWnd.Invalidate();
        }

        /// <summary>
        /// Sends the dragged quiz position back to the open editor. It is ignored after the editor
        /// has closed.
        /// </summary>
        private void EditNoteWnd_OnMoveQuizPosDone(object sender, EventArgs e)
        {
            if (m_frmQuizEditor != null)
            {
                PointF ptQuizPos = EditNoteWnd.GetQuizPos();
                m_frmQuizEditor.SetCustomQuizPos(ptQuizPos.X, ptQuizPos.Y);
            }
        }

        #endregion
    }
}
