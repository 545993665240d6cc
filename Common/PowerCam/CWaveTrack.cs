using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// One track of the advanced editor: its wave segments, shown on the track's panel. m_Item is
    /// kept ordered by slide and then by start, which the editor relies on when it walks a
    /// track. Each segment has an m_nSegIndex unique on the timeline; MaxSegIndex is the highest
    /// one ever added, so new indices never meet old ones.
    /// </summary>
    public class CWaveTrack
    {
        public List<PowerCam.FsWaveSegment> m_Item = new List<PowerCam.FsWaveSegment>();
        public Panel Parent;
        public bool m_bSelected;
        public int MaxSegIndex;

        /// <summary>
        /// The segment a Shift-click selects from.
        /// </summary>
        private int m_nAnchorSegIndex = -1;

        public CWaveTrack(Panel panel)
        {
            Parent = panel;
        }

        public int Count
        {
            get { return m_Item.Count; }
        }

        /// <summary>
        /// Fills seg with its place on the timeline (nPos..nPosEnd, ms), its source
        /// (strSrcFile, nSrcPos..nSrcPosEnd) and its volume, and puts it in order. The caller has
        /// already placed it on the panel (Left, Width, Parent); its height follows the panel.
        /// </summary>
        public void Add(PowerCam.FsWaveSegment seg, int nSegIndex, int nSlideIndex, int nTrackIndex, int nPos, int nPosEnd,
            short[] samples, string strSrcFile, int nSrcPos, int nSrcPosEnd, int nVolPercent)
        {
            seg.m_nSegIndex = nSegIndex;
            seg.m_nSlideIndex = nSlideIndex;
            seg.m_nTrackIndex = nTrackIndex;
            seg.m_nPos = nPos;
            seg.m_nPosEnd = nPosEnd;
            seg.m_Samples = samples ?? new short[0];
            seg.m_strSrcFile = strSrcFile;
            seg.m_nSrcPos = nSrcPos;
            seg.m_nSrcPosEnd = nSrcPosEnd;
            seg.m_nVolPercent = nVolPercent;
            seg.Selected = false;
            if (Parent != null)
                seg.Height = Math.Max(1, Parent.ClientSize.Height - 2 * Math.Max(0, seg.Top));

            // After every segment that starts earlier or at the same time on the same slide, so a
            // split's left half lands after the segment it comes from.
            int nInsertAt = m_Item.Count;
            for (int i = 0; i < m_Item.Count; ++i)
            {
                FsWaveSegment item = m_Item[i];
                if (item.m_nSlideIndex > nSlideIndex || (item.m_nSlideIndex == nSlideIndex && item.m_nPos > nPos))
                {
                    nInsertAt = i;
                    break;
                }
            }
            m_Item.Insert(nInsertAt, seg);

            MaxSegIndex = Math.Max(MaxSegIndex, nSegIndex);
            seg.DrawWave();
        }

        /// <summary>
        /// Takes the item at nItemIndex off the track and its panel, and disposes it.
        /// </summary>
        public void Remove(int nItemIndex)
        {
            FsWaveSegment seg = m_Item[nItemIndex];
            m_Item.RemoveAt(nItemIndex);
            if (seg.m_nSegIndex == m_nAnchorSegIndex)
                m_nAnchorSegIndex = -1;
            seg.Parent = null;
            seg.Dispose();
        }

        /// <summary>
        /// Empties the track, for a reload; segment indices start again.
        /// </summary>
        public void RemoveAll()
        {
            while (m_Item.Count > 0)
                Remove(m_Item.Count - 1);
            MaxSegIndex = 0;
        }

        /// <summary>
        /// The position in m_Item of the segment with nSegIndex, or -1.
        /// </summary>
        public int getItemIndex(int nSegIndex)
        {
            for (int i = 0; i < m_Item.Count; ++i)
            {
                if (m_Item[i].m_nSegIndex == nSegIndex)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The segment with nSegIndex, or null when it is not on this track.
        /// </summary>
        public PowerCam.FsWaveSegment GetWaveSegBySegIndex(int nSegIndex)
        {
            int nItemIndex = getItemIndex(nSegIndex);
            return nItemIndex < 0 ? null : m_Item[nItemIndex];
        }

        public void DeSelectAll()
        {
            foreach (FsWaveSegment item in m_Item)
                item.Selected = false;
        }

        /// <summary>
        /// Selects like a list: a plain click selects only this segment, Ctrl toggles it, and
        /// Shift selects every segment of its slide from the last clicked one to this one.
        /// </summary>
        public void SelectSeg(int nSegIndex, bool bCtrl, bool bShift)
        {
            int nItemIndex = getItemIndex(nSegIndex);
            if (nItemIndex < 0)
                return;
            FsWaveSegment seg = m_Item[nItemIndex];

            int nAnchorItemIndex = getItemIndex(m_nAnchorSegIndex);
            if (bShift && nAnchorItemIndex >= 0 && m_Item[nAnchorItemIndex].m_nSlideIndex == seg.m_nSlideIndex)
            {
                int nFrom = Math.Min(nAnchorItemIndex, nItemIndex);
                int nTo = Math.Max(nAnchorItemIndex, nItemIndex);
                for (int i = 0; i < m_Item.Count; ++i)
                    m_Item[i].Selected = i >= nFrom && i <= nTo;
                return;
            }

            if (bCtrl)
            {
                seg.Selected = !seg.Selected;
            }
            else
            {
                DeSelectAll();
                seg.Selected = true;
            }
            m_nAnchorSegIndex = nSegIndex;
        }

        /// <summary>
        /// Moves every segment of slide nFromSlideIndex and later by nDiff ms, when an earlier
        /// slide changes length.
        /// </summary>
        public void ShiftPos(int nFromSlideIndex, int nDiff)
        {
            foreach (FsWaveSegment item in m_Item)
            {
                if (item.m_nSlideIndex >= nFromSlideIndex)
                    item.SetPosBoth(item.m_nPos + nDiff);
            }
        }

        /// <summary>
        /// Shows the segments of slide nSlideIndex and hides the others.
        /// </summary>
        public void SwitchSlide(int nSlideIndex)
        {
            foreach (FsWaveSegment item in m_Item)
                item.Visible = item.m_nSlideIndex == nSlideIndex;
        }
    }
}
