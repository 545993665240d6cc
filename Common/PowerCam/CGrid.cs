using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NoteEditEngine;
using NoteEditEngine.Notes;

namespace PowerCam
{
    /// <summary>
    /// The slide (index) list of the editors, shown in the bound m_ListView: one row per slide,
    /// each ListViewItem holding the title as its text and an EditorTag with the rest.
    ///
    /// Two time axes are used, both in ms:
    /// - source ("src") positions: places in the project's media. A row's pos/end, notes,
    ///   quizzes, subtitles, zoom points and trim markers are all source positions. A row
    ///   without recording (a web page, URL set) has pos -1 and takes no time.
    /// - player ("fs") positions: places on the timeline the player plays. It is the rows in list
    ///   order, each row contributing its source span minus the removed (trimmed) spans, laid end
    ///   to end from 0. A slide position is an fs position counted from the slide's start.
    ///
    /// Undo: every change is recorded before it is made, either by the method that makes it
    /// (Insert, Delete, Move, RemoveSeg, SetTitle...) or by a CheckIn call of the caller that is
    /// about to edit a list in place. Each record starts a new undo step, unless SetGroup was
    /// called just before it: then it joins the step recorded last, so that one Undo reverts
    /// the whole edit.
    /// </summary>
    public class CGrid
    {
        // Columns of the list view: title, length, pos, end, type (URL), recording date.
        private const int COL_LEN = 1;
        private const int COL_POS = 2;
        private const int COL_END = 3;
        private const int COL_URL = 4;
        private const int COL_DATE = 5;
        private const int COL_COUNT = 6;

        private const int STEP_GRID = 0;
        private const int STEP_NOTE = 1;
        private const int STEP_QUIZ = 2;
        private const int STEP_SUBTITLE = 3;
        private const int STEP_THEMENOTE = 4;
        private const int STEP_ZOOM = 5;

        public CustomListView m_ListView;
        public List<ZoomPosInfo> m_listZoomPosInfo = new List<ZoomPosInfo>();
        /// <summary>The row loaded in the editor.</summary>
        public int m_nCurrIndex = 0;
        /// <summary>Length of the project's media (the source axis).</summary>
        public int m_nDuration = 0;
        /// <summary>
        /// After Undo/Redo: the player position recorded with the reverted change, -1 if none.
        /// </summary>
        public int m_nFsPos = -1;
        public CRemoveSegList m_RemoveSegment = new CRemoveSegList();

        private bool m_bRedraw = true;
        private bool m_bGroup = false;
        private List<List<UndoStep>> m_listUndo = new List<List<UndoStep>>();
        private List<List<UndoStep>> m_listRedo = new List<List<UndoStep>>();

        // The play list: the kept pieces of all rows in list order (see UpdateTotalSegInfo).
        private List<FS_FrameSegment> m_listTotalSeg = new List<FS_FrameSegment>();
        private List<int> m_listSegRow = new List<int>();
        private List<int> m_listRowFsPos = new List<int>();
        private List<int> m_listRowLen = new List<int>();
        private int m_nTotalDuration = 0;

        /// <summary>
        /// One recorded change: the state it replaced. Undoing or redoing it swaps that state with
        /// the current one, so the step then holds the state to go back to.
        /// </summary>
        private class UndoStep
        {
            public int m_nKind;
            public int m_nRow;
            public int m_nFsPos = -1;
            public GridState m_Grid;
            public IList m_listItems;
        }

        private class RowState
        {
            public EditorTag m_Tag;
            public string m_strTitle;
            public int m_nPos;
            public int m_nEnd;
            public string m_strUrl;
            public string m_strDate;
            public string m_strThemeID;
            public NoteEditApi.ChromaKeyInfo[] m_arrayTeacherChromaKey;
            public int m_nTeacherChromaKeyType;
            public NoteEditApi.ChromaKeyInfo[] m_arrayFsChromaKey;
            public int m_nFsChromaKeyType;
        }

        private class GridState
        {
            public List<RowState> m_listRow = new List<RowState>();
            public CRemoveSegList m_RemoveSegment;
            public int m_nCurrIndex;
        }

        #region rows
        public int Rows()
        {
            return m_ListView.Items.Count;
        }

        public string GetTitle(int nRow)
        {
            return m_ListView.Items[nRow].Text;
        }

        public string GetPos(int nRow)
        {
            return Tag(nRow).m_nPos.ToString();
        }

        public string GetEnd(int nRow)
        {
            return Tag(nRow).m_nEnd.ToString();
        }

        /// <summary>
        /// The source length of the row (end - pos); 0 for a row without recording.
        /// </summary>
        public string GetLen(int nRow)
        {
            EditorTag tag = Tag(nRow);
            return (tag.m_nPos < 0 ? 0 : tag.m_nEnd - tag.m_nPos).ToString();
        }

        public string GetDate(int nRow)
        {
            return Tag(nRow).m_strDate;
        }

        public string GetUrl(int nRow)
        {
            return Tag(nRow).m_strUrl;
        }

        /// <summary>
        /// The row as a project index entry.
        /// </summary>
        public FspIndex item(int nRow)
        {
            FspIndex index = new FspIndex();
            index.Title = GetTitle(nRow);
            index.Pos = Tag(nRow).m_nPos;
            index.PosEnd = GetEnd(nRow);
            index.RecDate = GetDate(nRow);
            index.Url = GetUrl(nRow);
            return index;
        }

        public List<CNoteObject> GetNote(int nRow)
        {
            return Tag(nRow).listNote;
        }

