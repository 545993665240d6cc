using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using AdvEditor;

namespace PowerCam
{
    /// <summary>
    /// Undo and redo of the advanced editor's wave edits. The editor reports each edit with
    /// ActionAdd ("Insert", "Remove", "Split", "Move", "VolAdjust") before or as it makes it; the
    /// edits between StartGroup and EndGroup form one step, any other edit a step of its own.
    /// Undo and Redo replay a step through the editor's own public methods with bInHistory set,
    /// so replaying adds nothing to the history. A new edit drops the steps that were undone.
    /// </summary>
    public class CHistory
    {
        public AdvEditor.frmAdvEditor m_frmAdvEditor;
        public PowerCam.CGrid m_List;

        /// <summary>
        /// One edit, with what it takes to make and reverse it. Segment facts are copied when the
        /// edit is reported, because the segment control itself may be disposed afterwards.
        /// </summary>
        private class CAction
        {
            public string m_strType;
            public int m_nSegIndex;
            public int m_nSlideIndex;
            public int m_nTrackIndex;
            public string m_strSrcFile;
            public int m_nPos;
            public int m_nDuration;
            public int m_nSrcPos;
            public int m_nVolPercent;
            public int m_nPosDiff;
            public int m_nVolDiff;
            public int m_nSplitPos;
            /// <summary>
            /// The track's panel, to find the halves of a split among its segments.
            /// </summary>
            public Control m_trackPanel;
            /// <summary>
            /// The indices the halves of a split had before it was undone, so that a redo gives
            /// them back and later steps still find them; -1 until the first undo.
            /// </summary>
            public int m_nLeftSegIndex = -1;
            public int m_nRightSegIndex = -1;
        }

        private List<List<CAction>> m_listUndo = new List<List<CAction>>();
        private List<List<CAction>> m_listRedo = new List<List<CAction>>();
        private List<CAction> m_curGroup;
        private int m_nGroupDepth;
        private bool m_bReplaying;

        /// <summary>
        /// Reports an edit of seg. nPosDiff is a move's shift in ms, nVolDiff a volume change in
        /// percent points, nSplitPos a split's position in ms on the timeline.
        /// </summary>
        public void ActionAdd(string strType, PowerCam.FsWaveSegment seg, int nPosDiff = 0, int nVolDiff = 0, int nSplitPos = 0)
        {
            if (m_bReplaying || seg == null)
                return;

            CAction action = new CAction();
            action.m_strType = strType;
            action.m_nSegIndex = seg.m_nSegIndex;
            action.m_nSlideIndex = seg.m_nSlideIndex;
            action.m_nTrackIndex = seg.m_nTrackIndex;
            action.m_strSrcFile = seg.m_strSrcFile;
            action.m_nPos = seg.pos;
            action.m_nDuration = seg.Duration;
            action.m_nSrcPos = seg.m_nSrcPos;
            action.m_nVolPercent = seg.m_nVolPercent;
            action.m_nPosDiff = nPosDiff;
            action.m_nVolDiff = nVolDiff;
            action.m_nSplitPos = nSplitPos;
            action.m_trackPanel = seg.Parent;

            m_listRedo.Clear();
            if (m_curGroup != null)
            {
                m_curGroup.Add(action);
            }
            else
            {
                List<CAction> group = new List<CAction>();
                group.Add(action);
                m_listUndo.Add(group);
            }
        }

        /// <summary>
        /// Starts a step; groups may nest, and only the outermost one counts.
        /// </summary>
        public void StartGroup()
        {
            if (m_nGroupDepth == 0)
                m_curGroup = new List<CAction>();
            ++m_nGroupDepth;
        }

        /// <summary>
        /// Ends a step. A step without edits is dropped.
        /// </summary>
        public void EndGroup()
        {
            if (m_nGroupDepth == 0)
                return;
            --m_nGroupDepth;
            if (m_nGroupDepth > 0)
                return;

            if (m_curGroup.Count > 0)
                m_listUndo.Add(m_curGroup);
            m_curGroup = null;
        }

