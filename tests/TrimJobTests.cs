/*
 * Exercises trimming on a 6 s project of two 3 s slides. Slide 0 is filled with quizzes,
 * subtitles, image notes and zoom points, and ranges are then cut with the trim window's buttons
 * or by dragging the timeline's end mark. The tests check that items inside a cut are dropped,
 * later ones move back, and the saved media gets shorter. Press and DragMarkOut reach the trim
 * form and timeline control through the session, and AudioSeconds runs ffprobe, which must be on
 * the PATH.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using NoteEditEngine.Notes;
using PowerCam;
using Xunit;

public class TrimJobTests
{
    private static void Press(EditorSession s, string strButton)
    {
        ((Button)s.Get<Form>("m_frmTrimSetting").Controls[strButton]).PerformClick();
        // Pumping lets the modeless trim window's handler take effect before the caller asserts.
        s.Pump(100);
    }

    /// <summary>Drags the trim end mark on the timeline to the given slide position.</summary>
    private static void DragMarkOut(EditorSession s, int nSlidePos)
    {
        Control pc = s.Get<Control>("ProgCtrl");
        // Maps a slide position to the control's x: x = 1 + round((Width - 3) * pos / slide
        // length). With Width 603 and a 3000 ms slide, 1550 gives 1 + 310 = 311.
        int x = 1 + (int)System.Math.Round((pc.Width - 3) * (double)nSlidePos / s.Get<int>("m_nSlideLen"));
        foreach (string strEvent in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
        {
            // Mouse down lands on the current end mark (MarkOutPos) to grab it; the move and up
            // events then go to the target x.
            int nX = strEvent == "OnMouseDown" ? (int)pc.GetType().GetProperty("MarkOutPos").GetValue(pc) : x;
            typeof(Control).GetMethod(strEvent, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pc, new object[] { new MouseEventArgs(MouseButtons.Left, 1, nX, pc.Height / 2, 0) });
        }
        s.PumpUntil(() => !s.Get<bool>("m_bSeeking"));
    }

    private static double AudioSeconds(string strFile)
    {
        ProcessStartInfo psi = new ProcessStartInfo("ffprobe", "-v error -select_streams a -show_entries stream=duration -of csv=p=0 \"" + strFile + "\"");
        psi.UseShellExecute = false;
        psi.RedirectStandardOutput = true;
        using (Process p = Process.Start(psi))
        {
            string strOut = p.StandardOutput.ReadToEnd();
            // Reading all output before WaitForExit keeps a full pipe from blocking the child
            // process. The invariant culture parses the dot that ffprobe prints.
            p.WaitForExit();
            return double.Parse(strOut.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Fact]
    public void Trim_RemovesTheMarkedRangesWithWhatIsInThem_AndSaveShortensTheMedia()
    {
        using (EditorSession s = new EditorSession(6, 3000).Open())
        {
            // The quiz at 700 and the note 600-900 fall in the first cut [500,1000). The subtitle
            // 1600-1900 and the zoom at 1700 fall in the second cut [1500,2000). The rest lie
            // after both cuts.
            s.Grid.GetQuiz(0).AddRange(new[] { new QuizInfo(700), new QuizInfo(2500) });
            s.Grid.GetSubTitle(0).Add(new SubTitleInfo { m_nBeginTime = 1600, m_nEndTime = 1900, m_nDrawEndTime = 1900, m_strText = "in" });
            s.Grid.GetSubTitle(0).Add(new SubTitleInfo { m_nBeginTime = 2200, m_nEndTime = 2800, m_nDrawEndTime = 2800, m_strText = "after" });
            s.Grid.GetNote(0).AddRange(new CNoteObject[] { new CNoteImage { m_nStartTime = 600, m_nEndTime = 900 }, new CNoteImage { m_nStartTime = 2200, m_nEndTime = 2800 } });
            s.Grid.m_listZoomPosInfo.Add(new ZoomPosInfo { nTime = 1700, rcZoomPos = new Rectangle(0, 0, 160, 120) });
            s.Grid.m_listZoomPosInfo.Add(new ZoomPosInfo { nTime = 2500, rcZoomPos = new Rectangle(0, 0, 160, 120) });

            // [500, 1000) with the buttons of the trim window.
            s.Seek(500);
            s.Click("TrimBtn");
            s.Seek(1000);
            Press(s, "cmdTrimEnd");
            Press(s, "cmdRemoveSegment");
            // 3000 minus the 500 ms cut.
            Assert.Equal(2500, s.Grid.GetRemoveSegLen(0));

            // [1500, 2000) by dragging the end mark on the timeline.
            s.Seek(s.Grid.SrcPosToFsPos(1500, false));
            s.Click("TrimBtn");
            DragMarkOut(s, 1550);
            // The end mark is checked at 2000, so the second cut is [1500,2000) in source time.
            Assert.Equal(2000, s.Get<int>("m_nTrimEndMarker"));
            Press(s, "cmdRemoveSegment");

            // Removing a segment closes and disposes the trim window. The two 500 ms cuts leave
            // 2000 ms of the slide and 5000 ms in total.
            Assert.True(s.Get<Form>("m_frmTrimSetting").IsDisposed);
            Assert.Equal(2000, s.Grid.GetRemoveSegLen(0));
            Assert.Equal("0:00:05", s.Get<Label>("lTotalDuration").Text);
            Assert.Equal(new[] { 2500 }, s.Grid.GetQuiz(0).Select(q => q.m_nQuizTime));
            Assert.Equal(new[] { "after" }, s.Grid.GetSubTitle(0).Select(t => t.m_strText));
            Assert.Equal(new[] { 2200 }, s.Grid.GetNote(0).Select(n => n.m_nStartTime));
            Assert.Equal(new[] { 2500 }, s.Grid.m_listZoomPosInfo.Select(z => z.nTime));

            s.Click("ToolbarSave");
            Assert.Empty(s.Messages);
            string strOut = Path.Combine(s.Dir, "saved");
            ZipFile.ExtractToDirectory(s.ProjectFile, strOut);
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(strOut, "project.fsp"));
            XmlElement project = (XmlElement)doc.SelectSingleNode("/powercam/project");
            // Saved times lose 1000 ms where both cuts come before them: index 2 goes from 3000 to
            // 2000, the quiz and zoom from 2500 to 1500, and the subtitle and note from 2200 to
            // 1200.
            Assert.Equal("5000", project.GetAttribute("duration"));
            Assert.Equal("2000", ((XmlElement)project.SelectNodes("indexes/index")[1]).GetAttribute("pos"));
            // What came after the cuts moved back by both of them.
            Assert.Equal("1500", ((XmlElement)project.SelectSingleNode("quiz/item")).GetAttribute("time"));
            Assert.Equal("1200", ((XmlElement)project.SelectSingleNode("subtitle/item")).GetAttribute("begin"));
            Assert.Equal("1200", ((XmlElement)project.SelectSingleNode("note/object")).GetAttribute("start"));
            Assert.Equal("1500", ((XmlElement)project.SelectSingleNode("zooms/zoom")).GetAttribute("time"));
            Assert.Single(project.SelectNodes("quiz/item"));
            Assert.Single(project.SelectNodes("note/object"));
            double dSeconds = Directory.GetFiles(strOut, "Fs*.mp4").Sum(f => AudioSeconds(f));
            // The audio of the fs videos together must last about the new 5 s.
            Assert.InRange(dSeconds, 4.85, 5.15);
        }
    }

    [Fact]
    public void Trim_OfAWholeSlideIsRefused_AndAnEmptyRangeCannotBeRemoved()
    {
        using (EditorSession s = new EditorSession(6, 3000).Open())
        {
            // Opened at the slide start, the marks cover the whole 3 s slide.
            s.Click("TrimBtn");
            // With the marks covering the whole slide, removal is refused with a message, the
            // length stays 3000 and no undo step is made.
            Press(s, "cmdRemoveSegment");
            Assert.Equal(new[] { Lang.GetResource("frmEditor", "msgCannotRemoveAllSegment", "") }, s.Messages);
            Assert.Equal(3000, s.Grid.GetRemoveSegLen(0));
            Assert.False(s.Grid.CanUndo());

            s.Click("TrimBtn");
            s.Seek(1000);
            Press(s, "cmdTrimBegin");
            Press(s, "cmdTrimEnd");
            // Both marks at 1000 make an empty range, so the remove button is disabled.
            Assert.False(s.Get<Form>("m_frmTrimSetting").Controls["cmdRemoveSegment"].Enabled);
        }
    }
}