        public List<QuizInfo> GetQuiz(int nRow)
        {
            return Tag(nRow).listQuiz;
        }

        public List<SubTitleInfo> GetSubTitle(int nRow)
        {
            return Tag(nRow).listSubTitle;
        }

        public List<CNoteObject> GetThemeNoteModified(int nRow)
        {
            return Tag(nRow).listThemeNoteModified;
        }

        /// <summary>
        /// The slide's theme; null or empty when it follows the project's default theme.
        /// </summary>
        public string GetThemeID(int nRow)
        {
            return Tag(nRow).m_strThemeID;
        }

        public NoteEditApi.ChromaKeyInfo[] GetTeacherChromaKey(int nRow, ref int nColorSpaceType)
        {
            EditorTag tag = Tag(nRow);
            nColorSpaceType = tag.m_nTeacherChromaKeyType;
            return tag.m_arrayTeacherChromaKey;
        }

        public NoteEditApi.ChromaKeyInfo[] GetFsChromaKey(int nRow, ref int nColorSpaceType)
        {
            EditorTag tag = Tag(nRow);
            nColorSpaceType = tag.m_nFsChromaKeyType;
            return tag.m_arrayFsChromaKey;
        }

        // The Set* methods of the per-row lists replace the contents of the row's own list, which
        // the editor may be holding; the caller checks the old contents in first.
        public void SetNote(int nRow, List<CNoteObject> listNote)
        {
            ReplaceItems(Tag(nRow).listNote, listNote);
        }

        public void SetQuiz(int nRow, List<QuizInfo> listQuiz)
        {
            ReplaceItems(Tag(nRow).listQuiz, listQuiz);
        }

        public void SetSubTitle(int nRow, List<SubTitleInfo> listSubTitle)
        {
            ReplaceItems(Tag(nRow).listSubTitle, listSubTitle);
        }

        public void SetThemeNoteModified(int nRow, List<CNoteObject> listNote)
        {
            ReplaceItems(Tag(nRow).listThemeNoteModified, listNote);
        }

        /// <summary>
        /// Renames the row; bNoUndo skips the undo record (used while loading).
        /// </summary>
        public void SetTitle(int nRow, string strTitle, bool bNoUndo)
        {
            if (GetTitle(nRow) == strTitle)
            {
                m_bGroup = false;
                return;
            }
            if (!bNoUndo)
                RecordGrid(nRow);
            ListViewItem lvi = m_ListView.Items[nRow];
            lvi.Text = strTitle;
            lvi.ToolTipText = strTitle;
        }

        /// <summary>
        /// Sets the slide's theme (null: the default theme); bNoUndo skips the undo record.
        /// </summary>
        public void SetThemeID(int nRow, string strThemeID, bool bNoUndo)
        {
            if (Tag(nRow).m_strThemeID == strThemeID)
            {
                m_bGroup = false;
                return;
            }
            if (!bNoUndo)
                RecordGrid(nRow);
            Tag(nRow).m_strThemeID = strThemeID;
        }

        public void SetTeacherChromaKey(int nRow, NoteEditApi.ChromaKeyInfo[] arrayChromaKey, int nColorSpaceType, bool bNoUndo)
        {
            if (!bNoUndo)
                RecordGrid(nRow);
            EditorTag tag = Tag(nRow);
            tag.m_arrayTeacherChromaKey = CopyChromaKey(arrayChromaKey);
            tag.m_nTeacherChromaKeyType = nColorSpaceType;
        }

        public void SetFsChromaKey(int nRow, NoteEditApi.ChromaKeyInfo[] arrayChromaKey, int nColorSpaceType, bool bNoUndo)
        {
            if (!bNoUndo)
                RecordGrid(nRow);
            EditorTag tag = Tag(nRow);
            tag.m_arrayFsChromaKey = CopyChromaKey(arrayChromaKey);
            tag.m_nFsChromaKeyType = nColorSpaceType;
        }

        /// <summary>
        /// Adds a row at the end while a project is loaded (no undo). An empty strEnd leaves the
        /// end to Update, which lets the slide run to the next slide's start.
        /// </summary>
        public void Append(string strTitle, string strPos, string strDate, string strUrl, string strEnd)
        {
            EditorTag tag = NewTag(strPos, strDate, strUrl, strEnd);
            AddItem(m_ListView.Items.Count, strTitle, tag);
        }

        /// <summary>
        /// Computes the ends left open by Append (or Insert/Import), refreshes every row and the
        /// play list. A
        /// slide without an end runs to the next slide start in the media, or to m_nDuration.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < Rows(); i++)
            {
                EditorTag tag = Tag(i);
                if (!tag.m_bEndPending)
                    continue;
                tag.m_bEndPending = false;
                if (tag.m_nPos < 0)
                {
                    tag.m_nEnd = tag.m_nPos;
                    continue;
                }
                int nEnd = m_nDuration;
                for (int j = 0; j < Rows(); j++)
                {
                    int nPos = Tag(j).m_nPos;
                    if (nPos > tag.m_nPos && nPos < nEnd)
                        nEnd = nPos;
                }
                tag.m_nEnd = Math.Max(nEnd, tag.m_nPos);
            }
            UpdateTotalSegInfo();
        }

