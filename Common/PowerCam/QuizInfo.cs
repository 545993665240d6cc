using System;
using System.Collections.Generic;

namespace PowerCam
{
    /// <summary>
    /// A quiz shown at m_nQuizTime (a source position while editing). m_listStrAnswer holds the
    /// answer texts A to E in order, m_listAnswer the indices of the correct ones. Without
    /// m_bCustomPos the quiz sits at the top; with it, at (m_fCustomPosX, m_fCustomPosY) opening
    /// towards m_nQuizDirection (0, 2, 4, 6: left-top, right-top, right-bottom, left-bottom).
    /// </summary>
    public class QuizInfo
    {
        public bool m_bCanPass;
        public bool m_bCustomPos;
        public float m_fCustomPosX;
        public float m_fCustomPosY;
        public List<int> m_listAnswer = new List<int>();
        public List<string> m_listStrAnswer = new List<string>();
        public int m_nQuizDirection;
        public int m_nQuizTime;
        public QuizType m_qtQuizType = QuizType.qt_single;
        public string m_strQuizComment = "";
        public string m_strQuizTitle = "";

        /// <summary>
        /// A new single-answer quiz at nQuizTime with no answers yet.
        /// </summary>
        public QuizInfo(int nQuizTime)
        {
            m_nQuizTime = nQuizTime;
        }

        /// <summary>
        /// A copy that shares nothing with the source, so either can be edited alone.
        /// </summary>
        public QuizInfo(QuizInfo source)
        {
            m_bCanPass = source.m_bCanPass;
            m_bCustomPos = source.m_bCustomPos;
            m_fCustomPosX = source.m_fCustomPosX;
            m_fCustomPosY = source.m_fCustomPosY;
            m_listAnswer = new List<int>(source.m_listAnswer);
            m_listStrAnswer = new List<string>(source.m_listStrAnswer);
            m_nQuizDirection = source.m_nQuizDirection;
            m_nQuizTime = source.m_nQuizTime;
            m_qtQuizType = source.m_qtQuizType;
            m_strQuizComment = source.m_strQuizComment;
            m_strQuizTitle = source.m_strQuizTitle;
        }
    }
}
