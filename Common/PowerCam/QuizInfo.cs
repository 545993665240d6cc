using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class QuizInfo
    {
        public bool m_bCanPass;
        public bool m_bCustomPos;
        public float m_fCustomPosX;
        public float m_fCustomPosY;
        public List<int> m_listAnswer;
        public List<string> m_listStrAnswer;
        public int m_nQuizDirection;
        public int m_nQuizTime;
        public PowerCam.QuizType m_qtQuizType;
        public string m_strQuizComment;
        public string m_strQuizTitle;
        public QuizInfo(PowerCam.QuizInfo p0) { throw new NotImplementedException(); }
        public QuizInfo(int p0) { throw new NotImplementedException(); }
    }
}
