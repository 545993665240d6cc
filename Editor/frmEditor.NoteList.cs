/*
 * Handlers on the editor form that pick the drawing tool for the note window, capture a region of
 * the screen as an image note, edit the selected note's start time, duration and pause-video flag,
 * and keep the note list views and the timeline slider in step with the note window. Each tool
 * button calls UnCheckedOtherToolBtn and then sets EditNoteWnd's edit mode from its own Checked
 * state. Time edits call CheckInUndo before changing the note, convert between slider, fs and
 * source positions through m_List, and truncate the result to a multiple of 100 ms. They then
 * refresh the spin boundaries, the slider and the list. The flags m_bUpdatingSpinTime and
 * m_bUpdatingNoteObjListView make the change handlers return early while this code sets control
 * values itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
// Import from EverCam.dll
using PowerCam;
using BasicUtility;
using NoteEditEngine;
using NoteEditEngine.Notes;


namespace Editor
{
	public partial class frmEditor : System.Windows.Forms.Form, NoteEditEngine.IProjectOp, NoteEditEngine.IUndoMgr, NoteEditEngine.IFramePainter, NoteEditEngine.IModeChecker
	{
		/// <summary>
		/// Pattern shared by the tool buttons below: UnCheckedOtherToolBtn gets the clicked button
		/// before its Checked state is read. A checked button selects its add mode, and clicking
		/// the active button again returns the note window to Normal mode.
		/// </summary>
		private void MosaicToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(MosaicToolBtn);
			if(MosaicToolBtn.Checked)
			{
				WriteLog("MosaicToolBtn_Click\tAddMosaicTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddMosaicTool);
			}
			else 
			{
				WriteLog("MosaicToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
			
		}

		/// <summary>
		/// Same pattern as the mosaic button, for the rounded-rectangle add mode.
		/// </summary>
		private void RoundedRectToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(RoundedRectToolBtn);
			if(RoundedRectToolBtn.Checked)
			{
				WriteLog("RoundedRectToolBtn_Click\tAddRoundedRectTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddRoundedRectTool);
			}
			else 
			{
				WriteLog("RoundedRectToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the rectangular callout add mode.
		/// </summary>
		private void RectCalloutToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(RectCalloutToolBtn);
			if(RectCalloutToolBtn.Checked)
			{	
				WriteLog("RectCalloutToolBtn_Click\tAddRectCalloutTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddRectCalloutTool);
			}
			else 
			{
				WriteLog("RectCalloutToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the rounded-rectangle callout add mode.
		/// </summary>
		private void RoundedRectCalloutToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(RoundedRectCalloutToolBtn);
			if(RoundedRectCalloutToolBtn.Checked)
			{
				WriteLog("RoundedRectCalloutToolBtn_Click\tAddRoundedRectCalloutTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddRoundedRectCalloutTool);
			}
			else 
			{
				WriteLog("RoundedRectCalloutToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the ellipse callout add mode.
		/// </summary>
		private void EllipseCalloutToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(EllipseCalloutToolBtn);
			if(EllipseCalloutToolBtn.Checked)
			{
				WriteLog("EllipseCalloutToolBtn_Click\tAddEllipseCalloutTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddEllipseCalloutTool);
			}
			else 
			{
				WriteLog("EllipseCalloutToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the right-arrow add mode.
		/// </summary>
		private void RightArrowToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(RightArrowToolBtn);
			if(RightArrowToolBtn.Checked)
			{
				WriteLog("RightArrowToolBtn_Click\tAddRightArrowTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddRightArrowTool);
			}
			else 
			{
				WriteLog("RightArrowToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the down-arrow add mode.
		/// </summary>
		private void DownArrowToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(DownArrowToolBtn);
			if(DownArrowToolBtn.Checked)
			{
				WriteLog("DownArrowToolBtn_Click\tAddDownArrowTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddDownArrowTool);
			}
			else 
			{
				WriteLog("DownArrowToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the free-form add mode.
		/// </summary>
		private void FreeFormToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(FreeFormToolBtn);
			if(FreeFormToolBtn.Checked)
			{
				WriteLog("FreeFormToolBtn_Click\tAddFreeFormTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddFreeFormTool);
			}
			else 
			{
				WriteLog("FreeFormToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the highlighter add mode.
		/// </summary>
		private void HighLighterToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(HighLighterToolBtn);
			if(HighLighterToolBtn.Checked)
			{
				WriteLog("HighLighterToolBtn_Click\tAddHighLighterTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddHighLighterTool);
			}
			else 
			{
				WriteLog("HighLighterToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Same pattern, for the pen add mode.
		/// </summary>
		private void PenToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(PenToolBtn);
			if(PenToolBtn.Checked)
			{
				WriteLog("PenToolBtn_Click\tAddPenTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddPenTool);
			}
			else 
			{
				WriteLog("PenToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Unlike the other tool buttons, this one neither calls UnCheckedOtherToolBtn nor reads a
		/// Checked state, so it sets AddImageTool on every click.
		/// </summary>
		private void ImageToolBtn_Click(object sender, System.EventArgs e)
		{
			NoteEditLog.WriteLog("ImageToolBtn_Click\tAddImageTool");
			EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddImageTool);
		}

		/// <summary>
		/// Hides the editor and any visible zoom forms, copies the primary screen into a bitmap,
		/// and lets the user pick a rectangle in FrmPicPick. On OK it copies that rectangle into a
		/// new bitmap and adds it as an image note, then restores the windows. When GetWinVersion
		/// returns at least 60, a DWM window attribute is set before the capture and reset to 0
		/// afterwards.
		/// </summary>
		private void CapScreenBtn_Click(object sender, System.EventArgs e)
		{
			Int32 screenCapModeWindow = 2;
			if (Global.GetWinVersion() >= 60)
				WinApi.DwmSetWindowAttribute(this.Handle, 3, ref screenCapModeWindow, 4);

			// Remember which zoom forms were visible, so that only those are shown again after the
			// capture.
			bool bEditZoomVisible = false;
			bool bAddZoomVisible = false;
			if(m_frmEditZoom != null && m_frmEditZoom.Visible)
			{
				m_frmEditZoom.Visible = false;
				bEditZoomVisible = true;
			}
			if(m_frmAddZoom !=null && m_frmAddZoom.Visible)
			{
				m_frmAddZoom.Visible = false;
				bAddZoomVisible = true;
			}
			Hide();
			// must sleep, otherwise sometimes the helpmate won't hide.
			Thread.Sleep(100);
			Bitmap image = null;
			// The background bitmap has the size of the primary screen, and the copy starts at
			// (0,0), so only the primary monitor is captured.
			System.Drawing.Rectangle rtDesktop = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			Bitmap BkImage = new Bitmap(rtDesktop.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);
			try
			{
				Graphics gFromBkImage = Graphics.FromImage(BkImage);
				try
				{
					gFromBkImage.CopyFromScreen(new Point(0,0), new Point(0,0), System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size);
					FrmPicPick dlgPicPick = new FrmPicPick(BkImage
						, NoteEditUtility.nSlideCanvasWidth
						, NoteEditUtility.nSlideCanvasHeight, true);
					try
					{
						if(dlgPicPick.ShowDialog() == DialogResult.OK)
						{
							WriteLog("CapScreenBtn_Click");
							// The crop rectangle is in BkImage pixel coordinates. DrawImage copies
							// it to the origin of a bitmap of the same size; for example, crop
							// (100,50,300,200) gives a 300x200 image holding pixels x 100-399, y
							// 50-249.
							Rectangle crop = dlgPicPick.GetResultRect();
							image = new Bitmap(crop.Width, crop.Height);
							Graphics gFromImage = Graphics.FromImage(image);
							try
							{
								gFromImage.DrawImage(BkImage, new Rectangle(0,0,crop.Width, crop.Height),
														crop, GraphicsUnit.Pixel);
							}
							finally
							{
								gFromImage.Dispose();
							}

							// The undo snapshot is taken only on OK, so cancelling the picker
							// leaves the undo history unchanged.
							CheckInUndo(Undo.undoModifyAttribute, null);		// must check in before boject is added.
							EditNoteWnd.AddImage(image, crop, true, false);
							image.Dispose();
						}
					}
					finally
					{
						dlgPicPick.Dispose();
					}
				}
				finally
				{
					gFromBkImage.Dispose();
				}
			}
			finally
			{
				if(BkImage != null)
				{
					BkImage.Dispose();
				}
			}
			// The form and zoom windows are shown again whether or not a region was picked.
			Show();
			if(bEditZoomVisible)
			{
				m_frmEditZoom.Visible = true;
			}
			if(bAddZoomVisible)
			{
				m_frmAddZoom.Visible = true;
			}

			Int32 pvAttribute = 0;
			if (Global.GetWinVersion() >= 60)
				WinApi.DwmSetWindowAttribute(this.Handle, 3, ref pvAttribute, 4);
		}

		private void TriangleToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(TriangleToolBtn);
			if(TriangleToolBtn.Checked)
			{
				WriteLog("TriangleToolBtn_Click\tAddTriangleTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddTriangleTool);
			}
			else 
			{
				WriteLog("TriangleToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		private void DiamondToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(DiamondToolBtn);
			if(DiamondToolBtn.Checked)
			{
				WriteLog("DiamondToolBtn_Click\tAddDiamondTool");				
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddDiamondTool);
			}
			else 
			{
				WriteLog("DiamondToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		private void PentagonToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(PentagonToolBtn);
			if(PentagonToolBtn.Checked)
			{
				WriteLog("PentagonToolBtn_Click\tAddPentagonTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddPentagonTool);
			}
			else 
			{
				WriteLog("PentagonToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		private void HexagonToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(HexagonToolBtn);
			if(HexagonToolBtn.Checked)
			{
				WriteLog("HexagonToolBtn_Click\tAddHexagonTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddHexagonTool);
			}
			else 
			{
				WriteLog("HexagonToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		private void BezierToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(BezierToolBtn);
			if(BezierToolBtn.Checked)
			{
				WriteLog("BezierToolBtn_Click\tAddBezierTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddBezierTool);
			}
			else 
			{
				WriteLog("BezierToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		private void EllipseArcToolBtn_Click(object sender, System.EventArgs e)
		{
			UnCheckedOtherToolBtn(EllipseArcToolBtn);
			if(EllipseArcToolBtn.Checked)
			{
				WriteLog("EllipseArcToolBtn_Click\tAddEllipseArcTool");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.AddEllipseArcTool);
			}
			else 
			{
				WriteLog("EllipseArcToolBtn_Click\tNormal");
				EditNoteWnd.SetEditMode(BaseEditWndEditMode.Normal);
			}
		}

		/// <summary>
		/// Opens the start-animation dialog for the selected note. The undo snapshot is taken
		/// before the dialog opens, so one is recorded even if the user cancels.
		/// </summary>
		private void StartAniSettingBtn_Click(object sender, System.EventArgs e)
		{
			NoteEditLog.WriteLog("Act: open Start Animation Setting");
			CheckInUndo(Undo.undoModifyAttribute, null);
			FrmAniSetting dlg = new FrmAniSetting(true, EditNoteWnd.GetSelectedNote(),
				Lang.GetResource("FrmAniSetting", "FrmAniSetting_Start", ""));
			// Places the dialog 5 pixels below the button with its right edge on the button's
			// right edge. For example, a button at screen x 800 that is 24 wide and a dialog 300
			// wide give a dialog x of 524.
			Point loc = RightPanel.PointToScreen(StartAniSettingBtn.Location);
			loc.Y += StartAniSettingBtn.Size.Height + 5;
			loc.X = loc.X + StartAniSettingBtn.Size.Width - dlg.Width;
			dlg.Location = loc;
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				// Only CNoteFsPlayer notes raise OnNoteFsObjEdited after OK; other note types just
				// get the tab refresh below.
				if(EditNoteWnd.GetSelectedNote() is CNoteFsPlayer)
				{
					OnNoteFsObjEdited(this, new EventArgs());
				}
			}
			dlg.Dispose();
			UpdateAnimationTab();
		}

		/// <summary>
		/// Mirror of the start-animation handler: it passes false and the end title to
		/// FrmAniSetting and is placed under the end button.
		/// </summary>
		private void EndAniSettingBtn_Click(object sender, System.EventArgs e)
		{
			NoteEditLog.WriteLog("Act: open End Animation Setting");
			CheckInUndo(Undo.undoModifyAttribute, null);
			FrmAniSetting dlg = new FrmAniSetting(false, EditNoteWnd.GetSelectedNote(),
				Lang.GetResource("FrmAniSetting", "FrmAniSetting_End", ""));
			Point loc = RightPanel.PointToScreen(EndAniSettingBtn.Location);
			loc.Y += EndAniSettingBtn.Size.Height + 5;
			loc.X = loc.X + EndAniSettingBtn.Size.Width - dlg.Width;
			dlg.Location = loc;
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				if(EditNoteWnd.GetSelectedNote() is CNoteFsPlayer)
				{
					OnNoteFsObjEdited(this, new EventArgs());
				}
			}
			dlg.Dispose();
			UpdateAnimationTab();
		}

		/// <summary>
		/// Copies the checkbox into the selected note's pause flag, then recomputes its end time
		/// from the duration spin. Bounds are updated first, because pause mode changes
		/// DurationSpinEdit.Maximum and the current duration may need clamping to the new maximum.
		/// </summary>
		private void chkNotePauseVideo_Click(object sender, System.EventArgs e)
		{
			CNoteObject note = EditNoteWnd.GetSelectedNote();
			if(note != null)
			{
				WriteLog("chkNotePauseVideo_Click");
				CheckInUndo(Undo.undoModifyAttribute, null);
				note.m_bPauseVideo = chkNotePauseVideo.Checked;
				UpdateStartEndSpinBoundary();
				if(DurationSpinEdit.Maximum < DurationSpinEdit.TimespanInMs)
					DurationSpinEdit.TimespanInMs = DurationSpinEdit.Maximum;
				// adjust the notes' timeline.
				if(note.m_bPauseVideo)
				{
					note.m_nEndTime = note.m_nStartTime + DurationSpinEdit.TimespanInMs;
				}
				else
				{
					note.m_nEndTime = m_List.FsPosToSrcPos(m_List.SrcPosToFsPos(note.m_nStartTime, false) + DurationSpinEdit.TimespanInMs, true);
				}
				// Drops the remainder below 100 ms; for example, an end time of 12345 becomes
				// 12300.
				note.m_nEndTime = note.m_nEndTime - (note.m_nEndTime % 100);
				UpdateSliderNote();
				SetNoteBuffer();
				fsPlayer.SetPos(fsPlayer.GetPos());	// make pos variable change.
			}
		}
        /// <summary>
        /// Rebuilds both object list views from the note window's lists and gives a default alias
        /// to every note that has none. Aliases assigned during this loop count when later notes
        /// are named, because the whole m_listNote is scanned for each one.
        /// </summary>
        private void UpdateNoteList()
        {
            // Update note list...
            NoteObjListView.Items.Clear();
            NoteObjListView.ListViewItemSorter = new CNoteListviewSorter();
            // Half a point smaller than the list font; used for the grey start-time column.
            Font smallFont = new Font(NoteObjListView.Font.FontFamily,
                NoteObjListView.Font.SizeInPoints - 0.5f, GraphicsUnit.Point);
            foreach (CNoteObject note in EditNoteWnd.m_listNote)
            {
                if (note.m_strAlias == "")
                {
                    // The default alias is the localized type name plus a number one higher than
                    // any existing alias made of that name and a numeric suffix. A bare type name
                    // counts as 1. For example, existing "Rect" and "Rect3" give "Rect4", only
                    // "Rect" gives "Rect1", and no match at all gives plain "Rect".
                    string strType = Lang.GetResource("NoteEditor", note.m_type.ToString(), "");
                    int nNumberToBeSet = 0;
                    for (int i = 0; i < EditNoteWnd.m_listNote.Count; i++)
                    {
                        String strAlias = EditNoteWnd.m_listNote[i].m_strAlias;
                        // if m_strAlias begins with m_type.
                        if (strAlias.Length >= strType.Length
                            && strType == strAlias.Substring(0, strType.Length))
                        {
                            // check whether 1,2,3....
                            Regex oRegex = new Regex("^[1-9][0-9]{0,8}$");
                            // The regex accepts only numbers with no leading zero, so "Rect01" is
                            // not treated as a numbered alias, and at most nine digits, so
                            // int.Parse cannot overflow.
                            if (oRegex.IsMatch(strAlias.Substring(strType.Length))
                                || strAlias.Substring(strType.Length) == "")
                            {
                                // An alias equal to the bare type name raises the counter to at
                                // least 1 but never lowers a higher value found earlier.
                                if (strAlias.Substring(strType.Length) == "")
                                {
                                    nNumberToBeSet = Math.Max(nNumberToBeSet, 1);
                                }
                                else if (int.Parse(strAlias.Substring(strType.Length)) >= nNumberToBeSet)
                                {
                                    nNumberToBeSet = int.Parse(strAlias.Substring(strType.Length)) + 1;
                                }
                            }
                        }
                    }
                    if (nNumberToBeSet == 0)
                    {
                        note.m_strAlias = strType;
                    }
                    else
                    {
                        note.m_strAlias = strType + nNumberToBeSet.ToString();
                    }
                }
                ListViewItem item = new ListViewItem(note.m_strAlias);
                // The start column shows the note's start converted from source to fs position and
                // then to a position on the current slide.
                int nStartPos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(note.m_nStartTime, false));
                item.SubItems.Add(FsTime.GetString(nStartPos, "ms", true, true));
                item.SubItems[1].ForeColor = Color.Gray;
                item.SubItems[1].Font = smallFont;
                // Without this, WinForms applies the item's own style to every sub-item and
                // ignores the grey colour and small font set above.
                item.UseItemStyleForSubItems = false;
                // Tag holds the note itself; selection sync, label edits and the context menu find
                // notes by this reference.
                item.Tag = note;
                NoteObjListView.Items.Add(item);
            }
            // Sort runs before the topmost notes are added. The topmost and theme-background rows
            // show the type name and the raw start/end times, and get no alias.
            NoteObjListView.Sort();

            foreach (CNoteObject note in EditNoteWnd.m_listTopMost)
            {
                ListViewItem item = new ListViewItem(Lang.GetResource("NoteEditor", note.m_type.ToString(), ""));
                item.SubItems.Add(note.m_nStartTime.ToString() + "/"
                    + note.m_nEndTime.ToString());
                item.Tag = note;
                NoteObjListView.Items.Add(item);
            }

            ThemeBKObjListView.Items.Clear();
            foreach (CNoteObject note in EditNoteWnd.m_listThemeBK)
            {
                ListViewItem item = new ListViewItem(Lang.GetResource("NoteEditor", note.m_type.ToString(), ""));
                item.SubItems.Add(note.m_nStartTime.ToString() + "/"
                    + note.m_nEndTime.ToString());
                item.Tag = note;
                ThemeBKObjListView.Items.Add(item);
            }

            // Set selcted note...
            UpdateNoteSelection();
        }


		/// <summary>
		/// Refreshes the slider, animation tab and font panel, then mirrors each note's m_bSelected
		/// onto the matching list items. While this runs, the flag makes
		/// NoteObjListView_SelectedIndexChanged return early, so setting item.Selected does not
		/// feed back into EditNoteWnd's selection.
		/// </summary>
		private void UpdateNoteSelection()
		{
			UpdateSliderNote();
			UpdateAnimationTab();
			UpdateFontPanel();
			m_bUpdatingNoteObjListView = true;
			NoteObjListView.SelectedItems.Clear();
			// Matching is by reference against Tag and visits every item for every note. Items for
			// topmost notes are only cleared and never reselected here.
			foreach(CNoteObject note in EditNoteWnd.m_listNote)
			{
				foreach(ListViewItem item in NoteObjListView.Items)
				{
					if(note == item.Tag)
					{
						item.Selected = note.m_bSelected;
					}
				}
			}
			ThemeBKObjListView.SelectedItems.Clear();
			foreach(CNoteObject note in EditNoteWnd.m_listThemeBK)
			{
				foreach(ListViewItem item in ThemeBKObjListView.Items)
				{
					if(note == item.Tag)
					{
						item.Selected = note.m_bSelected;
					}
				}
			}
			m_bUpdatingNoteObjListView = false;
		}
        /// <summary>
        /// Shows the selected note's span on the progress control in slider positions. The start is
        /// converted with false and the end with true, the same flags the time edits use. With no
        /// selected note the markers are only disabled, and their old values are left in place.
        /// </summary>
        private void UpdateSliderNote()
        {
            CNoteObject note = EditNoteWnd.GetSelectedNote();
            if (note != null)
            {
                ProgCtrl.EnableNoteBeginEnd = true;
                Int32 nPosInSrc = m_List.SrcPosToFsPos(note.m_nStartTime, false);
                Int32 nPosInSlider = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, nPosInSrc);
                ProgCtrl.NoteBeginTime = nPosInSlider;

                nPosInSrc = m_List.SrcPosToFsPos(note.m_nEndTime, true);
                nPosInSlider = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, nPosInSrc);
                ProgCtrl.NoteEndTime = nPosInSlider;

                ProgCtrl.EnableNotePauseVideo = note.m_bPauseVideo;
            }
            else
            {
                ProgCtrl.EnableNoteBeginEnd = false;
            }
        }

		// set for to start time, end time, (pause video?) ctrl enabled
		// also update the duration spin ctrl value.
		/// <summary>
		/// Update Animtion Tab. Includes: the start/end/duration float edit's value and enable state;
		/// the set animation button's state.
		/// Call this function when [selected note changed] or [note's alpha/duration changed].
		/// </summary>
		private void UpdateAnimationTab()
		{
			CNoteObject note = EditNoteWnd.GetSelectedNote();
			bool bMultiSel = EditNoteWnd.IsMultiSel();
			if( note != null && !bMultiSel)
			{
				// in case some note's time is over the page's time range, and is not in pause mode
				// adjust the note's endtime to not detlete those notes.
				int nPageEnd = Convert.ToInt32(m_List.GetEnd(m_List.m_nCurrIndex));
				// Clips a non-paused note to the page end; for example, a page end of 30000 and a
				// note end of 32000 set the end to 30000. Paused notes may run past the page.
				if((nPageEnd < note.m_nEndTime) && !note.m_bPauseVideo)
				{
					note.m_nEndTime = nPageEnd;
				}
				// Saves the caller's flag value and restores it below, so the spin value changes
				// made here do not run the ValueChanged handlers.
				bool bLastUpdatingSpinTime = m_bUpdatingSpinTime;
				m_bUpdatingSpinTime = true;
				// Multi-position notes and groups get their timing elsewhere, so their start and
				// duration spins are disabled.
				StartTimeSpinEdit.Enabled = !(note is CNoteMultiPos)
					&& !( note is CNoteGroup );
				StartTimeSpinEdit.Minimum = 0;
				StartTimeSpinEdit.Maximum = m_nSlideLen;
				StartTimeSpinEdit.TimespanInMs = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(note.m_nStartTime, false));
				StartAniSettingBtn.Enabled = true;

				DurationSpinEdit.Enabled = !(note is CNoteMultiPos) 
					&& !( note is CNoteGroup );
				DurationSpinEdit.Minimum = 0;
				DurationSpinEdit.Maximum = m_nSlideLen;
				// For a paused note the duration is the plain difference of its times; for
				// example, 10000 to 15000 shows 5000. Otherwise it is measured between fs
				// positions.
				if(note.m_bPauseVideo)
				{
					DurationSpinEdit.TimespanInMs = note.m_nEndTime - note.m_nStartTime;
				}
				else
				{
					DurationSpinEdit.TimespanInMs = m_List.SrcPosToFsPos(note.m_nEndTime, true) - m_List.SrcPosToFsPos(note.m_nStartTime, false);
				}
				EndAniSettingBtn.Enabled = true;
				chkNotePauseVideo.Enabled = true;
				chkNotePauseVideo.Checked = note.m_bPauseVideo;
				m_bUpdatingSpinTime = bLastUpdatingSpinTime;
			}
			else
			{
				// A multiple selection takes this branch as well, so timing can only be edited
				// with exactly one selected note.
				StartTimeSpinEdit.Enabled = false;
				StartAniSettingBtn.Enabled = false;
				EndTimeSpinEdit.Enabled = false;
				DurationSpinEdit.Enabled = false;
				EndAniSettingBtn.Enabled = false;
				chkNotePauseVideo.Enabled = false;
			}
			UpdateStartEndSpinBoundary();
		}


		/// <summary>
		/// Update the mini boundary of startspin and end spin according to note's start and end time.
		/// call this function when pause/non-pause check state changed.
		/// </summary>
		private void UpdateStartEndSpinBoundary()
		{
			// Sets the spin limits for the selected note. Unlike UpdateAnimationTab, it sets
			// m_bUpdatingSpinTime to false at the end instead of restoring the earlier value.
			CNoteObject note = EditNoteWnd.GetSelectedNote();
			if(note != null)
			{
				m_bUpdatingSpinTime = true;
				// startTime's Minimum val should always be 0.
				StartTimeSpinEdit.Minimum = 0;
				// A paused note may start as late as 128 ms before the slide end. Otherwise the
				// start may go only as late as fits the note's current length; for example, a
				// slide of 60000 and a note from 10000 to 15000 allow up to 55000.
				if(note.m_bPauseVideo)
				{
					StartTimeSpinEdit.Maximum = m_nSlideLen - 128;
				}
				else
				{
					StartTimeSpinEdit.Maximum = m_nSlideLen - (note.m_nEndTime - note.m_nStartTime);
				}

				// update endSpin's minmum.
				DurationSpinEdit.Minimum = 128;
				
				// update endSpin's maximum.
				if(note.m_bPauseVideo)
				{
					DurationSpinEdit.Maximum = 9999936;
				}
				else
				{
                    
					// A non-paused note's duration is limited to the rest of the slide after its
					// start; for example, a start at slide position 20000 on a 60000 slide allows
					// 40000.
					DurationSpinEdit.Maximum = m_nSlideLen - m_List.FsPosToSlidePos(m_List.m_nCurrIndex, m_List.SrcPosToFsPos(note.m_nStartTime, false));
				}
				m_bUpdatingSpinTime = false;
			}
		}

		/// <summary>
		/// Moves the selected note to the start time in the spin, keeping its length. For example,
		/// an old span of 10000-15000 with a new start of 12345 becomes 12300-17300.
		/// </summary>
		private void StartTimeSpinEdit_ValueChanged(object sender, System.EventArgs e)
		{
			if(m_bUpdatingSpinTime)
				return;
			CNoteObject note = EditNoteWnd.GetSelectedNote();
			if(note != null)
			{
				CheckInUndo(Undo.undoModifyAttribute, null);
				int nOldStartTime = note.m_nStartTime;
				// The spin value is converted from a slider position to an fs position and then to
				// a source position, and truncated to 100 ms.
				note.m_nStartTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, StartTimeSpinEdit.TimespanInMs), false);
				note.m_nStartTime = note.m_nStartTime - (note.m_nStartTime % 100);
				note.m_nEndTime += note.m_nStartTime - nOldStartTime;
				WriteLog("StartTimeSpinEdit_ValueChanged\tStart Time Spin value change to " + note.m_nStartTime.ToString()); 
				UpdateStartEndSpinBoundary();
				// The list is rebuilt because it shows and sorts by start time.
				UpdateNoteList();
				UpdateSliderNote();
				// Paused notes reload the note buffer and reposition the player; other notes only
				// need a repaint of the note window.
				if(note.m_bPauseVideo)
				{
					SetNoteBuffer();
					fsPlayer.SetPos(fsPlayer.GetPos());	// make pos variable change.
				}
				else
				{
					EditNoteWnd.Invalidate();
				}
			}
		}

		/// <summary>
		/// Sets the selected note's end time from the end spin, using the same conversion chain as
		/// the start edit with the end flag true, and truncates it to 100 ms. The start time is not
		/// touched.
		/// </summary>
		private void EndTimeSpinEdit_ValueChanged(object sender, System.EventArgs e)
		{
			if(m_bUpdatingSpinTime)
				return;
			CNoteObject note = EditNoteWnd.GetSelectedNote();
			if(note != null)
			{
				CheckInUndo(Undo.undoModifyAttribute, null);
				note.m_nEndTime = m_List.FsPosToSrcPos(m_List.SliderPosToFsPos(m_List.m_nCurrIndex, EndTimeSpinEdit.TimespanInMs), true);
				note.m_nEndTime = note.m_nEndTime - (note.m_nEndTime % 100);
				WriteLog("EndTimeSpinEdit_ValueChanged\tEnd Time Spin value change to " + note.m_nEndTime.ToString());				
				UpdateStartEndSpinBoundary();
				UpdateSliderNote();
				EditNoteWnd.Invalidate();
			}
		}

		/// <summary>
		/// Sets the end time from the duration spin, with the same paused and non-paused arithmetic
		/// as the pause checkbox handler.
		/// </summary>
		private void DurationSpinEdit_ValueChanged(object sender, System.EventArgs e)
		{
			if(m_bUpdatingSpinTime)
				return;
			CNoteObject note = EditNoteWnd.GetSelectedNote();
			if(note != null)
			{
				CheckInUndo(Undo.undoModifyAttribute, null);
				// adjust the notes' timeline.
				if(note.m_bPauseVideo)
				{
					note.m_nEndTime = note.m_nStartTime + DurationSpinEdit.TimespanInMs;
				}
				else
				{
					note.m_nEndTime = m_List.FsPosToSrcPos(m_List.SrcPosToFsPos(note.m_nStartTime, false) + DurationSpinEdit.TimespanInMs, true);
				}
				note.m_nEndTime = note.m_nEndTime - (note.m_nEndTime % 100);
				WriteLog("DurationSpinEdit_ValueChanged\tDuration Spin value change end time to " + note.m_nEndTime.ToString());
				UpdateStartEndSpinBoundary();
				UpdateSliderNote();
				// if note is fs player in pause video, reset the player to the start position of the note.
				if(note.m_bPauseVideo)
				{
					SetNoteBuffer();
					fsPlayer.SetPos(fsPlayer.GetPos());	// make pos variable change.
				}
				else
				{
					EditNoteWnd.Invalidate();
				}
			}
		}

		/// <summary>
		/// Renames the note behind the edited item. WinForms passes a null Label when the edit is
		/// cancelled; a null or empty name is rejected, so the old alias stays. Both paths clear
		/// the editing state that ListView_BeforeLabelEdit set.
		/// </summary>
		private void NoteObjListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			if((e.Label == "") || (e.Label == null))
			{
				e.CancelEdit = true;
			}
			else
			{
				CheckInUndo(Undo.undoModifyAttribute, null);
				NoteObjListView.Items[e.Item].Text = e.Label;
				((CNoteObject)NoteObjListView.Items[e.Item].Tag).m_strAlias = e.Label;
			}
			m_bLabelEditting = false;
			m_edittingLabel = null;
		}

		// we need to forbid drap and drop when user label editing
		// what's more, some times user press F2 multi times, it'll chrash, so we have to forbid label editing when is lableediting.
		private void ListView_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// Records which item of whichever list view raised the event is being renamed, for the
			// code that checks m_bLabelEditting.
			m_bLabelEditting = true;
			m_edittingLabel = ((ListView)sender).FocusedItem;
		}

		/// <summary>
		/// Moves a user selection in the list views into the note window. All notes are unselected
		/// first, then the selected items of both lists are merged into one list for SelectItem, so
		/// an empty selection leaves no note selected.
		/// </summary>
		private void NoteObjListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bUpdatingNoteObjListView)
			{
				// don't move this to after the if blockk!
				return;
			}
			NoteEditLog.WriteLog("Act: NoteObjList select changed -> NoteObjListView_SelectedIndexChanged");
			
			// Avoid checkinundo in every selectedchanged.
			EditNoteWnd.UnSelectAll();

			// Clear listener with selected notes
			if ((NoteObjListView.SelectedItems.Count > 0) || (ThemeBKObjListView.SelectedItems.Count > 0))
			{
				List<CNoteObject> listSel = new List<CNoteObject>();
				foreach (ListViewItem item in NoteObjListView.SelectedItems)
				{
					listSel.Add((CNoteObject)item.Tag);
				}
				foreach (ListViewItem item in ThemeBKObjListView.SelectedItems)
				{
					listSel.Add((CNoteObject)item.Tag);
				}
				EditNoteWnd.SelectItem(listSel);
			}
			UpdateAnimationTab();	//这两行用来更新控件
            UpdateFontPanel();

			EditNoteWnd.Invalidate();
			UpdateSliderNote();	//和滑件有关ProgCtrl在这里从EditNoteWnd中取得了范围

		}

		/// <summary>
		/// Shows the note context menu only on a right-click over the focused item. Edit is enabled
		/// only when exactly one item is selected.
		/// </summary>
		private void NoteObjListView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if(NoteObjListView.FocusedItem != null)
				{
					if(NoteObjListView.FocusedItem.Bounds.Contains(e.Location)==true)
					{
						mnuNLEdit.Enabled = NoteObjListView.SelectedItems.Count == 1;
						NoteListMenu.Show(Cursor.Position);
					}
				}
            }
        }
		
		private void ListView_MouseClick(object sender, MouseEventArgs e)
		{
			if(!(sender is ListView)){ return; }
			ListView LVsender = sender as ListView;
			if (e.Button == MouseButtons.Right)
			{
				if(LVsender.FocusedItem != null && LVsender.FocusedItem.Bounds.Contains(e.Location)==true)
				{
				}
			}
		}

	}
}
