using System;

namespace PowerCam
{
    /// <summary>
    /// A subtitle line from m_nBeginTime to m_nEndTime. An end of -1 means open-ended: it is then
    /// drawn until m_nDrawEndTime, which the editor computes (at most 2000 ms, cut short by the
    /// next subtitle or the slide end). For a subtitle with an end, m_nDrawEndTime equals it.
    /// </summary>
    public class SubTitleInfo
    {
        /// <summary>
        /// How subtitles are drawn. SubTitle_Border (a filled box, the settings dialog's fallback)
        /// is the zero value; SubTitle_Transparent is text without a box. SubTitleType_Embedded
        /// and SUBTITLE_AT_DOWN are the placeholders callers hand to ParseXmlToSubTitle before it
        /// fills in the project's style.
        /// </summary>
        public enum SubTitleType
        {
            SubTitle_Border = 0,
            SubTitle_Transparent = 1,
            SubTitleType_Embedded = 2,
            SUBTITLE_AT_DOWN = 3,
        }

        public int m_nBeginTime;
        public int m_nDrawEndTime;
        public int m_nEndTime;
        public string m_strText;

        /// <summary>
        /// An open-ended, empty subtitle at 0.
        /// </summary>
        public SubTitleInfo()
        {
            m_nEndTime = -1;
            m_strText = "";
        }

        public SubTitleInfo(SubTitleInfo source)
        {
            m_nBeginTime = source.m_nBeginTime;
            m_nDrawEndTime = source.m_nDrawEndTime;
            m_nEndTime = source.m_nEndTime;
            m_strText = source.m_strText;
        }
    }
}