        /// <summary>
        /// Inserts a slide at nRow. With bSplit the new slide is cut off the slide that holds its
        /// start: that slide now ends where the new one begins, and the new one inherits its
        /// chroma keys. Null lists give the new slide empty ones.
        /// </summary>
        public void Insert(int nRow, string strTitle, string strPos, string strDate, string strUrl, string strEnd,
            List<CNoteObject> listNote, List<QuizInfo> listQuiz, List<SubTitleInfo> listSubTitle,
            string strThemeID, List<CNoteObject> listThemeNoteModified, bool bSplit)
        {
            RecordGrid(nRow);
            EditorTag tag = NewTag(strPos, strDate, strUrl, strEnd);
            FillTag(tag, listNote, listQuiz, listSubTitle, strThemeID, listThemeNoteModified);
            if (bSplit && tag.m_nPos >= 0)
            {
                for (int i = 0; i < Rows(); i++)
                {
                    EditorTag split = Tag(i);
                    if (split.m_nPos >= 0 && split.m_nPos < tag.m_nPos && tag.m_nPos < split.m_nEnd)
                    {
                        split.m_nEnd = tag.m_nPos;
                        tag.m_arrayTeacherChromaKey = CopyChromaKey(split.m_arrayTeacherChromaKey);
                        tag.m_nTeacherChromaKeyType = split.m_nTeacherChromaKeyType;
                        tag.m_arrayFsChromaKey = CopyChromaKey(split.m_arrayFsChromaKey);
                        tag.m_nFsChromaKeyType = split.m_nFsChromaKeyType;
                        break;
                    }
                }
            }
            if (nRow <= m_nCurrIndex)
                m_nCurrIndex++;
            AddItem(nRow, strTitle, tag);
            Update();
        }

        /// <summary>
        /// Inserts an imported slide (new media placed after the project's) at nRow and selects
        /// it, so that a series of imports below the selection keeps its order.
        /// </summary>
        public void Import(int nRow, string strTitle, string strPos, string strDate, string strUrl, string strEnd,
            List<CNoteObject> listNote, List<QuizInfo> listQuiz, List<SubTitleInfo> listSubTitle,
            string strThemeID, List<CNoteObject> listThemeNoteModified)
        {
            RecordGrid(nRow);
            EditorTag tag = NewTag(strPos, strDate, strUrl, strEnd);
            FillTag(tag, listNote, listQuiz, listSubTitle, strThemeID, listThemeNoteModified);
            AddItem(nRow, strTitle, tag);
            Update();
            SelectedRow = nRow;
        }

        /// <summary>
        /// Drops the slide and its time from the timeline.
        /// </summary>
        public void Delete(int nRow)
        {
            RecordGrid(nRow);
            RemoveItem(nRow);
            UpdateTotalSegInfo();
        }

        /// <summary>
        /// With "remove", merges the slide into the previous recorded slide, which then runs on to
        /// this slide's end (they must meet in the media). Otherwise the slide is deleted.
        /// </summary>
        public void Remove(int nRow, string strOp)
        {
            RecordGrid(nRow);
            EditorTag tag = Tag(nRow);
            if (strOp == "remove" && IsFsRow(nRow))
            {
                int nPrev = GetPrevFs(nRow);
                if (nPrev >= 0 && Tag(nPrev).m_nEnd == tag.m_nPos)
                    Tag(nPrev).m_nEnd = tag.m_nEnd;
            }
            RemoveItem(nRow);
            UpdateTotalSegInfo();
        }

        /// <summary>
        /// Moves the row so that it comes before the row that was at nInsertBefore (Rows(): to
        /// the end). The current slide and the selection move with their rows.
        /// </summary>
        public void Move(int nRow, int nInsertBefore)
        {
            int nTo = (nInsertBefore > nRow) ? nInsertBefore - 1 : nInsertBefore;
            MoveRow(nRow, nTo);
        }

        public void MoveUp(int nRow)
        {
            MoveRow(nRow, nRow - 1);
        }

        public void MoveDown(int nRow)
        {
            MoveRow(nRow, nRow + 1);
        }

        /// <summary>
        /// Trims the source span [nBegin, nEnd) out of the timeline.
        /// </summary>
        public void RemoveSeg(int nBegin, int nEnd)
        {
            if (nEnd <= nBegin)
            {
                m_bGroup = false;
                return;
            }
            RecordGrid(m_nCurrIndex);
            m_RemoveSegment.Add(nBegin, nEnd);
            UpdateTotalSegInfo();
        }

        /// <summary>
        /// After a save has cut the media to the play list: every recorded slide takes its place
        /// on the player's timeline as its new source span, and the trims are gone.
        /// </summary>
        public void UpdatePos()
        {
            UpdateTotalSegInfo();
            for (int i = 0; i < Rows(); i++)
            {
                if (!IsFsRow(i))
                    continue;
                EditorTag tag = Tag(i);
                tag.m_nPos = m_listRowFsPos[i];
                tag.m_nEnd = m_listRowFsPos[i] + m_listRowLen[i];
            }
            m_nDuration = m_nTotalDuration;
            m_RemoveSegment.Clear();
            UpdateTotalSegInfo();
        }
        #endregion

        #region selection and view
        /// <summary>
        /// The first selected row (m_nCurrIndex when none is selected). Setting it makes that row
        /// the only selected one and the current slide.
        /// </summary>
        public int SelectedRow
        {
            get
            {
                int nRow = -1;
                foreach (int i in m_ListView.SelectedIndices)
                {
                    if (nRow < 0 || i < nRow)
                        nRow = i;
                }
                return nRow >= 0 ? nRow : m_nCurrIndex;
            }
            set
            {
                if (Rows() == 0)
                    return;
                int nRow = Math.Max(0, Math.Min(Rows() - 1, value));
                m_nCurrIndex = nRow;
                SelectOnly(nRow);
            }
        }

        public bool Selected(int nRow)
        {
            return m_ListView.Items[nRow].Selected;
        }

