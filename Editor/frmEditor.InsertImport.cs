/*
 * Handles several editor actions on the form's shared state: editing the full-screen chroma key
 * for the selected slides, switching the note window between theme preview and normal notes,
 * inserting a video file, saving the project file, and importing indexes from an ecmx package.
 * Most actions read the slide list m_List and the project object m_fsp1, change them, and then
 * refresh the player, the note buffer and the toolbar. Both import paths first pass
 * CheckCanImportStatus. They then rebuild the index list of m_fsp1 from m_List, just as
 * SaveProjectFsp does. When the header size no longer matches the slide canvas, every note and
 * quiz is rescaled to the new size.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using AxPLAYERLib_x64;
using NoteEditEngine;
using NoteEditEngine.Notes;
using BasicUtility;
using PowerCam;
using PowerCam.Quiz;

namespace Editor
{
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        #region "Dispatcher of SpecialCtrl events"
        /// <summary>
        /// Renders the source frame under the playhead into a bitmap and copies the current row's
        /// full-screen chroma key settings into a scratch CNoteFsGrid. It then shows FrmChromaKey
        /// with both, and on OK writes the edited settings to every selected row.
        /// </summary>
        void EditNoteWnd_OnEverCamFSChromaKeyItemClick(object sender, EventArgs e)
        {
            int nFsCurPos = fsPlayer.GetPos();
            int nSrcPos = m_List.FsPosToSrcPos(nFsCurPos,false);

            int nPosX=0, nPosY=0, nWidth=0, nHeight=0, nTotalWidth=0, nTotalHeight=0;
            // Only nTotalWidth and nTotalHeight are used after this call; they size both the frame
            // object and the bitmap.
            fsPlayer.GetFsSrcPosition(nSrcPos, out nPosX, out nPosY, out nWidth, out nHeight, out nTotalWidth, out nTotalHeight);

            string strProjectFile = Global.ProjectFolder + "/project.fsp";
            // The frame object opened here must be released with ReleaseFsFrame once the frame has
            // been drawn, which happens right after the using block.
            IntPtr pFsFrame = FsApi.CreateFsFrame(strProjectFile, nTotalWidth, nTotalHeight, "");
            int[] nPositionArr = { nSrcPos };
            // One time value (count 1) is requested, and the wait blocks until that frame is
            // ready, so FsFrameGetFrame below draws the frame at nSrcPos.
            FsApi.FsFrameSetTime(pFsFrame, nPositionArr, 1);
            FsApi.FsFrameWaitFrameReady(pFsFrame);
            System.Drawing.Bitmap bmpOrigin = new System.Drawing.Bitmap(nTotalWidth, nTotalHeight, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmpOrigin))
            {
                // The device context is released inside the using block, before the Graphics is
                // disposed and before the bitmap is handed to the dialog.
                IntPtr hDC = g.GetHdc();
                FsApi.FsFrameGetFrame(pFsFrame, hDC, nSrcPos);
                g.ReleaseHdc(hDC);
            }
            FsApi.ReleaseFsFrame(pFsFrame);

            int chromaKeyColorSpaceType = 0;
            // The starting settings come from the current row only, even when several rows are
            // selected.
            NoteEditApi.ChromaKeyInfo[] arrayChromaKeyInfo = m_List.GetFsChromaKey(m_List.m_nCurrIndex, ref chromaKeyColorSpaceType);
            CNoteFsGrid noteFsGrid = new CNoteFsGrid();

            // The settings are copied element by element into a new array, so if the dialog
            // replaces or resizes the note's array, the array returned by GetFsChromaKey is not
            // affected.
            noteFsGrid.m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[arrayChromaKeyInfo.Length];
            for (int i = 0; i < noteFsGrid.m_arrayChromaKeyInfo.Length; i++)
            {
                noteFsGrid.m_arrayChromaKeyInfo[i] = arrayChromaKeyInfo[i];
            }
            noteFsGrid.m_nChromaKeyColorSpaceType = chromaKeyColorSpaceType;

            FrmChromaKey frm = new FrmChromaKey();
            frm.SetSourceBitmap(bmpOrigin);
            frm.SetNote(noteFsGrid);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // If the array is null after the dialog, an empty array is stored instead, so
                // SetFsChromaKey always receives a non-null array.
                if (noteFsGrid.m_arrayChromaKeyInfo == null)
                {
                    noteFsGrid.m_arrayChromaKeyInfo = new NoteEditApi.ChromaKeyInfo[0];
                }
                // The selected row indices are collected before any row is changed.
                List<int> listSelectedRow = new List<int>();
                for (int i = 0; i < m_List.Rows(); i++)
                {
                    if (m_List.Selected(i))
                    {
                        listSelectedRow.Add(i);
                    }
                }
                for (int i = 0; i < listSelectedRow.Count; i++)
                {
                    // SetGroup runs before every row except the first. With three selected rows,
                    // it runs twice: before rows two and three.
                    if (i > 0)
                    {
                        m_List.SetGroup();
                    }
                    m_List.SetFsChromaKey(listSelectedRow[i], noteFsGrid.m_arrayChromaKeyInfo, noteFsGrid.m_nChromaKeyColorSpaceType, false);
                }
                // After the rows change, the note buffer is rebuilt and the player is set to its
                // own current position, so the new keys are applied at the same time point.
                SetNoteBuffer();
                fsPlayer.SetPos(fsPlayer.GetPos());
                SetToolbar();
            }
            // The dialog and the source bitmap are disposed on both the OK path and the cancel
            // path.
            frm.Dispose();
            bmpOrigin.Dispose();
        }

        /// <summary>
        /// This handler and the next one keep exactly one of the two location buttons visible, then
        /// repaint the note window.
        /// </summary>
        void cmdEnableModifyThemeNoteLocation_Click(object sender, EventArgs e)
        {
            cmdDisableModifyThemeNoteLocation.Visible = true;
            cmdEnableModifyThemeNoteLocation.Visible = false;
            EditNoteWnd.Invalidate();
        }

        void cmdDisableModifyThemeNoteLocation_Click(object sender, EventArgs e)
        {
            cmdEnableModifyThemeNoteLocation.Visible = true;
            cmdDisableModifyThemeNoteLocation.Visible = false;
            EditNoteWnd.Invalidate();
        }
        #endregion

        #region "Theme Preview Mode"
        /// <summary>
        /// Theme preview mode depends only on whether ThemeRightPanel is visible.
        /// </summary>
        private bool IsThemePreviewMode()
        {
            return this.ThemeRightPanel.Visible;
        }
        /// <summary>
        /// Outside theme preview, editing is always allowed. In preview, the current row's theme ID
        /// is used, or m_strDefaultThemeID when the row has none. The result is true only if that
        /// ID is non-empty and differs from the string form of Guid.Empty.
        /// </summary>
        private bool IsEditMode()
        {
            if (IsThemePreviewMode() == false)
            {
                return true;
            }

            string strThemeID = m_List.GetThemeID(m_List.m_nCurrIndex);
            if (string.IsNullOrEmpty(strThemeID))
            {
                strThemeID = m_strDefaultThemeID;
            }

            if (string.IsNullOrEmpty(strThemeID) == false)
            {
                return strThemeID != System.Guid.Empty.ToString();
            }

            return false;
        }
        private void SwitchThemePreviewMode()
        {
            // Invalidation stays locked while the selection is cleared and the note list is
            // replaced, so the window does not repaint in between.
            EditNoteWnd.LockInvalidate(true);
            EditNoteWnd.UnSelectAll();
            // The window now shows notes generated from the current row's theme instead of the
            // slide's own notes.
            EditNoteWnd.m_listNote = GenerateThemeNote(m_List.m_nCurrIndex);
            EditNoteWnd.LockInvalidate(false);
            InitialNoteEditLayout();
            ModifyCtrlForThemePreviewMode(true);
            // Auto video window is turned on (1) here. SwitchNormalPreviewMode turns it off (0)
            // and then restores the video window offset.
            fsPlayer.SetAutoVideoWindow(1);
            SetNoteBuffer();
            fsPlayer.SetPos(fsPlayer.GetPos());
        }
        private void SwitchNormalPreviewMode()
        {
            EditNoteWnd.LockInvalidate(true);
            EditNoteWnd.UnSelectAll();
            // The slide's own note list is taken back from the EditorTag of the current ListView
            // item.
            EditNoteWnd.m_listNote = ((EditorTag)m_ListView.Items[m_List.m_nCurrIndex].Tag).listNote;
            EditNoteWnd.LockInvalidate(false);
            InitialNoteEditLayout();
            ModifyCtrlForThemePreviewMode(false);
            fsPlayer.SetAutoVideoWindow(0);
            SetVideoWindowOffset();
            SetNoteBuffer();
            fsPlayer.SetPos(fsPlayer.GetPos());
        }
        /// <summary>
        /// 如果Current NoteEdit Mode為Theme Preview，
        /// 亦代表現在是Enable或Disable Theme Mode，
        /// 這個情況可能是由切換select slide或切換Theme或播放而造成，
        /// 這情況下，set zoom mode, set speed mode 是不需要的
        /// </summary>
        private void ModifyCtrlForThemePreviewMode(bool bEnterThemePreviewMode)
        {
            // When preview starts, the view is zoomed out if the zoom-out button is showing, and
            // the speed is reset through the same menu handler the user would click.
            if (bEnterThemePreviewMode)
            {
                if (this.cmdZoomOut.Visible)
                {
                    this.cmdZoomOut.PerformClick();
                }
                if (fsPlayer.Speed != 10) // if not 1X
                {
                    mnu_SpeedMenu_Click(mnu_1_0, new EventArgs());
                }
            }
            // On leaving preview, all these controls are shown or enabled again. This happens
            // whatever state they were in before preview started.
            this.cmdSpeed.Visible = !bEnterThemePreviewMode;
            this.cmdZoomIn.Visible = !bEnterThemePreviewMode;
            this.cmdSetVol.Visible = !bEnterThemePreviewMode;
            this.cmdSetNSLevel.Visible = !bEnterThemePreviewMode;
            this.TrimBtn.Visible = !bEnterThemePreviewMode;

            this.lImportInteIndex.Enabled = !bEnterThemePreviewMode;
            this.chkIndexType.Enabled = !bEnterThemePreviewMode;
            this.chkDefaultCursor.Enabled = !bEnterThemePreviewMode;
            this.lCursorSetting.Enabled = !bEnterThemePreviewMode;
        }
        private bool IsDefaultThemeChanged()
        {
            // This is true whenever the default theme ID differs from m_strOldDefaultThemeID.
            return (m_strDefaultThemeID != m_strOldDefaultThemeID);
        }
        #endregion

        #region "Import"
        /// <summary>
        /// Appends a video file to the end of the timeline as a new index row placed after the
        /// selected row. It then rebuilds the project's index and file lists, rescales notes if the
        /// canvas size changes, saves, and reloads the media.
        /// </summary>
        private void ToolbarInsertVideo_Click(object sender, EventArgs e)
        {
            if (Register.CheckExpireDate() == -1)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgExpired", ""));
                return;
            }
            if (CheckCanImportStatus() == false)
            {
                return;
            }
            string strVideoPath = "";
            // If m_strImportVideoFile names an existing file, the open dialog is skipped.
            if (File.Exists(m_strImportVideoFile))
            {
                strVideoPath = m_strImportVideoFile;
            }
            else
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.FileName = "";
                dlgOpen.Filter = "All supported files (*.wmv, *.mp4, *.m4v, *.mpg, *.mpeg, *.avi, *.m2ts, *.m2t, *.mts, *.flv, *.mov, *.mkv, *.3gp, *.vob, *.f4v)|*.wmv;*.mp4;*.m4v;*.mpg;*.mpeg;*.avi;*.m2ts;*.m2t;*.mts;*.flv;*.mov;*.mkv;*.3gp;*.vob;*.f4v";
                dlgOpen.Title = "Open Video File";
                dlgOpen.ShowDialog();
                // A cancelled dialog leaves FileName empty, which ends the import.
                if (dlgOpen.FileName == "")
                {
                    return;
                }
                strVideoPath = dlgOpen.FileName;
            }

            FileInfo fi = new FileInfo(strVideoPath);
            if (FsApi.IsSupportedPath(fi.DirectoryName) == 0)
            {
                // The folder path replaces "%s" in the localized message.
                MessageBox.Show(Lang.GetResource(this.Name, "msgPathNotSupportUnicode", "").Replace("%s", fi.DirectoryName));
                return;
            }
            // The division is integer division. A 536,870,912-byte file gives 512 and is rejected;
            // a file one byte smaller gives 511 and passes.
            if (fi.Length / 1024 / 1024 >= 512)//512mb
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgVideoOverMaxSize", ""));
                return;
            }
            
            // Example: a 100 MiB source needs 3 × 100 + 125 = 425. This value is compared with
            // Global.FreeSpace for the project folder.
            long lDiskSpace = ((3 * fi.Length) / 1024 / 1024) + 125; // source size * 3 + 125 Mb
            if (lDiskSpace >= Global.FreeSpace(Global.ProjectFolder))
            {
                MessageBox.Show("the disk size may not enough");
                return;
            }

            // The form stays disabled while the video is normalized. It is re-enabled on the early
            // return below and at the end of the method.
            this.Enabled = false;
            int nVideoWidth = 0, nVideoHeight = 0, duration = 0;
            string path = NormalizeVideo(strVideoPath, out nVideoWidth, out nVideoHeight, out duration);

            // NormalizeVideo returns the path of the file to add. If no file exists there, the
            // import stops.
            if (File.Exists(path) == false)
            {
                this.Enabled = true;
                return;
            }
            WriteLog("ToolbarInsertVideo_Click\t" + strVideoPath);
            // Playback and any pending frame request are stopped before the project is changed.
            fsPlayer.Stop();
            FsApi.FsFrameCancel(m_pFsFrame);
            
            m_pWaveDraw.ResetWaveInfo();
            int oldIndex = m_List.m_nCurrIndex;
            // The clip starts at the current project duration, so it is placed after all existing
            // media.
            int pos = m_fsp1.Duration;
            int len = FsApi.GetMediaDuration(path);
            // When the media reports a duration of 0, the duration from NormalizeVideo is used
            // instead.
            if (len == 0)
            {
                len = duration;
            }
            // Example: 12,345 becomes 12,345 / 100 × 100 = 12,300.
            len = len / 100 * 100; // if there is 2x speed = 33x.5 ms, change to 33x ms.

            // The new row goes right after the selected row. It is titled with the file name and
            // spans from pos to pos + len.
            m_List.Import(m_List.SelectedRow + 1,
                Path.GetFileName(strVideoPath),
                pos.ToString(),
                DateTime.Now.ToString("yyyy/M/d HH:mm:ss"),
                "",
                (pos + len).ToString(),
                null,
                null,
                null,
                null,
                null);

            // The selection is reset to the row that was current before the insert.
            m_List.SelectedRow = oldIndex;
            string strTitle = m_List.GetTitle(0);
            // A leading "..." on the first title is stripped before the index is written, both
            // here and in SaveProjectFsp.
            if (strTitle.Length >= 3 && strTitle.Substring(0, 3) == "...")
            {
                m_List.SetTitle(0, strTitle.Substring(3), false);
            }

            // The checkbox maps to "UL" when checked and "OL" otherwise, the same mapping
            // SaveProjectFsp uses.
            if (chkIndexType.Checked == true)
            {
                m_fsp1.IndexType = "UL";
            }
            else
            {
                m_fsp1.IndexType = "OL";
            }
            // RemoveIndex(-99) comes before every row of m_List is added again, so the project's
            // index list follows the list's current rows and order.
            m_fsp1.RemoveIndex(-99);
            for (int i = 0; i < m_List.Rows(); i++)
            {
                m_fsp1.AddIndex(m_List.GetTitle(i), m_List.GetPos(i), m_List.GetDate(i), m_List.GetUrl(i), m_List.GetLen(i), m_List.GetEnd(i), false, -1);
            }
            // The file entry is added after the index rebuild and uses the length rounded above.
            m_fsp1.AddFile(path, nVideoWidth, nVideoHeight, len, "", 0, 0, "");

            int maxWidth = 0;
            int maxHeight = 0;
            // The header size is recalculated to include the new file. If it no longer matches the
            // slide canvas, notes and quizzes from every slide are rescaled. For example, they
            // would go from 1280×720 to 1920×1080.
            m_fsp1.UpdateMaxScreenSize();
            m_fsp1.GetFileHeaderDim(ref maxWidth, ref maxHeight);
            if (maxWidth != NoteEditUtility.nSlideCanvasWidth || maxHeight != NoteEditUtility.nSlideCanvasHeight)
            {
                List<CNoteObject> listNote = new List<CNoteObject>();
                List<QuizInfo> listQuiz = new List<QuizInfo>();
                foreach (ListViewItem lvi in m_ListView.Items)
                {
                    listNote.AddRange(((EditorTag)lvi.Tag).listNote);
                    listQuiz.AddRange(((EditorTag)lvi.Tag).listQuiz);
                }
                AdjustPosWhileResolutionChange(listNote, listQuiz, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight, maxWidth, maxHeight);
                NoteEditUtility.nSlideCanvasWidth = maxWidth;
                NoteEditUtility.nSlideCanvasHeight = maxHeight;
            }
            // The project is saved before ReloadMedia, so the reload reads the updated file and
            // index lists.
            m_fsp1.Save();

            ReloadMedia();

            // The duration is refreshed from the reloaded player. The interactive index list is
            // cleared and its file deleted, as the msgDelInteIdx prompt in CheckCanImportStatus
            // warns.
            m_List.m_nDuration = fsPlayer.GetDuration();
            m_InteList.ClearAll();
            Global.FsDeleteFile(Global.ProjectFolder + "/inteIndex.txt");
            LoadSlide(m_List.SelectedRow);
            SetToolbar();
            this.Enabled = true;
        }
        #endregion

        #region "Save"
        /// <summary>
        /// Copies the list state and cursor flags into m_fsp1 and rebuilds the index list. It
        /// rewrites the note, default note, quiz, subtitle and theme sections under
        /// powercam/project, removes image files no note or theme uses, copies the zoom list, and
        /// saves once at the end.
        /// </summary>
        private void SaveProjectFsp()
        {
            string strFirst = m_List.GetTitle(0);
            if (strFirst.Length >= 3 && strFirst.Substring(0, 3) == "...")
            {
                m_List.SetTitle(0, strFirst.Substring(3), false);
            }
            m_fsp1.IndexType = (chkIndexType.Checked == true) ? "UL" : "OL";
            // This flag is inverted: a checked box writes "0" and an unchecked box writes "1".
            m_fsp1.RealCursor = (chkDefaultCursor.Checked == true) ? "0" : "1";
            m_fsp1.CursorYellowBG = (m_bCursorYellowBG == true) ? "1" : "0";
            m_fsp1.CursorClickRedBorder = (m_bCursorClickRedBorder == true) ? "1" : "0";

            m_fsp1.RemoveIndex(-99);
            for (int i = 0; i < m_List.Rows(); i++)
            {
                m_fsp1.AddIndex(m_List.GetTitle(i), m_List.GetPos(i), m_List.GetDate(i), m_List.GetUrl(i), m_List.GetLen(i), m_List.GetEnd(i), false, -1);
            }

            int maxWidth = 0;
            int maxHeight = 0;
            // Unlike the video insert, this does not call UpdateMaxScreenSize first; it uses the
            // header size as it stands.
            m_fsp1.GetFileHeaderDim(ref maxWidth, ref maxHeight);
            
            List<CNoteObject> listNote = new List<CNoteObject>();
            List<QuizInfo> listQuiz = new List<QuizInfo>();
            List<SubTitleInfo> listSubTitle = new List<SubTitleInfo>();
            // Notes, quizzes and subtitles from all slides are combined into single lists, in
            // ListView order.
            foreach (ListViewItem lvi in m_ListView.Items)
            {
                listNote.AddRange(((EditorTag)lvi.Tag).listNote);
                listQuiz.AddRange(((EditorTag)lvi.Tag).listQuiz);
                listSubTitle.AddRange(((EditorTag)lvi.Tag).listSubTitle);
            }

            if (maxWidth != NoteEditUtility.nSlideCanvasWidth || maxHeight != NoteEditUtility.nSlideCanvasHeight)
            {
                AdjustPosWhileResolutionChange(listNote, listQuiz, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight, maxWidth, maxHeight);
                NoteEditUtility.nSlideCanvasWidth = maxWidth;
                NoteEditUtility.nSlideCanvasHeight = maxHeight;
            }

            // Dump Note Data
            XmlElement root = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/note");
            // Each section follows the same pattern: an existing element is emptied with
            // RemoveAll, or a new one is created and appended under the project element.
            if (root != null)
            {
                root.RemoveAll();
            }
            else
            {
                root = m_fsp1.XmlDoc.CreateElement("note");
                m_fsp1.XmlDoc.DocumentElement["project"].AppendChild(root);
            }
            // The canvas attributes are set after RemoveAll, which also clears attributes.
            root.SetAttribute("canvasWidth", maxWidth.ToString());
            root.SetAttribute("canvasHeight", maxHeight.ToString());
            BaseEditWnd.DumpNoteToXml(m_fsp1.XmlDoc, listNote, root, false, false, -1);

            // Images used by any note, plus the theme images, are kept. Every other file in the
            // images folder is removed.
            List<string> listUsedFileName = new List<string>();
            GetUsedFileName(listNote, listUsedFileName);
            listUsedFileName.AddRange(m_listThemeImageFileName);

            Global.RemoveUnUsedFile(Global.ProjectFolder + "/images", listUsedFileName, null);

            // Dump VideoDefaultNote
            XmlElement defNote = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/CNoteObjectDefault");
            if (defNote != null)
            {
                defNote.RemoveAll();
            }
            else
            {
                defNote = m_fsp1.XmlDoc.CreateElement("CNoteObjectDefault");
                m_fsp1.XmlDoc.DocumentElement["project"].AppendChild(defNote);
            }
            BaseEditWnd.DumpNoteToXml(m_fsp1.XmlDoc, NoteEditUtility.VideoDefaultNote.m_listDefaultNote, defNote, false, false, -1);

            // Dump Quiz Data
            XmlElement quizRoot = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/quiz");
            if (quizRoot != null)
            {
                quizRoot.RemoveAll();
            }
            else
            {
                quizRoot = m_fsp1.XmlDoc.CreateElement("quiz");
                m_fsp1.XmlDoc.DocumentElement["project"].AppendChild(quizRoot);
            }
            Helper.DumpQuizToXml(m_fsp1.XmlDoc, listQuiz, quizRoot);
            
            // Dump SubTitle Data
            XmlElement subTitleRoot = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/subtitle");
            if (subTitleRoot != null)
            {
                subTitleRoot.RemoveAll();
            }
            else
            {
                subTitleRoot = m_fsp1.XmlDoc.CreateElement("subtitle");
                m_fsp1.XmlDoc.DocumentElement["project"].AppendChild(subTitleRoot);
            }
            Helper.DumpSubTitleToXml(m_fsp1.XmlDoc, listSubTitle, subTitleRoot, EditNoteWnd.m_nSubTitleFontSize, EditNoteWnd.m_SubTitleType, EditNoteWnd.m_clrFill, EditNoteWnd.m_clrBorder, false);

            // Dump Theme Data
            XmlElement themesRoot = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/themescfg");
            if (themesRoot != null)
            {
                themesRoot.RemoveAll();
            }
            else
            {
                themesRoot = m_fsp1.XmlDoc.CreateElement("themescfg");
                m_fsp1.XmlDoc.DocumentElement["project"].AppendChild(themesRoot);
            }

            // The default theme is written only when it is non-empty and differs from the string
            // form of Guid.Empty.
            if (string.IsNullOrEmpty(m_strDefaultThemeID) == false &&
                m_strDefaultThemeID != System.Guid.Empty.ToString())
            {
                themesRoot.SetAttribute("DefaultThemeID", m_strDefaultThemeID);
            }

            // One item is written per row, in row order. Each item holds the teacher chroma key, a
            // nested fs element with the full-screen chroma key, an optional themeID, and the
            // modified theme notes.
            for (int i = 0; i < m_List.Rows(); i++)
            {
                int nTchChromaKeyColorSpaceType = 0;
                NoteEditApi.ChromaKeyInfo[] arrayTchChromaKeyInfo = m_List.GetTeacherChromaKey(i, ref nTchChromaKeyColorSpaceType);
                XmlElement tchItem = m_fsp1.XmlDoc.CreateElement("item");
                BaseEditWnd.DumpChromaKeyInfo(m_fsp1.XmlDoc, tchItem, arrayTchChromaKeyInfo, nTchChromaKeyColorSpaceType);

                XmlElement fsItem = m_fsp1.XmlDoc.CreateElement("fs");
                int fschromaKeyColorSpaceType = 0;
                NoteEditApi.ChromaKeyInfo[] arrayFsChromaKeyInfo = m_List.GetFsChromaKey(i, ref fschromaKeyColorSpaceType);
                BaseEditWnd.DumpChromaKeyInfo(m_fsp1.XmlDoc, fsItem,  arrayFsChromaKeyInfo, fschromaKeyColorSpaceType);
                tchItem.AppendChild(fsItem);

                string strThemeID = m_List.GetThemeID(i);
                // Example: if the default is "A", a row with "A" or an empty ID gets no attribute,
                // while a row with "B" gets themeID="B".
                if (string.IsNullOrEmpty(strThemeID) == false &&
                    strThemeID != m_strDefaultThemeID)
                {
                    tchItem.SetAttribute("themeID", strThemeID);
                }

                BaseEditWnd.DumpNoteToXml(m_fsp1.XmlDoc, m_List.GetThemeNoteModified(i), tchItem, false, false, -1);

                themesRoot.AppendChild(tchItem);
            }

            // The project's zoom list is cleared and filled with a new ZoomPosInfo built from each
            // entry of m_List.
            m_fsp1.ZoomList.Clear();
            foreach (ZoomPosInfo zInfo in m_List.m_listZoomPosInfo)
            {
                m_fsp1.ZoomList.Add(new ZoomPosInfo(zInfo));
            }

            m_fsp1.Save();
        }
        #endregion
        private bool CheckCanImportStatus()
        {
            // While the player is seeking or loading, the method refuses without showing a
            // message.
            if (m_bSeeking || fsPlayer.PlayState == ePS_PackedPlayState.ePS_Loading)
            {
                return false;
            }

            // Playback is stopped first. The message appears only if the player still reports
            // Playing after the stop.
            ExecStop(false);
            if (fsPlayer.PlayState == ePS_PackedPlayState.ePS_Playing)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgImportPlay", ""));
                return false;
            }

            // Exactly one slide must be selected, because both import paths insert relative to the
            // selection.
            if (m_ListView.SelectedItems.Count != 1)
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgImportPos", ""));
                return false;
            }
            // Pending undo steps and an existing media.fs.__ file both lead to the same
            // ask-to-save message.
            if (m_List.CanUndo())
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgImportSave", ""));
                return false;
            }
            if (File.Exists(Global.ProjectFolder + "/media.fs.__"))
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgImportSave", ""));
                return false;
            }
            // Interactive indexes, counting deleted ones as well, trigger an OK/Cancel prompt. The
            // prompt is skipped during simulation-log runs or auto test.
            if (m_InteList.Count() + m_InteList.DelCount() > 0)
            {
                if (File.Exists(m_strSimulationLogFile) == false && m_bAutoTest == false)
                {
                    if (MessageBox.Show(Lang.GetResource(this.Name, "msgDelInteIdx", ""), Global.MsgTitle, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #region "Import"
        /// <summary>
        /// Imports selected indexes from an ecmx package into the current project. It lays the
        /// indexes end to end as frame segments, gathers their notes, quizzes and subtitles,
        /// adjusts positions, and passes everything to ImportFile.
        /// </summary>
        private void ToolbarImport_Click(object sender, EventArgs e)
        {
            if (CheckCanImportStatus() == false)
            {
                return;
            }
            string ecmxPath = GetImportFile();
            if (ecmxPath == "")
            {
                return;
            }
            if (File.Exists(ecmxPath) == false)
            {
                MessageBox.Show("Import error! .ecm file does not exist!");
                return;
            }

            // The temp folder must hold twice the project file size plus twice the package size.
            // For example, 50 MB plus 30 MB requires 160 MB.
            long lForStorageSize = new FileInfo(Global.SingleProjectFile).Length;
            long lForSourceSize = new FileInfo(ecmxPath).Length;
            if (Global.CheckFreeSpace(Path.GetTempPath(), lForStorageSize * 2 + lForSourceSize*2, false) == false) // check temp folder
            {
                return;
            }

            // 2015/9/2: support Windows encrypted file utf8 (Chinese path)
            FsApi.DecryptFsFile(ecmxPath);
            // Every return after the decrypt step, and the normal path after unzipping, calls
            // EncryptFsFile on the package again.
            if (Global.IsZipFile(ecmxPath) == false)
            {
                FsApi.EncryptFsFile(ecmxPath);
                MessageBox.Show("It isn't ecmx file");
                return;
            }

            frmImport frm = new frmImport(ecmxPath);
            // Indexes are chosen in one of three ways. A preset list of positions in the package's
            // IndexList takes priority. In auto test, each index is picked at random, and all are
            // taken if none is picked. Otherwise, the dialog decides.
            if (m_listImportEcmxIndex.Count > 0)
            {
                foreach (int i in m_listImportEcmxIndex)
                {
                    frm.ListItemIndex.Add(frm.ProjectFsp.IndexList[i]);
                }
            }
            else if (m_bAutoTest)
            {
                for (int i = 0; i < frm.ProjectFsp.IndexList.Count; i++)
                {
                    if (m_Rnd.Next() % 2 == 0)
                    {
                        frm.ListItemIndex.Add(frm.ProjectFsp.IndexList[i]);
                    }
                }
                if (frm.ListItemIndex.Count == 0)
                {
                    frm.ListItemIndex.AddRange(frm.ProjectFsp.IndexList);
                }
            }
            else
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    FsApi.EncryptFsFile(ecmxPath);
                    return; 
                }
            }


            // Unzip File
            string tempFolder = Path.GetTempPath() + "_import";
            // The temp folder is deleted before unzipping, so files from an earlier import do not
            // mix with this one.
            Global.FsDeleteFolder(tempFolder);
            Global.UnZipFileTo(ecmxPath, tempFolder);

            // 2015/9/2: support Windows encrypted file utf8 (Chinese path)
            FsApi.EncryptFsFile(ecmxPath);

            List<FspIndex> listItem = new List<FspIndex>(frm.ListItemIndex);
            List<FS_FrameSegment> listSegment = new List<FS_FrameSegment>();
            List<int> listSelIdx = new List<int>();
            UInt32 accPos = 0;
            // Each segment keeps its source range and is placed at the running end of the previous
            // one. Example: sources 1000–4000 and 9000–10000 become 0–3000 and 3000–4000.
            foreach (FspIndex item in listItem)
            {
                FS_FrameSegment segment = new FS_FrameSegment();
                segment.srcPos = (uint)item.Pos;
                segment.srcPosEnd = Convert.ToUInt32(item.PosEnd);
                segment.pos = accPos;
                segment.posEnd = segment.pos + segment.srcPosEnd - segment.srcPos;
                accPos = segment.posEnd;
                listSegment.Add(segment);
                if (m_bWriteLog)
                {
                    // For the log, each chosen item's position in the package's IndexList is
                    // recorded.
                    listSelIdx.Add(frm.ProjectFsp.IndexList.IndexOf(item));
                }
            }

            // merge note
            int maxWidth = 0, maxHeight = 0;
            // The note lists are loaded using the unzipped images folder, and the largest width
            // and height are returned through the ref arguments.
            List<List<CNoteObject>> listEachIndexNote = GetEachIndexNote(listItem, frm.ProjectFsp, tempFolder + "/images", ref maxWidth, ref maxHeight);
            List<List<QuizInfo>> listEachIndexQuiz = GetEachIndexQuiz(listItem, frm.ProjectFsp);
            List<List<SubTitleInfo>> listEachIndexSubTitle = GetEachIndexSubTitle(listItem, frm.ProjectFsp);

            // Positions are updated with the package's zoom list before the lists are passed to
            // ImportFile.
            UpdatePos(listItem, listEachIndexNote, frm.ProjectFsp.ZoomList, listEachIndexQuiz, listEachIndexSubTitle);
            if (m_bWriteLog)
            {
                string szMsg = "ToolbarImport_Click\t" + ecmxPath;
                foreach (int nIdx in listSelIdx)
                {
                    szMsg = szMsg + "," + (nIdx).ToString();
                }
                WriteLog(szMsg);
            }

            // ImportFile receives the unzipped folder, the chosen items and segments, the
            // per-index lists, the size and the package's zoom list.
            ImportFile(tempFolder, listItem, listSegment, listEachIndexNote, maxWidth, maxHeight, frm.ProjectFsp.ZoomList, listEachIndexQuiz, listEachIndexSubTitle);
        }
        #endregion
    }
}
