/*
 * Sets up the editor form's look and its delayed first layout. InitialImage loads the button and
 * toolbar images and paints shared nine-grid backgrounds, sized from cmdPlay, cmdZoomLeft and
 * cmdZoomIn at the moment it runs. Each background bitmap is then handed to several buttons, so
 * those buttons share one bitmap per state. InitialRightPanelSet pairs toolbar buttons with their
 * right-side panels, and SetLvMenuCaption fills in localized context-menu text. tmrLayout_Tick
 * stops its own timer and then does a one-time pass: layout, column captions and DPI-scaled
 * widths, font lists, list wiring, project initialization, and loading the index file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Interop.PLAYERLib;
using BasicUtility;
using NoteEditEngine;
using NoteEditEngine.ChildFrm;
using NoteEditEngine.Data;
using PowerCam;

namespace Editor
{
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Loads every image through FSUtility.LoadImageByDpi with paths relative to the
        /// application's image folder. It also builds the shared background bitmaps used by the
        /// playback and small tool buttons.
        /// </summary>
        private void InitialImage()
        {
            // The note-drawing tool buttons only get a normal-state bitmap here; this method sets
            // no hover, press or disabled images for them.
            TextToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\textbox_h.png");
            TextBoxVToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\textbox_v.png");
            LineToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\line.png");
            ArrowToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\OpenArrow.png");
            PenToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\pen.png");
            HighLighterToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\highlighter.png");
            RightArrowToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\RightArrow.png");
            DownArrowToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\DownArrow.png");
            RectToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\shp_rect.png");
            CircleToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\circle.png");
            RoundedRectToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\RoundedRect.png");
            FreeFormToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\FreeForm.png");
            RectCalloutToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\RectCallout.png");
            RoundedRectCalloutToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\RoundedRectCallout.png");
            EllipseCalloutToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\EllipseCallout.png");
            MosaicToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\Mosaic.png");

            // Image insertion, screen capture and the remaining shape tools, still normal state
            // only.
            ImageToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\image.png");
            CapScreenBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\cap_screen.png");
            TriangleToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\Triangle.png");
            DiamondToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\Diamond.png");
            PentagonToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\Pentagon.png");
            HexagonToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\Hexagon.png");
            BezierToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\Beizer.png");
            EllipseArcToolBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\NoteTools\EllipseArc.png");

            // Font formatting buttons follow the same pattern as the note tools, each with one
            // normal-state bitmap.
            cmdFontSizeIncrease.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\fontsizeincrease.png");
            cmdFontSizeDecrease.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\fontsizedecrease.png");
            cmdBold.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\bold.png");
            cmdItalic.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\italic.png");
            cmdUnderline.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\underline.png");
            cmdFontShadow.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\fontShadow.png");
            cmdAlignLeft.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\align_left.png");
            cmdAlignCenter.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\align_center.png");
            cmdAlignRight.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\align_right.png");
            cmdFontColor.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\FontTools\fontcolor.png");

            // Toolbar entries take their picture through Image rather than BmpNormal, so they get
            // one image and no per-state bitmaps.
            ToolbarDelete.Image = FSUtility.LoadImageByDpi(@"Editor\delete.png");
            ToolbarAddIndex.Image = FSUtility.LoadImageByDpi(@"Editor\AddIndex.png");
            ToolbarRemoveIndex.Image = FSUtility.LoadImageByDpi(@"Editor\RemoveIndex.png");
            ToolbarEdit.Image = FSUtility.LoadImageByDpi(@"Editor\Edit.png");
            ToolbarUp.Image = FSUtility.LoadImageByDpi(@"Editor\Up.png");
            ToolbarDown.Image = FSUtility.LoadImageByDpi(@"Editor\Down.png");
            ToolbarLeft.Image = FSUtility.LoadImageByDpi(@"Editor\Left.png");
            ToolbarRight.Image = FSUtility.LoadImageByDpi(@"Editor\Right.png");
            ToolbarNoteList.Image = FSUtility.LoadImageByDpi(@"Editor\NoteLlist.png");
            ToolbarQuizList.Image = FSUtility.LoadImageByDpi(@"Editor\quiz.png");
            ToolbarSubTitleList.Image = FSUtility.LoadImageByDpi(@"Editor\subtitle.png");
            ToolbarInsertVideo.Image = FSUtility.LoadImageByDpi(@"Editor\InsertVideo.png");
            ToolbarThemeList.Image = FSUtility.LoadImageByDpi(@"Editor\ApplyTheme.png");
            ToolbarImport.Image = FSUtility.LoadImageByDpi(@"Editor\Import.png");
            ToolbarExport.Image = FSUtility.LoadImageByDpi(@"Editor\Export.png");
            ToolbarUndo.Image = FSUtility.LoadImageByDpi(@"Editor\Undo.png");
            ToolbarRedo.Image = FSUtility.LoadImageByDpi(@"Editor\Redo.png");
            ToolbarSave.Image = FSUtility.LoadImageByDpi(@"Editor\Save.png");
            ToolbarExit.Image = FSUtility.LoadImageByDpi(@"Editor\Exit.png");

            // chkDefaultCursor uses a pen.png from the Editor folder, which is a different path
            // from the pen tool's Editor\NoteTools\pen.png.
            chkDefaultCursor.Image = FSUtility.LoadImageByDpi(@"Editor\pen.png");
            // Both subtitle time buttons load clock.png, and each call loads its own copy.
            SetSubTitleBeginTimeBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\clock.png");
            SetSubTitleEndTimeBtn.BmpNormal = FSUtility.LoadImageByDpi(@"Editor\clock.png");

            // The background bitmap is created at cmdPlay's current client size, so cmdPlay must
            // already have its final size. DrawNineGrid paints the resource into
            // cmdPlay.ClientRectangle with margins of 4 on each side. The bitmap is not redrawn
            // later if the button is resized.
            m_bmpVCR_Normal = new Bitmap(cmdPlay.ClientSize.Width, cmdPlay.ClientSize.Height);
            // The using block disposes only the Graphics; the bitmap stays in its field because
            // several buttons keep pointing to it.
            using (Graphics g = Graphics.FromImage(m_bmpVCR_Normal))
            {
                FSUtility.DrawNineGrid(g, cmdPlay.ClientRectangle, BasicUtility.Properties.Resources.normal, 4, 4, 4, 4);
            }

            // Hover background, built the same way from BasicUtility's hover resource.
            m_bmpVCR_Hover = new Bitmap(cmdPlay.ClientSize.Width, cmdPlay.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmpVCR_Hover))
            {
                FSUtility.DrawNineGrid(g, cmdPlay.ClientRectangle, BasicUtility.Properties.Resources.hover, 4, 4, 4, 4);
            }

            // Pressed-state background.
            m_bmpVCR_Press = new Bitmap(cmdPlay.ClientSize.Width, cmdPlay.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmpVCR_Press))
            {
                FSUtility.DrawNineGrid(g, cmdPlay.ClientRectangle, BasicUtility.Properties.Resources.press, 4, 4, 4, 4);
            }

            // Disabled-state background. This completes the four states shared by all six playback
            // and navigation buttons below.
            m_bmpVCR_Disable = new Bitmap(cmdPlay.ClientSize.Width, cmdPlay.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmpVCR_Disable))
            {
                FSUtility.DrawNineGrid(g, cmdPlay.ClientRectangle, BasicUtility.Properties.Resources.disable, 4, 4, 4, 4);
            }

            // Play and pause icons are kept in fields. This method assigns only the play set to
            // cmdPlay and leaves the pause set unused here.
            m_bmpPlay_Normal = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Play_normal.png");
            m_bmpPlay_Hover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Play_hover.png");
            m_bmpPlay_Press = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Play_press.png");
            m_bmpPlay_Disable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Play_disable.png");

            m_bmpPause_Normal = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Pause_normal.png");
            m_bmpPause_Hover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Pause_hover.png");
            m_bmpPause_Press = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Pause_press.png");
            m_bmpPause_Disable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Pause_disable.png");

            // Each playback button has two layers: the Bmp* properties take the shared nine-grid
            // background, and the Image* properties take the icon drawn on top, one per state.
            cmdPlay.BmpNormal = m_bmpVCR_Normal;
            cmdPlay.BmpHover = m_bmpVCR_Hover;
            cmdPlay.BmpPress = m_bmpVCR_Press;
            cmdPlay.BmpDisable = m_bmpVCR_Disable;
            cmdPlay.Image = m_bmpPlay_Normal;
            cmdPlay.ImageHover = m_bmpPlay_Hover;
            cmdPlay.ImagePress = m_bmpPlay_Press;
            cmdPlay.ImageDisable = m_bmpPlay_Disable;

            // cmdStop uses the same backgrounds, but its icons are loaded inline and not kept in
            // fields.
            cmdStop.BmpNormal = m_bmpVCR_Normal;
            cmdStop.BmpHover = m_bmpVCR_Hover;
            cmdStop.BmpPress = m_bmpVCR_Press;
            cmdStop.BmpDisable = m_bmpVCR_Disable;
            cmdStop.Image = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Stop_normal.png");
            cmdStop.ImageHover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Stop_hover.png");
            cmdStop.ImagePress = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Stop_press.png");
            cmdStop.ImageDisable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_Stop_disable.png");

            // Single-frame step buttons, with the same shared backgrounds.
            cmdPrevFrame.BmpNormal = m_bmpVCR_Normal;
            cmdPrevFrame.BmpHover = m_bmpVCR_Hover;
            cmdPrevFrame.BmpPress = m_bmpVCR_Press;
            cmdPrevFrame.BmpDisable = m_bmpVCR_Disable;
            cmdPrevFrame.Image = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevFrame_normal.png");
            cmdPrevFrame.ImageHover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevFrame_hover.png");
            cmdPrevFrame.ImagePress = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevFrame_press.png");
            cmdPrevFrame.ImageDisable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevFrame_disable.png");

            cmdNextFrame.BmpNormal = m_bmpVCR_Normal;
            cmdNextFrame.BmpHover = m_bmpVCR_Hover;
            cmdNextFrame.BmpPress = m_bmpVCR_Press;
            cmdNextFrame.BmpDisable = m_bmpVCR_Disable;
            cmdNextFrame.Image = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextFrame_normal.png");
            cmdNextFrame.ImageHover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextFrame_hover.png");
            cmdNextFrame.ImagePress = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextFrame_press.png");
            cmdNextFrame.ImageDisable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextFrame_disable.png");

            // cmdPrev and cmdNext use the slide-step icons, unlike the frame-step buttons above.
            cmdPrev.BmpNormal = m_bmpVCR_Normal;
            cmdPrev.BmpHover = m_bmpVCR_Hover;
            cmdPrev.BmpPress = m_bmpVCR_Press;
            cmdPrev.BmpDisable = m_bmpVCR_Disable;
            cmdPrev.Image = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevSlide_normal.png");
            cmdPrev.ImageHover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevSlide_hover.png");
            cmdPrev.ImagePress = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevSlide_press.png");
            cmdPrev.ImageDisable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_PrevSlide_disable.png");

            cmdNext.BmpNormal = m_bmpVCR_Normal;
            cmdNext.BmpHover = m_bmpVCR_Hover;
            cmdNext.BmpPress = m_bmpVCR_Press;
            cmdNext.BmpDisable = m_bmpVCR_Disable;
            cmdNext.Image = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextSlide_normal.png");
            cmdNext.ImageHover = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextSlide_hover.png");
            cmdNext.ImagePress = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextSlide_press.png");
            cmdNext.ImageDisable = FSUtility.LoadImageByDpi(@"Editor\VCRControl\btn_NextSlide_disable.png");

            // The normal-state bitmap for the small button set is created at cmdZoomLeft's size
            // but never drawn on. A new Bitmap is fully transparent, so these buttons show a frame
            // only on hover and press.
            m_bmp16_Normal = new Bitmap(cmdZoomLeft.ClientSize.Width, cmdZoomLeft.ClientSize.Height);
            m_bmp16_Hover = new Bitmap(cmdZoomLeft.ClientSize.Width, cmdZoomLeft.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmp16_Hover))
            {
                // This set uses the Editor project's own hover and press resources, not
                // BasicUtility's, with 2-pixel margins.
                FSUtility.DrawNineGrid(g, cmdZoomLeft.ClientRectangle, Editor.Properties.Resources.hover, 2, 2, 2, 2);
            }
            m_bmp16_Press = new Bitmap(cmdZoomLeft.ClientSize.Width, cmdZoomLeft.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmp16_Press))
            {
                FSUtility.DrawNineGrid(g, cmdZoomLeft.ClientRectangle, Editor.Properties.Resources.press, 2, 2, 2, 2);
            }

            // The second set is sized from cmdZoomIn and is shared by the zoom, volume,
            // noise-level and trim buttons. Its normal state is again a transparent blank bitmap.
            m_bmp20_Normal = new Bitmap(cmdZoomIn.ClientSize.Width, cmdZoomIn.ClientSize.Height);
            m_bmp20_Hover = new Bitmap(cmdZoomIn.ClientSize.Width, cmdZoomIn.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmp20_Hover))
            {
                FSUtility.DrawNineGrid(g, cmdZoomIn.ClientRectangle, Editor.Properties.Resources.hover, 2, 2, 2, 2);
            }
            m_bmp20_Press = new Bitmap(cmdZoomIn.ClientSize.Width, cmdZoomIn.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(m_bmp20_Press))
            {
                FSUtility.DrawNineGrid(g, cmdZoomIn.ClientRectangle, Editor.Properties.Resources.press, 2, 2, 2, 2);
            }

            // These buttons get no BmpDisable assignment here, while cmdZoomLeft and cmdZoomRight
            // below set it to null explicitly.
            cmdZoomIn.BmpNormal = m_bmp20_Normal;
            cmdZoomIn.BmpHover = m_bmp20_Hover;
            cmdZoomIn.BmpPress = m_bmp20_Press;
            cmdZoomIn.Image = FSUtility.LoadImageByDpi(@"Editor\zoom-in.png");
            cmdZoomIn.ClickImageOffset = true;

            cmdZoomOut.BmpNormal = m_bmp20_Normal;
            cmdZoomOut.BmpHover = m_bmp20_Hover;
            cmdZoomOut.BmpPress = m_bmp20_Press;
            cmdZoomOut.Image = FSUtility.LoadImageByDpi(@"Editor\zoom-out.png");
            cmdZoomOut.ClickImageOffset = true;

            cmdSetVol.BmpNormal = m_bmp20_Normal;
            cmdSetVol.BmpHover = m_bmp20_Hover;
            cmdSetVol.BmpPress = m_bmp20_Press;
            cmdSetVol.Image = FSUtility.LoadImageByDpi(@"Editor\volume.png");
            cmdSetVol.ClickImageOffset = true;

            cmdSetNSLevel.BmpNormal = m_bmp20_Normal;
            cmdSetNSLevel.BmpHover = m_bmp20_Hover;
            cmdSetNSLevel.BmpPress = m_bmp20_Press;
            cmdSetNSLevel.Image = FSUtility.LoadImageByDpi(@"Editor\noise-canceling.png");
            cmdSetNSLevel.ClickImageOffset = true;

            TrimBtn.BmpNormal = m_bmp20_Normal;
            TrimBtn.BmpHover = m_bmp20_Hover;
            TrimBtn.BmpPress = m_bmp20_Press;
            TrimBtn.Image = FSUtility.LoadImageByDpi(@"Editor\cut.png");
            TrimBtn.ClickImageOffset = true;

            // The zoom-left and zoom-right buttons use the set sized from cmdZoomLeft, not the
            // cmdZoomIn set.
            cmdZoomLeft.BmpNormal = m_bmp16_Normal;
            cmdZoomLeft.BmpHover = m_bmp16_Hover;
            cmdZoomLeft.BmpPress = m_bmp16_Press;
            cmdZoomLeft.BmpDisable = null;
            cmdZoomLeft.Image = FSUtility.LoadImageByDpi(@"Editor\Zoomleft.png");
            cmdZoomLeft.ClickImageOffset = true;

            cmdZoomRight.BmpNormal = m_bmp16_Normal;
            cmdZoomRight.BmpHover = m_bmp16_Hover;
            cmdZoomRight.BmpPress = m_bmp16_Press;
            cmdZoomRight.BmpDisable = null;
            cmdZoomRight.Image = FSUtility.LoadImageByDpi(@"Editor\ZoomRight.png");
            cmdZoomRight.ClickImageOffset = true;

            // The in-marker is resized to fit its triangle image exactly.
            picMarkerIn.Image = FSUtility.LoadImageByDpi(@"Editor\7x7_triangle.png");
            picMarkerIn.ClientSize = new Size(picMarkerIn.Image.Width, picMarkerIn.Image.Height);
            picMarkerOut.Image = FSUtility.LoadImageByDpi(@"Editor\7x7_triangle.png");
            picMarkerOut.ClientSize = picMarkerIn.ClientSize;
        }

        /// <summary>
        /// Pairs each of the four list toolbar buttons with the right-side panel it controls.
        /// Entries are added to m_listRightPanel in this order, so any index-based lookup depends
        /// on it.
        /// </summary>
        private void InitialRightPanelSet()
        {
            m_listRightPanel.Add(new RightPanelSet(ToolbarNoteList, RightPanel));
            m_listRightPanel.Add(new RightPanelSet(ToolbarQuizList, QuizRightPanel));
            m_listRightPanel.Add(new RightPanelSet(ToolbarSubTitleList, SubTitleRightPanel));
            m_listRightPanel.Add(new RightPanelSet(ToolbarThemeList, ThemeRightPanel));
        }

        /// <summary>
        /// Context-menu captions reuse the toolbar's resource keys, so a menu item and its toolbar
        /// button show the same text. For example, mnuMerge reads "ToolbarRemoveIndex", and
        /// mnuUnindent and mnuIndent read "ToolbarLeft" and "ToolbarRight".
        /// </summary>
        private void SetLvMenuCaption()
        {
            mnuDelete.Text = Lang.GetResource(this.Name, "ToolbarDelete", "");
            mnuMerge.Text = Lang.GetResource(this.Name, "ToolbarRemoveIndex", "");
            mnuEdit.Text = Lang.GetResource(this.Name, "ToolbarEdit", "");
            mnuUp.Text = Lang.GetResource(this.Name, "ToolbarUp", "");
            mnuDown.Text = Lang.GetResource(this.Name, "ToolbarDown", "");
            mnuUnindent.Text = Lang.GetResource(this.Name, "ToolbarLeft", "");
            mnuIndent.Text = Lang.GetResource(this.Name, "ToolbarRight", "");
            mnuExport.Text = Lang.GetResource(this.Name, "ToolbarExport", "");
            QuizEditMenuItem.Text = Lang.GetResource(this.Name, "QuizEditMenuItem", "");
            QuizViewMenuItem.Text = Lang.GetResource(this.Name, "QuizViewMenuItem", "");
            QuizDeleteMenuItem.Text = Lang.GetResource(this.Name, "QuizDeleteMenuItem", "");
            SubTitleEditMenuItem.Text = Lang.GetResource(this.Name, "SubTitleEditMenuItem", "");
            SubTitleDeleteMenuItem.Text = Lang.GetResource(this.Name, "SubTitleDeleteMenuItem", "");
            mnuSetDefaultTheme.Text = Lang.GetResource(this.Name, "mnuSetDefaultTheme", "");

            // The second list's Delete and Edit items reuse the same keys as the first list's.
            mnuNLDelete.Text = Lang.GetResource(this.Name, "ToolbarDelete", "");
            mnuNLEdit.Text = Lang.GetResource(this.Name, "ToolbarEdit", "");
        }

        /// <summary>
        /// Disabling the timer first makes the body run only once each time the timer is enabled.
        /// Running it again would add the font combo entries a second time, because the code below
        /// never clears them.
        /// </summary>
        private void tmrLayout_Tick(object sender, EventArgs e)
        {
            tmrLayout.Enabled = false;
            // Auto-play is switched off before InitialLayout runs.
            m_bAutoPlay = false;

            InitialLayout();

            // The title and length captions come from the shared "frmCommon" section; the other
            // captions use this form's own name as the section.
            colTitle.Text = Lang.GetResource("frmCommon", "title", "");
            colLen.Text = Lang.GetResource("frmCommon", "length", "");
            columnHeaderObject.Text = Lang.GetResource(this.Name, "columnHeaderObject", "");
            columnBeginTimeObject.Text = Lang.GetResource(this.Name, "columnBeginTimeObject", "");
            QuizHeader.Text = Lang.GetResource(this.Name, "QuizHeader", "");
            QuizTimeHeader.Text = Lang.GetResource(this.Name, "QuizTimeHeader", "");
            SubTitleHeader.Text = Lang.GetResource(this.Name, "SubTitleHeader", "");

            // colLen is scaled first, and colTitle then takes whatever width is left. For example,
            // with a list view 400 pixels wide and a scaled colLen of 90, colTitle becomes 310.
            // Reversing the two lines would size colTitle from the unscaled width.
            colLen.Width = FSUtility.ScaleX_ByDpi(colLen.Width);
            colTitle.Width = m_ListView.ClientSize.Width - colLen.Width;
            colType.Width = FSUtility.ScaleX_ByDpi(colType.Width);
            colPos.Width = FSUtility.ScaleX_ByDpi(colPos.Width);
            colRecDate.Width = FSUtility.ScaleX_ByDpi(colRecDate.Width);
            colEnd.Width = FSUtility.ScaleX_ByDpi(colEnd.Width);

            // The object list's two columns are scaled independently, with no remainder
            // calculation like colTitle's.
            columnHeaderObject.Width = FSUtility.ScaleX_ByDpi(columnHeaderObject.Width);
            columnBeginTimeObject.Width = FSUtility.ScaleX_ByDpi(columnBeginTimeObject.Width);

            // Same remainder rule for the quiz list: the time column is scaled first, and the
            // question column fills the rest of QuizListView's client width.
            QuizTimeHeader.Width = FSUtility.ScaleX_ByDpi(QuizTimeHeader.Width);
            QuizHeader.Width = QuizListView.ClientSize.Width - QuizTimeHeader.Width;

			// The playback buttons use zero stretch margins, while the 20-pixel button group below
			// uses 1.
			cmdPlay.SetNineGridStretch(0, 0, 0, 0);
			cmdStop.SetNineGridStretch(0, 0, 0, 0);
			cmdPrev.SetNineGridStretch(0, 0, 0, 0);
			cmdNext.SetNineGridStretch(0, 0, 0, 0);
			cmdPrevFrame.SetNineGridStretch(0, 0, 0, 0);
			cmdNextFrame.SetNineGridStretch(0, 0, 0, 0);

            cmdZoomIn.SetNineGridStretch(1, 1, 1, 1);
            cmdZoomOut.SetNineGridStretch(1, 1, 1, 1);
            cmdSetVol.SetNineGridStretch(1, 1, 1, 1);
            cmdSetNSLevel.SetNineGridStretch(1, 1, 1, 1);
            // cmdSpeed gets stretch margins here even though InitialImage assigns it no bitmaps.
            cmdSpeed.SetNineGridStretch(1, 1, 1, 1);
            
            TrimBtn.SetNineGridStretch(1, 1, 1, 1);
            // The zoom-left and zoom-right buttons use zero margins, unlike the other small
            // buttons, which use 1.
            cmdZoomLeft.SetNineGridStretch(0, 0, 0, 0);
            cmdZoomRight.SetNineGridStretch(0, 0, 0, 0);

            // Tooltips are set here only for the frame-step buttons.
            ToolTip.SetToolTip(cmdPrevFrame, Lang.GetResource(this.Name, "cmdPrevFrameTip", ""));
            ToolTip.SetToolTip(cmdNextFrame, Lang.GetResource(this.Name, "cmdNextFrameTip", ""));

            // Lists every font family that FontFamily.Families returns, by name, in the order that
            // collection gives them.
            foreach (FontFamily ff in FontFamily.Families)
            {
                cmbFontName.Items.Add(ff.Name);
            }

            // GenerateFontSizeList fills the list passed to it, and the entries are then copied
            // into the size combo as strings.
            List<string> listSize = new List<string>();
            NoteEditUtility.GenerateFontSizeList(listSize);
            foreach (string strSize in listSize)
            {
                cmbFontSize.Items.Add(strSize);
            }
            

            // m_List must hold its list view before CAudioVolSegment is constructed with it and
            // before InitProject runs.
            m_List.m_ListView = m_ListView;

            m_pAudioVolSegment = new CAudioVolSegment(m_List);

            InitProject();

            // The index file is read from the project folder after InitProject. It uses
            // m_fsp1.Duration as it stands at that moment, and the path is joined with a forward
            // slash.
            m_InteList.Load(PowerCam.Global.ProjectFolder + "/inteIndex.txt", m_fsp1.Duration);
        }
    }
}