        public void ActionReset()
        {
            m_listUndo.Clear();
            m_listRedo.Clear();
            m_curGroup = null;
            m_nGroupDepth = 0;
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
        /// Reverses the last step, its edits last to first.
        /// </summary>
        public void Undo()
        {
            if (m_listUndo.Count == 0)
                return;

            List<CAction> group = m_listUndo[m_listUndo.Count - 1];
            m_listUndo.RemoveAt(m_listUndo.Count - 1);
            m_bReplaying = true;
            try
            {
                for (int i = group.Count - 1; i >= 0; --i)
                    UndoAction(group[i]);
            }
            finally
            {
                m_bReplaying = false;
            }
            m_listRedo.Add(group);
        }

        /// <summary>
        /// Makes the last undone step again, its edits first to last.
        /// </summary>
        public void Redo()
        {
            if (m_listRedo.Count == 0)
                return;

            List<CAction> group = m_listRedo[m_listRedo.Count - 1];
            m_listRedo.RemoveAt(m_listRedo.Count - 1);
            m_bReplaying = true;
            try
            {
                foreach (CAction action in group)
                    RedoAction(action);
            }
            finally
            {
                m_bReplaying = false;
            }
            m_listUndo.Add(group);
        }

        private void UndoAction(CAction action)
        {
            GoToSlide(action.m_nSlideIndex);
            switch (action.m_strType)
            {
                case "Insert":
                    m_frmAdvEditor.RemoveWaveSeg(action.m_nSegIndex, true);
                    break;
                case "Remove":
                    m_frmAdvEditor.InsertWaveSeg(action.m_nTrackIndex, action.m_nSegIndex, action.m_strSrcFile,
                        action.m_nPos, action.m_nDuration, action.m_nSrcPos, action.m_nVolPercent, true);
                    break;
                case "Split":
                    {
                        FsWaveSegment leftSeg = FindSeg(action, false);
                        FsWaveSegment rightSeg = FindSeg(action, true);
                        if (leftSeg != null && rightSeg != null)
                        {
                            action.m_nLeftSegIndex = leftSeg.m_nSegIndex;
                            action.m_nRightSegIndex = rightSeg.m_nSegIndex;
                        }
                        // The joined segment takes the index the segment had before the split.
                        m_frmAdvEditor.MergeWaveSeg(action.m_nSegIndex, action.m_nSplitPos, action.m_nTrackIndex);
                    }
                    break;
                case "Move":
                    m_frmAdvEditor.MoveWaveSeg(action.m_nSegIndex, -action.m_nPosDiff, false, true);
                    break;
                case "VolAdjust":
                    m_frmAdvEditor.VolAdjust(action.m_nSegIndex, -action.m_nVolDiff, true);
                    break;
            }
        }

        private void RedoAction(CAction action)
        {
            GoToSlide(action.m_nSlideIndex);
            switch (action.m_strType)
            {
                case "Insert":
                    m_frmAdvEditor.InsertWaveSeg(action.m_nTrackIndex, action.m_nSegIndex, action.m_strSrcFile,
                        action.m_nPos, action.m_nDuration, action.m_nSrcPos, action.m_nVolPercent, true);
                    break;
                case "Remove":
                    m_frmAdvEditor.RemoveWaveSeg(action.m_nSegIndex, true);
                    break;
                case "Split":
                    {
                        m_frmAdvEditor.SplitWaveSeg(action.m_nSegIndex, action.m_nSplitPos, true);
                        // The split makes new indices; the halves get back the ones later steps
                        // know them by.
                        FsWaveSegment leftSeg = FindSeg(action, false);
                        FsWaveSegment rightSeg = FindSeg(action, true);
                        if (leftSeg != null && rightSeg != null && action.m_nLeftSegIndex >= 0)
                        {
                            leftSeg.m_nSegIndex = action.m_nLeftSegIndex;
                            rightSeg.m_nSegIndex = action.m_nRightSegIndex;
                        }
                    }
                    break;
                case "Move":
                    m_frmAdvEditor.MoveWaveSeg(action.m_nSegIndex, action.m_nPosDiff, false, true);
                    break;
                case "VolAdjust":
                    m_frmAdvEditor.VolAdjust(action.m_nSegIndex, action.m_nVolDiff, true);
                    break;
            }
        }

        /// <summary>
        /// The half of a split segment that ends (left) or starts (right) at the split position,
        /// among the segments of its slide on its track.
        /// </summary>
        private static FsWaveSegment FindSeg(CAction action, bool bRight)
        {
            if (action.m_trackPanel == null)
                return null;
            foreach (Control control in action.m_trackPanel.Controls)
            {
                FsWaveSegment seg = control as FsWaveSegment;
                if (seg == null || seg.IsDisposed || seg.m_nSlideIndex != action.m_nSlideIndex)
                    continue;
                if ((bRight ? seg.pos : seg.posEnd) == action.m_nSplitPos)
                    return seg;
            }
            return null;
        }

        /// <summary>
        /// Edits apply to the current slide, so an edit of another slide first loads that slide
        /// and waits for its seek to finish.
        /// </summary>
        private void GoToSlide(int nSlideIndex)
        {
            if (m_List == null || m_List.m_nCurrIndex == nSlideIndex)
                return;

            m_frmAdvEditor.LoadSlide(nSlideIndex);
            while (m_frmAdvEditor.m_bSeeking)
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
        }
    }
}
