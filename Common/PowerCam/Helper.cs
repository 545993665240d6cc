using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class Helper
    {
        public static void Add_SplitPos(List<int> p0, int p1) { throw new NotImplementedException(); }
        public static void ComputeBorderPosition(Panel p0, Panel p1, PowerCam.ProjectFsp p2) { throw new NotImplementedException(); }
        public static void DumpQuizToXml(XmlDocument p0, List<PowerCam.QuizInfo> p1, XmlElement p2) { throw new NotImplementedException(); }
        public static void DumpSubTitleToXml(XmlDocument p0, List<PowerCam.SubTitleInfo> p1, XmlElement p2, int p3, PowerCam.SubTitleInfo.SubTitleType p4, Color p5, Color p6, bool p7) { throw new NotImplementedException(); }
        public static void ModifySubTitleForRemoveSeg(List<PowerCam.SubTitleInfo> p0, int p1, int p2) { throw new NotImplementedException(); }
        public static void ParseXmlToQuiz(XmlElement p0, XmlDocument p1, List<PowerCam.QuizInfo> p2) { throw new NotImplementedException(); }
        public static void ParseXmlToSubTitle(XmlElement p0, XmlDocument p1, List<PowerCam.SubTitleInfo> p2, ref int p3, ref PowerCam.SubTitleInfo.SubTitleType p4, ref Color p5, ref Color p6) { throw new NotImplementedException(); }
        public static void UpdateSubTitleDrawEndTime(List<PowerCam.SubTitleInfo> p0, XmlDocument p1) { throw new NotImplementedException(); }
    }
}
