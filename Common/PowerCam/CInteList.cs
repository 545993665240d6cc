using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PowerCam
{
    /// <summary>
    /// The interactive (auxiliary) index of a project, kept in inteIndex.txt: one entry a line,
    /// its time in ms, a tab and its title, e.g. "65000\tChapter 2". Lines that do not start with
    /// a time, and times outside the project, are left out. Deleted entries are kept aside in
    /// groups until Restore brings back the last group, or Save leaves them out of the file.
    /// </summary>
    public class CInteList
    {
        /// <summary>
        /// Slides start on a 100 ms grid.
        /// </summary>
        private const int SLIDE_GRID = 100;

        private List<CInteItem> m_listItem = new List<CInteItem>();
        private List<List<CInteItem>> m_listDeleted = new List<List<CInteItem>>();

        public void Load(string strFile, int nDuration)
        {
            List<CInteItem> listItem = new List<CInteItem>();
            if (File.Exists(strFile))
            {
                foreach (string strLine in File.ReadAllLines(strFile, Encoding.UTF8))
                {
                    string[] strCols = strLine.Split(new char[] { '\t' }, 2);
                    int nPos;
                    if (!int.TryParse(strCols[0].Trim(), out nPos))
                    {
                        continue;
                    }
                    CInteItem item = new CInteItem();
                    item.m_nPos = nPos;
                    item.m_strTitle = strCols.Length > 1 ? strCols[1].TrimEnd('\r') : "";
                    listItem.Add(item);
                }
            }
            LoadAry(listItem, nDuration);
        }

        /// <summary>
        /// Takes the positions and titles of listItem (entries at -1 stand for none) for a project
        /// of nDuration ms; earlier entries and deletions are dropped.
        /// </summary>
        public void LoadAry(List<CInteItem> listItem, int nDuration)
        {
            ClearAll();
            foreach (CInteItem src in listItem)
            {
                if (src.m_nPos < 0 || (nDuration > 0 && src.m_nPos >= nDuration))
                {
                    continue;
                }
                CInteItem item = new CInteItem();
                item.m_nPos = src.m_nPos;
                item.m_strTitle = src.m_strTitle ?? "";
                m_listItem.Add(item);
            }
            m_listItem.Sort(delegate(CInteItem x, CInteItem y) { return x.m_nPos.CompareTo(y.m_nPos); });
            for (int i = 0; i < m_listItem.Count; i++)
            {
                CInteItem item = m_listItem[i];
                item.m_nPosEnd = (i + 1 < m_listItem.Count) ? m_listItem[i + 1].m_nPos : Math.Max(nDuration, item.m_nPos);
                item.m_nPosShift = item.m_nPos / SLIDE_GRID * SLIDE_GRID;
            }
        }

        /// <summary>
        /// Writes the entries that are not deleted.
        /// </summary>
        public void Save(string strFile)
        {
            StringBuilder sb = new StringBuilder();
            foreach (CInteItem item in m_listItem)
            {
                string strTitle = (item.m_strTitle ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
                sb.Append(item.m_nPos.ToString()).Append('\t').Append(strTitle).Append("\r\n");
            }
            File.WriteAllText(strFile, sb.ToString(), new UTF8Encoding(false));
        }

        public void ClearAll()
        {
            m_listItem.Clear();
            m_listDeleted.Clear();
        }

        /// <summary>
        /// The number of entries that are not deleted.
        /// </summary>
        public int Count()
        {
            return m_listItem.Count;
        }

        /// <summary>
        /// The number of deleted entries that Restore can still bring back.
        /// </summary>
        public int DelCount()
        {
            int nCount = 0;
            foreach (List<CInteItem> group in m_listDeleted)
            {
                nCount += group.Count;
            }
            return nCount;
        }

        /// <summary>
        /// Deletes the entry at nPos. With bAppend it joins the group of the previous deletion,
        /// so that one Restore brings them back together; otherwise it starts a new group.
        /// </summary>
        public void DeletePos(int nPos, bool bAppend)
        {
            int nIndex = m_listItem.FindIndex(delegate(CInteItem item) { return item.m_nPos == nPos; });
            if (nIndex < 0)
            {
                return;
            }
            CInteItem deleted = m_listItem[nIndex];
            m_listItem.RemoveAt(nIndex);
            deleted.m_bSelected = false;
            if (!bAppend || m_listDeleted.Count == 0)
            {
                m_listDeleted.Add(new List<CInteItem>());
            }
            m_listDeleted[m_listDeleted.Count - 1].Add(deleted);
            UpdatePosEnd(nIndex - 1, deleted.m_nPosEnd);
        }

        /// <summary>
        /// Brings back the last group of deleted entries.
        /// </summary>
        public void Restore()
        {
            if (m_listDeleted.Count == 0)
            {
                return;
            }
            List<CInteItem> group = m_listDeleted[m_listDeleted.Count - 1];
            m_listDeleted.RemoveAt(m_listDeleted.Count - 1);
            // Restored in the reverse order of deletion, so every entry gets back the end it had.
            for (int i = group.Count - 1; i >= 0; i--)
            {
                CInteItem item = group[i];
                int nIndex = m_listItem.FindIndex(delegate(CInteItem x) { return x.m_nPos > item.m_nPos; });
                if (nIndex < 0)
                {
                    nIndex = m_listItem.Count;
                }
                m_listItem.Insert(nIndex, item);
                UpdatePosEnd(nIndex - 1, item.m_nPos);
            }
        }

        public void DeSelectAll()
        {
            foreach (CInteItem item in m_listItem)
            {
                item.m_bSelected = false;
            }
        }

        public int SelectionCount()
        {
            int nCount = 0;
            foreach (CInteItem item in m_listItem)
            {
                if (item.m_bSelected)
                {
                    nCount++;
                }
            }
            return nCount;
        }

        /// <summary>
        /// Fills listItem with the entries that are not deleted, in time order, or with one entry
        /// at -1 when there are none.
        /// </summary>
        public void GetInteAry(List<CInteItem> listItem)
        {
            listItem.Clear();
            listItem.AddRange(m_listItem);
            AddNoEntry(listItem);
        }

        /// <summary>
        /// Fills listItem with the selected entries in time order (none at all when nothing is
        /// selected).
        /// </summary>
        public void GetSelectedInteAry(List<CInteItem> listItem)
        {
            listItem.Clear();
            foreach (CInteItem item in m_listItem)
            {
                if (item.m_bSelected)
                {
                    listItem.Add(item);
                }
            }
        }

        /// <summary>
        /// Fills listItem with the entries (the list's own objects, so that m_bSelected set on
        /// them counts) whose title holds one of the keywords, if any are given, and which last
        /// longer than nFloorSec seconds, if that is above 0; with one entry at -1 when none
        /// passes. Keywords are separated by commas, semicolons or spaces and match regardless of
        /// case.
        /// </summary>
        public void GetSiftedInteAry(List<CInteItem> listItem, string strKeywords, int nFloorSec)
        {
            listItem.Clear();
            string[] strWords = (strKeywords ?? "").Split(new char[] { ',', ';', ' ', '\t', '\uFF0C', '\uFF1B', '\u3001' },
                StringSplitOptions.RemoveEmptyEntries);
            foreach (CInteItem item in m_listItem)
            {
                if (nFloorSec > 0 && item.m_nPosEnd - item.m_nPos <= nFloorSec * 1000)
                {
                    continue;
                }
                bool bMatch = strWords.Length == 0;
                foreach (string strWord in strWords)
                {
                    if ((item.m_strTitle ?? "").IndexOf(strWord, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        bMatch = true;
                        break;
                    }
                }
                if (bMatch)
                {
                    listItem.Add(item);
                }
            }
            AddNoEntry(listItem);
        }

        private static void AddNoEntry(List<CInteItem> listItem)
        {
            if (listItem.Count == 0)
            {
                CInteItem item = new CInteItem();
                item.m_nPos = -1;
                item.m_nPosEnd = -1;
                item.m_nPosShift = -1;
                listItem.Add(item);
            }
        }

        /// <summary>
        /// An entry lasts until the next one that is not deleted.
        /// </summary>
        private void UpdatePosEnd(int nIndex, int nPosEnd)
        {
            if (nIndex >= 0 && nIndex < m_listItem.Count)
            {
                m_listItem[nIndex].m_nPosEnd = nPosEnd;
            }
        }
    }
}
