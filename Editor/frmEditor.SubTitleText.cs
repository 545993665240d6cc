/*
 * Checks and rebuilds the timed subtitles of the slide selected by m_List.m_nCurrIndex, and runs a
 * text-editing mode in which that slide's subtitle list is shown as SRT-style text and parsed back
 * into the list. Parsing builds a new sorted list through TryInsertSubTitle and replaces the
 * slide's list only when every block is accepted; the drawn end of each open-ended subtitle is
 * then recomputed. Entering and leaving the text mode swaps the subtitle panel width through
 * m_nOldSubTitlePanelWidth and turns the surrounding controls off and on. Separate helpers collect
 * image file paths, show the total duration, split or copy clip media into a destination folder
 * with a progress dialog, and delete old log files.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using NoteEditEngine;
using NoteEditEngine.Notes;
using NoteEditEngine.Geometry;
using NoteEditEngine.Utils;
using System.Threading;
using NoteEditEngine.Animation;
using PowerCam;

namespace Editor
{
	public partial class frmEditor : System.Windows.Forms.Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
	{
		/// <summary>
		/// Returns whether nSetSrcTime may become the begin time (bSetBegin true) or the end time
		/// of subtitle, showing a message for each rejection. It compares against the subtitle's
		/// own times and its neighbours in the current slide's list, so that list is expected to be
		/// in begin-time order.
		/// </summary>
		private bool CanSetSubTitleTime(SubTitleInfo subtitle, int nSetSrcTime, bool bSetBegin)
		{
			if (bSetBegin)
			{
				// 起始時間應該小於結束時間
				if (subtitle.m_nEndTime != -1 && nSetSrcTime >= subtitle.m_nEndTime)
				{
					// Pressing OK lets the begin time pass the current end time and goes on to the
					// neighbour checks; Cancel rejects the change.
					if( MessageBox.Show( Lang.GetResource(this.Name, "msgBeginTimeNeedSmallerThanEndTimeConfirm", "can't set begin time after end time"),
						Global.MsgTitle, MessageBoxButtons.OKCancel) != DialogResult.OK)
						return false;
				}

				// 與前一句字幕的範圍不應該重疊
				List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
				// IndexOf locates the subtitle by reference, so the neighbours are the entries
				// before and after it in the list.
				int nSubTitleIndex = listSubTitle.IndexOf(subtitle);
				if (nSubTitleIndex > 0)
				{
					SubTitleInfo subtitle_pre = listSubTitle[nSubTitleIndex - 1];
					// Example: the previous subtitle runs from 2000 to 4000. A new begin of 1500
					// fails this check, 3000 fails the next one, and 4000 or later passes both.
					if (nSetSrcTime < subtitle_pre.m_nBeginTime)
					{
						MessageBox.Show(Lang.GetResource(this.Name, "msgBeginTimeCannotOverlapOtherSubTitle", "can't set begin time before previous subtitle"));
						return false;
					}
					if (subtitle_pre.m_nEndTime != -1 && nSetSrcTime < subtitle_pre.m_nEndTime)
					{
						MessageBox.Show(Lang.GetResource(this.Name, "msgThisDurationHasSubTitleNeedResetBeginTime", "this time has previous subtitle"));
						return false;
					}
				}
				// Nor may the begin reach the next subtitle's begin.
				if (nSubTitleIndex < listSubTitle.Count - 1 && nSetSrcTime >= listSubTitle[nSubTitleIndex + 1].m_nBeginTime)
				{
					MessageBox.Show(Lang.GetResource(this.Name, "msgBeginTimeCannotPassNextSubTitle", "can't set begin time after next subtitle"));
					return false;
				}
			}
			else
			{
				// 結束時間應該大於起始時間
				if (nSetSrcTime <= subtitle.m_nBeginTime)
				{
					MessageBox.Show(Lang.GetResource(this.Name, "msgEndTimeNeedBiggerThanBeginTime", "can't set end time before begin time"));
					return false;
				}
				
				// 與下一句字幕的範圍不應該重疊
				List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
				int nSubTitleIndex = listSubTitle.IndexOf(subtitle);
				// Only the next subtitle is checked; an end time has no lower neighbour bound
				// beyond the subtitle's own begin.
				if (nSubTitleIndex < listSubTitle.Count - 1)
				{
					SubTitleInfo subtitle_next = listSubTitle[nSubTitleIndex + 1];
					// Example: the next subtitle begins at 3000 and is drawn until 5000. An end of
					// 2800 or 3000 passes, 4000 fails here, 5000 passes, and 5100 fails the check
					// below.
					if (subtitle_next.m_nBeginTime < nSetSrcTime && nSetSrcTime < subtitle_next.m_nDrawEndTime)
					{
						MessageBox.Show(Lang.GetResource(this.Name, "msgEndTimeCannotOverlapOtherSubTitle", "this time has next subtitle"));
						return false;
					}
					// 結束時間假如超出下一句之後，不會設定成功，因為字幕順序會錯亂
					if (nSetSrcTime > subtitle_next.m_nDrawEndTime)
					{
						MessageBox.Show(Lang.GetResource(this.Name, "msgThisDurationHasSubTitleNeedResetEndTime", "can't set end time after next subtitle"));
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Recomputes m_nDrawEndTime for every subtitle of slide nSlideIndex in one pass. A
		/// subtitle with an end time is drawn until that end; an open-ended one (end time -1) is
		/// drawn for at most 2000 ms, cut short by the next subtitle's begin or, for the last one,
		/// by the slide end.
		/// </summary>
		private void UpdateSlideSubTitleDrawEndTime(int nSlideIndex)
		{
			SubTitleInfo subtitle_Pre = null;
			foreach (SubTitleInfo subtitle in (m_ListView.Items[nSlideIndex].Tag as EditorTag).listSubTitle)
			{
				// The previous open-ended subtitle can only be finished once the following
				// subtitle's begin is known, so it is set one step late.
				if (subtitle_Pre != null && subtitle_Pre.m_nEndTime == -1)
				{
					// Example: an open subtitle at 1000 followed by one at 2500 is drawn until
					// 2500; followed by one at 5000 it is drawn until 3000.
					subtitle_Pre.m_nDrawEndTime = Math.Min(subtitle.m_nBeginTime, subtitle_Pre.m_nBeginTime + 2000);
				}
				if (subtitle.m_nEndTime != -1)
				{
					subtitle.m_nDrawEndTime = subtitle.m_nEndTime;
				}
				subtitle_Pre = subtitle;
			}
			// After the loop subtitle_Pre is the last entry; an empty list leaves it null and
			// nothing is changed.
			if (subtitle_Pre != null && subtitle_Pre.m_nEndTime == -1)
			{
				// Convert.ToInt32 rounds the value from GetEnd to the nearest integer instead of
				// truncating it.
				int nEnd = Convert.ToInt32(m_List.GetEnd(nSlideIndex));
				subtitle_Pre.m_nDrawEndTime = Math.Min(nEnd, subtitle_Pre.m_nBeginTime + 2000);
			}
		}

		/// <summary>
		/// Recomputes the drawn end of a single subtitle of the current slide by the same rules as
		/// UpdateSlideSubTitleDrawEndTime. It does not touch the previous subtitle, whose drawn end
		/// may also depend on this one's begin.
		/// </summary>
		private void UpdateSubTitleDrawEndTime(int nSubTitleIndex)
		{
			List<SubTitleInfo> listSubTitle = (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle;
			// An index outside the list returns silently without changing anything.
			if (nSubTitleIndex < 0 || nSubTitleIndex >= listSubTitle.Count)
				return;

			SubTitleInfo subTitleInfo = listSubTitle[nSubTitleIndex];
			if (subTitleInfo.m_nEndTime != -1)
			{
				subTitleInfo.m_nDrawEndTime = subTitleInfo.m_nEndTime;
			}
			else
			{
				if (nSubTitleIndex == listSubTitle.Count - 1)
				{
					int nEnd = Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex));
					subTitleInfo.m_nDrawEndTime = Math.Min(nEnd, subTitleInfo.m_nBeginTime + 2000);
				}
				else
				{
					SubTitleInfo nextSubTitleInfo = listSubTitle[nSubTitleIndex + 1];
					subTitleInfo.m_nDrawEndTime = Math.Min(nextSubTitleInfo.m_nBeginTime, subTitleInfo.m_nBeginTime + 2000);
				}
			}
		}

		/// <summary>
		/// The text is filled from the current list before the mode switch, so the editor always
		/// opens with the list as it is now.
		/// </summary>
		private void SubTitleTextEditorBtn_Click(object sender, System.EventArgs e)
		{
			this.WriteLog("SubTitleTextEditorBtn_Click");
			ParseSubTitleToText_SRT();
			SwitchToSubTitleTextEditorMode();
		}

		private void SubTitleTextEditorSaveBtn_Click(object sender, System.EventArgs e)
		{
			this.WriteLog("SubTitleTextEditorSaveBtn_Click");
			// On a parse failure the editor stays open with the offending text selected, so the
			// user can correct it and save again.
			if (ParseTextToSubTitle_SRT())
			{
				SwitchToSubTitleNormalMode();
			}
		}

		private void SubTitleTextEditorCancelBtn_Click(object sender, System.EventArgs e)
		{
			this.WriteLog("SubTitleTextEditorCancelBtn_Click");
			// Cancel discards the edited text; the subtitle list is left as it was.
			SwitchToSubTitleNormalMode();
		}

		/// <summary>
		/// m_nOldSubTitlePanelWidth holds the panel width that is not currently shown, and 0 means
		/// none is stored yet. Example: a 300-wide panel with a 500-wide text box area sets the
		/// field to 300 and the panel to 500; returning to normal mode sets the panel to 300 and
		/// the field to 500, so the next entry takes the else branch and swaps them again.
		/// </summary>
		private void SwitchToSubTitleTextEditorMode()
		{
			// 調整字幕面板大小
			if (m_nOldSubTitlePanelWidth == 0)
			{
                // 儲存原本的字幕面板寬度
				m_nOldSubTitlePanelWidth = SubTitleRightPanel.Width;
				// 把字幕面板寬度設定成剛好容納文字編輯框
                SubTitleRightPanel.Width = (txtSubTitleTextEditor.Left * 2) + txtSubTitleTextEditor.Width;
				// 把字幕面板Left位置改到視窗寬度 - 字幕面板寬度
				SubTitleRightPanel.Left = this.ClientSize.Width - SubTitleRightPanel.Width;
			}
			else
			{
                // 將字幕面板寬度暫存起來
				int nPanelWidth = SubTitleRightPanel.Width;
				// 再把字幕面板寬度恢復成先前儲存的寬度
				SubTitleRightPanel.Width = m_nOldSubTitlePanelWidth;
                // 重新計算字幕面板的Left位置
				SubTitleRightPanel.Left = this.ClientSize.Width - SubTitleRightPanel.Width;
				// 將字幕面板寬度存起來
				m_nOldSubTitlePanelWidth = nPanelWidth;
			}
			
			// The panel is resized before InitialNoteEditLayout runs, and the player is then set
			// back to its own current position.
			InitialNoteEditLayout();
			fsPlayer.SetPos(fsPlayer.GetPos());

			// 切換成SRT編輯模式
			lSubTitleTextEditorSample.Visible = true;
			txtSubTitleTextEditor.Visible = true;
			SubTitleTextEditorCancelBtn.Visible = true;
			SubTitleTextEditorSaveBtn.Visible = true;
			SubTitleTextEditorBtn.Visible = false;
			SetSubTitleEndTimeBtn.Visible = false;
			SetSubTitleBeginTimeBtn.Visible = false;
			SubTitleEndTimeSpinEdit.Visible = false;
			SubTitleBeginTimeSpinEdit.Visible = false;
			SubTitleEndLbl.Visible = false;
			SubTitleBeginLbl.Visible = false;
			btnSubTitleListClose.Visible = false;
			SubTitleAddBtn.Visible = false;
			SubTitleListView.Visible = false;
			SubTitleSettingBtn.Visible = false;

			// Disabling the other controls keeps the slide selection fixed while the text is
			// edited, because both parsing and rendering work on m_List.m_nCurrIndex.
			EnableCtrlForSubTitleTextEditor(false);
		}

		/// <summary>
		/// Reverses SwitchToSubTitleTextEditorMode; the steps run in the same order, with the
		/// visibility of every control inverted.
		/// </summary>
		private void SwitchToSubTitleNormalMode()
		{
			// 調整字幕面板大小
			if (m_nOldSubTitlePanelWidth != 0)
			{
				// The same width swap as in SwitchToSubTitleTextEditorMode, leaving the text-mode
				// width stored for the next entry.
				int nPanelWidth = SubTitleRightPanel.Width;
				SubTitleRightPanel.Width = m_nOldSubTitlePanelWidth;
				SubTitleRightPanel.Left = this.ClientSize.Width - SubTitleRightPanel.Width;
				m_nOldSubTitlePanelWidth = nPanelWidth;
			}

			InitialNoteEditLayout();
			fsPlayer.SetPos(fsPlayer.GetPos());

			// 切換成NormalMode
			lSubTitleTextEditorSample.Visible = false;
			txtSubTitleTextEditor.Visible = false;
			SubTitleTextEditorCancelBtn.Visible = false;
			SubTitleTextEditorSaveBtn.Visible = false;
			SubTitleTextEditorBtn.Visible = true;
			SetSubTitleEndTimeBtn.Visible = true;
			SetSubTitleBeginTimeBtn.Visible = true;
			SubTitleEndTimeSpinEdit.Visible = true;
			SubTitleBeginTimeSpinEdit.Visible = true;
			SubTitleEndLbl.Visible = true;
			SubTitleBeginLbl.Visible = true;
			btnSubTitleListClose.Visible = true;
			SubTitleAddBtn.Visible = true;
			SubTitleListView.Visible = true;
			SubTitleSettingBtn.Visible = true;

			EnableCtrlForSubTitleTextEditor(true);
		}

		/// <summary>
		/// Enables or disables the form's other editing controls, the window's system-menu close
		/// item and any open zoom dialogs as one group.
		/// </summary>
		private void EnableCtrlForSubTitleTextEditor(bool bEnabled)
		{
			ToolBar.Enabled = bEnabled;

			// Discription: 編輯模式時，第一段的前一段按鈕不Enabled，最後一段的下一段按鈕也不Enabled
			if (m_ListView.Items[0].Selected)
				cmdPrev.Enabled = false;
			else
				cmdPrev.Enabled = bEnabled;
			// Reads the first and last list items, so the slide list must hold at least one item.
			if (m_ListView.Items[m_ListView.Items.Count - 1].Selected)
				cmdNext.Enabled = false;
			else
				cmdNext.Enabled = bEnabled;

			cmdSetVol.Enabled = bEnabled;
			cmdSetNSLevel.Enabled = bEnabled;
			TrimBtn.Enabled = bEnabled;
			m_ListView.Enabled = bEnabled;
			lImportInteIndex.Enabled = bEnabled;
			chkIndexType.Enabled = bEnabled;
			chkDefaultCursor.Enabled = bEnabled;
			lCursorSetting.Enabled = bEnabled;

			// Ｘ按鈕，只能讓FsEditor關閉只能在此File List的狀態
			if (bEnabled)
			{
				// 系統選單（MF_ENABLED）
				WinApi.EnableMenuItem(WinApi.GetSystemMenu(this.Handle, false), SysMenuCloseCommand, SysMenuItemEnabled);
			}
			else
			{
				// 系統選單（MF_GRAYED）使功能變為灰色無法作用
				WinApi.EnableMenuItem(WinApi.GetSystemMenu(this.Handle, false), SysMenuCloseCommand, SysMenuItemGrayed);
			}

			// The zoom dialogs are only touched when they exist.
			if (m_frmAddZoom != null)
				m_frmAddZoom.Enabled = bEnabled;
			if (m_frmEditZoom != null)
				m_frmEditZoom.Enabled = bEnabled;
		}

		/// <summary>
		/// Writes one line per subtitle in the form "begin end text", with times formatted by
		/// FsTime.GetTime2 in slide positions. This is the space-separated format that
		/// ParseTextToSubTitle and ParseLineToSubTitle read back.
		/// </summary>
		private void ParseSubTitleToText()
		{
			txtSubTitleTextEditor.Text = "";

			foreach (SubTitleInfo subtitle in (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle)
			{
				// The separator goes before each entry after the first, so the text has no
				// trailing line break.
				if (txtSubTitleTextEditor.Text != "")
					txtSubTitleTextEditor.Text += Environment.NewLine;

				// Stored times are source positions; they are converted to file-set positions and
				// then to positions within this slide. The end uses the true flag, and parsing
				// converts back with the same flags.
				int nBegin = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subtitle.m_nBeginTime, false));
				txtSubTitleTextEditor.Text += FsTime.GetTime2(nBegin);
				txtSubTitleTextEditor.Text += " ";
				if (subtitle.m_nEndTime != -1)
				{
					int nEnd = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subtitle.m_nEndTime, true));
					txtSubTitleTextEditor.Text += FsTime.GetTime2(nEnd);
				}
				else
				{
					// This placeholder marks an open-ended subtitle and is one of the two forms
					// ParseLineToSubTitle turns back into -1.
					txtSubTitleTextEditor.Text += "-:--:--.-";
				}
				txtSubTitleTextEditor.Text += " ";
				txtSubTitleTextEditor.Text += subtitle.m_strText;
			}
		}

		/// <summary>
		/// Parses the space-separated text into a new list and replaces the current slide's
		/// subtitles only if every line succeeds. It returns false at the first bad line, leaving
		/// the existing list untouched.
		/// </summary>
		private bool ParseTextToSubTitle()
		{
			// Every line must parse, including blank ones: an empty line splits into a single
			// column and is rejected, so trailing line breaks make the whole parse fail.
			string[] strLines = txtSubTitleTextEditor.Text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
			List<SubTitleInfo> listSubTitle = new List<SubTitleInfo>();
			foreach (string strLine in strLines)
			{
				SubTitleInfo subtitle = ParseLineToSubTitle(strLine);
				if (subtitle == null)
					return false;

				// The parsed times are slide positions; they are converted back to source
				// positions before the overlap check, so comparisons use the stored time base.
				subtitle.m_nBeginTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, subtitle.m_nBeginTime), false);
				if (subtitle.m_nEndTime != -1)
					subtitle.m_nEndTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, subtitle.m_nEndTime), true);

				int nInsertIndex = 0;
				if (!TryInsertSubTitle(listSubTitle, subtitle, ref nInsertIndex))
				{
					MessageBox.Show(strLine + Environment.NewLine + "時間與別的字幕重疊");

					// IndexOf finds the first occurrence of the line's text, so an identical
					// earlier line is the one highlighted.
					int nPos = txtSubTitleTextEditor.Text.IndexOf(strLine);
					if (nPos >= 0)
					{
						txtSubTitleTextEditor.Focus();
						txtSubTitleTextEditor.Select(nPos, strLine.Length);
					}
					return false;
				}
			}
			// The slide's list is replaced only after the whole text is accepted; the list view is
			// then refreshed and draw ends are recomputed for the new entries before the note
			// window is repainted.
			m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);
			(m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle.Clear();
			(m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle.AddRange(listSubTitle);
			UpdateSubTitleList();
			UpdateSlideSubTitleDrawEndTime(m_List.m_nCurrIndex);
            EditNoteWnd.Invalidate();
			return true;
		}

		/// <summary>
		/// Parses one "begin end text" line into a new SubTitleInfo in slide positions, rounding
		/// both times up to a 100 ms step. On any error it shows a message, selects the offending
		/// text in the editor and returns null.
		/// </summary>
		private SubTitleInfo ParseLineToSubTitle(string strLine)
		{
			// Splitting on single spaces turns runs of spaces into empty columns; only the first
			// two columns are times, and everything after them is text.
			string[] strCols = strLine.Split(new char[] { ' ' });
			if (strCols.Length < 3)
			{
				MessageBox.Show(strLine + Environment.NewLine + "欄位不足三欄");
				int nPos = txtSubTitleTextEditor.Text.IndexOf(strLine);
				if (nPos >= 0)
				{
					txtSubTitleTextEditor.Focus();
					txtSubTitleTextEditor.Select(nPos, strLine.Length);
				}
				return null;
			}

			SubTitleInfo subtitle = new SubTitleInfo();
			try
			{
				subtitle.m_nBeginTime = FsTime.GetMillisec(strCols[0]);
				// Moves the time up to the next 100 ms step. Example: 1234 becomes 1300, and an
				// exact 1200 stays 1200.
				subtitle.m_nBeginTime = subtitle.m_nBeginTime + 100 - 1;
				subtitle.m_nBeginTime = subtitle.m_nBeginTime - (subtitle.m_nBeginTime % 100);
			}
			catch
			{
				MessageBox.Show(strCols[0] + Environment.NewLine + "不是合法的時間格式");
				int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[0]);
				if (nPos >= 0)
				{
					txtSubTitleTextEditor.Focus();
					txtSubTitleTextEditor.Select(nPos, strCols[0].Length);
				}
				return null;
			}
			// The check uses the rounded value. Example: with a slide length of 5050, a begin of
			// 5001 rounds to 5100 and is rejected, while 5000 stays 5000 and passes.
			if (subtitle.m_nBeginTime >= m_nSlideLen)
			{
				MessageBox.Show(strCols[0] + Environment.NewLine + "時間超過此段落長度");
				int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[0]);
				if (nPos >= 0)
				{
					txtSubTitleTextEditor.Focus();
					txtSubTitleTextEditor.Select(nPos, strCols[0].Length);
				}
				return null;
			}

			// Both placeholder spellings mean an open-ended subtitle, stored as -1.
			if (strCols[1] == "-:--:--.-" || strCols[1] == "--:--.-")
			{
				subtitle.m_nEndTime = -1;
			}
			else
			{
				try
				{
					subtitle.m_nEndTime = FsTime.GetMillisec(strCols[1]);
					subtitle.m_nEndTime = subtitle.m_nEndTime + 100 - 1;
					subtitle.m_nEndTime = subtitle.m_nEndTime - (subtitle.m_nEndTime % 100);
				}
				catch
				{
					MessageBox.Show(strCols[1] + Environment.NewLine + "不是合法的時間格式");
					int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[1]);
					if (nPos >= 0)
					{
						txtSubTitleTextEditor.Focus();
						txtSubTitleTextEditor.Select(nPos, strCols[1].Length);
					}
					return null;
				}

				// An end equal to the slide length is accepted, while a begin equal to it is
				// rejected above.
				if (subtitle.m_nEndTime > m_nSlideLen)
				{
					MessageBox.Show(strCols[1] + Environment.NewLine + "時間超過此段落長度");
					int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[1]);
					if (nPos >= 0)
					{
						txtSubTitleTextEditor.Focus();
						txtSubTitleTextEditor.Select(nPos, strCols[1].Length);
					}
					return null;
				}
			}

			// The text columns are joined with single spaces. Leading spaces of the text are
			// dropped, because empty columns add nothing while the text is still empty, and inner
			// runs of spaces are kept.
			for (int j = 2; j < strCols.Length; j++)
			{
				if (!string.IsNullOrEmpty(subtitle.m_strText))
					subtitle.m_strText += " ";

				subtitle.m_strText += strCols[j];
			}
			return subtitle;
		}

		/// <summary>
		/// Inserts subtitleInsert into a list kept in begin-time order and reports its index
		/// through nInsertIndex, or returns false on overlap without changing the list. Open-ended
		/// subtitles (end -1) are never treated as reaching into a later subtitle.
		/// </summary>
		private bool TryInsertSubTitle(List<SubTitleInfo> listSubTitle, SubTitleInfo subtitleInsert, ref int nInsertIndex)
		{
			nInsertIndex = 0;
			foreach (SubTitleInfo subtitle in listSubTitle)
			{
				// Two subtitles may not share a begin time.
				if (subtitle.m_nBeginTime == subtitleInsert.m_nBeginTime)
				{
					return false;
				}
				else if (subtitleInsert.m_nBeginTime < subtitle.m_nBeginTime)
				{
					// The new subtitle goes before the first later one, and it may end at that
					// subtitle's begin but not after it. Example: before an entry at 1000,
					// 500–1000 fits and 500–1500 is rejected.
					if (subtitleInsert.m_nEndTime != -1 && subtitle.m_nBeginTime < subtitleInsert.m_nEndTime)
						return false;

					listSubTitle.Insert(nInsertIndex, subtitleInsert);
					return true;
				}
				else
				{
					// An earlier subtitle blocks a begin strictly inside its range. Example:
					// against 1000–3000, a begin of 2000 is rejected and 3000 is accepted.
					if (subtitle.m_nEndTime != -1 && subtitle.m_nBeginTime < subtitleInsert.m_nBeginTime && subtitleInsert.m_nBeginTime < subtitle.m_nEndTime)
						return false;
				}
				nInsertIndex++;
			}
			// When no later subtitle exists the entry is appended, and nInsertIndex already equals
			// its new index.
			listSubTitle.Add(subtitleInsert);
			return true;
		}

		/// <summary>
		/// Renders the current slide's subtitles as numbered blocks separated by a blank line: the
		/// number, a "begin --&gt; end" time line and the text line. ParseTextToSubTitle_SRT reads
		/// this back.
		/// </summary>
		private void ParseSubTitleToText_SRT()
		{
			txtSubTitleTextEditor.Text = "";

			int nSubTitleCount = 1;
			foreach (SubTitleInfo subtitle in (m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle)
			{
				if (txtSubTitleTextEditor.Text != "")
					txtSubTitleTextEditor.Text += Environment.NewLine + Environment.NewLine;
				txtSubTitleTextEditor.Text += nSubTitleCount.ToString() + Environment.NewLine;
				int nBegin = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subtitle.m_nBeginTime, false));
				// GetTime_SRT takes seconds, so the millisecond slide position is divided by 1000
				// as a float to keep the fraction.
				txtSubTitleTextEditor.Text += FsTime.GetTime_SRT((float)nBegin/1000);
				txtSubTitleTextEditor.Text += " --> ";
				if (subtitle.m_nEndTime != -1)
				{
					int nEnd = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(subtitle.m_nEndTime, true));
					txtSubTitleTextEditor.Text += FsTime.GetTime_SRT((float)nEnd/1000);
				}
				else
				{
					// The same open-end placeholder is written here, and ParseLineToSubTitle_SRT
					// accepts it as the end column.
					txtSubTitleTextEditor.Text += "-:--:--.-";
				}
				txtSubTitleTextEditor.Text += Environment.NewLine; 
				txtSubTitleTextEditor.Text += subtitle.m_strText;

				nSubTitleCount++;
			}
		}
		/// <summary>
		/// Reads the SRT-style text into a new list and replaces the current slide's subtitles when
		/// no block overlaps another. Order comes from begin times through TryInsertSubTitle, not
		/// from the block numbers.
		/// </summary>
		private bool ParseTextToSubTitle_SRT()
		{
			// Only Environment.NewLine separates lines here, unlike ParseTextToSubTitle, which
			// also splits on lone CR or LF.
			string[] strLines = txtSubTitleTextEditor.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			List<SubTitleInfo> listSubTitle = new List<SubTitleInfo>();
			for (int i = 0; i < strLines.Length; i++)
			{
				string strLine = strLines[i];
				int nSubTitleNumber = 0;
				// Any line that parses as an integer starts a block; its value is ignored. Other
				// lines outside a block, such as the blank separators, are skipped.
				if (int.TryParse(strLine, out nSubTitleNumber))			// 表示為字幕編號(第幾個字幕)
				{
					// 判斷是否是最後一行
					i++;
					// A block cut off at the end of the text is dropped, and the blocks already
					// collected are still applied.
					if (i == strLines.Length)
						break;
                    
					// 字幕時間行
					strLine = strLines[i];
					SubTitleInfo subtitle = ParseLineToSubTitle_SRT(strLine);
					if (subtitle == null)
						return false;

					subtitle.m_nBeginTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, subtitle.m_nBeginTime), false);
					if (subtitle.m_nEndTime != -1)
						subtitle.m_nEndTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, subtitle.m_nEndTime), true);
					
					// 判斷是否是最後一行
					i++;
					// A time line with no text line after it also ends the scan without adding
					// that subtitle.
					if (i == strLines.Length)
						break;

					// 字幕文字行
					strLine = strLines[i];
					// Only one text line is read per block.
					subtitle.m_strText = strLine;
					
					int nInsertIndex = 0;
					// This line holds the subtitle text, so the overlap message and the selection
					// show the text rather than the times.
					if (!TryInsertSubTitle(listSubTitle, subtitle, ref nInsertIndex))
					{
						MessageBox.Show(strLine + Environment.NewLine + "時間與別的字幕重疊");

						int nPos = txtSubTitleTextEditor.Text.IndexOf(strLine);
						if (nPos >= 0)
						{
							txtSubTitleTextEditor.Focus();
							txtSubTitleTextEditor.Select(nPos, strLine.Length);
						}
						return false;
					}
				}
			}
			// Text with no number lines produces an empty list, so saving it removes every
			// subtitle of the slide.
			m_List.CheckInSubTitle(m_List.m_nCurrIndex, -1);
			(m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle.Clear();
			(m_ListView.Items[m_List.m_nCurrIndex].Tag as EditorTag).listSubTitle.AddRange(listSubTitle);
			UpdateSubTitleList();
			UpdateSlideSubTitleDrawEndTime(m_List.m_nCurrIndex);
            EditNoteWnd.Invalidate();
			return true;
		}

		/// <summary>
		/// Parses a "begin --&gt; end" time line into a new SubTitleInfo with times rounded up to
		/// 100 ms, in slide positions. The text is left for the caller to fill in. Errors show a
		/// message, select the offending text and return null.
		/// </summary>
		private SubTitleInfo ParseLineToSubTitle_SRT(string strLine)
		{
			// Parts after the second " --> " are ignored.
			string[] strCols = strLine.Split(new string[] { " --> " }, StringSplitOptions.None);
			if (strCols.Length < 2)				// 少於兩欄就有問題
			{
				MessageBox.Show(strLine + Environment.NewLine + "時間欄位不足二欄");
				int nPos = txtSubTitleTextEditor.Text.IndexOf(strLine);
				if (nPos >= 0)
				{
					txtSubTitleTextEditor.Focus();
					txtSubTitleTextEditor.Select(nPos, strLine.Length);
				}
				return null;
			}

			SubTitleInfo subtitle = new SubTitleInfo();
			try
			{
				subtitle.m_nBeginTime = FsTime.GetMillisec_SRT(strCols[0]);
				subtitle.m_nBeginTime = subtitle.m_nBeginTime + 100 - 1;					//Tool中的精準度是0.1秒，所以1~100ms都要算0.1秒，但目前Tool送出來的time是都是往下的所以在這邊要Adjust
				subtitle.m_nBeginTime = subtitle.m_nBeginTime - (subtitle.m_nBeginTime % 100);
			}
			catch
			{
				MessageBox.Show(strCols[0] + Environment.NewLine + "不是合法的時間格式");
				int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[0]);
				if (nPos >= 0)
				{
					txtSubTitleTextEditor.Focus();
					txtSubTitleTextEditor.Select(nPos, strCols[0].Length);
				}
				return null;
			}
			// As in ParseLineToSubTitle, the rounded begin must lie strictly inside the slide
			// length.
			if (subtitle.m_nBeginTime >= m_nSlideLen)
			{
				MessageBox.Show(strCols[0] + Environment.NewLine + "時間超過此段落長度");
				int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[0]);
				if (nPos >= 0)
				{
					txtSubTitleTextEditor.Focus();
					txtSubTitleTextEditor.Select(nPos, strCols[0].Length);
				}
				return null;
			}

			// Both placeholder spellings give an open-ended subtitle stored as -1.
			if (strCols[1] == "-:--:--.-" || strCols[1] == "--:--.-")
			{
				subtitle.m_nEndTime = -1;
			}
			else
			{
				try
				{
					subtitle.m_nEndTime = FsTime.GetMillisec_SRT(strCols[1]);
					subtitle.m_nEndTime = subtitle.m_nEndTime + 100 - 1;					//Tool中的精準度是0.1秒，所以1~100ms都要算0.1秒，但目前Tool送出來的time是都是往下的所以在這邊要Adjust
					subtitle.m_nEndTime = subtitle.m_nEndTime - (subtitle.m_nEndTime % 100);
				}
				catch
				{
					MessageBox.Show(strCols[1] + Environment.NewLine + "不是合法的時間格式");
					int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[1]);
					if (nPos >= 0)
					{
						txtSubTitleTextEditor.Focus();
						txtSubTitleTextEditor.Select(nPos, strCols[1].Length);
					}
					return null;
				}

				// An end equal to the slide length is accepted.
				if (subtitle.m_nEndTime > m_nSlideLen)
				{
					MessageBox.Show(strCols[1] + Environment.NewLine + "時間超過此段落長度");
					int nPos = txtSubTitleTextEditor.Text.IndexOf(strCols[1]);
					if (nPos >= 0)
					{
						txtSubTitleTextEditor.Focus();
						txtSubTitleTextEditor.Select(nPos, strCols[1].Length);
					}
					return null;
				}
			}
			return subtitle;
		}

		/// <summary>
		/// Appends the file path of each image note to listFileName, which the caller owns. Other
		/// note types are skipped, and repeated paths are added again.
		/// </summary>
		private void GetUsedFileName(List<CNoteObject> listNote, List<string> listFileName)
		{
			foreach (CNoteObject note in listNote)
			{
				if (note is CNoteImage)
				{
					listFileName.Add((note as CNoteImage).m_strFilePath);
				}
			}
		}

		/// <summary>
		/// Shows the total duration of all slides in seconds.
		/// </summary>
		private void UpdateTotalDuration()
		{
			lTotalDuration.Text = FsTime.GetString(m_List.GetTotalDuration(), "sec", false, false);
		}

		/// <summary>
		/// Writes each clip's media into strDstDir and points its ProjectFileInfo at the new files.
		/// Trimmed clips are split to their used range; untrimmed ones are copied when the folders
		/// differ. The form is disabled and a progress dialog is shown for the whole run, and the
		/// finally block restores both even if a split or copy throws.
		/// </summary>
		private void DoSplitVideo(ProjectFsp pFsp, string strSrcDir, string strDstDir)
		{
			bool bIsEnable = Enabled;
			this.Enabled = false;

			// A clip with a separate video file is processed twice, so its length is counted twice
			// in the progress total.
			int nTotalTime = 0;
			foreach (ProjectFileInfo fileInfo in pFsp.FileList)
			{
				nTotalTime += fileInfo.nSrcPosEnd - fileInfo.nSrcPos;
				if (fileInfo.strVideoPath.Length > 0)
				{
					nTotalTime += fileInfo.nSrcPosEnd - fileInfo.nSrcPos;
				}
			}

			frmProgress dlgProgress = new frmProgress("分割影片", "進度");
			dlgProgress.Show(this);
			try
			{
				int nTimeSum = 0;
				foreach (ProjectFileInfo fileInfo in pFsp.FileList)
				{
					// A clip counts as trimmed when its media does not start at 0 or its media end
					// is negative; only those are cut.
					if (fileInfo.nMediaSrcPos != 0 || fileInfo.nMediaSrcPosEnd < 0)
					{
						// The cut range is captured before nMediaSrcPos is reset to 0 below,
						// because the cursor split later needs the original range.
						int nStartTime = fileInfo.nMediaSrcPos;
						int nEndTime = fileInfo.nMediaSrcPos + fileInfo.nSrcPosEnd - fileInfo.nSrcPos;
						CSplitVideoHandler splitFs = new CSplitVideoHandler();
						string strFsPath = Global.GenerateFileName(strDstDir, "Fs", ".mp4");
						splitFs.SplitVideo(strSrcDir + @"/" + fileInfo.strFsPath, strFsPath, fileInfo.nMediaSrcPos, fileInfo.nMediaSrcPos + fileInfo.nSrcPosEnd - fileInfo.nSrcPos, false);
						// Splitting runs in the background; the loop polls every 100 ms and pumps
						// messages so the progress dialog keeps redrawing.
						while (splitFs.IsSplitFinished() == false)
						{
							// Example: two 10000 ms clips, the first with a video file, give a
							// total of 30000; with the first clip done and 5000 ms of its video
							// processed, progress is (10000 + 5000) * 100 / 30000 = 50.
							dlgProgress.SetProgress((nTimeSum + splitFs.GetProcessedTime()) * 100 / nTotalTime);
							Application.DoEvents();
							Thread.Sleep(100);
						}
						nTimeSum += fileInfo.nSrcPosEnd - fileInfo.nSrcPos;

						// The new file starts at the used range, so the clip's media offsets are
						// reset to 0.
						fileInfo.strFsPath = Path.GetFileName(strFsPath);
						fileInfo.nMediaSrcPos = 0;
						fileInfo.nMediaSrcPosEnd = 0;

						if (fileInfo.strVideoPath.Length > 0)
						{
							CSplitVideoHandler splitVideo = new CSplitVideoHandler();
							string strVideoPath = Global.GenerateFileName(strDstDir, "Video", ".mp4");
							// The video file is cut from its own offset nVideoSrcPos over the same
							// clip length.
							splitVideo.SplitVideo(strSrcDir + @"/" + fileInfo.strVideoPath, strVideoPath, fileInfo.nVideoSrcPos, fileInfo.nVideoSrcPos + fileInfo.nSrcPosEnd - fileInfo.nSrcPos, true);
							while (splitVideo.IsSplitFinished() == false)
							{
								dlgProgress.SetProgress((nTimeSum + splitVideo.GetProcessedTime()) * 100 / nTotalTime);
								Application.DoEvents();
								Thread.Sleep(100);
							}
							nTimeSum += fileInfo.nSrcPosEnd - fileInfo.nSrcPos;

							fileInfo.strVideoPath = Path.GetFileName(strVideoPath);
							fileInfo.nVideoSrcPos = 0;
							fileInfo.nVideoSrcPosEnd = 0;
						}

						// The cursor file of a trimmed clip is split; an untrimmed clip's is copied below.
						if (fileInfo.strCursorPath.Length > 0)
						{
							string strCursorPath = Global.GenerateFileName(strDstDir, "Cursor", ".fsc");
							FsApi.SplitCursor(strSrcDir + @"/" + fileInfo.strCursorPath, strCursorPath, nStartTime, nEndTime);
							while (FsApi.IsSplitCursorFinish() == 0)
							{
								Application.DoEvents();
								Thread.Sleep(100);
							}
							fileInfo.strCursorPath = Path.GetFileName(strCursorPath);
						}
					}
					else
					{
						// When the folders are the same, an untrimmed clip keeps its files and
						// offsets unchanged.
						if (strSrcDir != strDstDir)
						{
							string strFsPath = Global.GenerateFileName(strDstDir, "Fs", ".mp4");
							File.Copy(strSrcDir + @"/" + fileInfo.strFsPath, strFsPath);
							fileInfo.strFsPath = Path.GetFileName(strFsPath);
							fileInfo.nMediaSrcPos = 0;
							fileInfo.nMediaSrcPosEnd = 0;
						}
						// Progress time still advances for copied or untouched clips so the later
						// split steps start from the right sum.
						nTimeSum += fileInfo.nSrcPosEnd - fileInfo.nSrcPos;

						if (fileInfo.strVideoPath.Length > 0)
						{
							if (strSrcDir != strDstDir)
							{
								string strVideoPath = Global.GenerateFileName(strDstDir, "Video", ".mp4");
								File.Copy(strSrcDir + @"/" + fileInfo.strVideoPath, strVideoPath);
								fileInfo.strVideoPath = Path.GetFileName(strVideoPath);
								fileInfo.nVideoSrcPos = 0;
								fileInfo.nVideoSrcPosEnd = 0;
							}
							nTimeSum += fileInfo.nSrcPosEnd - fileInfo.nSrcPos;
						}

						if (fileInfo.strCursorPath.Length > 0 && strSrcDir != strDstDir)
						{
							string strCursorPath = Global.GenerateFileName(strDstDir, "Cursor", ".fsc");
							File.Copy(strSrcDir + @"/" + fileInfo.strCursorPath, strCursorPath);
							fileInfo.strCursorPath = Path.GetFileName(strCursorPath);
						}
					}
				}
			}
			finally
			{
				// The previous Enabled state is restored rather than forcing true.
				this.Enabled = bIsEnable;
				dlgProgress.Close();
			}
		}

		/// <summary>
		/// Deletes "editor_*.txt" log files whose name carries a yyyyMMdd stamp at least 7 days
		/// old. It does nothing when logging is off or the log folder does not exist.
		/// </summary>
		private void DeleteOldLog()
		{
			if (m_bWriteLog == false)
				return;

			// Path.GetTempPath returns a path ending in a directory separator, so plain
			// concatenation names a subfolder of the temp directory.
			string strDir = Path.GetTempPath() + "EverCamLog";
			if (Directory.Exists(strDir) == false)
				return;

			string[] strFiles = Directory.GetFiles(strDir, "editor_*.txt");
			string strPrefix = "editor_";
			foreach (string strFile in strFiles)
			{
				try
				{
					int nPrePos = strFile.LastIndexOf(strPrefix);
					if (nPrePos >= 0)
					{
						// The eight characters after the last "editor_" are read as the stamp; a
						// shorter name throws here, and the catch skips that file.
						string strStamp = strFile.Substring(nPrePos + strPrefix.Length, 8);
						DateTime dt;
						// A file whose stamp does not parse as yyyyMMdd is kept, and a failed
						// delete is ignored by the catch below.
						if (DateTime.TryParseExact(strStamp, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
						{
							// 數幾天前
							if (DateTime.Now.Subtract(dt).TotalDays >= 7)
								File.Delete(strFile);
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
