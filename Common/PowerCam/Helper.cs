using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    /// <summary>
    /// Shared helpers of the editors: the quiz and subtitle parts of project.fsp (and of the note
    /// buffer sent to the player), subtitle times around trimmed spans, split-point lists and the
    /// placement of the video border.
    ///
    /// The quiz element holds one "item" per quiz:
    ///   &lt;item time="12300" type="single" answers="0,2" canPass="1" customPos="1" x="0.25"
    ///         y="0.5" direction="2"&gt;&lt;title/&gt;&lt;comment/&gt;&lt;answer/&gt;...&lt;/item&gt;
    /// (one "answer" per answer text, A first). The subtitle element carries the style
    /// (fontSize, type, fill, border) and one "item" per subtitle:
    ///   &lt;item begin="5000" end="-1" [drawEnd="7000"]&gt;text&lt;/item&gt;
    /// </summary>
    public class Helper
    {
        private const int BORDER_MARGIN = 12;

        /// <summary>
        /// Adds nPos to the ascending list of split points unless it is already there.
        /// </summary>
        public static void Add_SplitPos(List<int> listPos, int nPos)
        {
            int i = 0;
            while (i < listPos.Count && listPos[i] < nPos)
                i++;
            if (i < listPos.Count && listPos[i] == nPos)
                return;
            listPos.Insert(i, nPos);
        }

        /// <summary>
        /// Places the border panel inside the frame panel, centred, at the largest size that
        /// keeps the project's video aspect ratio with a margin around it. The player sits 2
        /// pixels inside the border, so the border is 2 pixels larger than the video area.
        /// </summary>
        public static void ComputeBorderPosition(Panel frame, Panel border, ProjectFsp fsp)
        {
            int nVideoWidth = 0;
            int nVideoHeight = 0;
            fsp.GetFileHeaderDim(ref nVideoWidth, ref nVideoHeight);

            int nAreaWidth = Math.Max(0, frame.ClientSize.Width - 2 * BORDER_MARGIN - 2);
            int nAreaHeight = Math.Max(0, frame.ClientSize.Height - 2 * BORDER_MARGIN - 2);
            int nWidth = nAreaWidth;
            int nHeight = nAreaHeight;
            if (nVideoWidth > 0 && nVideoHeight > 0 && nAreaWidth > 0 && nAreaHeight > 0)
            {
                // Whichever side is tighter decides the scale.
                if ((long)nAreaWidth * nVideoHeight > (long)nAreaHeight * nVideoWidth)
                    nWidth = (int)((long)nAreaHeight * nVideoWidth / nVideoHeight);
                else
                    nHeight = (int)((long)nAreaWidth * nVideoHeight / nVideoWidth);
            }
            border.Size = new Size(nWidth + 2, nHeight + 2);
            border.Location = new Point((frame.ClientSize.Width - border.Width) / 2,
                (frame.ClientSize.Height - border.Height) / 2);
        }

        #region quiz
        public static void DumpQuizToXml(XmlDocument doc, List<QuizInfo> listQuiz, XmlElement root)
        {
            foreach (QuizInfo quiz in listQuiz)
            {
                XmlElement item = doc.CreateElement("item");
                item.SetAttribute("time", quiz.m_nQuizTime.ToString());
                item.SetAttribute("type", quiz.m_qtQuizType == QuizType.qt_multiple ? "multiple" : "single");
                List<string> listAnswer = new List<string>();
                foreach (int nAnswer in quiz.m_listAnswer)
                    listAnswer.Add(nAnswer.ToString());
                item.SetAttribute("answers", string.Join(",", listAnswer.ToArray()));
                item.SetAttribute("canPass", quiz.m_bCanPass ? "1" : "0");
                item.SetAttribute("customPos", quiz.m_bCustomPos ? "1" : "0");
                item.SetAttribute("x", quiz.m_fCustomPosX.ToString("R", CultureInfo.InvariantCulture));
                item.SetAttribute("y", quiz.m_fCustomPosY.ToString("R", CultureInfo.InvariantCulture));
                item.SetAttribute("direction", quiz.m_nQuizDirection.ToString());
                AppendText(doc, item, "title", quiz.m_strQuizTitle);
                AppendText(doc, item, "comment", quiz.m_strQuizComment);
                foreach (string strAnswer in quiz.m_listStrAnswer)
                    AppendText(doc, item, "answer", strAnswer);
                root.AppendChild(item);
            }
        }

        /// <summary>
        /// Adds the quizzes held by root to listQuiz, in document order. Missing values take the
        /// defaults of a new quiz.
        /// </summary>
        public static void ParseXmlToQuiz(XmlElement root, XmlDocument doc, List<QuizInfo> listQuiz)
        {
            foreach (XmlNode node in root.SelectNodes("item"))
            {
                XmlElement item = (XmlElement)node;
                QuizInfo quiz = new QuizInfo(GetInt(item, "time", 0));
                quiz.m_qtQuizType = (item.GetAttribute("type") == "multiple") ? QuizType.qt_multiple : QuizType.qt_single;
                foreach (string strAnswer in item.GetAttribute("answers").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int nAnswer;
                    if (int.TryParse(strAnswer, NumberStyles.Integer, CultureInfo.InvariantCulture, out nAnswer))
                        quiz.m_listAnswer.Add(nAnswer);
                }
                quiz.m_bCanPass = item.GetAttribute("canPass") == "1";
                quiz.m_bCustomPos = item.GetAttribute("customPos") == "1";
                quiz.m_fCustomPosX = GetFloat(item, "x");
                quiz.m_fCustomPosY = GetFloat(item, "y");
                quiz.m_nQuizDirection = GetInt(item, "direction", 0);
                quiz.m_strQuizTitle = GetText(item, "title");
                quiz.m_strQuizComment = GetText(item, "comment");
                foreach (XmlNode answer in item.SelectNodes("answer"))
                    quiz.m_listStrAnswer.Add(answer.InnerText);
                listQuiz.Add(quiz);
            }
        }
        #endregion

        #region subtitle
        /// <summary>
        /// Writes the subtitle style onto root and one item per subtitle into it. bDrawEnd also
        /// writes each subtitle's computed draw end, which the player needs to show it.
        /// </summary>
        public static void DumpSubTitleToXml(XmlDocument doc, List<SubTitleInfo> listSubTitle, XmlElement root,
            int nFontSize, SubTitleInfo.SubTitleType type, Color clrFill, Color clrBorder, bool bDrawEnd)
        {
            root.SetAttribute("fontSize", nFontSize.ToString());
            root.SetAttribute("type", type.ToString());
            root.SetAttribute("fill", ColorToString(clrFill));
            root.SetAttribute("border", ColorToString(clrBorder));
            foreach (SubTitleInfo subTitle in listSubTitle)
            {
                XmlElement item = doc.CreateElement("item");
                item.SetAttribute("begin", subTitle.m_nBeginTime.ToString());
                item.SetAttribute("end", subTitle.m_nEndTime.ToString());
                if (bDrawEnd)
                    item.SetAttribute("drawEnd", subTitle.m_nDrawEndTime.ToString());
                item.InnerText = subTitle.m_strText ?? "";
                root.AppendChild(item);
            }
        }

        /// <summary>
        /// Adds the subtitles held by root to listSubTitle and reads the style; a style value
        /// that root does not carry leaves the passed value as it is.
        /// </summary>
        public static void ParseXmlToSubTitle(XmlElement root, XmlDocument doc, List<SubTitleInfo> listSubTitle,
            ref int nFontSize, ref SubTitleInfo.SubTitleType type, ref Color clrFill, ref Color clrBorder)
        {
            nFontSize = GetInt(root, "fontSize", nFontSize);
            string strType = root.GetAttribute("type");
            SubTitleInfo.SubTitleType parsedType;
            if (strType != "" && Enum.TryParse(strType, out parsedType) && Enum.IsDefined(typeof(SubTitleInfo.SubTitleType), parsedType))
                type = parsedType;
            clrFill = GetColor(root, "fill", clrFill);
            clrBorder = GetColor(root, "border", clrBorder);
            foreach (XmlNode node in root.SelectNodes("item"))
            {
                XmlElement item = (XmlElement)node;
                SubTitleInfo subTitle = new SubTitleInfo();
                subTitle.m_nBeginTime = GetInt(item, "begin", 0);
                subTitle.m_nEndTime = GetInt(item, "end", -1);
                subTitle.m_nDrawEndTime = GetInt(item, "drawEnd", subTitle.m_nEndTime != -1 ? subTitle.m_nEndTime : subTitle.m_nBeginTime);
                subTitle.m_strText = item.InnerText;
                listSubTitle.Add(subTitle);
            }
        }

        /// <summary>
        /// Cuts the source span [nBegin, nEnd) out of the subtitles' time: a subtitle that lies
        /// inside it is removed, one that overlaps it is cut to its edge, and everything after it
        /// moves back by its length. An open-ended subtitle (end -1) is judged by its draw end and
        /// stays open-ended.
        /// </summary>
        public static void ModifySubTitleForRemoveSeg(List<SubTitleInfo> listSubTitle, int nBegin, int nEnd)
        {
            if (nEnd <= nBegin)
                return;
            for (int i = listSubTitle.Count - 1; i >= 0; i--)
            {
                SubTitleInfo subTitle = listSubTitle[i];
                bool bOpen = subTitle.m_nEndTime == -1;
                int nSubEnd = Math.Max(subTitle.m_nBeginTime, bOpen ? subTitle.m_nDrawEndTime : subTitle.m_nEndTime);
                if (nBegin <= subTitle.m_nBeginTime && subTitle.m_nBeginTime < nEnd && nSubEnd <= nEnd)
                {
                    listSubTitle.RemoveAt(i);
                    continue;
                }
                subTitle.m_nBeginTime = CutTime(subTitle.m_nBeginTime, nBegin, nEnd);
                subTitle.m_nDrawEndTime = CutTime(subTitle.m_nDrawEndTime, nBegin, nEnd);
                if (!bOpen)
                    subTitle.m_nEndTime = CutTime(subTitle.m_nEndTime, nBegin, nEnd);
            }
        }

        /// <summary>
        /// Recomputes the draw end of every subtitle of the project: a subtitle with an end draws
        /// until it; an open-ended one for at most 2000 ms, cut short by the next subtitle's begin
        /// and by the end of its slide, as read from the project's index list in doc.
        /// </summary>
        public static void UpdateSubTitleDrawEndTime(List<SubTitleInfo> listSubTitle, XmlDocument doc)
        {
            List<int> listSlideStart = GetSlideStarts(doc);
            for (int i = 0; i < listSubTitle.Count; i++)
            {
                SubTitleInfo subTitle = listSubTitle[i];
                if (subTitle.m_nEndTime != -1)
                {
                    subTitle.m_nDrawEndTime = subTitle.m_nEndTime;
                    continue;
                }
                int nDrawEnd = subTitle.m_nBeginTime + 2000;
                if (i + 1 < listSubTitle.Count && listSubTitle[i + 1].m_nBeginTime > subTitle.m_nBeginTime)
                    nDrawEnd = Math.Min(nDrawEnd, listSubTitle[i + 1].m_nBeginTime);
                foreach (int nStart in listSlideStart)
                {
                    if (nStart > subTitle.m_nBeginTime)
                        nDrawEnd = Math.Min(nDrawEnd, nStart);
                }
                subTitle.m_nDrawEndTime = nDrawEnd;
            }
        }

        /// <summary>
        /// The source starts of the recorded slides in the project's index list (as ProjectFsp
        /// writes it: powercam/project/indexes/index with a "pos" attribute, -1 when not recorded).
        /// </summary>
        private static List<int> GetSlideStarts(XmlDocument doc)
        {
            List<int> listStart = new List<int>();
            foreach (XmlNode node in doc.SelectNodes("powercam/project/indexes/index"))
            {
                int nPos = GetInt((XmlElement)node, "pos", -1);
                if (nPos >= 0)
                    listStart.Add(nPos);
            }
            return listStart;
        }

        /// <summary>
        /// Where nTime lands once [nBegin, nEnd) is cut out: unchanged before it, at nBegin
        /// inside it, nEnd - nBegin earlier after it.
        /// </summary>
        private static int CutTime(int nTime, int nBegin, int nEnd)
        {
            if (nTime <= nBegin)
                return nTime;
            if (nTime >= nEnd)
                return nTime - (nEnd - nBegin);
            return nBegin;
        }
        #endregion

        #region xml values
        private static void AppendText(XmlDocument doc, XmlElement parent, string strName, string strText)
        {
            XmlElement element = doc.CreateElement(strName);
            element.InnerText = strText ?? "";
            parent.AppendChild(element);
        }

        private static string GetText(XmlElement parent, string strName)
        {
            XmlNode node = parent.SelectSingleNode(strName);
            return node == null ? "" : node.InnerText;
        }

        private static int GetInt(XmlElement element, string strName, int nDefault)
        {
            int nValue;
            if (int.TryParse(element.GetAttribute(strName), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
                return nValue;
            return nDefault;
        }

        private static float GetFloat(XmlElement element, string strName)
        {
            float fValue;
            if (float.TryParse(element.GetAttribute(strName), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
                return fValue;
            return 0f;
        }

        private static string ColorToString(Color clr)
        {
            return "#" + clr.ToArgb().ToString("X8");
        }

        private static Color GetColor(XmlElement element, string strName, Color clrDefault)
        {
            string strValue = element.GetAttribute(strName);
            int nArgb;
            if (strValue.StartsWith("#") && int.TryParse(strValue.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nArgb))
                return Color.FromArgb(nArgb);
            return clrDefault;
        }
        #endregion
    }
}
