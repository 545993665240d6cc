/*
 * Round-trips quiz and subtitle lists through Helper's dump and parse methods on a bare
 * XmlDocument, then checks Helper.ModifySubTitleForRemoveSeg on a list placed around a removed
 * span. Dump and parse both take the document and the element to write to or read from. Parsing
 * fills the list that is passed in, and subtitle style comes back through ref parameters.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using PowerCam;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The quiz and subtitle parts of project.fsp, and subtitle times around a trimmed span.
    /// </summary>
    public class QuizSubTitleXmlTests
    {
        [Fact]
        public void QuizzesSurviveTheProjectXml()
        {
            // Every field is set away from its default, and the title holds markup characters so
            // that escaping is covered too.
            QuizInfo quiz = new QuizInfo(12300);
            quiz.m_qtQuizType = QuizType.qt_multiple;
            quiz.m_listStrAnswer.AddRange(new[] { "red", "green", "blue" });
            quiz.m_listAnswer.AddRange(new[] { 0, 2 });
            quiz.m_bCanPass = true;
            quiz.m_bCustomPos = true;
            quiz.m_fCustomPosX = 0.25f;
            quiz.m_fCustomPosY = 0.75f;
            quiz.m_nQuizDirection = 4;
            quiz.m_strQuizTitle = "Which <colours>?";
            quiz.m_strQuizComment = "two";
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("quiz");
            doc.AppendChild(root);
            // The second quiz, QuizInfo(500), keeps its defaults and is expected back as a
            // single-choice quiz.
            Helper.DumpQuizToXml(doc, new List<QuizInfo> { quiz, new QuizInfo(500) }, root);

            List<QuizInfo> parsed = new List<QuizInfo>();
            Helper.ParseXmlToQuiz(root, doc, parsed);

            Assert.Equal(2, parsed.Count);
            QuizInfo q = parsed[0];
            Assert.Equal(12300, q.m_nQuizTime);
            Assert.Equal(QuizType.qt_multiple, q.m_qtQuizType);
            Assert.Equal(new[] { "red", "green", "blue" }, q.m_listStrAnswer);
            Assert.Equal(new[] { 0, 2 }, q.m_listAnswer);
            Assert.True(q.m_bCanPass && q.m_bCustomPos);
            Assert.Equal(0.25f, q.m_fCustomPosX);
            Assert.Equal(0.75f, q.m_fCustomPosY);
            Assert.Equal(4, q.m_nQuizDirection);
            Assert.Equal("Which <colours>?", q.m_strQuizTitle);
            Assert.Equal("two", q.m_strQuizComment);
            Assert.Equal(QuizType.qt_single, parsed[1].m_qtQuizType);
        }

        [Fact]
        public void SubtitlesAndTheirStyleSurviveTheProjectXml()
        {
            // This one has no end set, and it comes back as -1, an open end.
            SubTitleInfo open = new SubTitleInfo();
            open.m_nBeginTime = 1000;
            // The ampersand checks that text is escaped on the way out and restored on the way in.
            open.m_strText = "Hello & welcome";
            SubTitleInfo closed = new SubTitleInfo();
            closed.m_nBeginTime = 3000;
            closed.m_nEndTime = 4500;
            closed.m_strText = "Bye";
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("subtitle");
            doc.AppendChild(root);
            Helper.DumpSubTitleToXml(doc, new List<SubTitleInfo> { open, closed }, root, 40,
                SubTitleInfo.SubTitleType.SubTitle_Transparent, Color.Yellow, Color.Black, false);

            List<SubTitleInfo> parsed = new List<SubTitleInfo>();
            // The ref values start unlike the dumped ones, so the assertions prove parsing
            // overwrote them.
            int nFontSize = 27;
            SubTitleInfo.SubTitleType type = SubTitleInfo.SubTitleType.SubTitleType_Embedded;
            Color clrFill = Color.White;
            Color clrBorder = Color.White;
            Helper.ParseXmlToSubTitle(root, doc, parsed, ref nFontSize, ref type, ref clrFill, ref clrBorder);

            Assert.Equal(40, nFontSize);
            Assert.Equal(SubTitleInfo.SubTitleType.SubTitle_Transparent, type);
            // Colours are compared through ToArgb because Color equality also compares names, and
            // a parsed colour need not be the named Yellow.
            Assert.Equal(Color.Yellow.ToArgb(), clrFill.ToArgb());
            Assert.Equal(Color.Black.ToArgb(), clrBorder.ToArgb());
            Assert.Equal(2, parsed.Count);
            Assert.Equal(1000, parsed[0].m_nBeginTime);
            Assert.Equal(-1, parsed[0].m_nEndTime);
            Assert.Equal("Hello & welcome", parsed[0].m_strText);
            Assert.Equal(4500, parsed[1].m_nEndTime);
        }

        [Fact]
        public void RemovedSpanCutsAndMovesSubtitles()
        {
            List<SubTitleInfo> list = new List<SubTitleInfo>
            {
                Sub(1000, 2000, 2000),   // before the cut: unchanged
                Sub(4000, 6000, 6000),   // runs into the cut: ends at its start
                Sub(6000, 7000, 7000),   // inside: removed
                Sub(7000, 9000, 9000),   // runs out of it: starts at the cut, moves back
                Sub(9000, -1, 11000),    // after: moves back, stays open-ended
            };
            // The removed span runs from 5000 to 8000, 3000 ms. The fourth subtitle is clipped to
            // 8000-9000 and moves back to 5000-6000; the last moves from 9000 to 6000 and its draw
            // end from 11000 to 8000.
            Helper.ModifySubTitleForRemoveSeg(list, 5000, 8000);

            Assert.Equal(4, list.Count);
            Assert.Equal(new[] { 1000, 4000, 5000, 6000 }, list.ConvertAll(s => s.m_nBeginTime));
            Assert.Equal(new[] { 2000, 5000, 6000, -1 }, list.ConvertAll(s => s.m_nEndTime));
            Assert.Equal(8000, list[3].m_nDrawEndTime);
        }

        /// <summary>
        /// Builds a subtitle with the given begin, end and draw end; -1 for the end leaves it open.
        /// </summary>
        private static SubTitleInfo Sub(int nBegin, int nEnd, int nDrawEnd)
        {
            SubTitleInfo s = new SubTitleInfo();
            s.m_nBeginTime = nBegin;
            s.m_nEndTime = nEnd;
            s.m_nDrawEndTime = nDrawEnd;
            return s;
        }
    }
}
