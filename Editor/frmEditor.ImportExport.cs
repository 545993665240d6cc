/*
 * Imports an unpacked exported project into the open one, and exports the selected index rows as a
 * packaged project file. ImportFile checks and sizes the imported media, then copies it into the
 * project folder under unused names. It shifts every imported time by the current duration,
 * inserts the rows after the selection, then rebuilds and saves the project and reloads media.
 * ToolbarExport_Click runs the reverse: it gathers the selected rows and splits the video into a
 * temporary folder. It writes index, note, quiz, subtitle, theme and chroma key sections into a
 * separate copy of project.fsp, then zips and encrypts that folder. GetImportFile and
 * GetExportFile choose the paths and return an empty string when the user cancels or the choice is
 * rejected.
 */
using Microsoft.Win32;
using NoteEditEngine;
using NoteEditEngine.CanvasSetting;
using NoteEditEngine.NativeGdipSafe;
using NoteEditEngine.Notes;
using NoteEditEngine.TextEdit;
using PowerCam;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace Editor
{
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {

        #region 匯入功能

        /// <summary>
        /// Expects strImportFolder to hold an unpacked project with project.fsp at its root.
        /// ImportIndex, listEachIndexNote, listEachIndexQuiz and listEachIndexSubTitle are
        /// parallel: entry i of each belongs to imported row i, so any optional list that is given
        /// needs at least ImportIndex.Count entries. Their times are shifted here in place. The two
        /// canvas arguments give the size the imported notes were laid out for.
        /// </summary>
        private void ImportFile(string strImportFolder, List<FspIndex> ImportIndex, List<FS_FrameSegment> listSegment, List<List<CNoteObject>> listEachIndexNote, int nImportedNoteCanvasWidth, int nImportedNoteCanvasHeight, List<ZoomPosInfo> listZoom = null, List<List<QuizInfo>> listEachIndexQuiz = null, List<List<SubTitleInfo>> listEachIndexSubTitle = null)
        {
            ProjectFsp importProject = new ProjectFsp();
            importProject.Load(strImportFolder + @"/project.fsp", false, "project/");
            // AdjustPosForSplit remaps the imported file positions with listSegment before the
            // duration offset is added further down.
            importProject.AdjustPosForSplit(listSegment);
            // Sum of the unique imported files, checked against the size limit before anything is
            // copied.
            long nTotalFileSize = 0;	// 匯入後的檔案大小
            List<string> listFilePath = new List<string>();
            List<string> listVideoPath = new List<string>();
            List<string> listCursorPath = new List<string>();
            // Every referenced media, video and cursor path must resolve inside the import folder.
            // One path outside it stops the whole import and deletes the folder, before the
            // current project is touched.
            foreach (ProjectFileInfo fileInfo in importProject.FileList)
            {
                string strFilePath = strImportFolder + @"/" + fileInfo.strFsPath;
                if (!IsPathInFolder(strImportFolder, strFilePath) ||
                    (fileInfo.strVideoPath.Length > 0 && !IsPathInFolder(strImportFolder, strImportFolder + @"/" + fileInfo.strVideoPath)) ||
                    (fileInfo.strCursorPath.Length > 0 && !IsPathInFolder(strImportFolder, strImportFolder + @"/" + fileInfo.strCursorPath)))
                {
                    Global.FsDeleteFolder(strImportFolder);
                    return;
                }

                // Files shared by several entries are counted and later copied only once; each
                // list keeps first-seen order.
                if (listFilePath.IndexOf(strFilePath) < 0)
                {
                    listFilePath.Add(strFilePath);
                    nTotalFileSize += new System.IO.FileInfo(strFilePath).Length;
                }

                string strVideoPath = strImportFolder + @"/" + fileInfo.strVideoPath;
                if ((fileInfo.strVideoPath.Length > 0) && (listVideoPath.IndexOf(strVideoPath) < 0))
                {
                    listVideoPath.Add(strVideoPath);
                    nTotalFileSize += new System.IO.FileInfo(strVideoPath).Length;
                }

                string strCursorPath = strImportFolder + @"/" + fileInfo.strCursorPath;
                if ((fileInfo.strCursorPath.Length > 0) && (listCursorPath.IndexOf(strCursorPath) < 0))
                {
                    listCursorPath.Add(strCursorPath);
                    nTotalFileSize += new System.IO.FileInfo(strCursorPath).Length;
                }
            }

            // On a failed size check the import folder is deleted and the open project is left
            // unchanged, because no file has been copied yet.
            if (!Global.CheckMediaSize(Global.SingleProjectFile, nTotalFileSize))
            {
                Global.FsDeleteFolder(strImportFolder);
                return;
            }

            // Playback and frame work stop before new media files are added to the project folder.
            fsPlayer.Stop();
            FsApi.FsFrameCancel(m_pFsFrame);
            m_pWaveDraw.ResetWaveInfo();

            // nOriDuration is the project length before any change, and every imported time is
            // offset by it so the imported content follows the existing content. Example: with
            // 60000 here, an imported index at 0..15000 becomes 60000..75000.
            int nOriDuration = m_fsp1.Duration;
            Dictionary<string, string> copyedFileName = new Dictionary<string, string>();
            foreach (string strPath in listFilePath)
            {
                // Takes the first free name in the series Fs001.mp4, Fs002.mp4 and so on; with
                // Fs001 and Fs002 present, the copy goes to Fs003.mp4. The map records old file
                // name to new file name for the rewrite loop below.
                int nIndex = 1;
                string strNewPath = Global.ProjectFolder + @"/Fs" + nIndex.ToString("000") + ".mp4";
                while (File.Exists(strNewPath))
                {
                    nIndex++;
                    strNewPath = Global.ProjectFolder + @"/Fs" + nIndex.ToString("000") + ".mp4";
                }
                File.Copy(strPath, strNewPath);
                copyedFileName[Path.GetFileName(strPath)] = Path.GetFileName(strNewPath);
            }

            // Videos and cursors use the same first-free-number scheme, each with its own prefix
            // and extension.
            foreach (string strPath in listVideoPath)
            {
                int nIndex = 1;
                string strNewPath = Global.ProjectFolder + @"/Video" + nIndex.ToString("000") + ".mp4";
                while (File.Exists(strNewPath))
                {
                    nIndex++;
                    strNewPath = Global.ProjectFolder + @"/Video" + nIndex.ToString("000") + ".mp4";
                }
                File.Copy(strPath, strNewPath);
                copyedFileName[Path.GetFileName(strPath)] = Path.GetFileName(strNewPath);
            }

            foreach (string strPath in listCursorPath)
            {
                int nIndex = 1;
                string strNewPath = Global.ProjectFolder + @"/Cursor" + nIndex.ToString("000") + ".fsc";
                while (File.Exists(strNewPath))
                {
                    nIndex++;
                    strNewPath = Global.ProjectFolder + @"/Cursor" + nIndex.ToString("000") + ".fsc";
                }
                File.Copy(strPath, strNewPath);
                copyedFileName[Path.GetFileName(strPath)] = Path.GetFileName(strNewPath);
            }

            // Each entry's paths are replaced through the name map, so each path looked up must
            // match a key added above. An empty video or cursor path stays empty.
            foreach (ProjectFileInfo fileInfo in importProject.FileList)
            {
                fileInfo.strFsPath = copyedFileName[fileInfo.strFsPath];
                if (fileInfo.strVideoPath.Length > 0)
                {
                    fileInfo.strVideoPath = copyedFileName[fileInfo.strVideoPath];
                }
                if (fileInfo.strCursorPath.Length > 0)
                {
                    fileInfo.strCursorPath = copyedFileName[fileInfo.strCursorPath];
                }
                // Source ranges move by the original duration so they sit after the existing files
                // in the combined timeline.
                fileInfo.nSrcPos += nOriDuration;
                fileInfo.nSrcPosEnd += nOriDuration;
            }

            m_fsp1.FileList.AddRange(importProject.FileList);

            // nCurrIndex is kept to restore the selection and to find the imported rows later,
            // which occupy rows nCurrIndex+1 through nCurrIndex+ImportIndex.Count.
            int nCurrIndex = m_List.m_nCurrIndex;
            int nPos = nOriDuration;
            int nAppendDuration = 0;
            // nPos is not changed in this loop, so every row, note, quiz and subtitle receives the
            // same offset.
            for (int i = 0; i < ImportIndex.Count; i++)
            {
                FspIndex importIndex = ImportIndex[i];
                // Only rows with an empty Url are shifted. PosEnd is a string, so it is parsed,
                // offset and written back as text.
                if (importIndex.Url == "")
                {
                    importIndex.Pos += nPos;
                    importIndex.PosEnd = (nPos + Convert.ToInt32(importIndex.PosEnd)).ToString();
                }
                if (i > 0)
                {
                    m_List.SetGroup();
                }

                List<CNoteObject> listNote = null;
                if (listEachIndexNote != null)
                {
                    listNote = listEachIndexNote[i];
                    foreach (CNoteObject note in listNote)
                    {
                        note.m_nStartTime += nPos;
                        note.m_nEndTime += nPos;
                    }
                    NoteEditEngine.BaseEditWnd.CheckPastedObject(listNote, "", Global.ProjectFolder + "/images");
                }

                List<QuizInfo> quizInfoList = null;
                if (listEachIndexQuiz != null)
                {
                    quizInfoList = listEachIndexQuiz[i];
                    foreach (var item in quizInfoList)
                    {
                        item.m_nQuizTime += nPos;
                    }
                }

                List<SubTitleInfo> subTitleInfoList = null;
                if (listEachIndexSubTitle != null)
                {
                    subTitleInfoList = listEachIndexSubTitle[i];
                    foreach (var item in subTitleInfoList)
                    {
                        item.m_nBeginTime += nPos;
                        // An end time of -1 is left as is rather than shifted.
                        if (item.m_nEndTime != -1)
                        {
                            item.m_nEndTime += nPos;
                        }
                    }
                }

                // Each row is inserted just after SelectedRow, which is read again on every pass.
                // nAppendDuration adds each row's length; a row at 60000..75000 adds 15000.
                m_List.Import(m_List.SelectedRow + 1, importIndex.Title, importIndex.Pos.ToString(), importIndex.RecDate, importIndex.Url, importIndex.PosEnd, listNote, quizInfoList, subTitleInfoList, null, null);
                UpdateSlideSubTitleDrawEndTime(m_List.SelectedRow);
                nAppendDuration += Convert.ToInt32(importIndex.PosEnd) - importIndex.Pos;
            }
            m_List.SelectedRow = nCurrIndex;

            if (listZoom != null)
            {
                foreach (ZoomPosInfo zoomInfo in listZoom)
                {
                    zoomInfo.nTime += nOriDuration;
                }
                m_List.m_listZoomPosInfo.AddRange(listZoom);
                // The merged zoom points are re-sorted by time so the list stays ordered.
                m_List.m_listZoomPosInfo.Sort(delegate(ZoomPosInfo x, ZoomPosInfo y)
                {
                    return x.nTime.CompareTo(y.nTime);
                });
            }

            string strIndexOneTitle = m_List.GetTitle(0);
            // A leading "..." on the first row's title is removed, so "...Intro" becomes "Intro".
            if (strIndexOneTitle.Length >= 3 && strIndexOneTitle.Substring(0, 3) == "...")
            {
                m_List.SetTitle(0, strIndexOneTitle.Substring(3), false);
            }

            if (chkIndexType.Checked == true)
            {
                m_fsp1.IndexType = "UL";
            }
            else
            {
                m_fsp1.IndexType = "OL";
            }
            // The project's index entries are rebuilt from every row of m_List, existing and
            // imported, in list order.
            m_fsp1.RemoveIndex(-99);
            for (int i = 0; i < m_List.Rows(); i++)
            {
                m_fsp1.AddIndex(m_List.GetTitle(i), m_List.GetPos(i), m_List.GetDate(i), m_List.GetUrl(i), m_List.GetLen(i), m_List.GetEnd(i), false, -1);
            }
            // Duration is the list duration from before the import plus the total length of the
            // imported rows.
            m_fsp1.Duration = m_List.m_nDuration + nAppendDuration;

            int nWidth = 0;
            int nHeight = 0;
            // The header size is read after UpdateMaxScreenSize, so it reflects the combined file
            // list.
            m_fsp1.UpdateMaxScreenSize();
            m_fsp1.GetFileHeaderDim(ref nWidth, ref nHeight);

            // 若匯入後的螢幕尺寸與原本不同, 則調整註記區和Quiz中的註記物件
            if (nWidth != NoteEditUtility.nSlideCanvasWidth || nHeight != NoteEditUtility.nSlideCanvasHeight)
            {
                List<CNoteObject> listNote = new List<CNoteObject>();
                List<QuizInfo> listQuiz = new List<QuizInfo>();
                foreach (ListViewItem item in m_ListView.Items)
                {
                    // Existing rows are rescaled from the old canvas, and the imported range is
                    // skipped because those rows are rescaled from their own canvas below.
                    // Example: nCurrIndex 2 with 3 imported rows skips rows 3, 4 and 5.
                    if (nCurrIndex + 1 <= item.Index && item.Index < nCurrIndex + 1 + ImportIndex.Count)
                    {
                        continue;
                    }
                    EditorTag tag = ((EditorTag)item.Tag);
                    listNote.AddRange(tag.listNote);
                    listQuiz.AddRange(tag.listQuiz);
                }
                AdjustPosWhileResolutionChange(listNote, listQuiz, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight, nWidth, nHeight);

                // The shared canvas size changes only after the existing rows were rescaled from
                // the old size.
                NoteEditUtility.nSlideCanvasWidth = nWidth;
                NoteEditUtility.nSlideCanvasHeight = nHeight;
            }

            // Imported rows are rescaled from the canvas they were made for to the new header
            // size. This runs whether or not the block above ran.
            if (nImportedNoteCanvasWidth != nWidth || nImportedNoteCanvasHeight != nHeight)
            {
                List<CNoteObject> listNote = new List<CNoteObject>();
                List<QuizInfo> listQuiz = new List<QuizInfo>();
                foreach (ListViewItem item in m_ListView.Items)
                {
                    if (nCurrIndex + 1 <= item.Index && (item.Index < nCurrIndex + 1 + ImportIndex.Count))
                    {
                        EditorTag tag = ((EditorTag)item.Tag);
                        listNote.AddRange(tag.listNote);
                        listQuiz.AddRange(tag.listQuiz);
                    }
                }
                AdjustPosWhileResolutionChange(listNote, listQuiz, nImportedNoteCanvasWidth, nImportedNoteCanvasHeight, nWidth, nHeight);
            }

            m_fsp1.Save("");

            ReloadMedia();

            // After the reload, m_nDuration comes from the player rather than from the computed
            // value. The interaction list is cleared and its inteIndex.txt file deleted.
            m_List.m_nDuration = fsPlayer.GetDuration();
            m_InteList.ClearAll();
            Global.FsDeleteFile(Global.ProjectFolder + @"/inteIndex.txt");

            LoadSlide(m_List.SelectedRow);

            SetToolbar();
            UpdateTotalDuration();
        }

        /// <summary>
        /// Compares full paths case-insensitively. The folder is trimmed of trailing separators and
        /// given a single '/' before the prefix test, so a sibling folder such as "imp2" is not
        /// accepted for the folder "imp".
        /// </summary>
        private static bool IsPathInFolder(string strFolder, string strPath)
        {
            string strBase = Path.GetFullPath(strFolder).TrimEnd('\\', '/') + @"/";
            string strFull = Path.GetFullPath(strPath);
            return strFull.StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A preset m_strImportEcmxFile is used without a dialog when that file exists. Otherwise
        /// the chosen file must exist, end in .ecmx in any case, and differ from the open project
        /// file, compared case-insensitively. A failed check shows a message and returns an empty
        /// string, as cancelling does.
        /// </summary>
        private string GetImportFile()
        {
            if (File.Exists(m_strImportEcmxFile))
            {
                return m_strImportEcmxFile;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = Path.GetDirectoryName(Global.SingleProjectFile);
            dlg.FileName = "";
            dlg.Filter = "EverCam Project (*.ecmx)|*.ecmx";
            dlg.Title = PowerCam.Lang.GetResource("frmImport", "dlgTitle", "");
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return "";
            }

            if (!File.Exists(dlg.FileName))
            {
                MessageBox.Show(PowerCam.Lang.GetResource("frmImport", "msgNotProjectFile", ""));
                return "";
            }
            if (Path.GetExtension(dlg.FileName).ToLower() != (".ecmx").ToLower())
            {
                MessageBox.Show(PowerCam.Lang.GetResource("frmImport", "msgNotProjectFile", ""));
                return "";
            }
            if (dlg.FileName.ToLower() == PowerCam.Global.SingleProjectFile.ToLower())
            {
                MessageBox.Show(PowerCam.Lang.GetResource("frmImport", "msgCurrentProject", ""));
                return "";
            }

            return dlg.FileName;
        }

        #endregion

        #region 匯出功能
		/// <summary>
		/// Packages the selected rows into an .ecmx file. The rows are gathered, the timeline is
		/// cut to their segments, and a rewritten project.fsp plus images, themes and support files
		/// are written to a temp folder that is zipped, encrypted and deleted.
		/// </summary>
		private void ToolbarExport_Click(object sender, EventArgs e)
		{
            // Export is refused while seeking or while the player is busy.
            if (m_bSeeking || fsPlayer.PlayState == FsPlayerStateSeeking)
            {
                return;
            }
            

            // After playback stops, export is refused with the msgExportSave message while m_List
            // reports undoable edits.
            ExecStop(false);
            
            if (m_List.CanUndo()) 
			{
				MessageBox.Show(PowerCam.Lang.GetResource(Name, "msgExportSave", ""));
				return;
			}

			// At least one selected row must have an empty Url. A selection made only of Url rows
			// ends with the msgExportHtmlOnly message.
			bool bFind = false;
			for (int i=0; i<m_List.Rows(); i++)
			{
				if (m_List.Selected(i))
				{
					if (m_List.GetUrl(i) == "")
					{
						bFind = true;
						break;
					}
				}
			}
			if (bFind == false)
			{
				MessageBox.Show(PowerCam.Lang.GetResource(Name, "msgExportHtmlOnly", ""));
				return;
			}

			string strExportFile = GetExportFile();
			if (strExportFile == "") 
			{
				return;
			}
			WriteLog("ToolbarExport_Click");
			string strTempExport = "";
			// A random name under the temp path is drawn until no folder of that name exists.
			do
			{
				strTempExport = System.IO.Path.GetTempPath() + @"_fsproj_" + System.IO.Path.GetRandomFileName();
			}
			while (System.IO.Directory.Exists(strTempExport));

			Global.FsCreateFolder(strTempExport, true);

			List<FspIndex> listExportIndex = new List<FspIndex>();
			List<List<CNoteObject>> listEachIndexNote = new List<List<CNoteObject>>();
            List<List<QuizInfo>> listEachIndexQuiz = new List<List<QuizInfo>>();
            List<List<SubTitleInfo>> listEachIndexSubTitle = new List<List<SubTitleInfo>>();
            List<string> listEachIndexThemeID = new List<string>();
            List<NoteEditApi.ChromaKeyInfo[]> listEachIndexTeacherChromaKeyInfo = new List<NoteEditApi.ChromaKeyInfo[]>();
            List<int> listEachIndexTeacherTransformRange = new List<int>();
            List<NoteEditApi.ChromaKeyInfo[]> listEachIndexFsChromaKeyInfo = new List<NoteEditApi.ChromaKeyInfo[]>();
            List<int> listEachIndexFsTransformRange = new List<int>();
            List<FS_FrameSegment> listSegmentPos = new List<FS_FrameSegment>();
			// For each selected row, in list order, the index, notes, quizzes, subtitles, theme ID
			// and both chroma key settings go into parallel lists. Entry i of each list belongs to
			// the same exported row.
			for (int i=0; i<m_List.Rows(); i++)
			{
				if (m_List.Selected(i))
				{
					FspIndex idx = new FspIndex();
					idx.Title = m_List.GetTitle(i);
					idx.Pos = Convert.ToInt32(m_List.GetPos(i));
					idx.RecDate = m_List.GetDate(i);
					idx.Url = m_List.GetUrl(i);
					idx.PosEnd = m_List.GetEnd(i);
					listExportIndex.Add(idx);

					// Adjacent rows merge into one segment when the last segment ends where this
					// row starts. Example: rows 0..10000, 10000..25000 and 40000..50000 give the
					// segments 0..25000 and 40000..50000.
					if (listSegmentPos.Count == 0 || listSegmentPos[listSegmentPos.Count - 1].srcPosEnd != idx.Pos)
					{
						FS_FrameSegment seg = new FS_FrameSegment();
						seg.pos = (uint)idx.Pos;
						seg.posEnd = Convert.ToUInt32(idx.PosEnd);
						seg.srcPos = seg.pos;
						seg.srcPosEnd = seg.posEnd;
						listSegmentPos.Add(seg);
					}
					else
					{
						FS_FrameSegment seg = listSegmentPos[listSegmentPos.Count - 1];
						seg.posEnd = Convert.ToUInt32(idx.PosEnd);
						seg.srcPosEnd = seg.posEnd;
						listSegmentPos[listSegmentPos.Count - 1] = seg;
                    }

					// New lists are built here so UpdatePos edits them, not the lists m_List
					// returns.
					List<CNoteObject> listNote = new List<CNoteObject>();
					foreach (CNoteObject note in m_List.GetNote(i))
					{
						listNote.Add(note.Duplicate());
					}
                    listEachIndexNote.Add(listNote);

                    List<QuizInfo> quizInfoList = new List<QuizInfo>();
                    foreach (QuizInfo quizInfo in m_List.GetQuiz(i))
                    {
                        quizInfoList.Add(new QuizInfo(quizInfo));
                    }
                    listEachIndexQuiz.Add(quizInfoList);

                    List<SubTitleInfo> subTitleInfoList = new List<SubTitleInfo>();
                    foreach (SubTitleInfo subTitleInfo in m_List.GetSubTitle(i))
                    {
                        subTitleInfoList.Add(new SubTitleInfo(subTitleInfo));
                    }
                    listEachIndexSubTitle.Add(subTitleInfoList);

                    listEachIndexThemeID.Add(m_List.GetThemeID(i));

                    int nTransformRange = 0;
                    // The same nTransformRange variable receives both chroma key ranges. It is
                    // stored right after each call, before it is reused.
                    listEachIndexTeacherChromaKeyInfo.Add(m_List.GetTeacherChromaKey(i, ref nTransformRange));
                    listEachIndexTeacherTransformRange.Add(nTransformRange);

                    listEachIndexFsChromaKeyInfo.Add(m_List.GetFsChromaKey(i, ref nTransformRange));
                    listEachIndexFsTransformRange.Add(nTransformRange);
                }
            }

            // The export edits go to a separate ProjectFsp loaded from project.fsp; m_fsp1 is not
            // modified.
            ProjectFsp project = new ProjectFsp();
            project.Load(Global.ProjectFolder + @"/project.fsp", false, "project/");

            // Row, note, zoom, quiz and subtitle times are remapped to the exported segments
            // first. The file positions are then fitted to the same segments before DoSplitVideo
            // writes the cut media into the temp folder.
            UpdatePos(listExportIndex, listEachIndexNote, project.ZoomList, listEachIndexQuiz, listEachIndexSubTitle);
            project.AdjustPosForSplit(listSegmentPos);
            DoSplitVideo(project, PowerCam.Global.ProjectFolder, strTempExport);

            // The exported index holds only the selected rows, with PosEnd passed as empty. The
            // first title loses a leading "..." as on import.
            project.RemoveIndex(-99);
            bool bFirst = true;
			foreach (FspIndex idx in listExportIndex)
			{
                if (bFirst)
                {
                    bFirst = false;
                    string strIndexOneTitle = idx.Title;
                    if (strIndexOneTitle.Length >= 3 && strIndexOneTitle.Substring(0, 3) == "...")
                    {
                        idx.Title = strIndexOneTitle.Substring(3);
                    }
                }

                project.AddIndex(idx.Title, idx.Pos.ToString(), idx.RecDate, idx.Url, "", "", false, -1);
			}


            // Each section (note, quiz, subtitle, themes, themescfg) is cleared when present or
            // created under project, so no entries from the loaded project remain.
            XmlElement xNote = (XmlElement)project.XmlDoc.SelectSingleNode("powercam/project/note");
            if (xNote != null)
            {
                xNote.RemoveAll();
            }
            else
            {
                xNote = project.XmlDoc.CreateElement("note");
                project.XmlDoc.DocumentElement["project"].AppendChild(xNote);
            }
            List<CNoteObject> listStaticObject = new List<CNoteObject>();
            foreach (List<CNoteObject> listNote in listEachIndexNote)
            {
                listStaticObject.AddRange(listNote);
            }
            int nWidth = 0;
            int nHeight = 0;
            project.GetFileHeaderDim(ref nWidth, ref nHeight);
            // Notes are rescaled when the exported header size differs from the current canvas, so
            // they match the size stored in the file.
            if (nWidth != NoteEditUtility.nSlideCanvasWidth || nHeight != NoteEditUtility.nSlideCanvasHeight)
            {
                AdjustPosWhileResolutionChange(listStaticObject, null, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight, nWidth, nHeight);
            }
            NoteEditEngine.BaseEditWnd.DumpNoteToXml(project.XmlDoc, listStaticObject, xNote, false, false, -1);

            // Image files are copied next to the exported project. Overwrite is allowed, so
            // several notes can share one image file name.
            Global.FsCreateFolder(strTempExport + @"/images", true);
            foreach (CNoteObject obj in listStaticObject)
            {
                if (obj is CNoteImage)
                {
                    CNoteImage img = (CNoteImage)obj;
                    string strSrcImage = img.m_strReferencePath + "/" + img.m_strFilePath;
                    System.IO.File.Copy(strSrcImage, strTempExport + "/images/" + img.m_strFilePath, true);
                }
            }

            XmlElement xQuiz = (XmlElement)project.XmlDoc.SelectSingleNode("powercam/project/quiz");
            if (xQuiz != null)
            {
                xQuiz.RemoveAll();
            }
            else
            {
                xQuiz = project.XmlDoc.CreateElement("quiz");
                project.XmlDoc.DocumentElement["project"].AppendChild(xQuiz);
            }
            List<QuizInfo> listStaticQuiz = new List<QuizInfo>();
            foreach (List<QuizInfo> listQuiz in listEachIndexQuiz)
            {
                listStaticQuiz.AddRange(listQuiz);
            }
            PowerCam.Helper.DumpQuizToXml(project.XmlDoc, listStaticQuiz, xQuiz);

            XmlElement xSubTil = (XmlElement)project.XmlDoc.SelectSingleNode("powercam/project/subtitle");
            if (xSubTil != null)
            {
                xSubTil.RemoveAll();
            }
            else
            {
                xSubTil = project.XmlDoc.CreateElement("subtitle");
                project.XmlDoc.DocumentElement["project"].AppendChild(xSubTil);
            }
            List<SubTitleInfo> listStaticSubTitle = new List<SubTitleInfo>();
            foreach (List<SubTitleInfo> listSubTitle in listEachIndexSubTitle)
            {
                listStaticSubTitle.AddRange(listSubTitle);
            }
            PowerCam.Helper.DumpSubTitleToXml(project.XmlDoc, listStaticSubTitle, xSubTil, EditNoteWnd.m_nSubTitleFontSize, EditNoteWnd.m_SubTitleType, EditNoteWnd.m_clrFill, EditNoteWnd.m_clrBorder, false);

            XmlElement xThemes = (XmlElement)project.XmlDoc.SelectSingleNode("powercam/project/themes");
            if (xThemes != null)
            {
                xThemes.RemoveAll();
            }
            else
            {
                xThemes = project.XmlDoc.CreateElement("themes");
                project.XmlDoc.DocumentElement["project"].AppendChild(xThemes);
            }
            // Theme IDs are reduced to unique values in first-seen order. Each one is written only
            // when an item in ApplyThemeListView has that ID, together with that theme's notes and
            // image files.
            List<string> listThemes = new List<string>();
            foreach (string themeID in listEachIndexThemeID)
            {
                if (listThemes.IndexOf(themeID) < 0)
                {
                    listThemes.Add(themeID);
                }
            }
            foreach (string themeID in listThemes)
            {
                foreach (ListViewItem item in ApplyThemeListView.Items)
                {
                    ApplyThemeTag tag = (ApplyThemeTag)item.Tag;
                    if (tag.strThemeID == themeID)
                    {
                        XmlElement xTheme = project.XmlDoc.CreateElement("theme");
                        xThemes.AppendChild(xTheme);
                        xTheme.SetAttribute("title", item.Text);
                        xTheme.SetAttribute("themeID", tag.strThemeID);
                        NoteEditEngine.BaseEditWnd.DumpNoteToXml(project.XmlDoc, tag.listThemeNote, xTheme, false, false, -1);
                        foreach (CNoteObject obj in tag.listThemeNote)
                        {
                            if (obj is CNoteImage)
                            {
                                CNoteImage img = (CNoteImage)obj;
                                string strSrcImage = img.m_strReferencePath + "/" + img.m_strFilePath;
                                System.IO.File.Copy(strSrcImage, strTempExport + "/images/" + img.m_strFilePath, true);
                            }
                        }
                    }
                }
            }

            XmlElement xThemesCfg = (XmlElement)project.XmlDoc.SelectSingleNode("powercam/project/themescfg");
            if (xThemesCfg != null)
            {
                xThemesCfg.RemoveAll();
            }
            else
            {
                xThemesCfg = project.XmlDoc.CreateElement("themescfg");
                project.XmlDoc.DocumentElement["project"].AppendChild(xThemesCfg);
            }
            // RemoveAll also strips the attributes, so the default theme ID is set on a reused
            // element as on a new one.
            if (!string.IsNullOrEmpty(m_strDefaultThemeID) && m_strDefaultThemeID != Guid.Empty.ToString())
            {
                xThemesCfg.SetAttribute("DefaultThemeID", m_strDefaultThemeID);
            }
            // Writes one item per exported row, in row order. The item holds the teacher chroma
            // key, and an fs child holds the other chroma key. themeID is written only when it is
            // set and differs from the default.
            for (int i = 0; i < listEachIndexThemeID.Count; i++)
            {
                int nTransformRange = listEachIndexTeacherTransformRange[i];
                NoteEditApi.ChromaKeyInfo[] keyInfoArray = listEachIndexTeacherChromaKeyInfo[i];
                XmlElement xItem = project.XmlDoc.CreateElement("item");
                NoteEditEngine.BaseEditWnd.DumpChromaKeyInfo(project.XmlDoc, xItem, keyInfoArray, nTransformRange);
                XmlElement xFs = project.XmlDoc.CreateElement("fs");
                nTransformRange = listEachIndexFsTransformRange[i];
                keyInfoArray = listEachIndexFsChromaKeyInfo[i];
                NoteEditEngine.BaseEditWnd.DumpChromaKeyInfo(project.XmlDoc, xFs, keyInfoArray, nTransformRange);
                xItem.AppendChild(xFs);
                string strThemeID = listEachIndexThemeID[i];
                if (!string.IsNullOrEmpty(strThemeID) && strThemeID != m_strDefaultThemeID)
                {
                    xItem.SetAttribute("themeID", strThemeID);
                }
                xThemesCfg.AppendChild(xItem);
            }

            if (m_bFreeTag)
            {
                project.SetFreeTag();
            }
            project.Save(strTempExport + "/project.fsp");

            // Support files are copied only when present in the project folder, and the sound file
            // is listed only when one is set.
            List<string> listOtherFiles = new List<string>();
            listOtherFiles.Add("fsc.js");
            listOtherFiles.Add("index.html");
            listOtherFiles.Add("outline.html");
            listOtherFiles.Add(PowerCam.Global.Fsp.PhotoFile);
            if (!string.IsNullOrEmpty(PowerCam.Global.Fsp.SoundFile))
            {
                listOtherFiles.Add(PowerCam.Global.Fsp.SoundFile);
            }
            foreach (string fileName in listOtherFiles)
            {
                string copyFile = Global.ProjectFolder + @"/" + fileName;
                if (File.Exists(copyFile))
                {
                    File.Copy(copyFile, strTempExport + "/" + fileName);
                }
            }
            Global.FsCopyFolder(PowerCam.Global.ProjectFolder + @"/icons", strTempExport + @"/icons", true);

            // The folder is zipped into the export file, which EncryptFsFile then processes by
            // path, and the temp folder is removed.
            Global.ZipFolderTo(strTempExport, strExportFile, true);
            FsApi.EncryptFsFile(strExportFile);
            Global.FsDeleteFolder(strTempExport);
        }

        /// <summary>
        /// A preset m_strExportEcmxFile is returned as is, without checks. For a dialog choice, a
        /// missing .ecmx extension is appended, so "lesson" becomes "lesson.ecmx". A name equal to
        /// the open project file is refused with a message.
        /// </summary>
        private string GetExportFile()
        {
            if (m_strExportEcmxFile != "")
            {
                return m_strExportEcmxFile;
            }
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.InitialDirectory = Path.GetDirectoryName(Global.SingleProjectFile);
            dlg.FileName = "";
            dlg.Filter = "EverCam Project (*.ecmx)|*.ecmx";
            dlg.AddExtension = true;
            dlg.Title = PowerCam.Lang.GetResource("frmExport", "dlgTitle", "");
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return "";
            }

            string strExportFile = dlg.FileName;
            if (Path.GetExtension(strExportFile).ToLower() != (".ecmx").ToLower())
            {
                strExportFile += ".ecmx";
            }
            if (strExportFile.ToLower() == PowerCam.Global.SingleProjectFile.ToLower())
            {
                MessageBox.Show(PowerCam.Lang.GetResource("frmExport", "msgCurrentProject", ""));
                return "";
            }

            return strExportFile;
        }

        #endregion

    }
}