        /// <summary>
        /// False holds back the painting of the list during a batch of changes; true paints it
        /// again.
        /// </summary>
        public bool Redraw
        {
            get { return m_bRedraw; }
            set
            {
                if (m_bRedraw == value)
                    return;
                m_bRedraw = value;
                if (value)
                    m_ListView.EndUpdate();
                else
                    m_ListView.BeginUpdate();
            }
        }

        /// <summary>
        /// Gives the list the keyboard focus on the current slide.
        /// </summary>
        public void SetFocus()
        {
            m_ListView.Focus();
            if (m_nCurrIndex >= 0 && m_nCurrIndex < Rows())
            {
                m_ListView.FocusedItem = m_ListView.Items[m_nCurrIndex];
                m_ListView.Items[m_nCurrIndex].EnsureVisible();
            }
        }
        #endregion

        #region timeline
        /// <summary>
        /// Rebuilds the play list from the rows and the trims, and the lengths shown in the list.
        /// Each recorded row gives its kept pieces, in list order, laid end to end from 0.
        /// </summary>
        public void UpdateTotalSegInfo()
        {
            m_listTotalSeg.Clear();
            m_listSegRow.Clear();
            m_listRowFsPos.Clear();
            m_listRowLen.Clear();
            int nFsPos = 0;
            for (int i = 0; i < Rows(); i++)
            {
                m_listRowFsPos.Add(nFsPos);
                if (IsFsRow(i))
                {
                    List<bool> listKeep = new List<bool>();
                    List<int> listPos = new List<int>();
                    GenerateSegInfo(i, listKeep, listPos);
                    bool bFirst = true;
                    for (int k = 0; k < listKeep.Count; k++)
                    {
                        int nLen = listPos[k + 1] - listPos[k];
                        if (!listKeep[k] || nLen <= 0)
                            continue;
                        FS_FrameSegment seg = new FS_FrameSegment();
                        seg.pos = (uint)nFsPos;
                        seg.posEnd = (uint)(nFsPos + nLen);
                        seg.srcPos = (uint)listPos[k];
                        seg.srcPosEnd = (uint)listPos[k + 1];
                        seg.isBeginOfSlide = bFirst ? 1 : 0;
                        bFirst = false;
                        m_listTotalSeg.Add(seg);
                        m_listSegRow.Add(i);
                        nFsPos += nLen;
                    }
                }
                m_listRowLen.Add(nFsPos - m_listRowFsPos[i]);
            }
            m_nTotalDuration = nFsPos;
            for (int i = 0; i < Rows(); i++)
                RefreshItem(i);
        }

        /// <summary>
        /// The runs of a recorded slide: listPos gets the source bounds from the slide's start to
        /// its end (one more entry than listKeep), listKeep whether each run is kept (true) or
        /// trimmed away (false). A row without recording gives no runs.
        /// </summary>
        public void GenerateSegInfo(int nRow, List<bool> listKeep, List<int> listPos)
        {
            listKeep.Clear();
            listPos.Clear();
            if (!IsFsRow(nRow))
                return;
            EditorTag tag = Tag(nRow);
            m_RemoveSegment.GetRuns(tag.m_nPos, tag.m_nEnd, listKeep, listPos);
        }

        /// <summary>
        /// The play list as the raw FS_FrameSegment array the player takes.
        /// </summary>
        public byte[] PrepareFrameSegmentInfo()
        {
            int nSize = Marshal.SizeOf(typeof(FS_FrameSegment));
            byte[] bytes = new byte[nSize * m_listTotalSeg.Count];
            for (int i = 0; i < m_listTotalSeg.Count; i++)
            {
                byte[] seg = m_listTotalSeg[i].getBytes();
                Array.Copy(seg, 0, bytes, i * nSize, nSize);
            }
            return bytes;
        }

        /// <summary>
        /// The length of the player's timeline: every recorded slide minus its trims.
        /// </summary>
        public int GetTotalDuration()
        {
            return m_nTotalDuration;
        }

        /// <summary>
        /// The slide's length on the player's timeline (its source length minus its trims).
        /// </summary>
        public int GetRemoveSegLen(int nRow)
        {
            if (nRow < 0 || nRow >= m_listRowLen.Count)
                return 0;
            return m_listRowLen[nRow];
        }

        public int FsPosToSlidePos(int nRow, int nFsPos)
        {
            return nFsPos - RowFsPos(nRow);
        }

        public int SliderPosToFsPos(int nRow, int nSliderPos)
        {
            return RowFsPos(nRow) + nSliderPos;
        }

        /// <summary>
        /// The source position played at nFsPos. Where two pieces meet, bEnd takes the end of the
        /// earlier piece instead of the start of the later one. Past the end of the timeline it
        /// is the end of the last piece; -1 when there is nothing to play or nFsPos is negative.
        /// </summary>
        public int FsPosToSrcPos(int nFsPos, bool bEnd)
        {
            if (m_listTotalSeg.Count == 0 || nFsPos < 0)
                return -1;
            foreach (FS_FrameSegment seg in m_listTotalSeg)
            {
                if (InSpan(nFsPos, (int)seg.pos, (int)seg.posEnd, bEnd))
                    return (int)seg.srcPos + nFsPos - (int)seg.pos;
            }
            if (nFsPos >= m_nTotalDuration)
                return (int)m_listTotalSeg[m_listTotalSeg.Count - 1].srcPosEnd;
            return (int)m_listTotalSeg[0].srcPos;
        }

