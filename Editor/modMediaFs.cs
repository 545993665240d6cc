/*
 * Answers whether a position is a keyframe by looking it up in a static list. FsApi.ListIndex
 * writes the list's contents to a temporary text file, one integer per line. The list is loaded on
 * the first call or when the caller asks for a reload; strFsFile is only used then, so later calls
 * check against whatever file was last loaded.
 */
using System;
using System.Collections.Generic;

namespace Editor
{
    class modMediaFs
    {
        /// <summary>
        /// Shared by all callers; null until the first load.
        /// </summary>
        static List<int> m_listKeyframe;

        public static bool IsKeyframe(int pos, bool bUpdateKeyFrameList, string strFsFile)
        {
            if (bUpdateKeyFrameList || m_listKeyframe == null)
            {
                UpdateKeyFrameList(strFsFile);
            }

            // Linear search over the list; only an exact match counts.
            if (m_listKeyframe.IndexOf(pos) >= 0)
            {
                return true;
            }

            return false;
        }

        static void UpdateKeyFrameList(string strFsFile)
        {
            if (m_listKeyframe == null)
            {
                m_listKeyframe = new List<int>();
            }
            else
            {
                m_listKeyframe.Clear();
            }

            string strFile = System.IO.Path.GetTempPath() + "media.txt";
            // Picks the first free name: media.txt, then media(0).txt, media(1).txt and so on.
            int i = 0;
            while (System.IO.File.Exists(strFile))
            {
                strFile = System.IO.Path.GetTempPath() + "media(" + i.ToString() + ").txt";
                i++;
            }

            PowerCam.FsApi.ListIndex(strFile, strFsFile);
            using (System.IO.StreamReader sr = new System.IO.StreamReader(strFile))
            {
                while (!sr.EndOfStream)
                {
                    // A non-numeric line throws FormatException and leaves the list only partly
                    // filled.
                    m_listKeyframe.Add(Convert.ToInt32(sr.ReadLine()));
                }
            }

            try
            {
                // A failed delete is ignored; the list is already loaded.
                System.IO.File.Delete(strFile);
            }
            catch { }
        }
    }
}
