/*
 * Loads a recorded project into the editor form and edits where its slides begin and end.
 * InitProject copies player settings from m_fsp1 and fills the slide list m_List from the
 * project's index entries. It then places each quiz, subtitle and note into the tag of the slide
 * whose time range holds it, builds the theme list, restores per-slide theme and chroma-key data
 * and the zoom points, and finally loads slide 0. The toolbar handlers return early while seeking
 * or while the player is executing. Otherwise they stop playback, change rows through m_List with
 * SetGroup and CheckIn calls before each list change, refresh the player's zoom buffer and reload
 * the selected slide. Zoom lookups search m_List.m_listZoomPosInfo by time. The static frame
 * painters of CNoteFsGrid and CNoteTeacherGrid are cleared while theme thumbnails are drawn and
 * set back to this form afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using BasicUtility;
using NoteEditEngine;
using NoteEditEngine.Notes;
using PowerCam;

namespace Editor
{
    public partial class frmEditor : System.Windows.Forms.Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        /// <summary>
        /// Rebuilds ApplyThemeListView from nothing. The first item is the no-theme entry with a
        /// blank thumbnail, followed by one item per theme element under powercam/project/themes.
        /// Each item's tag is an ApplyThemeTag holding the theme ID, a thumbnail and, for real
        /// themes, the parsed notes.
        /// </summary>
        private void InitialApplyThemeListView()
        {
            // Both grids' static frame painters are set to null so the thumbnail drawing below
            // runs with no painter attached; both are set back to this form at the end of the
            // method.
            CNoteFsGrid.m_pIFramePainter = null;
            CNoteTeacherGrid.m_pIFramePainter = null;
            // Cleared here and refilled by GetUsedFileName for each theme, so it only holds image
            // names from the current set of themes.
            m_listThemeImageFileName.Clear();
            ApplyThemeListView.Items.Clear();
            //原始坐標轉成縮圖坐標
            Rectangle rcSource = new Rectangle(0, 0, SLIDE_ICON_MAX_WIDTH, SLIDE_ICON_MAX_HEIGHT);
            // Fits the slide canvas size into the icon bounds. Only its Width and Height are used,
            // as the size of every thumbnail bitmap in this list.
            Rectangle dstRect = FSUtility.ComputeFitRect(rcSource, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight);
            ApplyThemeListView.Items.Add(Lang.GetResource(Name, "msgNoApplyTheme", ""));
            ApplyThemeTag ThemeTag = new ApplyThemeTag();
            ThemeTag.bmpThumb = new Bitmap(dstRect.Width, dstRect.Height);
            // The string form of Guid.Empty is the ID that marks the no-theme entry.
            ThemeTag.strThemeID = Guid.Empty.ToString();
            // Items[0] is this entry because the items were cleared just above.
            ApplyThemeListView.Items[0].Tag = ThemeTag;//不套用佈景縮圖               
            //“解析佈景套用" 
            XmlElement themesXmlNode = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/themes");
            // With no themes element, the list holds only the no-theme entry.
            if (themesXmlNode != null)
            {
                //多個佈景
                XmlNodeList themeNodeList = themesXmlNode.SelectNodes("theme");
                foreach (XmlNode themeNode in themeNodeList)
                {
                    // ParseXmlToNote fills all four lists, but only listFsNote is kept, for the
                    // thumbnail and the tag.
                    List<CNoteObject> listFsNote = new List<CNoteObject>();
                    List<CNoteObject> liststNote = new List<CNoteObject>();
                    List<CNoteObject> listSubTitle = new List<CNoteObject>();
                    List<CNoteObject> listQuiz = new List<CNoteObject>();

                    //解析套用佈景列表
                    BaseEditWnd.ParseXmlToNote((XmlElement)themeNode, m_fsp1.XmlDoc, listFsNote, liststNote, listSubTitle, listQuiz, "", PowerCam.Global.ProjectFolder + "/images", "", false);
                    // The title attribute becomes the item text shown in the list.
                    string strThemeTitle = themeNode.Attributes["title"].InnerText;
                    string strThemeID;
                    // A theme lacking a themeID gets a new GUID, which is also written back into
                    // the in-memory project XML, so later lookups of this theme find the same ID.
                    if (themeNode.Attributes["themeID"] != null)
                    {
                        strThemeID = themeNode.Attributes["themeID"].InnerText;
                    }
                    else
                    {
                        strThemeID = Guid.NewGuid().ToString();
                        ((XmlElement)themeNode).SetAttribute("themeID", strThemeID);
                    }

                    ApplyThemeListView.Items.Add(strThemeTitle);
                    ApplyThemeTag themeTagB = new ApplyThemeTag();
                    themeTagB.bmpThumb = new Bitmap(dstRect.Width, dstRect.Height);
                    // The thumbnail is drawn from the theme's fs notes into a bitmap of the fitted
                    // size.
                    NoteEditUtility.DrawThumbnail(themeTagB.bmpThumb, listFsNote);

                    // 取得使用圖檔檔名
                    GetUsedFileName(listFsNote, m_listThemeImageFileName);

                    themeTagB.strThemeID = strThemeID;
                    themeTagB.listThemeNote = listFsNote;
                    // The tag joins the theme ID, thumbnail and parsed note list for later use
                    // when a theme is applied.
                    ApplyThemeListView.Items[ApplyThemeListView.Items.Count - 1].Tag = themeTagB;
                }
            }
            // The comparer and ascending order are set only after all items have been added.
            ApplyThemeListView.ListViewItemSorter = new listViewItemComparer();
            ApplyThemeListView.Sorting = SortOrder.Ascending;

            CNoteFsGrid.m_pIFramePainter = this;
            CNoteTeacherGrid.m_pIFramePainter = this;
        }
        void SetVideoWindowOffset()
        {//強制4 Bytes對齊
            // Both origins are converted to screen coordinates, so their difference is picVideo's
            // offset inside fsPlayer whatever containers lie between them.
            Point locPlayer = fsPlayer.PointToScreen(new Point(0, 0));
            Point locVideo = picVideo.PointToScreen(new Point(0, 0));

            int w = picVideo.Width - 2;	//-2 是為了消除 video window 邊緣的亮線
            // Rounds the width up to the next multiple of 4, as the existing note on 4-byte
            // alignment requires. For example, w = 637 gives wAligned = 640. The extra width is split on
            // both sides, so diffW = 3 / 2 = 1 and the window moves one pixel left to stay
            // centred. With odd padding the leftover pixel falls on the right.
            int wAligned = (w + 3) / 4 * 4;
            int h = picVideo.Height - 2;
            // Height is rounded up the same way; for example, h = 478 gives hAligned = 480 and
            // diffH = 1.
            int hAligned = (h + 3) / 4 * 4;
            int diffW = (wAligned - w) / 2;
            int diffH = (hAligned - h) / 2;

            // Offset worked example: picVideo at screen (110, 50), fsPlayer at (100, 40), diffW 1
            // and diffH 0 give the position (9, 10) with the aligned size.
            fsPlayer.SetVideoWindowOffset(locVideo.X - locPlayer.X - diffW, locVideo.Y - locPlayer.Y - diffH, wAligned, hAligned);
        }
        /// <summary>
        /// Loads the open project into the form. The order matters: player settings come first,
        /// then the slide rows, which must exist before quizzes, subtitles and notes are matched to
        /// rows by time. The themes come next, followed by default notes, zoom points, the wave
        /// view and finally slide 0. The distribution loops assume m_ListView item n matches m_List
        /// row n.
        /// </summary>
        private void InitProject()
        {
            // 設定播放路徑
            fsPlayer.SetFile(PowerCam.Global.ProjectFolder + "/" + "project.fsp");
            fsPlayer.LoadCursorFile(PowerCam.Global.ProjectFolder + "/" + "icons" + "/" + "cursor.gif");

            // 背景音樂
            fsPlayer.SetBGMFile(PowerCam.Global.ProjectFolder + "/" + "BGM.mp3", Convert.ToInt32(m_fsp1.SoundVolume), Convert.ToInt32(m_fsp1.SoundBitrate), Convert.ToInt32(m_fsp1.SoundRepeat));

            // Index type "UL" checks the box and hides index numbers in the list view; any other
            // value, including an empty one, shows them.
            if (m_fsp1.IndexType == "UL")
            {
                chkIndexType.Checked = true;
                m_ListView.SetShowIndex(false);
            }
            else
            {
                chkIndexType.Checked = false;
                m_ListView.SetShowIndex(true);
            }

            // Only the string "1" turns the real cursor on and clears the default-cursor box; any
            // other value picks the default cursor.
            if (m_fsp1.RealCursor == "1")
            {
                fsPlayer.RealCursor = 1;
                chkDefaultCursor.Checked = false;
            }
            else
            {
                fsPlayer.RealCursor = 0;
                chkDefaultCursor.Checked = true;
            }

            // The yellow cursor background and red click border follow the same "1" rule and are
            // mirrored into form fields.
            if (m_fsp1.CursorYellowBG == "1")
            {
                fsPlayer.CursorYellowBG = 1;
                m_bCursorYellowBG = true;
            }
            else
            {
                fsPlayer.CursorYellowBG = 0;
                m_bCursorYellowBG = false;
            }

            if (m_fsp1.CursorClickRedBorder == "1")
            {
                fsPlayer.CursorRedBorder = 1;
                m_bCursorClickRedBorder = true;
            }
            else
            {
                fsPlayer.CursorRedBorder = 0;
                m_bCursorClickRedBorder = false;
            }

            SetVideoWindowOffset();

            // 從檔案載入影片第一張投影片 
            picVideo.Image = FSUtility.LoadUnlockedBitmap(PowerCam.Global.ProjectFolder + "/" + m_fsp1.PhotoFile);

            // TopicSN is set to the current row count here and later reset to the index count once
            // loading ends.
            PowerCam.Global.TopicSN = m_List.Rows();
            // Redraw stays off while rows are appended and is turned back on near the end of this
            // method.
            m_List.Redraw = false;
            m_List.m_nDuration = m_fsp1.Duration;
            foreach (FspIndex rs in m_fsp1.IndexList)
            {
                m_List.Append(rs.Title, rs.Pos.ToString(), rs.RecDate, rs.Url, "");
            }
            m_List.Update();
            m_List.UpdateTotalSegInfo();
            UpdateTotalDuration();
            //解析測驗
            List<QuizInfo> allQuizList = new List<QuizInfo>();
            XmlElement rootQuiz = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/quiz");
            if (rootQuiz != null)
            {
                Helper.ParseXmlToQuiz(rootQuiz, m_fsp1.XmlDoc, allQuizList);
                // Each quiz goes to the first slide whose half-open range [begin, end) holds its
                // time, and a quiz outside every range is not placed. Example: with slides 0–5000
                // and 5000–9000, a quiz at 5000 goes to the second slide.
                foreach (QuizInfo qi in allQuizList)
                {
                    foreach (ListViewItem lvi in m_ListView.Items)
                    {
                        int nIndex = m_ListView.Items.IndexOf(lvi);
                        int beginTime = Convert.ToInt32(m_List.GetPos(nIndex));
                        int endTime = Convert.ToInt32(m_List.GetEnd(nIndex));

                        if (beginTime <= qi.m_nQuizTime && qi.m_nQuizTime < endTime)
                        {
                            ((PowerCam.EditorTag)(lvi.Tag)).listQuiz.Add(qi);
                            break;
                        }
                    }
                }
            }
            // Subtitles are placed by begin time with the same half-open rule. Parsing also loads
            // the shared subtitle font size, type and colours into EditNoteWnd's static fields.
            List<SubTitleInfo> allSubTitleList = new List<SubTitleInfo>();
            XmlElement rootSubTitle = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/subtitle");
            if (rootSubTitle != null)
            {
                Helper.ParseXmlToSubTitle(rootSubTitle, m_fsp1.XmlDoc, allSubTitleList, ref EditNoteWnd.m_nSubTitleFontSize, ref EditNoteWnd.m_SubTitleType, ref EditNoteWnd.m_clrFill, ref EditNoteWnd.m_clrBorder);
                foreach (SubTitleInfo qi in allSubTitleList)
                {
                    foreach (ListViewItem lvi in m_ListView.Items)
                    {
                        int nIndex = m_ListView.Items.IndexOf(lvi);
                        int beginTime = Convert.ToInt32(m_List.GetPos(nIndex));
                        int endTime = Convert.ToInt32(m_List.GetEnd(nIndex));

                        if (beginTime <= qi.m_nBeginTime && qi.m_nBeginTime < endTime)
                        {
                            ((PowerCam.EditorTag)(lvi.Tag)).listSubTitle.Add(qi);
                            break;
                        }
                    }
                }
                // Draw end times are recomputed for every slide only after all subtitles have been
                // placed.
                for (int i = 0; i < m_ListView.Items.Count; i++)
                    UpdateSlideSubTitleDrawEndTime(i);
            }
            // Keeps a copy of the subtitle style as loaded; with no subtitle element these are
            // simply the current static values.
            m_nOldSubTitleFontSize = EditNoteWnd.m_nSubTitleFontSize;
            m_OldSubTitleType = EditNoteWnd.m_SubTitleType;
            m_clrOldSubTitleFill = EditNoteWnd.m_clrFill;
            m_clrOldSubTitleBorder = EditNoteWnd.m_clrBorder;

            XmlElement root = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/note");
            if (root != null)
            {
                List<CNoteObject> listFsNote = new List<CNoteObject>();
                List<CNoteObject> liststNote = new List<CNoteObject>();
                List<CNoteObject> listSubTitle = new List<CNoteObject>();
                List<CNoteObject> listQuiz = new List<CNoteObject>();
                BaseEditWnd.ParseXmlToNote(root, m_fsp1.XmlDoc, listFsNote, liststNote, listSubTitle, listQuiz, "", PowerCam.Global.ProjectFolder + "/images", "", false);

                // A missing or unparsable canvas size leaves TryParse's 0, which is replaced by
                // the current canvas size so no rescaling happens. Only a real mismatch, such as a
                // stored width of 800 against a current 1024, rescales note and quiz positions.
                int nCanvasSourceWidth = 0;
                int nCanvasSourceHeight = 0;
                Int32.TryParse(root.GetAttribute("canvasWidth"), out nCanvasSourceWidth);
                Int32.TryParse(root.GetAttribute("canvasHeight"), out nCanvasSourceHeight);
                if (nCanvasSourceWidth == 0)
                    nCanvasSourceWidth = NoteEditUtility.nSlideCanvasWidth;
                if (nCanvasSourceHeight == 0)
                    nCanvasSourceHeight = NoteEditUtility.nSlideCanvasHeight;
                if (nCanvasSourceWidth != NoteEditUtility.nSlideCanvasWidth || nCanvasSourceHeight != NoteEditUtility.nSlideCanvasHeight)
                {
                    AdjustPosWhileResolutionChange(listFsNote, allQuizList, nCanvasSourceWidth, nCanvasSourceHeight, NoteEditUtility.nSlideCanvasWidth, NoteEditUtility.nSlideCanvasHeight);
                }

                // Notes are placed by start time with the same half-open [begin, end) rule used
                // for quizzes.
                foreach (CNoteObject note in listFsNote)
                {
                    foreach (ListViewItem lvi in m_ListView.Items)
                    {
                        int nIndex = m_ListView.Items.IndexOf(lvi);
                        int beginTime = Convert.ToInt32(m_List.GetPos(nIndex));
                        int endTime = Convert.ToInt32(m_List.GetEnd(nIndex));

                        if (beginTime <= note.m_nStartTime && note.m_nStartTime < endTime)
                        {
                            ((EditorTag)(lvi.Tag)).listNote.Add(note);
                            break;
                        }
                    }
                }
            }
            //“解析佈景套用"
            InitialApplyThemeListView();
            // themescfg holds the default theme ID and one item element per slide. The i-th item
            // is applied to row i by position, not by any stored key.
            XmlElement themes = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode("powercam/project/themescfg");
            if (themes != null)
            {
                //預設佈景
                if (themes.Attributes["DefaultThemeID"] != null)
                {
                    m_strDefaultThemeID = themes.Attributes["DefaultThemeID"].InnerText;
                    // The loaded default theme ID is also kept as the old value.
                    m_strOldDefaultThemeID = m_strDefaultThemeID;
                }

                // 套用佈景
                XmlNodeList itemNodes = themes.SelectNodes("item");
                for (int i = 0; i < itemNodes.Count; i++)
                {
                    XmlElement itemElement = (XmlElement)itemNodes[i];
                    // 取得頁面 theme
                    if (itemElement.Attributes["themeID"] != null)
                    {
                        m_List.SetThemeID(i, itemElement.Attributes["themeID"].InnerText, true);
                    }
                    // 取得teacher ChromaKey
                    NoteEditApi.ChromaKeyInfo[] chromaKeys = new NoteEditApi.ChromaKeyInfo[0];
                    int chromaKeyCount = 0;
                    BaseEditWnd.ParseChromaKeyInfo(itemElement, ref chromaKeys, ref chromaKeyCount);
                    m_List.SetTeacherChromaKey(i, chromaKeys, chromaKeyCount, true);

                    // 取得內容 ChromaKey
                    XmlElement fsitemElement = (XmlElement)itemElement.SelectSingleNode("fs");
                    if (fsitemElement != null)
                    {
                        chromaKeys = new NoteEditApi.ChromaKeyInfo[0];
                        chromaKeyCount = 0;
                        BaseEditWnd.ParseChromaKeyInfo(fsitemElement, ref chromaKeys, ref chromaKeyCount);
                        m_List.SetFsChromaKey(i, chromaKeys, chromaKeyCount, true);
                    }

                    List<CNoteObject> listFsNote2 = new List<CNoteObject>();
                    List<CNoteObject> liststNote2 = new List<CNoteObject>();
                    List<CNoteObject> listSubTitle2 = new List<CNoteObject>();
                    List<CNoteObject> listQuiz2 = new List<CNoteObject>();
                    // The slide's own theme notes are parsed from the item and stored for row i.
                    BaseEditWnd.ParseXmlToNote(itemElement, m_fsp1.XmlDoc, listFsNote2, liststNote2, listSubTitle2, listQuiz2, "", PowerCam.Global.ProjectFolder + "/images", "", false);
                    m_List.SetThemeNoteModified(i, listFsNote2);
                }
            }
            // These run only after both the theme list and the per-slide theme IDs have been set.
            CheckThemeExist();
            SetNoteBuffer();

            XmlElement defaultNote = (XmlElement)m_fsp1.XmlDoc.SelectSingleNode(
                "powercam/project/CNoteObjectDefault");
            if (defaultNote != null)
            {
                List<CNoteObject> listDefaultNote = new List<CNoteObject>();
                // The same list is passed for all four categories, so every parsed note lands in
                // it, and each one sets the default values for its kind.
                BaseEditWnd.ParseXmlToNote(defaultNote, m_fsp1.XmlDoc, listDefaultNote, listDefaultNote, listDefaultNote, listDefaultNote, "", "", "", false);
                foreach (CNoteObject note2 in listDefaultNote)
                    NoteEditUtility.VideoDefaultNote.SetDefaultValue(note2);
            }

            // The zoom list is rebuilt with a new ZoomPosInfo made from each stored entry, then
            // exported to the player as XML.
            m_List.m_listZoomPosInfo.Clear();
            foreach (ZoomPosInfo zoomPosInfo in m_fsp1.ZoomList)
            {
                m_List.m_listZoomPosInfo.Add(new ZoomPosInfo(zoomPosInfo));
            }
            fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());

            m_List.Redraw = true;
            // The next added index is then named "index N+1", where N is the number of loaded
            // index entries.
            PowerCam.Global.TopicSN = m_fsp1.IndexList.Count;
            m_List.SelectedRow = 0;
            // m_bInit marks that loading has finished.
            m_bInit = true;

            // Open Project Successfully
            m_pWaveDraw = new CFsWaveDraw(PowerCam.Global.ProjectFolder + "/" + "project.fsp", ProgCtrl.Handle);
            ProgCtrl.SetWaveDraw(m_pWaveDraw);

            CNoteFsGrid.m_pIFramePainter = this;
            CNoteTeacherGrid.m_pIFramePainter = this;
            LoadSlide(0);
            SetToolbar();
        }

        /// <summary>
        /// Deletes the selected slides through RemoveRow("delete"), reloads the now-selected row
        /// and recomputes the total duration.
        /// </summary>
        private void ToolbarDelete_Click(object sender, System.EventArgs e)
        {   // 取消索引
            // Editing is ignored while seeking or while the player is busy.
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting)
                return;
            if (m_bWriteLog)
            {
                // The log lists the selected indices separated by commas, for example "1, 3".
                string sIndices = "";
                foreach (int i in m_ListView.SelectedIndices)
                {
                    if (sIndices != "")
                        sIndices += ", ";
                    sIndices += i.ToString();
                }
                WriteLog("ToolbarDelete_Click\tselected slide: " + sIndices);
            }

            // 停止,回到背景
            ExecStop(false);

            // 刪除索引
            RemoveRow("delete");
            // The selected row may have changed during removal, so it is read again before
            // loading.
            LoadSlide(m_List.SelectedRow);
            SetToolbar();

            // 重計平均投影片秒數
            UpdateTotalDuration();
        }

        /// <summary>
        /// Splits the current slide at the player position into two slides. Notes, quizzes and
        /// subtitles are divided at the cut, and a zoom point is added there when zoom is set.
        /// </summary>
        private void ToolbarAddIndex_Click(object sender, System.EventArgs e)
        {   // 新增索引
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting)
                return;
            // 停止,回到背景
            ExecStop(false);

            int curPos = fsPlayer.GetPos();
            // Truncates to a multiple of 100 before converting to a source position; for example,
            // 12345 becomes 12300.
            curPos -= curPos % 100;
            curPos = m_List.FsPosToSrcPos(curPos, false);

            int curRow = m_List.m_nCurrIndex;
            // A cut at or outside the current slide's bounds is refused, since it would make an
            // empty slide. Example: with a slide spanning 10000–20000, a cut at 10000 is refused
            // and one at 15000 is accepted.
            if (curPos <= Convert.ToInt32(m_List.GetPos(curRow)) || curPos >= Convert.ToInt32(m_List.GetEnd(curRow)))
            {
                MessageBox.Show(Lang.GetResource(this.Name, "msgAddIndexExist", ""));
                return;
            }


            if (m_bWriteLog)
            {
                // The log recomputes the truncated player position and reports it with the
                // matching position inside the slide.
                int iFsPos = fsPlayer.GetPos();
                iFsPos -= iFsPos % 100;
                int iSlidePos = m_List.FsPosToSlidePos(m_List.m_nCurrIndex, iFsPos);
                WriteLog("ToolbarAddIndex_Click\tFsPos "
                    + iFsPos + ", slide " + m_List.m_nCurrIndex.ToString() + ", slide pos " + iSlidePos.ToString());
            }

            // Raising TopicSN gives the new row the title "index N".
            ++PowerCam.Global.TopicSN;
            List<CNoteObject> beforeNotes = new List<CNoteObject>();
            List<CNoteObject> afterNotes = new List<CNoteObject>();
            List<CNoteObject> myNotes = m_List.GetNote(curRow);
            // Each Split call fills before and after lists around curPos. Its result decides
            // whether curRow's own list is replaced further down.
            bool bSplitNote = SplitNote(myNotes, curPos, beforeNotes, afterNotes);

            // 分割縮放區間
            bool bSplitZoom = !EditNoteWnd.IsNoZoom();

            // 分割測驗
            List<QuizInfo> beforeQuiz = new List<QuizInfo>();
            List<QuizInfo> afterQuiz = new List<QuizInfo>();
            List<QuizInfo> myQuiz = m_List.GetQuiz(curRow);
            bool bSplitQuiz = SplitQuiz(myQuiz, curPos, beforeQuiz, afterQuiz);

            // 分割字幕
            List<SubTitleInfo> beforeSubTitle = new List<SubTitleInfo>();
            List<SubTitleInfo> afterSubTitle = new List<SubTitleInfo>();
            List<SubTitleInfo> mysubTitle = m_List.GetSubTitle(curRow);
            bool bSplitSubTitle = SplitSubTitle(mysubTitle, curPos, beforeSubTitle, afterSubTitle);

            string sTopicID = "index " + PowerCam.Global.TopicSN;
            // The new row starts at the cut, ends at the old row's end, inherits its theme ID and
            // receives the after lists.
            m_List.Insert(curRow + 1, sTopicID, curPos.ToString(), DateTime.Now.ToString("yyyy/M/d HH:mm:ss"),
                "", m_List.GetEnd(curRow), afterNotes, afterQuiz, afterSubTitle, m_List.GetThemeID(curRow), null, true);
            // curRow keeps only the items before the cut, and is replaced only when SplitNote
            // reported a split.
            if (bSplitNote)
            {   // 設備註
                m_List.SetGroup();
                m_List.CheckInNote(curRow, -1);
                m_List.SetNote(curRow, beforeNotes);
            }

            if (bSplitZoom)
            {   // 設定縮放區間
                m_List.SetGroup();
                m_List.CheckInZoom(-1);
                // A new zoom point uses the current zoom rectangle at the cut. The list is then
                // re-sorted by time, which the backward search in ToolbarRemoveIndex_Click relies
                // on.
                ZoomPosInfo newZoomPosInfo = new ZoomPosInfo();
                newZoomPosInfo.nTime = curPos;
                newZoomPosInfo.rcZoomPos = EditNoteWnd.ZoomRectangle;
                m_List.m_listZoomPosInfo.Add(newZoomPosInfo);
                m_List.m_listZoomPosInfo.Sort((x, y) => x.nTime.CompareTo(y.nTime));
            }

            if (bSplitQuiz)
            {   // 設測驗
                m_List.SetGroup();
                m_List.CheckInQuiz(curRow, -1);
                m_List.SetQuiz(curRow, beforeQuiz);
            }

            if (bSplitSubTitle)
            {   // 設字幕
                m_List.SetGroup();
                m_List.CheckInSubTitle(curRow, -1);
                // 分段字幕
                m_List.SetSubTitle(curRow, beforeSubTitle);
                UpdateSlideSubTitleDrawEndTime(curRow);
            }
            // The player's zoom buffer is rebuilt whenever any zoom point exists, whether or not
            // this split added one.
            if (m_List.m_listZoomPosInfo.Count > 0)
            {
                // 播放設定某區間，先停止播放
                fsPlayer.Stop();
                fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());
            }
            m_List.SelectedRow = curRow + 1;
            LoadSlide(m_List.SelectedRow);
            SetToolbar();
            // 因分割模式會去讀取 CNote.CurrentMoment，但是新增索引當下 CNote.CurrentMoment仍停留在前一頁，
            // 多增加此段程式碼，以自動觸發頁面切換事件
            ToolbarEdit.PerformClick();
        }

        /// <summary>
        /// Removes the break at the start of the current slide through RemoveRow("remove"). Zoom
        /// points are then adjusted at that boundary when the preceding slide holds any.
        /// </summary>
        private void ToolbarRemoveIndex_Click(object sender, EventArgs e)
        {   //移除分頁
            if (m_bSeeking || fsPlayer.PlayState == FsPlayStateExecuting)
                return;

            // 停止,回到背景
            ExecStop(false);
            // 移除索引
            int iFsPosition = Convert.ToInt32(m_List.GetPos(m_List.m_nCurrIndex));

            // 刪除縮放區間
            bool bHaveZoom = HasZoomInSlide(m_List.m_nCurrIndex - 1);

            if (m_bWriteLog)
            {
                string sIndices = "";
                foreach (int i in m_ListView.SelectedIndices)
                {
                    if (sIndices != "")
                        sIndices += ", ";
                    sIndices += i.ToString();
                }
                WriteLog("ToolbarRemoveIndex_Click\tselected slide: " + sIndices);
            }

            // 刪除索引
            RemoveRow("remove");

            //  移除縮放區間
            if (m_List.m_listZoomPosInfo.Count > 0)
            {
                // beforeZoomPos is the latest zoom point earlier than the boundary, or a default
                // ZoomPosInfo when none exists. If no point sits at the boundary and the earlier
                // rectangle is not the full source frame, a full-frame point is added there. If a
                // point sits there with the same rectangle as the earlier one, it is removed.
                if (bHaveZoom)
                {
                    int nToolOutputOffsetX, nToolOutputOffsetY, nToolWidthOutput, nToolHeightOutput,
                            nToolWidthSource, nToolHeightSource;
                    // 取得當前視窗設定之影片輸入輸出區域
                    fsPlayer.GetFsSrcPosition(iFsPosition, out nToolOutputOffsetX, out nToolOutputOffsetY, out nToolWidthOutput,
                         out nToolHeightOutput, out nToolWidthSource, out nToolHeightSource);

                    ZoomPosInfo beforeZoomPos = new ZoomPosInfo();
                    // Searching backward in the time-sorted list finds the last point before the
                    // boundary first.
                    for (int nZoomIndex = m_List.m_listZoomPosInfo.Count - 1; nZoomIndex >= 0; nZoomIndex--)
                    {
                        if (m_List.m_listZoomPosInfo[nZoomIndex].nTime < iFsPosition)
                        {
                            beforeZoomPos = m_List.m_listZoomPosInfo[nZoomIndex];
                            break;
                        }
                    }

                    ZoomPosInfo currentZoomPos = null;
                    if (!HasSetZoomPos(iFsPosition, out currentZoomPos))
                    {
                        if (beforeZoomPos.rcZoomPos != new Rectangle(0, 0, nToolWidthSource, nToolHeightSource))
                        {
                            m_List.SetGroup();
                            m_List.CheckInZoom(-1);
                            ZoomPosInfo newZoomPosInfo = new ZoomPosInfo();
                            newZoomPosInfo.nTime = iFsPosition;
                            newZoomPosInfo.rcZoomPos.Width = nToolWidthSource;
                            newZoomPosInfo.rcZoomPos.Height = nToolHeightSource;
                            m_List.m_listZoomPosInfo.Add(newZoomPosInfo);
                            m_List.m_listZoomPosInfo.Sort((x, y) => x.nTime.CompareTo(y.nTime));
                        }
                    }
                    else
                    {
                        if (beforeZoomPos.rcZoomPos == currentZoomPos.rcZoomPos)
                        {
                            m_List.SetGroup();
                            m_List.CheckInZoom(-1);
                            m_List.m_listZoomPosInfo.Remove(currentZoomPos);
                        }
                    }
                }
                // Playback is stopped and the zoom buffer reloaded whenever zoom points exist,
                // even if none changed.
                fsPlayer.Stop();
                fsPlayer.SetZoomBuffer(ExportZoomPosXmlBuff());
            }
            LoadSlide(m_List.SelectedRow);
            SetToolbar();
        }
        /// <summary>
        /// Returns true when any zoom point lies in the half-open range [begin, end) of slide
        /// nIndex. For example, a point at 5000 counts for a slide spanning 0–5000 only if that
        /// slide ends after 5000.
        /// </summary>
        private Boolean HasZoomInSlide(int nIndex)
        {
            int iBeginTime = Convert.ToInt32(m_List.GetPos(nIndex));
            int iEndTime = Convert.ToInt32(m_List.GetEnd(nIndex));

            foreach (ZoomPosInfo zoomPosInfo in m_List.m_listZoomPosInfo)
            {
                if (iBeginTime <= zoomPosInfo.nTime && zoomPosInfo.nTime < iEndTime)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the first zoom point whose time equals nCurTime exactly and returns it through
        /// posResult; when none matches, posResult is null and the result is false.
        /// </summary>
        private Boolean HasSetZoomPos(int nCurTime, out ZoomPosInfo posResult)
        {
            foreach (ZoomPosInfo zoomPosInfo in m_List.m_listZoomPosInfo)
            {
                if (nCurTime == zoomPosInfo.nTime)
                {
                    posResult = zoomPosInfo;
                    return true;
                }
            }
            posResult = null;
            return false;
        }
    }
}