        /// <summary>
        /// The player position of the source position nSrcPos. Where two pieces meet, bEnd takes
        /// the end of the earlier piece. A position inside a trimmed span maps to the point where
        /// the span was cut out; one outside every slide gives -1.
        /// </summary>
        public int SrcPosToFsPos(int nSrcPos, bool bEnd)
        {
            foreach (FS_FrameSegment seg in m_listTotalSeg)
            {
                if (InSpan(nSrcPos, (int)seg.srcPos, (int)seg.srcPosEnd, bEnd))
                    return (int)seg.pos + nSrcPos - (int)seg.srcPos;
            }
            for (int i = 0; i < Rows(); i++)
            {
                EditorTag tag = Tag(i);
                if (!IsFsRow(i) || nSrcPos < tag.m_nPos || nSrcPos > tag.m_nEnd)
                    continue;
                // The first kept piece of the slide after the position, else the slide's end.
                for (int k = 0; k < m_listTotalSeg.Count; k++)
                {
                    if (m_listSegRow[k] == i && m_listTotalSeg[k].srcPos >= nSrcPos)
                        return (int)m_listTotalSeg[k].pos;
                }
                return m_listRowFsPos[i] + m_listRowLen[i];
            }
            return -1;
        }

        /// <summary>
        /// The recorded slide playing at nFsPos; the last one past the end of the timeline.
        /// </summary>
        public int GetIndexByFsPos(int nFsPos)
        {
            int nFirst = -1;
            int nLast = -1;
            for (int i = 0; i < m_listRowLen.Count; i++)
            {
                if (m_listRowLen[i] <= 0)
                    continue;
                if (nFirst < 0)
                    nFirst = i;
                nLast = i;
                if (m_listRowFsPos[i] <= nFsPos && nFsPos < m_listRowFsPos[i] + m_listRowLen[i])
                    return i;
            }
            if (nLast < 0)
                return Rows() > 0 ? 0 : -1;
            return nFsPos < 0 ? nFirst : nLast;
        }

        public int GetIndexBySrcPos(int nSrcPos)
        {
            bool bOverlap = false;
            return GetIndexBySrcPos(nSrcPos, ref bOverlap);
        }

