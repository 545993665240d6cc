/*
 * Drives zoom points, playback, speed and timeline navigation of frmEditor through an
 * EditorSession, working its overlays, canvas, timeline (ProgCtrl) and buttons as a user would.
 * Open answers each dialog with OK unless a test sets its own OnDialog. Field and Invoke walk from
 * the object's type up through its bases, so private fields and protected handlers of base classes
 * can be reached. Invoke rethrows the inner exception so a failure shows the editor's own error.
 * Zoom points are checked in three places: Grid.m_listZoomPosInfo, the player's ZoomBuffer text,
 * and the saved project.fsp.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml;
using PowerCam;
using Xunit;

/// <summary>
/// Zoom points and playback, done through frmEditor's controls and handlers on an opened project
/// of two indexes (0-4 s, 4-8 s of an 8 s video) unless said otherwise.
/// </summary>
public class ZoomPlaybackJobTests
{
    /// <summary>
    /// Public is included so Invoke also finds public methods and property getters such as
    /// get_VisibleBegin.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    private static object Field(object o, string strName)
    {
        // Type.GetField with these flags does not return private fields declared in a base class,
        // hence the walk; the most derived match wins.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo fi = t.GetField(strName, Any);
            if (fi != null)
                return fi.GetValue(o);
        }
        throw new MissingFieldException(strName);
    }

    /// <summary>Calls a method (also a protected one of a base class) by name and argument count.</summary>
    private static object Invoke(object o, string strMethod, params object[] args)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            // Overloads are matched only by name and parameter count, taking the first such method
            // in the most derived type that has one.
            MethodInfo mi = t.GetMethods(Any).FirstOrDefault(m => m.Name == strMethod && m.GetParameters().Length == args.Length);
            if (mi == null)
                continue;
            try
            {
                return mi.Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                // Capture keeps the inner exception's own stack trace when it is rethrown.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
        throw new MissingMethodException(strMethod);
    }

    private static EditorSession Open(int nSeconds = 8, int nSplitMs = 4000)
    {
        EditorSession s = new EditorSession(nSeconds, nSplitMs).Open();
        // The add-zoom hint (frmMsgBox) and frmZoomDur are answered OK unless a test says otherwise.
        s.OnDialog = f => f.DialogResult = DialogResult.OK;
        return s;
    }

    private static string PlayInfo(EditorSession s)
    {
        return s.Get<Label>("lPlayInfo").Text;
    }

    private static Editor.EditorNoteEditWnd Canvas(EditorSession s)
    {
        return s.Get<Editor.EditorNoteEditWnd>("EditNoteWnd");
    }

    private static Control ProgCtrl(EditorSession s)
    {
        return s.Get<Control>("ProgCtrl");
    }

    /// <summary>The x of a slide position on the timeline.</summary>
    private static int TimelineX(EditorSession s, int nSlidePos)
    {
        Control pc = ProgCtrl(s);
        // MsToPos maps through the currently visible window, so the x follows the timeline zoom.
        return (int)Invoke(pc, "MsToPos", nSlidePos, (int)Invoke(pc, "get_VisibleBegin"), (int)Invoke(pc, "get_VisibleEnd"));
    }

    private static void TimelineMouse(EditorSession s, string strHandler, MouseButtons button, int nSlidePos)
    {
        Control pc = ProgCtrl(s);
        // The handler is called with the timeline as sender, at a fixed y of 20, and messages are
        // then pumped.
        Invoke(pc, strHandler, pc, new MouseEventArgs(button, 1, TimelineX(s, nSlidePos), 20, 0));
        s.Pump(100);
    }

    private static void Drag(Control c, Point from, Point to)
    {
        Invoke(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
        Invoke(c, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (from.X + to.X) / 2, (from.Y + to.Y) / 2, 0));
        Invoke(c, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
        Invoke(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
    }

    private static void Key(Control c, Keys key)
    {
        // Enter commits the zoom rectangle and Escape cancels it, as the tests use them.
        Invoke(c, "OnKeyDown", new KeyEventArgs(key));
    }

    /// <summary>Clicks a zoom overlay button (m_frmAddZoom or m_frmEditZoom) as its user does.</summary>
    private static void ClickOverlay(EditorSession s, string strOverlay)
    {
        Invoke(s.Get<Form>(strOverlay), "OnClick", EventArgs.Empty);
        s.Pump(200);
    }

    /// <summary>Adds a zoom point at nPos with the rectangle the editor proposes (Enter).</summary>
    private static void AddZoomAt(EditorSession s, int nPos)
    {
        // The point lands at the playhead, so the seek comes first.
        s.Seek(nPos);
        ClickOverlay(s, "m_frmAddZoom");
        Key(Canvas(s), Keys.Enter);
        s.WaitSeek();
    }

    private static string ZoomBuffer(EditorSession s)
    {
        return (string)s.Player.GetType().GetProperty("ZoomBuffer", Any).GetValue(s.Player);
    }

    private static ZoomPosInfo OnlyZoom(EditorSession s)
    {
        return Assert.Single(s.Grid.m_listZoomPosInfo);
    }

    [Fact]
    public void AddZoom_DrawnRectangleBecomesAZoomPointAtThePlayhead_CancelLeavesNone()
    {
        using (EditorSession s = Open())
        {
            Editor.EditorNoteEditWnd canvas = Canvas(s);
            Form overlay = s.Get<Form>("m_frmAddZoom");
            // The add overlay shows at open; clicking it enters zoom editing and hides it.
            Assert.True(overlay.Visible);

            s.Seek(1500);
            ClickOverlay(s, "m_frmAddZoom");
            Assert.True(canvas.IsEditingZoom());
            Assert.False(overlay.Visible);
            // Escape leaves editing without adding a point, and the player's zoom buffer stays
            // empty.
            Key(canvas, Keys.Escape);
            s.WaitSeek();
            Assert.False(canvas.IsEditingZoom());
            Assert.Empty(s.Grid.m_listZoomPosInfo);
            Assert.Equal("", ZoomBuffer(s));

            ClickOverlay(s, "m_frmAddZoom");
            // A proposed rectangle exists before any drawing. The drag from (20,20) to (220,180)
            // in control pixels then sets the one that is kept.
            Assert.False(canvas.ZoomRectangle.IsEmpty);
            Drag(canvas, new Point(20, 20), new Point(220, 180));
            Rectangle rcDrawn = canvas.ZoomRectangle;
            Key(canvas, Keys.Enter);
            s.WaitSeek();

            Assert.True(overlay.Visible);
            ZoomPosInfo zoom = OnlyZoom(s);
            Assert.Equal(1500, zoom.nTime);
            Assert.Equal(rcDrawn, zoom.rcZoomPos);
            // The buffer holds the point as an item element with time and rectangle attributes,
            // and the saved zooms/zoom element carries the same values.
            Assert.Contains("<item time=\"1500\" x=\"" + rcDrawn.X + "\" y=\"" + rcDrawn.Y + "\" width=\"" + rcDrawn.Width + "\"", ZoomBuffer(s));

            s.Click("ToolbarSave");
            XmlDocument doc = new XmlDocument();
            using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
            using (Stream stream = zip.GetEntry("project.fsp").Open())
                doc.Load(stream);
            XmlElement saved = (XmlElement)doc.SelectSingleNode("powercam/project/zooms/zoom");
            Assert.Equal("1500", saved.GetAttribute("time"));
            Assert.Equal(rcDrawn.Width.ToString(), saved.GetAttribute("width"));
        }
    }

    [Fact]
    public void AddZoom_InASlideWithNoZoomOfItsOwn_EndsAtTheNextFrameSizeChange()
    {
        using (EditorSession s = Open())
        {
            AddZoomAt(s, 1000);
            // The recording's frame size changes at 6 s, in the second slide.
            ProjectFsp fsp = s.Get<ProjectFsp>("m_fsp1");
            // Copies the entry and splits the recording at 6000: the first entry ends there, and
            // the copy starts there with double nFsWidth.
            ProjectFileInfo second = new ProjectFileInfo(fsp.FileList[0]);
            fsp.FileList[0].nSrcPosEnd = second.nSrcPos = 6000;
            second.nFsWidth *= 2;
            fsp.FileList.Add(second);
            AddZoomAt(s, 5000);
            // Adding at 5000 in slide 2, which has no point of its own, also creates one at 6000,
            // where the frame size changes.
            Assert.Equal(new[] { 1000, 5000, 6000 }, s.Grid.m_listZoomPosInfo.Select(z => z.nTime));
        }
    }

    [Fact]
    public void AddZoomHint_TickedDoNotShowAgainIsKept()
    {
        // The setting is forced to 1 so the hint shows. It is reset in finally because the test
        // leaves it at 0.
        FsRegistry.SaveSetting("configure", "AddZoomPromote", "1");
        try
        {
            using (EditorSession s = Open())
            {
                int nHints = 0;
                s.OnDialog = f =>
                {
                    if (f is frmMsgBox)
                    {
                        nHints++;
                        ((CheckBox)f.Controls.Find("chkOption", false)[0]).Checked = true;
                    }
                    f.DialogResult = DialogResult.OK;
                };
                ClickOverlay(s, "m_frmAddZoom");
                Key(Canvas(s), Keys.Escape);
                s.WaitSeek();
                // The hint came once with chkOption ticked, so the second click shows none and the
                // setting is stored as 0.
                ClickOverlay(s, "m_frmAddZoom");
                Assert.Equal(1, nHints);
                Assert.Equal("0", FsRegistry.GetSetting("configure", "AddZoomPromote", "1"));
            }
        }
        finally
        {
            FsRegistry.SaveSetting("configure", "AddZoomPromote", "1");
        }
    }

    [Fact]
    public void EditZoom_MovedRectangleReplacesThePointsRectangle()
    {
        using (EditorSession s = Open())
        {
            AddZoomAt(s, 1500);
            // Once a point sits at the playhead the edit overlay shows, and editing starts from
            // that point's rectangle.
            Form overlay = s.Get<Form>("m_frmEditZoom");
            Assert.True(overlay.Visible);
            Rectangle rcOld = OnlyZoom(s).rcZoomPos;

            ClickOverlay(s, "m_frmEditZoom");
            Editor.EditorNoteEditWnd canvas = Canvas(s);
            Assert.True(canvas.IsEditingZoom());
            Assert.Equal(rcOld, canvas.ZoomRectangle);
            // Drags the rectangle from its middle 30 pixels left and up.
            Point ptMid = new Point(canvas.Width / 2, canvas.Height / 2);
            Drag(canvas, ptMid, new Point(ptMid.X - 30, ptMid.Y - 30));
            Key(canvas, Keys.Enter);
            s.WaitSeek();

            Rectangle rcNew = OnlyZoom(s).rcZoomPos;
            Assert.Equal(1500, OnlyZoom(s).nTime);
            // The move keeps the size and lowers X and Y, and the buffer's item follows.
            Assert.Equal(rcOld.Size, rcNew.Size);
            Assert.True(rcNew.X < rcOld.X && rcNew.Y < rcOld.Y);
            Assert.Contains("<item time=\"1500\" x=\"" + rcNew.X + "\" y=\"" + rcNew.Y + "\"", ZoomBuffer(s));
        }
    }

    [Fact]
    public void ZoomPointOnTheTimeline_ClickSeeks_MenuSetsItsStartDurationAndDeletesIt()
    {
        using (EditorSession s = Open())
        {
            AddZoomAt(s, 1500);
            s.Seek(3000);
            // A left click at the point's x seeks from 3000 to the point's time.
            TimelineMouse(s, "FsProgCtrl_MouseClick", MouseButtons.Left, 1500);
            s.WaitSeek();
            Assert.Equal(1500, s.Player.GetPos());

            Control pc = ProgCtrl(s);
            s.OnDialog = f =>
            {
                // The duration dialog is filled through its private timespan selector, set to 2000
                // ms, and then confirmed.
                object selector = Field(f, "ZoomDurTimespan");
                selector.GetType().GetProperty("TimespanInMs").SetValue(selector, 2000);
                ((Button)Field(f, "cmdOK")).PerformClick();
            };
            // A right click at the point's x opens ZoomMenu on that point, and each menu action is
            // followed by a pump.
            TimelineMouse(s, "FsProgCtrl_MouseDown", MouseButtons.Right, 1500);
            ((ToolStripItem)Field(pc, "StartZoomDurationItem")).PerformClick();
            s.Pump(200);
            Assert.Equal(2000, OnlyZoom(s).nStartZoomDuration);
            Assert.Contains("StartZoomDur=\"2000\"", ZoomBuffer(s));

            TimelineMouse(s, "FsProgCtrl_MouseDown", MouseButtons.Right, 1500);
            ((ToolStripItem)Field(pc, "DeleteZoomPosItem")).PerformClick();
            s.Pump(200);
            ((ContextMenuStrip)Field(pc, "ZoomMenu")).Close();
            Assert.Empty(s.Grid.m_listZoomPosInfo);
            Assert.Equal("", ZoomBuffer(s));

            // A zoom point at the start of an index keeps its start duration.
            s.OnDialog = f => f.DialogResult = DialogResult.OK;
            AddZoomAt(s, 4000);
            // The point added at 4000 lies at slide position 0 of the second index. There the menu
            // refuses a start duration with a message and leaves it at 0.
            TimelineMouse(s, "FsProgCtrl_MouseDown", MouseButtons.Right, 0);
            ((ToolStripItem)Field(pc, "StartZoomDurationItem")).PerformClick();
            s.Pump(200);
            ((ContextMenuStrip)Field(pc, "ZoomMenu")).Close();
            Assert.Equal("The zoom duration cannot be changed at the beginning of an index.", s.Messages.Last());
            Assert.Equal(0, OnlyZoom(s).nStartZoomDuration);
        }
    }

    [Fact]
    public void PlayPauseStop_PositionAndTimeMoveWhilePlaying_TheCanvasShowsTheFrame()
    {
        using (EditorSession s = Open())
        {
            Editor.EditorNoteEditWnd canvas = Canvas(s);
            s.Click("cmdPlay");
            // PlayState reads 1 while playing and 3 when paused; the canvas is hidden while
            // playing and shown when paused.
            Assert.Equal(1, s.Player.PlayState);
            Assert.False(canvas.Visible);
            s.PumpUntil(() => s.Player.GetPos() >= 600);
            s.Pump(100);
            // After 600 ms of play, the label has moved off its start text.
            Assert.NotEqual("0:00:00.0 / 0:00:04.0", PlayInfo(s));

            s.Click("cmdPlay");
            int nPaused = s.Player.GetPos();
            Assert.Equal(3, s.Player.PlayState);
            Assert.True(canvas.Visible);
            // The label shows the paused position over the 4 s slide length, and the position
            // stays put for 300 ms.
            Assert.Equal(FsTime.GetTime2(nPaused) + " / 0:00:04.0", PlayInfo(s));
            s.Pump(300);
            Assert.Equal(nPaused, s.Player.GetPos());

            s.Click("cmdStop");
            s.WaitSeek();
            // Stop returns to 0 and resets the label.
            Assert.Equal(0, s.Player.GetPos());
            Assert.Equal("0:00:00.0 / 0:00:04.0", PlayInfo(s));

            // The frame (testsrc: colour bars) lies under the notes, not the canvas's grey.
            using (Bitmap bmp = new Bitmap(canvas.Width, canvas.Height))
            {
                // DrawToBitmap renders the canvas, and its centre pixel must differ from
                // BackColor.
                canvas.DrawToBitmap(bmp, new Rectangle(Point.Empty, canvas.Size));
                Color c = bmp.GetPixel(canvas.Width / 2, canvas.Height / 2);
                Assert.NotEqual(canvas.BackColor.ToArgb(), c.ToArgb());
            }
        }
    }

    [Fact]
    public void PrevNextSlide_AndContinuousPlayRunsIntoTheNextIndex()
    {
        using (EditorSession s = Open())
        {
            ListView lv = s.Get<ListView>("m_ListView");
            // Next goes to index 1 at 4000, and Prev goes back to index 0 at 0.
            s.Click("cmdNext");
            s.WaitSeek();
            Assert.Equal(1, s.Grid.m_nCurrIndex);
            Assert.Equal(4000, s.Player.GetPos());
            s.Click("cmdPrev");
            s.WaitSeek();
            Assert.Equal(0, s.Grid.m_nCurrIndex);
            Assert.Equal(0, s.Player.GetPos());

            // Without continuous play, playing stops at the end of the index.
            s.Seek(3500);
            s.Click("cmdPlay");
            s.PumpUntil(() => s.Player.PlayState != 1);
            Assert.Equal(0, s.Grid.m_nCurrIndex);
            // Without chkAuto, play from 3500 stops before 4000 and index 0 stays current.
            Assert.True(s.Player.GetPos() < 4000);

            s.Seek(3500);
            s.Get<CheckBox>("chkAuto").Checked = true;
            s.Click("cmdPlay");
            // With chkAuto, playing crosses into index 1 without stopping and the slide list
            // follows. The label then shows time within the new index.
            s.PumpUntil(() => s.Grid.m_nCurrIndex == 1);
            Assert.Equal(1, s.Player.PlayState);
            Assert.Equal(1, lv.SelectedIndices[0]);
            s.Click("cmdPlay");
            Assert.StartsWith("0:00:00.", PlayInfo(s));
        }
    }

    [Fact]
    public void FrameStep_ButtonsStayHidden_HandlersStepOneFrame()
    {
        using (EditorSession s = Open())
        {
            Assert.False(s.Get<Control>("cmdNextFrame").Visible);
            Assert.False(s.Get<Control>("cmdPrevFrame").Visible);
            s.Seek(1500);
            s.Call("cmdNextFrame_Click", null, EventArgs.Empty);
            s.WaitSeek();
            // Each handler moves by one frame, 100 ms here, though its button is hidden.
            Assert.Equal(1600, s.Player.GetPos());
            s.Call("cmdPrevFrame_Click", null, EventArgs.Empty);
            s.WaitSeek();
            Assert.Equal(1500, s.Player.GetPos());
        }
    }

    [Fact]
    public void Speed_MenuChoiceReachesThePlayer_3xAnd5xStayHidden()
    {
        using (EditorSession s = Open())
        {
            s.Call("cmdSpeed_Click", null, EventArgs.Empty);
            ContextMenuStrip menu = s.Get<ContextMenuStrip>("SpeedMenu");
            Assert.Equal(new[] { "1x", "1.2x", "1.4x", "1.6x", "2x" },
                menu.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text).ToArray());
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "1.2x").PerformClick();
            menu.Close();
            // Speed is held in tenths, so 1.2x becomes 12, and the button shows the chosen text.
            Assert.Equal(12, s.Player.Speed);
            Assert.Equal("1.2x", s.Get<Control>("cmdSpeed").Text);

            // The menu texts are read the same way where the decimal separator is a comma.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator. The thread culture is restored in
            // finally so later code runs under the old one.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                menu.Items.Cast<ToolStripItem>().First(i => i.Text == "1.4x").PerformClick();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // 1.4x still gives 14 under that culture.
            Assert.Equal(14, s.Player.Speed);
        }
    }

    [Fact]
    public void Seek_TimelineClickGoToTimeAndHoverThumbnail()
    {
        using (EditorSession s = Open())
        {
            TimelineMouse(s, "FsProgCtrl_MouseUp", MouseButtons.Left, 2000);
            s.WaitSeek();
            // The seek lands within 100 ms below the clicked 2000.
            Assert.InRange(s.Player.GetPos(), 1900, 2000);
            Assert.Equal(FsTime.GetTime2(s.Player.GetPos()) + " / 0:00:04.0", PlayInfo(s));

            s.Call("lPlayInfo_Click", null, EventArgs.Empty);
            Form frm = s.Get<Form>("m_frmSetPos");
            Assert.True(frm.Visible);
            // The go-to dialog takes seconds, so 3.2 becomes a seek to 3200 ms.
            frm.Controls.OfType<NumericUpDown>().Single().Value = 3.2m;
            frm.Controls.OfType<Button>().Single(b => b.Name == "cmdGo").PerformClick();
            s.WaitSeek();
            Assert.Equal(3200, s.Player.GetPos());
            Assert.Equal("0:00:03.2 / 0:00:04.0", PlayInfo(s));
            frm.Close();

            // Hovering at 1000 shows the thumbnail panel with a frame from the video.
            TimelineMouse(s, "FsProgCtrl_MouseMove", MouseButtons.None, 1000);
            Assert.True(s.Get<Control>("m_panelThumbnail").Visible);
            Bitmap bmp = s.Get<Bitmap>("m_bmpThumbnail");
            // A frame of colour bars, not the one-colour "not ready" fill.
            Assert.NotEqual(bmp.GetPixel(bmp.Width / 8, bmp.Height / 3), bmp.GetPixel(bmp.Width / 2, bmp.Height / 3));
        }
    }

    [Fact]
    public void TimelineZoom_ThirtySecondWindowMovesLeftAndRight_ZoomOutShowsAll()
    {
        // 40 s split at 35000 gives a 35 s first index, longer than the 30 s zoom window.
        using (EditorSession s = Open(40, 35000))
        {
            Control pc = ProgCtrl(s);
            Func<string> window = () => Invoke(pc, "get_VisibleBegin") + ".." + Invoke(pc, "get_VisibleEnd");
            s.Seek(10000);
            s.Click("cmdZoomIn");
            Assert.Equal("0..30000", window());
            s.Click("cmdZoomRight");
            // Zoom right moves the 30 s window so it ends at the index's 35000 end, and zoom left
            // brings it back to 0..30000.
            Assert.Equal("5000..35000", window());
            s.Click("cmdZoomLeft");
            Assert.Equal("0..30000", window());
            s.Click("cmdZoomOut");
            // After zoom out the visible range reads 0..0, the zoom-in button shows again, and the
            // playhead stays at 10000.
            Assert.Equal("0..0", window());
            Assert.True(s.Get<Control>("cmdZoomIn").Visible);
            Assert.Equal(10000, s.Player.GetPos());
        }
    }
}
