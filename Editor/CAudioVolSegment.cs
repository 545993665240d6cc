/*
 * Keeps a list of volume ranges for an audio track and turns them into FS_AudioSegment records for
 * playback or export. Each range has a begin and end position and a percentage, where 100 means
 * unchanged. SetSegmentVol and SetWholeVol either retune a range with exactly matching bounds or
 * carve a new range out of the one that contains it. GenerateSegmentInfo cuts the timeline at
 * every range edge and every grid row edge, and GetSegmentInfo, IsNormalVolume and
 * AdjustPosForSplit read per-gap volumes from that result. Only grid rows whose GetUrl is empty
 * are used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PowerCam;

namespace Editor
{
    public class CAudioVolSegment
    {
        public class CVolSegment
        {
            /// <summary>
            /// Range bounds are in the same position units as the grid's GetPos and GetEnd, and
            /// m_nVol is a percentage.
            /// </summary>
            public int m_nBeginPos = 0;
            public int m_nEndPos = 0;
            public int m_nVol = 0;
        }
        private CGrid m_listGrid;
        /// <summary>
        /// New ranges are inserted at the front, so lookups that take the first match prefer the
        /// most recently added range.
        /// </summary>
        private List<CVolSegment> m_listSegment = new List<CVolSegment>();

        public CAudioVolSegment(CGrid listGrid)
        {
            m_listGrid = listGrid;
        }

        public void Reset()
        {
            m_listSegment.Clear();
        }

        /// <summary>
        /// Returns true as soon as any stored range is not at 100, and an empty list counts as
        /// unmodified.
        /// </summary>
        public bool IsModified()
        {
            foreach (CVolSegment vol in m_listSegment)
            {
                if (vol.m_nVol != 100)
                    return true;
            }
            return false;
        }

        public int GetSegmentVol(int nBeginPos, int nEndPos)
        {
            foreach (CVolSegment vol in m_listSegment)
            {
                // Only a range that wholly contains the query matches, so a query that merely
                // overlaps a range falls through to the default 100.
                if (vol.m_nBeginPos <= nBeginPos && nEndPos <= vol.m_nEndPos)
                    return vol.m_nVol;
            }
            return 100;
        }

        private CVolSegment FindSegment(int nBeginPos, int nEndPos)
        {
            foreach (CVolSegment vol in m_listSegment)
            {
                if (vol.m_nBeginPos == nBeginPos && vol.m_nEndPos == nEndPos)
                    return vol;
            }
            return null;
        }

        /// <summary>
        /// Scales an exact-match range by nVol relative to nInitVol, e.g. stored 80, nVol 50,
        /// nInitVol 100 gives 80 * 50 / 100 = 40, with integer division truncating. A range with no
        /// exact match is added with nVol unscaled, and nInitVol 0 sets the value instead of
        /// dividing by zero.
        /// </summary>
        private void MultiplySegmentVol(int nBeginPos, int nEndPos, int nVol, int nInitVol)
        {
            CVolSegment Segment = FindSegment(nBeginPos, nEndPos);
            if (Segment == null)
            {
                AddSegment(nBeginPos, nEndPos, nVol);
                return;
            }
            if (nInitVol == 0)
                Segment.m_nVol = nVol;
            else
                Segment.m_nVol = Segment.m_nVol * nVol / nInitVol;
        }

        /// <summary>
        /// Only the first range that wholly contains the new one is split, e.g. existing [0,100] at
        /// 80 plus new [20,50] at 50 leaves [0,20] at 80, [50,100] at 80 and [20,50] at 50. If no
        /// range contains it, the new range is simply added and may overlap others.
        /// </summary>
        private void AddSegment(int nBeginPos, int nEndPos, int nVol)
        {
            for (int i=0; i<m_listSegment.Count; i++)
            {
                CVolSegment item = m_listSegment[i];
                if (item.m_nBeginPos <= nBeginPos && nEndPos <= item.m_nEndPos)
                {
                    // split
                    if (item.m_nBeginPos < nBeginPos)
                    {
                        CVolSegment Segment = new CVolSegment();
                        Segment.m_nBeginPos = item.m_nBeginPos;
                        Segment.m_nEndPos = nBeginPos;
                        Segment.m_nVol = item.m_nVol;
                        m_listSegment.Insert(0, Segment);
                    }
                    if (nEndPos < item.m_nEndPos)
                    {
                        CVolSegment Segment = new CVolSegment();
                        Segment.m_nBeginPos = nEndPos;
                        Segment.m_nEndPos = item.m_nEndPos;
                        Segment.m_nVol = item.m_nVol;
                        m_listSegment.Insert(0, Segment);
                    }
                    // Removing by reference still finds the container after the inserts above
                    // shifted its index, and the break stops the loop from walking the shifted
                    // list.
                    m_listSegment.Remove(item);
                    break;
                }
            }
            { // add the new one
                CVolSegment Segment = new CVolSegment();
                Segment.m_nBeginPos = nBeginPos;
                Segment.m_nEndPos = nEndPos;
                Segment.m_nVol = nVol;
                m_listSegment.Insert(0, Segment);
            }
        }

        public void SetSegmentVol(int nBeginPos, int nEndPos, int nVol)
        {
            CVolSegment Segment = FindSegment(nBeginPos, nEndPos);
            if (Segment == null)
            {
                AddSegment(nBeginPos, nEndPos, nVol);
                return;
            }
            Segment.m_nVol = nVol;
        }

        /// <summary>
        /// The row whose bounds equal the selected range gets nVol outright, and every other usable
        /// row is scaled by nVol/nInitVol through MultiplySegmentVol.
        /// </summary>
        public void SetWholeVol(int nVol, int nSelSegBegin, int nSelSegEnd, int nInitVol)
        {
            for (int i = 0; i < m_listGrid.Rows(); i++)
            {
                if (m_listGrid.GetUrl(i) != "") continue;
                int nBeginPos = Convert.ToInt32(m_listGrid.GetPos(i));
                int nEndPos = Convert.ToInt32(m_listGrid.GetEnd(i));
                if (nSelSegBegin == nBeginPos && nSelSegEnd == nEndPos)
                {
                    SetSegmentVol(nBeginPos, nEndPos, nVol);
                }
                else
                {
                    MultiplySegmentVol(nBeginPos, nEndPos, nVol, nInitVol);
                }
            }
        }

        /// <summary>
        /// Fills SplitSeg with cut points and VolInfo with one volume per gap between consecutive
        /// cut points. Callers pass empty lists and read VolInfo[i] as the volume from SplitSeg[i]
        /// to SplitSeg[i+1].
        /// </summary>
        private void GenerateSegmentInfo(List<int> SplitSeg, List<int> VolInfo, int nFileDuration)
        {
            Helper.Add_SplitPos(SplitSeg, 0);
            Helper.Add_SplitPos(SplitSeg, nFileDuration);
            foreach (CVolSegment Vol in m_listSegment)
            {
                Helper.Add_SplitPos(SplitSeg, Vol.m_nBeginPos);
                Helper.Add_SplitPos(SplitSeg, Vol.m_nEndPos);
            }
            for (int i = 0; i < m_listGrid.Rows(); i++)
            {
                if (m_listGrid.GetUrl(i) != "") continue;
                Helper.Add_SplitPos(SplitSeg, Convert.ToInt32(m_listGrid.GetPos(i)));
                Helper.Add_SplitPos(SplitSeg, Convert.ToInt32(m_listGrid.GetEnd(i)));
            }
            for (int i = 0; i < SplitSeg.Count - 1; i++)
            {
                // The value -1 marks a gap no range has touched yet, so ModifyVolume can tell a
                // first assignment from a later overlapping range.
                VolInfo.Add(-1);
            }
            foreach (CVolSegment Vol in m_listSegment)
            {
                ModifyVolume(VolInfo, SplitSeg, Vol.m_nBeginPos, Vol.m_nEndPos, Vol.m_nVol);
            }
            // Gaps that no range reached play at the default 100.
            for (int i = 0; i < VolInfo.Count; i++)
            {
                if (VolInfo[i] == -1)
                    VolInfo[i] = 100;
            }
        }

        /// <summary>
        /// Emits one record per piece that the row's GenerateSegInfo flags true, with source bounds
        /// SplitSegLoc[j] to SplitSegLoc[j+1] and output positions laid end to end from 0. For
        /// example, pieces 1000–3000 and 5000–6000 become output 0–2000 and 2000–3000.
        /// </summary>
        public FS_AudioSegment[] GetSegmentInfo(int nFileDuration)
        {
            List<int> SplitSeg = new List<int>();
            List<int> VolInfo = new List<int>();
            GenerateSegmentInfo(SplitSeg, VolInfo, nFileDuration);
            List<FS_AudioSegment> ListVol = new List<FS_AudioSegment>();
            UInt32 nPos = 0;
            for (int i = 0; i < m_listGrid.Rows(); i++)
            {
                if (m_listGrid.GetUrl(i) != "") continue;
                List<int> SplitSegLoc = new List<int>();
                List<bool> SplitOrNotLoc = new List<bool>();
                m_listGrid.GenerateSegInfo(i, SplitOrNotLoc, SplitSegLoc);
                for (int j = 0; j < SplitOrNotLoc.Count; j++)
                {
                    if (!SplitOrNotLoc[j])
                        continue;
                    int Begin = SplitSegLoc[j];
                    int End = SplitSegLoc[j + 1];
                    FS_AudioSegment segment = new FS_AudioSegment();
                    segment.srcPos = (UInt32)Begin;
                    segment.srcPosEnd = (UInt32)End;
                    segment.fileIndex = 0;
                    segment.volPercent = 100;
                    segment.pos = nPos;
                    segment.posEnd = nPos + segment.srcPosEnd - segment.srcPos;
                    nPos = segment.posEnd;
                    // The piece takes the volume of the first gap starting inside it, so a piece
                    // spanning gaps with different volumes gets only the first one. If no gap
                    // starts inside it, it stays 100.
                    for (int k = 0; k < VolInfo.Count; k++)
                    {
                        if (Begin <= SplitSeg[k] && SplitSeg[k] < End)
                        {
                            segment.volPercent = VolInfo[k];
                            break;
                        }
                    }
                    ListVol.Add(segment);
                }
            }
            FS_AudioSegment[] segments = new FS_AudioSegment[ListVol.Count];
            for (int i = 0; i < ListVol.Count; i++)
            {
                segments[i] = ListVol[i];
            }
            return segments;
        }

        /// <summary>
        /// Copies the records byte for byte into a buffer of SizeOf times count. It needs at least
        /// one record, since segments[0] is indexed for both the size and the pinning.
        /// </summary>
        public unsafe byte[] GetSegmentBytes(int nFileDuration)
        {
            FS_AudioSegment[] segments = GetSegmentInfo(nFileDuration);
            int Len = Marshal.SizeOf(segments[0]) * segments.Length;
            byte[] bytes = new byte[Len];
            fixed (FS_AudioSegment* pSegments = &segments[0])
            {
                fixed (byte* pBytes = &bytes[0])
                {
                    FS_AudioSegment* pDstSegments = (FS_AudioSegment*)pBytes;
                    for (int i = 0; i < segments.Length; i++) pDstSegments[i] = pSegments[i];
                }
            }
            return bytes;
        }

        /// <summary>
        /// Applies one range to every gap whose start lies in [nBeginSeg, nEndSeg), and overlapping
        /// ranges multiply, e.g. 50 then 80 gives 50 * 80 / 100 = 40.
        /// </summary>
        private void ModifyVolume(List<int> VolInfo, List<int> SplitSeg, int nBeginSeg, int nEndSeg, int nVol)
        {
            for (int i = 0; i < SplitSeg.Count - 1; i++)
            {
                int Begin = SplitSeg[i];
                if (nBeginSeg <= Begin && Begin < nEndSeg)
                {
                    if (VolInfo[i] == -1)
                        VolInfo[i] = nVol;
                    else
                        VolInfo[i] = VolInfo[i] * nVol / 100;
                }
            }
        }

        /// <summary>
        /// Rebuilds the ranges in the output positions of listSeg. The gap volumes must be computed
        /// before the Clear, because GenerateSegmentInfo reads m_listSegment.
        /// </summary>
        public void AdjustPosForSplit(List<FS_FrameSegment> listSeg, int nFileDuration)
        {
            List<int> SplitSeg = new List<int>();
            List<int> VolInfo = new List<int>();
            GenerateSegmentInfo(SplitSeg, VolInfo, nFileDuration);
            m_listSegment.Clear();
            foreach (FS_FrameSegment seg in listSeg)
            {
                for (int i = 0; i < SplitSeg.Count - 1; i++)
                {
                    int nBeginSeg = SplitSeg[i];
                    int nEndSeg = SplitSeg[i + 1];
                    int nVol = VolInfo[i];
                    // A frame segment is kept only if its source range fits inside one gap, and
                    // one that spans a cut point gets no range and so plays at 100.
                    if (nBeginSeg <= seg.srcPos && seg.srcPosEnd <= nEndSeg)
                    {
                        CVolSegment segment = new CVolSegment();
                        segment.m_nBeginPos = (int)seg.pos;
                        segment.m_nEndPos = (int)seg.posEnd;
                        segment.m_nVol = nVol;
                        m_listSegment.Add(segment);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the range's start or end falls inside a gap whose volume isn't 100, or
        /// such a gap lies wholly inside the range.
        /// </summary>
        public bool IsNormalVolume(int nCurBegin, int nCurEnd, int nFileDuration)
        {
            List<int> SplitSeg = new List<int>();
            List<int> VolInfo = new List<int>();
            GenerateSegmentInfo(SplitSeg, VolInfo, nFileDuration);
            for (int i = 0; i < SplitSeg.Count - 1; i++)
            {
                int nBeginSeg = SplitSeg[i];
                int nEndSeg = SplitSeg[i + 1];
                int nVol = VolInfo[i];
                if (nVol == 100)
                    continue;
                // For example, a gap [100,200) at 50 rejects a range starting at 150, one ending
                // at 150, or one running from 50 to 250.
                if (nBeginSeg <= nCurBegin && nCurBegin < nEndSeg)
                    return false;
                if (nBeginSeg < nCurEnd && nCurEnd <= nEndSeg)
                    return false;
                if (nCurBegin <= nBeginSeg && nEndSeg <= nCurEnd)
                    return false;
            }
            return true;
        }
    }
}