        /// <summary>
        /// The recorded slide whose source span [pos, end) holds nSrcPos, or -1; bOverlap tells
        /// whether nSrcPos is that slide's start.
        /// </summary>
        public int GetIndexBySrcPos(int nSrcPos, ref bool bOverlap)
        {
            bOverlap = false;
            for (int i = 0; i < Rows(); i++)
            {
                EditorTag tag = Tag(i);
                if (IsFsRow(i) && tag.m_nPos <= nSrcPos && nSrcPos < tag.m_nEnd)
                {
                    bOverlap = (nSrcPos == tag.m_nPos);
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// nSrcPos moved forward out of a trimmed span of the slide: the first kept position at
        /// or after it, or -1 when there is none inside the slide.
        /// </summary>
        public int FixTimeToVaild_Next(int nRow, int nSrcPos)
        {
            if (nRow < 0 || nRow >= Rows() || !IsFsRow(nRow))
                return -1;
            EditorTag tag = Tag(nRow);
            if (nSrcPos < tag.m_nPos || nSrcPos >= tag.m_nEnd)
                return -1;
            int nRemovedEnd = m_RemoveSegment.GetRemovedEnd(nSrcPos);
            if (nRemovedEnd >= 0)
                nSrcPos = nRemovedEnd;
            return nSrcPos < tag.m_nEnd ? nSrcPos : -1;
        }

        /// <summary>
        /// The next row after nRow that has a recording, or -1.
        /// </summary>
        public int GetNextFs(int nRow)
        {
            for (int i = nRow + 1; i < Rows(); i++)
            {
                if (IsFsRow(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The nearest row before nRow that has a recording, or -1.
        /// </summary>
        public int GetPrevFs(int nRow)
        {
            for (int i = Math.Min(nRow, Rows()) - 1; i >= 0; i--)
            {
                if (IsFsRow(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Before a save cuts the media to the play list: zoom points move from source positions
        /// to their places on the player's timeline. Points outside every slide are dropped;
        /// points that land on the same place keep the one latest in the media.
        /// </summary>
        public void AdjustZoomPosForSplit()
        {
            List<ZoomPosInfo> listZoom = new List<ZoomPosInfo>();
            List<int> listSrc = new List<int>();
            foreach (ZoomPosInfo zoom in m_listZoomPosInfo)
            {
                int nFsPos = SrcPosToFsPos(zoom.nTime, false);
                if (nFsPos < 0)
                    continue;
                // Ordered by new time, then by old time.
                int i = listZoom.Count;
                while (i > 0 && (listZoom[i - 1].nTime > nFsPos
                    || (listZoom[i - 1].nTime == nFsPos && listSrc[i - 1] > zoom.nTime)))
                    i--;
                listSrc.Insert(i, zoom.nTime);
                zoom.nTime = nFsPos;
                listZoom.Insert(i, zoom);
            }
            for (int i = listZoom.Count - 2; i >= 0; i--)
            {
                if (listZoom[i].nTime == listZoom[i + 1].nTime)
                    listZoom.RemoveAt(i);
            }
            m_listZoomPosInfo.Clear();
            m_listZoomPosInfo.AddRange(listZoom);
        }
        #endregion

        #region undo
        /// <summary>
        /// The next record joins the undo step recorded last.
        /// </summary>
        public void SetGroup()
        {
            m_bGroup = true;
        }

        /// <summary>
        /// Records the slide's notes before the caller changes them; nFsPos is the player
        /// position to return to on undo (-1: none).
        /// </summary>
        public void CheckInNote(int nRow, int nFsPos)
        {
            if (!IsRow(nRow))
                return;
            List<CNoteObject> listCopy = new List<CNoteObject>();
            foreach (CNoteObject note in Tag(nRow).listNote)
                listCopy.Add(note.Duplicate());
            RecordList(STEP_NOTE, nRow, nFsPos, listCopy);
        }

        public void CheckInThemeNoteModified(int nRow, int nFsPos)
        {
            if (!IsRow(nRow))
                return;
            List<CNoteObject> listCopy = new List<CNoteObject>();
            foreach (CNoteObject note in Tag(nRow).listThemeNoteModified)
                listCopy.Add(note.Duplicate());
            RecordList(STEP_THEMENOTE, nRow, nFsPos, listCopy);
        }

        public void CheckInQuiz(int nRow, int nFsPos)
        {
            if (!IsRow(nRow))
                return;
            List<QuizInfo> listCopy = new List<QuizInfo>();
            foreach (QuizInfo quiz in Tag(nRow).listQuiz)
                listCopy.Add(new QuizInfo(quiz));
            RecordList(STEP_QUIZ, nRow, nFsPos, listCopy);
        }

        public void CheckInSubTitle(int nRow, int nFsPos)
        {
            if (!IsRow(nRow))
                return;
            List<SubTitleInfo> listCopy = new List<SubTitleInfo>();
            foreach (SubTitleInfo subTitle in Tag(nRow).listSubTitle)
                listCopy.Add(new SubTitleInfo(subTitle));
            RecordList(STEP_SUBTITLE, nRow, nFsPos, listCopy);
        }

        public void CheckInZoom(int nFsPos)
        {
            List<ZoomPosInfo> listCopy = new List<ZoomPosInfo>();
            foreach (ZoomPosInfo zoom in m_listZoomPosInfo)
                listCopy.Add(new ZoomPosInfo(zoom));
            RecordList(STEP_ZOOM, -1, nFsPos, listCopy);
        }

        /// <summary>
        /// Records the row's title before a label edit changes it.
        /// </summary>
        public void CheckInTitle(int nRow)
        {
            if (!IsRow(nRow))
                return;
            RecordGrid(nRow);
        }

        public bool CanUndo()
        {
            return m_listUndo.Count > 0;
        }

        public bool CanRedo()
        {
            return m_listRedo.Count > 0;
        }

        /// <summary>
        /// Reverts the last undo step. m_nCurrIndex becomes the slide it changed and m_nFsPos the
        /// player position recorded with it (-1 if none).
        /// </summary>
        public void Undo()
        {
            m_bGroup = false;
            if (m_listUndo.Count == 0)
                return;
            List<UndoStep> group = m_listUndo[m_listUndo.Count - 1];
            m_listUndo.RemoveAt(m_listUndo.Count - 1);
            for (int i = group.Count - 1; i >= 0; i--)
                SwapStep(group[i]);
            m_listRedo.Add(group);
            AfterSwap(group);
        }

        public void Redo()
        {
            m_bGroup = false;
            if (m_listRedo.Count == 0)
                return;
            List<UndoStep> group = m_listRedo[m_listRedo.Count - 1];
            m_listRedo.RemoveAt(m_listRedo.Count - 1);
            for (int i = 0; i < group.Count; i++)
                SwapStep(group[i]);
            m_listUndo.Add(group);
            AfterSwap(group);
        }

        /// <summary>
        /// Forgets every undo and redo step (after a save).
        /// </summary>
        public void ActionReset()
        {
            m_listUndo.Clear();
            m_listRedo.Clear();
            m_bGroup = false;
        }

        private void RecordGrid(int nRow)
        {
            UndoStep step = new UndoStep();
            step.m_nKind = STEP_GRID;
            step.m_nRow = nRow;
            step.m_Grid = CaptureGrid();
            Record(step);
        }

        private void RecordList(int nKind, int nRow, int nFsPos, IList listCopy)
        {
            UndoStep step = new UndoStep();
            step.m_nKind = nKind;
            step.m_nRow = nRow;
            step.m_nFsPos = nFsPos;
            step.m_listItems = listCopy;
            Record(step);
        }

        private void Record(UndoStep step)
        {
            m_listRedo.Clear();
            if (m_bGroup && m_listUndo.Count > 0)
            {
                m_listUndo[m_listUndo.Count - 1].Add(step);
            }
            else
            {
                List<UndoStep> group = new List<UndoStep>();
                group.Add(step);
                m_listUndo.Add(group);
            }
            m_bGroup = false;
        }

        /// <summary>
        /// Puts the step's state in place and keeps the replaced state in the step.
        /// </summary>
        private void SwapStep(UndoStep step)
        {
            switch (step.m_nKind)
            {
                case STEP_GRID:
                    GridState current = CaptureGrid();
                    RestoreGrid(step.m_Grid);
                    step.m_Grid = current;
                    break;
                case STEP_NOTE:
                    step.m_listItems = SwapItems(Tag(step.m_nRow).listNote, step.m_listItems);
                    m_nCurrIndex = step.m_nRow;
                    break;
                case STEP_THEMENOTE:
                    step.m_listItems = SwapItems(Tag(step.m_nRow).listThemeNoteModified, step.m_listItems);
                    m_nCurrIndex = step.m_nRow;
                    break;
                case STEP_QUIZ:
                    step.m_listItems = SwapItems(Tag(step.m_nRow).listQuiz, step.m_listItems);
                    m_nCurrIndex = step.m_nRow;
                    break;
                case STEP_SUBTITLE:
                    step.m_listItems = SwapItems(Tag(step.m_nRow).listSubTitle, step.m_listItems);
                    m_nCurrIndex = step.m_nRow;
                    break;
                case STEP_ZOOM:
                    step.m_listItems = SwapItems(m_listZoomPosInfo, step.m_listItems);
                    break;
            }
        }

        private void AfterSwap(List<UndoStep> group)
        {
            m_nFsPos = -1;
            foreach (UndoStep step in group)
            {
                if (step.m_nFsPos != -1)
                {
                    m_nFsPos = step.m_nFsPos;
                    break;
                }
            }
            m_nCurrIndex = Math.Max(0, Math.Min(Rows() - 1, m_nCurrIndex));
            UpdateTotalSegInfo();
            if (Rows() > 0)
            {
                m_ListView.m_nSilent++;
                try
                {
                    SelectOnly(m_nCurrIndex);
                }
                finally
                {
                    m_ListView.m_nSilent--;
                }
            }
        }

        /// <summary>
        /// Moves the saved items into the live list (which keeps its identity) and returns the
        /// items it held.
        /// </summary>
        private static IList SwapItems(IList listLive, IList listSaved)
        {
            ArrayList listOld = new ArrayList(listLive);
            listLive.Clear();
            foreach (object o in listSaved)
                listLive.Add(o);
            return listOld;
        }

        private GridState CaptureGrid()
        {
            GridState state = new GridState();
            for (int i = 0; i < Rows(); i++)
            {
                EditorTag tag = Tag(i);
                RowState row = new RowState();
                row.m_Tag = tag;
                row.m_strTitle = GetTitle(i);
                row.m_nPos = tag.m_nPos;
                row.m_nEnd = tag.m_nEnd;
                row.m_strUrl = tag.m_strUrl;
                row.m_strDate = tag.m_strDate;
                row.m_strThemeID = tag.m_strThemeID;
                row.m_arrayTeacherChromaKey = tag.m_arrayTeacherChromaKey;
                row.m_nTeacherChromaKeyType = tag.m_nTeacherChromaKeyType;
                row.m_arrayFsChromaKey = tag.m_arrayFsChromaKey;
                row.m_nFsChromaKeyType = tag.m_nFsChromaKeyType;
                state.m_listRow.Add(row);
            }
            state.m_RemoveSegment = m_RemoveSegment.Copy();
            state.m_nCurrIndex = m_nCurrIndex;
            return state;
        }

        private void RestoreGrid(GridState state)
        {
            m_ListView.m_nSilent++;
            try
            {
                m_ListView.Items.Clear();
                foreach (RowState row in state.m_listRow)
                {
                    EditorTag tag = row.m_Tag;
                    tag.m_nPos = row.m_nPos;
                    tag.m_nEnd = row.m_nEnd;
                    tag.m_bEndPending = false;
                    tag.m_strUrl = row.m_strUrl;
                    tag.m_strDate = row.m_strDate;
                    tag.m_strThemeID = row.m_strThemeID;
                    tag.m_arrayTeacherChromaKey = row.m_arrayTeacherChromaKey;
                    tag.m_nTeacherChromaKeyType = row.m_nTeacherChromaKeyType;
                    tag.m_arrayFsChromaKey = row.m_arrayFsChromaKey;
                    tag.m_nFsChromaKeyType = row.m_nFsChromaKeyType;
                    AddItem(m_ListView.Items.Count, row.m_strTitle, tag);
                }
            }
            finally
            {
                m_ListView.m_nSilent--;
            }
            m_RemoveSegment.CopyFrom(state.m_RemoveSegment);
            m_nCurrIndex = state.m_nCurrIndex;
        }
        #endregion

        #region helpers
        private EditorTag Tag(int nRow)
        {
            return (EditorTag)m_ListView.Items[nRow].Tag;
        }

        /// <summary>
        /// Whether nRow is a row; a CheckIn for no row records nothing and ends a pending
        /// SetGroup.
        /// </summary>
        private bool IsRow(int nRow)
        {
            if (nRow >= 0 && nRow < Rows())
                return true;
            m_bGroup = false;
            return false;
        }

        /// <summary>
        /// A row with a recording: it has a source span and plays on the timeline.
        /// </summary>
        private bool IsFsRow(int nRow)
        {
            EditorTag tag = Tag(nRow);
            return tag.m_strUrl == "" && tag.m_nPos >= 0;
        }

        private int RowFsPos(int nRow)
        {
            if (m_listRowFsPos.Count == 0)
                return 0;
            nRow = Math.Max(0, Math.Min(m_listRowFsPos.Count - 1, nRow));
            return m_listRowFsPos[nRow];
        }

        /// <summary>
        /// Whether nPos lies in [nBegin, nEnd), or in (nBegin, nEnd] with bEnd.
        /// </summary>
        private static bool InSpan(int nPos, int nBegin, int nEnd, bool bEnd)
        {
            if (bEnd)
                return nBegin < nPos && nPos <= nEnd;
            return nBegin <= nPos && nPos < nEnd;
        }

        private static EditorTag NewTag(string strPos, string strDate, string strUrl, string strEnd)
        {
            EditorTag tag = new EditorTag();
            tag.m_nPos = Convert.ToInt32(strPos);
            tag.m_strDate = strDate ?? "";
            tag.m_strUrl = strUrl ?? "";
            if (string.IsNullOrEmpty(strEnd))
            {
                tag.m_nEnd = tag.m_nPos;
                tag.m_bEndPending = true;
            }
            else
            {
                tag.m_nEnd = Convert.ToInt32(strEnd);
            }
            return tag;
        }

        private static void FillTag(EditorTag tag, List<CNoteObject> listNote, List<QuizInfo> listQuiz,
            List<SubTitleInfo> listSubTitle, string strThemeID, List<CNoteObject> listThemeNoteModified)
        {
            if (listNote != null)
                tag.listNote.AddRange(listNote);
            if (listQuiz != null)
                tag.listQuiz.AddRange(listQuiz);
            if (listSubTitle != null)
                tag.listSubTitle.AddRange(listSubTitle);
            if (listThemeNoteModified != null)
                tag.listThemeNoteModified.AddRange(listThemeNoteModified);
            tag.m_strThemeID = strThemeID;
        }

        private static void ReplaceItems<T>(List<T> listLive, List<T> listNew)
        {
            if (ReferenceEquals(listLive, listNew))
                return;
            List<T> listCopy = (listNew == null) ? new List<T>() : new List<T>(listNew);
            listLive.Clear();
            listLive.AddRange(listCopy);
        }

        private static NoteEditApi.ChromaKeyInfo[] CopyChromaKey(NoteEditApi.ChromaKeyInfo[] arrayChromaKey)
        {
            if (arrayChromaKey == null)
                return new NoteEditApi.ChromaKeyInfo[0];
            return (NoteEditApi.ChromaKeyInfo[])arrayChromaKey.Clone();
        }

        private void AddItem(int nRow, string strTitle, EditorTag tag)
        {
            ListViewItem lvi = new ListViewItem(strTitle);
            lvi.Tag = tag;
            lvi.ToolTipText = strTitle;
            while (lvi.SubItems.Count < COL_COUNT)
                lvi.SubItems.Add("");
            m_ListView.m_nSilent++;
            try
            {
                m_ListView.Items.Insert(nRow, lvi);
            }
            finally
            {
                m_ListView.m_nSilent--;
            }
            RefreshItem(nRow);
        }

        private void RemoveItem(int nRow)
        {
            m_ListView.m_nSilent++;
            try
            {
                m_ListView.Items.RemoveAt(nRow);
            }
            finally
            {
                m_ListView.m_nSilent--;
            }
            if (nRow < m_nCurrIndex)
                m_nCurrIndex--;
            m_nCurrIndex = Math.Max(0, Math.Min(Rows() - 1, m_nCurrIndex));
        }

        private void MoveRow(int nFrom, int nTo)
        {
            if (nFrom < 0 || nFrom >= Rows() || nTo < 0 || nTo >= Rows() || nFrom == nTo)
            {
                m_bGroup = false;
                return;
            }
            RecordGrid(nFrom);
            EditorTag tagCurr = (m_nCurrIndex >= 0 && m_nCurrIndex < Rows()) ? Tag(m_nCurrIndex) : null;
            m_ListView.m_nSilent++;
            try
            {
                ListViewItem lvi = m_ListView.Items[nFrom];
                bool bSelected = lvi.Selected;
                m_ListView.Items.RemoveAt(nFrom);
                m_ListView.Items.Insert(nTo, lvi);
                lvi.Selected = bSelected;
            }
            finally
            {
                m_ListView.m_nSilent--;
            }
            if (tagCurr != null)
            {
                for (int i = 0; i < Rows(); i++)
                {
                    if (Tag(i) == tagCurr)
                        m_nCurrIndex = i;
                }
            }
            UpdateTotalSegInfo();
        }

        private void SelectOnly(int nRow)
        {
            ListViewItem lvi = m_ListView.Items[nRow];
            List<int> listOther = new List<int>();
            foreach (int i in m_ListView.SelectedIndices)
            {
                if (i != nRow)
                    listOther.Add(i);
            }
            foreach (int i in listOther)
                m_ListView.Items[i].Selected = false;
            lvi.Selected = true;
            m_ListView.FocusedItem = lvi;
            lvi.EnsureVisible();
        }

        /// <summary>
        /// Fills the row's cells: length on the timeline (m:ss), source span, URL and date.
        /// </summary>
        private void RefreshItem(int nRow)
        {
            ListViewItem lvi = m_ListView.Items[nRow];
            EditorTag tag = (EditorTag)lvi.Tag;
            string strLen = "";
            if (IsFsRow(nRow))
            {
                // Before the play list is rebuilt for the current rows, the source length is shown.
                int nLen = (m_listRowLen.Count == Rows()) ? m_listRowLen[nRow] : tag.m_nEnd - tag.m_nPos;
                strLen = FormatLength(nLen);
            }
            SetCell(lvi, COL_LEN, strLen);
            SetCell(lvi, COL_POS, tag.m_nPos.ToString());
            SetCell(lvi, COL_END, tag.m_nEnd.ToString());
            SetCell(lvi, COL_URL, tag.m_strUrl);
            SetCell(lvi, COL_DATE, tag.m_strDate);
        }

        private static void SetCell(ListViewItem lvi, int nCol, string strText)
        {
            if (lvi.SubItems[nCol].Text != strText)
                lvi.SubItems[nCol].Text = strText;
        }

        private static string FormatLength(int nMs)
        {
            int nSec = Math.Max(0, nMs) / 1000;
            if (nSec >= 3600)
                return (nSec / 3600).ToString() + ":" + (nSec / 60 % 60).ToString("00") + ":" + (nSec % 60).ToString("00");
            return (nSec / 60).ToString() + ":" + (nSec % 60).ToString("00");
        }
        #endregion
    }
}
