using System;
using System.Collections.Generic;

namespace PowerCam
{
    /// <summary>
    /// The source spans [begin, end) trimmed away in the editor and not yet cut out of the media
    /// by a save. Spans are kept sorted and disjoint; overlapping or touching spans are merged.
    /// </summary>
    public class CRemoveSegList
    {
        private List<int> m_listBegin = new List<int>();
        private List<int> m_listEnd = new List<int>();

        public int Count
        {
            get { return m_listBegin.Count; }
        }

        public void Clear()
        {
            m_listBegin.Clear();
            m_listEnd.Clear();
        }

        /// <summary>
        /// Marks [nBegin, nEnd) as removed. An empty or reversed span changes nothing.
        /// </summary>
        internal void Add(int nBegin, int nEnd)
        {
            if (nEnd <= nBegin)
                return;
            int i = 0;
            // Skip the spans that end before the new one starts (touching ones are merged).
            while (i < m_listBegin.Count && m_listEnd[i] < nBegin)
                i++;
            // Swallow every span that overlaps or touches the new one.
            while (i < m_listBegin.Count && m_listBegin[i] <= nEnd)
            {
                nBegin = Math.Min(nBegin, m_listBegin[i]);
                nEnd = Math.Max(nEnd, m_listEnd[i]);
                m_listBegin.RemoveAt(i);
                m_listEnd.RemoveAt(i);
            }
            m_listBegin.Insert(i, nBegin);
            m_listEnd.Insert(i, nEnd);
        }

        /// <summary>
        /// The end of the removed span holding nPos, or -1 when nPos is kept.
        /// </summary>
        internal int GetRemovedEnd(int nPos)
        {
            for (int i = 0; i < m_listBegin.Count; i++)
            {
                if (m_listBegin[i] <= nPos && nPos < m_listEnd[i])
                    return m_listEnd[i];
            }
            return -1;
        }

        /// <summary>
        /// Splits [nBegin, nEnd) into runs: listPos gets the run bounds (one more entry than
        /// listKeep) and listKeep whether each run is kept (true) or removed (false). A span
        /// with nothing removed gives the bounds [nBegin, nEnd] and the single flag true.
        /// </summary>
        internal void GetRuns(int nBegin, int nEnd, List<bool> listKeep, List<int> listPos)
        {
            listPos.Add(nBegin);
            int nCur = nBegin;
            for (int i = 0; i < m_listBegin.Count; i++)
            {
                int nCutBegin = Math.Max(m_listBegin[i], nBegin);
                int nCutEnd = Math.Min(m_listEnd[i], nEnd);
                if (nCutBegin >= nCutEnd)
                    continue;
                if (nCutBegin > nCur)
                {
                    listKeep.Add(true);
                    listPos.Add(nCutBegin);
                }
                listKeep.Add(false);
                listPos.Add(nCutEnd);
                nCur = nCutEnd;
            }
            if (nCur < nEnd || listKeep.Count == 0)
            {
                listKeep.Add(true);
                listPos.Add(nEnd);
            }
        }

        internal CRemoveSegList Copy()
        {
            CRemoveSegList copy = new CRemoveSegList();
            copy.m_listBegin.AddRange(m_listBegin);
            copy.m_listEnd.AddRange(m_listEnd);
            return copy;
        }

        internal void CopyFrom(CRemoveSegList source)
        {
            m_listBegin.Clear();
            m_listEnd.Clear();
            m_listBegin.AddRange(source.m_listBegin);
            m_listEnd.AddRange(source.m_listEnd);
        }
    }
}
