/*
 * Drives frmAdvEditor through AdvSession, which builds a generated project with EditorSession,
 * opens it with Project.OpenProject and shows the form. It then pumps the message loop until the
 * form's layout timer stops, m_bInit is set and no seek is pending. Tests reach the form's private
 * fields and handlers by reflection through Get, Call and Field, and click its controls; after
 * each action Settle pumps until the player's seek ends. A 50 ms timer started in Open passes any
 * modal window to EditorSession.AnswerModals along with Messages, Answer and OnDialog, so message
 * boxes and dialogs do not block a test. Dispose closes the form with the answer No, then disposes
 * the EditorSession.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AdvEditor;
using PowerCam;
using Xunit;

/// <summary>
/// A project made from a generated video (EditorSession makes it), opened in frmAdvEditor the
/// way its Program.Main joins them (Project.OpenProject, then the form). Reaches the form's
/// private handlers and fields, answers its message boxes (keeping their texts) and hands other
/// modal dialogs to OnDialog.
/// </summary>
public sealed class AdvSession : IDisposable
{
    /// <summary>
    /// Builds the project, owns its folder (Dir) and pumps the message loop for this session; it is
    /// disposed last, in Dispose.
    /// </summary>
    public readonly EditorSession Maker;
    /// <summary>
    /// Null until Open runs.
    /// </summary>
    public frmAdvEditor Form;
    /// <summary>
    /// Message box texts in the order they appeared; tests compare the whole list, so an empty list
    /// means that no box was shown.
    /// </summary>
    public readonly List<string> Messages = new List<string>();
    /// <summary>
    /// Passed to AnswerModals for each message box; Dispose sets it to No before closing the form.
    /// </summary>
    public DialogResult Answer = DialogResult.OK;
    public Action<Form> OnDialog;
    /// <summary>
    /// A Windows Forms timer raises Tick on the UI thread's message loop, so it also fires while a
    /// modal dialog runs its own loop. That is how boxes opened by a handler get answered.
    /// </summary>
    private readonly Timer m_tmrModal = new Timer();

    /// <summary>
    /// The arguments go to EditorSession unchanged; (6, 2500) gives the two slides [0,2500) and
    /// [2500,6000) that the tests below check.
    /// </summary>
    public AdvSession(int nSeconds = 6, params int[] splitsMs)
    {
        Maker = new EditorSession(nSeconds, splitsMs);
        m_tmrModal.Interval = 50;
        m_tmrModal.Tick += AnswerModal;
    }

    public string ProjectFile { get { return Maker.ProjectFile; } }

    /// <summary>
    /// Returns this, so that a test can write using (new AdvSession(...).Open()); it throws when
    /// the project cannot be opened.
    /// </summary>
    public AdvSession Open()
    {
        if (!Project.OpenProject(ProjectFile))
            throw new InvalidOperationException("project not opened");
        // The form keeps its source files in a static list that only a new process starts empty.
        Field("m_listSrcFiles").SetValue(null, new List<string>());
        Form = new frmAdvEditor();
        // The timer is started before Show, so that a box the form raises while it loads is
        // answered too.
        m_tmrModal.Start();
        Form.Show();
        // Loading ends only when all three conditions hold; the extra 200 ms lets messages that
        // are already queued run.
        Maker.PumpUntil(() => !Get<Timer>("tmrLayout").Enabled && Get<bool>("m_bInit") && !Form.m_bSeeking);
        Maker.Pump(200);
        return this;
    }

    /// <summary>
    /// Index 0 is the track the messages and tests call Track 1, and index 1 is Track 2.
    /// </summary>
    public CWaveTrack Track(int n) { return Get<CWaveTrack[]>("m_WaveTrack")[n]; }
    public CSlideList Slides { get { return Get<CSlideList>("m_SlideList"); } }
    public CGrid Grid { get { return Get<CGrid>("m_List"); } }
    public AxPLAYERLib_x64.AxocxPlayer Player { get { return Get<AxPLAYERLib_x64.AxocxPlayer>("fsPlayer"); } }

    public void Pump(int nMs) { Maker.Pump(nMs); }

    /// <summary>
    /// A static field is read as well, because FieldInfo.GetValue ignores the instance for it; a
    /// wrong T throws InvalidCastException.
    /// </summary>
    public T Get<T>(string strField)
    {
        return (T)Field(strField).GetValue(Form);
    }

    /// <summary>
    /// Picks the first method with this name and argument count, without comparing parameter types.
    /// </summary>
    public object Call(string strMethod, params object[] args)
    {
        MethodInfo mi = typeof(frmAdvEditor).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == strMethod && m.GetParameters().Length == args.Length);
        try
        {
            return mi.Invoke(Form, args);
        }
        catch (TargetInvocationException ex)
        {
            // Unwraps the reflection wrapper, so that the form's own exception type reaches the
            // test and Assert.Throws can match it.
            throw ex.InnerException;
        }
        finally
        {
            // Runs even when the handler throws, so that a seek the handler started does not carry
            // over into the next step.
            Settle();
        }
    }

    /// <summary>Lets a seek the last action started finish (the player reports it from the message loop).</summary>
    public void Settle()
    {
        // The form is disposed after an exit, and then there is nothing to wait for.
        if (Form != null && !Form.IsDisposed)
            Maker.PumpUntil(() => !Form.m_bSeeking);
        // Handles the messages still queued after the seek.
        Application.DoEvents();
    }

    /// <summary>Clicks a toolbar item, menu item or button of the form, as its user does.</summary>
    public void Click(string strControl)
    {
        object ctl = Field(strControl).GetValue(Form);
        // ToolStripItem covers toolbar buttons and menu items; any other control must be a Button,
        // or the cast throws.
        if (ctl is ToolStripItem)
            ((ToolStripItem)ctl).PerformClick();
        else
            ((Button)ctl).PerformClick();
        // The 100 ms pump lets the handler's queued work run before Settle waits on the seek.
        Pump(100);
        Settle();
    }

    /// <summary>Calls a mouse handler of the form with a click of button at x.</summary>
    public void Mouse(string strHandler, object sender, int x, MouseButtons button = MouseButtons.Left)
    {
        // Sends one click with y fixed at 5 and a wheel delta of 0, so only x and the button vary.
        Call(strHandler, sender, new MouseEventArgs(button, 1, x, 5, 0));
    }

    /// <summary>
    /// Answers a file dialog with strFile the way its Open button ends it. (Typing the path in
    /// makes Mono's dialog first check its last folder, which may be a missing ~/Desktop.)
    /// </summary>
    public static void ChooseFile(Form f, string strFile)
    {
        // f is the window Mono shows for a FileDialog; its private owner field holds the
        // FileDialog that the code under test reads FileName from.
        FileDialog dlg = (FileDialog)f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        dlg.FileName = strFile;
        typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dlg, true);
        // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
        f.DialogResult = DialogResult.OK;
    }

    private FieldInfo Field(string strField)
    {
        // Instance and static members, public and private, are searched; a private field declared
        // on a base class is not found.
        FieldInfo fi = typeof(frmAdvEditor).GetField(strField, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (fi == null)
            throw new MissingFieldException(strField);
        return fi;
    }

    private void AnswerModal(object sender, EventArgs e)
    {
        // Called on every tick, so OnDialog can see the same form more than once; the record test
        // keeps state in the form's Tag between these calls.
        EditorSession.AnswerModals(Form, Messages, Answer, OnDialog);
    }

    public void Dispose()
    {
        // The exit test has already disposed the form, and then only the timer and the
        // EditorSession are cleaned up.
        if (Form != null && !Form.IsDisposed)
        {
            // Set before Close, so a save question asked while closing is answered No.
            Answer = DialogResult.No;
            Form.Close();
            Pump(200);
            Form.Dispose();
        }
        m_tmrModal.Stop();
        Maker.Dispose();
    }
}

public class AdvEditorJobTests
{
    [Fact]
    public void Start_LoadsTheTimelineOneProjectAudioSegmentPerSlide()
    {
        // Only slide 1's audio is on track 1 at first; lPlayInfo shows the position inside the
        // slide over the slide's length (2.5 s).
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            Assert.Equal(2, s.Grid.Rows());
            Assert.Equal(new[] { 0, 2500, 2500, 6000 }, new[] { s.Slides.GetPos(0), s.Slides.GetEnd(0), s.Slides.GetPos(1), s.Slides.GetEnd(1) });
            FsWaveSegment seg = Assert.Single(s.Track(0).m_Item);
            Assert.Equal(new[] { 0, 0, 2500 }, new[] { seg.m_nSlideIndex, seg.pos, seg.posEnd });
            Assert.Empty(s.Track(1).m_Item);
            Assert.Contains(seg.m_Samples, v => v > 1000);
            Assert.Equal("0:00:00.0 / 0:00:02.5", s.Get<Label>("lPlayInfo").Text);

            s.Click("cmdNext");
            // Going to slide 2 adds that slide's segment [2500,6000), so track 1 now holds 2.
            Assert.Equal(2, s.Track(0).Count);
            Assert.Equal(new[] { 1, 2500, 6000 }, new[] { s.Track(0).m_Item[1].m_nSlideIndex, s.Track(0).m_Item[1].pos, s.Track(0).m_Item[1].posEnd });
            Assert.Empty(s.Messages);

            // The registry heartbeat runs while the editor is open.
            Assert.True(s.Get<Timer>("tmrTouchReg").Enabled);
            // Clearing the stored time means that the parse below succeeds only if the tick wrote
            // a new one.
            FsRegistry.SaveSetting("configure", "touchTime", "");
            s.Call("tmrTouchReg_Tick", s.Form, EventArgs.Empty);
            DateTime touch = DateTime.ParseExact(FsRegistry.GetSetting("configure", "touchTime", ""), "yyyy/M/d HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            // The stored time has whole seconds only, so the window allows for truncation and for
            // the delay of the tick.
            Assert.InRange((DateTime.Now - touch).TotalSeconds, -1, 3);
        }
    }

    [Fact]
    public void ImportAudio_PutsTheClipOnTrack2AtTheRedLine()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            string strClip = Path.Combine(s.Maker.Dir, "voice.wav");
            // Makes a 1 s sine clip in the session folder for the import dialog to choose.
            EditorSession.RunFFmpeg("-f lavfi -i sine=frequency=880:duration=1 \"" + strClip + "\"");
            s.Call("SeekOnMouseUp", 1000);
            s.OnDialog = f => AdvSession.ChooseFile(f, strClip);
            s.Click("cmdImportAudio");
            s.Maker.PumpUntil(() => s.Track(1).Count > 0);
            s.Pump(300);

            FsWaveSegment clip = Assert.Single(s.Track(1).m_Item);
            // Placed at the red line (1000) for the clip's full second: [1000,2000) on the
            // timeline, with source [0,1000).
            Assert.Equal(new[] { 0, 1000, 2000, 0, 1000 }, new[] { clip.m_nSlideIndex, clip.pos, clip.posEnd, clip.m_nSrcPos, clip.m_nSrcPosEnd });
            // The imported clip is kept as voice.mp3 rather than as the chosen wav.
            Assert.EndsWith("voice.mp3", clip.m_strSrcFile);
            Assert.True(File.Exists(clip.m_strSrcFile));
            Assert.True(s.Get<ToolStripButton>("ToolbarSave").Enabled);
            Assert.Empty(s.Messages);
        }
    }

    [Fact]
    public void Volume_UpDownAndSetVolOnTheSelectedSegment()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // The editor opens with slide 1's track-1 segment selected; each step of cmdVolUp adds
            // 25, so 100 becomes 125.
            FsWaveSegment seg = s.Track(0).m_Item[0];
            Assert.True(seg.Selected);
            s.Click("cmdVolUp");
            Assert.Equal(125, seg.m_nVolPercent);

            s.OnDialog = f =>
            {
                // Sets the dialog's value and confirms it; the timer hands the dialog to this code
                // while mnuSetVol's handler waits.
                f.Controls.Find("nudVol", true).OfType<NumericUpDown>().Single().Value = 40;
                f.Controls.Find("cmdOK", true).OfType<Button>().Single().PerformClick();
            };
            s.Get<ToolStripMenuItem>("mnuSetVol").PerformClick();
            s.Pump(300);
            Assert.Equal(40, seg.m_nVolPercent);

            // 40 - 25 = 15 is applied; 15 - 25 would go below 0 and is skipped.
            s.Click("cmdVolDown");
            s.Click("cmdVolDown");
            Assert.Equal(15, seg.m_nVolPercent);
            // The form's static list of final audio segments carries the same 15.
            Assert.Equal(15, Field<List<FS_AudioSegment>>("m_finalAudioSegList").First().volPercent);

            // With nothing selected, the handler shows its message and leaves the volume at 15.
            s.Track(0).DeSelectAll();
            s.Click("cmdVolUp");
            Assert.Equal(new[] { "Please select a wave segment first!" }, s.Messages);
            Assert.Equal(15, seg.m_nVolPercent);
        }
    }

    private static T Field<T>(string strName)
    {
        // Only static, non-public fields; GetValue(null) reads them without a form instance.
        return (T)typeof(frmAdvEditor).GetField(strName, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    [Fact]
    public void SplitAndRemove_CutTrack1AtTheRedLineAndKeepOneSegmentPerSlide()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // Red line at 1000 ms into slide 1, which is where mnuSplit cuts.
            s.Call("SeekOnMouseUp", 1000);
            Panel ruler = s.Get<Panel>("panelRuler");
            // A right click on the ruler readies the context menu that mnuSplit belongs to.
            s.Mouse("panelRuler_MouseUp", ruler, 10, MouseButtons.Right);
            ToolStripMenuItem split = s.Get<ToolStripMenuItem>("mnuSplit");
            Assert.True(split.Enabled);
            split.PerformClick();
            // PerformClick does not close the context menu, so it is closed here.
            s.Get<ContextMenuStrip>("LvMenu").Close();
            s.Pump(100);
            Assert.Equal(new[] { 0, 1000, 1000, 2500 }, s.Track(0).m_Item.SelectMany(w => new[] { w.pos, w.posEnd }));

            // The right half goes; the slide ends where the left half does and slide 2 follows.
            FsWaveSegment right = s.Track(0).m_Item[1];
            s.Mouse("waveSeg_OnCanvasMouseDown", right, 3);
            s.Mouse("waveSeg_OnCanvasMouseUp", right, 3);
            s.Get<ToolStripMenuItem>("mnuRemove").PerformClick();
            s.Pump(100);
            FsWaveSegment left = Assert.Single(s.Track(0).m_Item);
            // Slide 1 shrinks to the kept 1000 ms; slide 2 keeps its 3500 ms and so moves to
            // [1000,4500).
            Assert.Equal(new[] { 1000, 1000, 4500 }, new[] { s.Slides.GetEnd(0), s.Slides.GetPos(1), s.Slides.GetEnd(1) });

            // The last segment of a slide on track 1 cannot go.
            s.Mouse("waveSeg_OnCanvasMouseDown", left, 3);
            s.Get<ToolStripMenuItem>("mnuRemove").PerformClick();
            s.Pump(100);
            Assert.Equal("Not all segments of Track 1 can be removed. At least one must remain.", s.Messages.Last());
            Assert.Single(s.Track(0).m_Item);
        }
    }

    [Fact]
    public void Move_DraggingASegmentMovesItAndTheSlideEnd()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // 10 px at 100 ms per pixel is 1000 ms: the segment moves to [1000,3500) and slide 1
            // grows by that second, to 3500, so slide 2 ends at 7000.
            FsWaveSegment seg = DragTrack1(s, 10);
            Assert.Equal(new[] { 1000, 3500, 10 }, new[] { seg.pos, seg.posEnd, seg.Left });
            Assert.Equal(new[] { 3500, 7000 }, new[] { s.Slides.GetEnd(0), s.Slides.GetEnd(1) });
            Assert.True(s.Get<ToolStripButton>("ToolbarUndo").Enabled);
        }
    }

    /// <summary>Drags the first track-1 segment of the slide by nPixels (100 ms each at first).</summary>
    private static FsWaveSegment DragTrack1(AdvSession s, int nPixels)
    {
        // Takes the segment of the slide currently shown in the grid.
        FsWaveSegment seg = s.Track(0).m_Item.First(w => w.m_nSlideIndex == s.Grid.m_nCurrIndex);
        // Presses at x 5, moves and releases at 5 + nPixels, so the drag distance is exactly
        // nPixels.
        s.Mouse("waveSeg_OnCanvasMouseDown", seg, 5);
        s.Mouse("waveSeg_OnCanvasMouseMove", seg, 5 + nPixels);
        s.Mouse("waveSeg_OnCanvasMouseUp", seg, 5 + nPixels);
        s.Pump(100);
        return seg;
    }

    [Fact]
    public void SelectTrack_HeaderOrBodyClickSelectsThatTrackOnly()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            Assert.True(s.Track(0).m_bSelected);
            // A click on Track 2's header selects that track and clears the selection of track 1's
            // segment.
            s.Call("panelTrackHeader_Click", s.Get<Panel>("panelTrackHeader2"), EventArgs.Empty);
            Assert.Equal(new[] { false, true }, new[] { s.Track(0).m_bSelected, s.Track(1).m_bSelected });
            Assert.False(s.Track(0).m_Item[0].Selected);

            // A click in track 1's body moves the selection back without selecting a segment; only
            // the canvas click below does that.
            s.Mouse("panelTrack_MouseDown", s.Get<Panel>("panelTrack1"), 100);
            Assert.Equal(new[] { true, false }, new[] { s.Track(0).m_bSelected, s.Track(1).m_bSelected });
            s.Mouse("waveSeg_OnCanvasMouseDown", s.Track(0).m_Item[0], 3);
            Assert.True(s.Track(0).m_Item[0].Selected);
        }
    }

    [Fact]
    public void Seek_RulerRedLineProgressBarAndSetPos()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // On slide 2, after slide 1 has grown by 1 s: slide 2 is [3500,7000).
            DragTrack1(s, 10);
            s.Click("cmdNext");
            Panel ruler = s.Get<Panel>("panelRuler");
            // x 15 at 100 ms per pixel is 1500 ms into slide 2, which the player reports as 3500 +
            // 1500.
            s.Mouse("panelRuler_MouseDown", ruler, 15);
            s.Mouse("panelRuler_MouseUp", ruler, 15);
            Assert.Equal(3500 + 1500, s.Player.GetPos());
            Assert.Equal(15, s.Get<Label>("lineRed").Left);

            Label red = s.Get<Label>("lineRed");
            // Dragging the red line by 5 px adds 500 ms: 1500 becomes 2000.
            s.Mouse("lineRed_MouseDown", red, 0);
            s.Mouse("lineRed_MouseMove", red, 5);
            s.Mouse("lineRed_MouseUp", red, 5);
            Assert.Equal(3500 + 2000, s.Player.GetPos());

            Control prog = s.Get<Control>("ProgCtrl");
            // OnMouseDown and OnMouseUp are protected on Control, so they are invoked by
            // reflection.
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            down.Invoke(prog, new object[] { new MouseEventArgs(MouseButtons.Left, 1, prog.Width / 2, 5, 0) });
            up.Invoke(prog, new object[] { new MouseEventArgs(MouseButtons.Left, 1, prog.Width / 2, 5, 0) });
            s.Pump(100);
            // The middle of the bar is about half of the 3500 ms slide, about 1750, within the
            // 1600 to 1900 range.
            Assert.InRange(s.Player.GetPos(), 3500 + 1600, 3500 + 1900);

            s.Call("lPlayInfo_Click", s.Get<Label>("lPlayInfo"), EventArgs.Empty);
            frmSetPos setPos = s.Get<frmSetPos>("m_frmSetPos");
            // The dialog takes seconds inside the slide: 0.5 s is 3500 + 500 on the player, and
            // the label shows 0:00:00.5.
            setPos.Controls.Find("nudSeconds", true).OfType<NumericUpDown>().Single().Value = 0.5m;
            setPos.Controls.Find("cmdGo", true).OfType<Button>().Single().PerformClick();
            s.Pump(100);
            Assert.Equal(3500 + 500, s.Player.GetPos());
            Assert.Equal("0:00:00.5 / 0:00:03.5", s.Get<Label>("lPlayInfo").Text);
            Assert.Empty(s.Messages);
        }
    }

    [Fact]
    public void Play_StopNextPreviousAndContinuousPlay()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            s.Click("cmdPlay");
            // A PlayState of 1 means playing.
            Assert.Equal(1, s.Player.PlayState);
            Assert.Equal("Pause", s.Get<Button>("cmdPlay").Text);
            s.Pump(500);
            s.Click("cmdPlay");
            Assert.Equal("Play", s.Get<Button>("cmdPlay").Text);
            // About 500 ms was pumped while playing; the wide range allows for startup delay and
            // timer jitter.
            Assert.InRange(s.Player.GetPos(), 300, 1500);

            s.Click("cmdStop");
            Assert.Equal(0, s.Player.GetPos());
            s.Click("cmdNext");
            // Slide 2 starts at 2500 on the player but at 0:00:00.0 in the label; its length is
            // 3.5 s.
            Assert.Equal(new[] { 1, 2500 }, new[] { s.Grid.m_nCurrIndex, s.Player.GetPos() });
            Assert.Equal("0:00:00.0 / 0:00:03.5", s.Get<Label>("lPlayInfo").Text);
            s.Click("cmdPrev");
            Assert.Equal(new[] { 0, 0 }, new[] { s.Grid.m_nCurrIndex, s.Player.GetPos() });

            // Continuous play goes on into the next slide at the end of this one.
            s.Call("SeekOnMouseUp", 2000);
            s.Get<CheckBox>("chkAuto").Checked = true;
            s.Click("cmdPlay");
            // Playback from 2000 must reach slide 1's end at 2500 and switch the grid to slide 2
            // within 5 s.
            s.Maker.PumpUntil(() => s.Grid.m_nCurrIndex == 1, 5000);
            s.Pump(300);
            Assert.Equal(1, s.Player.PlayState);
            Assert.True(s.Player.GetPos() > 2500);
        }
    }

    [Fact]
    public void UndoRedo_CtrlZAndCtrlYTakeBackAnEdit()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            FsWaveSegment seg = s.Track(0).m_Item[0];
            s.Click("cmdVolUp");
            s.Call("frmAdvEditor_KeyDown", s.Form, new KeyEventArgs(Keys.Control | Keys.Z));
            s.Pump(100);
            // Undoing the only edit returns the project to unmodified, so Save is disabled again.
            Assert.Equal(100, seg.m_nVolPercent);
            Assert.False(s.Get<ToolStripButton>("ToolbarSave").Enabled);
            s.Call("frmAdvEditor_KeyDown", s.Form, new KeyEventArgs(Keys.Control | Keys.Y));
            s.Pump(100);
            // The segment is read again from the track instead of through the earlier reference.
            Assert.Equal(125, s.Track(0).m_Item[0].m_nVolPercent);
            Assert.True(s.Get<ToolStripButton>("ToolbarSave").Enabled);
        }
    }

    [Fact]
    public void Record_NoDeviceMessageThenARecordingReplacesWhatLiesUnderIt()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // Closes the recording window after a second, as its user does with Stop.
            s.OnDialog = f =>
            {
                if (f.Tag == null)
                    f.Tag = DateTime.Now;
                else if (f is frmRecAudio && (DateTime.Now - (DateTime)f.Tag).TotalMilliseconds > 1000)
                    f.Controls.Find("cmdStop", true).OfType<Button>().Single().PerformClick();
            };
            // The first take starts at 500 ms.
            s.Call("SeekOnMouseUp", 500);
            s.Click("cmdRecAudio");
            if (s.Messages.Count > 0)
            {
                // This machine has no microphone: the job stops with its message, and the rest
                // runs behind that check with the recorder stand-in, as the handler does.
                Assert.Equal(new[] { "No audio recording device was found." }, s.Messages);
                Record(s, 500);
            }
            FsWaveSegment first = Assert.Single(s.Track(1).m_Item);
            Assert.Equal(500, first.pos);
            // OnDialog stops recording after about a second, so the length is allowed 900 to 2000
            // ms.
            Assert.InRange(first.Duration, 900, 2000);
            Assert.Matches(@"Rec\(0\)\.mp4$", first.m_strSrcFile);

            // A second take at 1000 cuts the first one there.
            Record(s, 1000);
            Assert.Equal(2, s.Track(1).Count);
            // The first take is cut at 1000: [500,1000); the second starts at 1000.
            Assert.Equal(new[] { 500, 1000, 1000 }, new[] { s.Track(1).m_Item[0].pos, s.Track(1).m_Item[0].posEnd, s.Track(1).m_Item[1].pos });
            Assert.Matches(@"Rec\(1\)\.mp4$", s.Track(1).m_Item[1].m_strSrcFile);
            Assert.True(s.Track(1).m_bSelected);
        }
    }

    /// <summary>cmdRecAudio_Click from behind its device check.</summary>
    private static void Record(AdvSession s, int nPos)
    {
        string strDir = s.Get<string>("m_strAdvTmpFolder");
        // Numbered by the Rec( files already in the temp folder: none gives Rec(0).mp4, and one
        // gives Rec(1).mp4.
        string strRec = Path.Combine(strDir, "Rec(" + Directory.GetFiles(strDir, "Rec(*").Length + ").mp4");
        s.Call("SeekOnMouseUp", nPos);
        s.Form.m_nStartRecAudioPos = nPos;
        // Sets the state that the device check and the handler set before recording.
        s.Form.GetType().GetField("m_bAudioRecording", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(s.Form, true);
        s.Form.m_pScreenRecorder = (IntPtr)s.Call("CreateScreenRecorder");
        s.Call("ScreenRecorder_InitRecordScreen", s.Form.m_pScreenRecorder, strRec, 0, 0, 320, 240, 76800, 10f, 1, 0, "default", 10);
        // Blocks until OnDialog presses the window's Stop button after about a second.
        new frmRecAudio(s.Form).ShowDialog(s.Form);
        // Ends the recording into strRec and places it at m_nStartRecAudioPos on track 2.
        s.Call("ExecStopRecord", strRec);
        s.Pump(200);
    }

    [Fact]
    public void Zoom_InAndOutOnALongSlide()
    {
        // A 100 s project makes slide 2 [2500,100000), long enough for zoom and scrolling to
        // matter.
        using (AdvSession s = new AdvSession(100, 2500).Open())
        {
            s.Click("cmdNext");
            Button zoomIn = s.Get<Button>("cmdZoomIn"), zoomOut = s.Get<Button>("cmdZoomOut");
            FsWaveSegment seg = s.Track(0).m_Item[1];
            int nFitWidth = seg.Width;
            // At the fitted width only zooming in is possible.
            Assert.Equal(new[] { true, false }, new[] { zoomIn.Enabled, zoomOut.Enabled });

            s.Click("cmdZoomIn");
            Assert.Equal(1, s.Get<List<int>>("m_listSlideZoomOutRatios")[1]);
            Assert.Equal(976, seg.Width);
            Assert.True(seg.Width > nFitWidth);
            Assert.Equal(new[] { false, true }, new[] { zoomIn.Enabled, zoomOut.Enabled });
            HScrollBar scroll = s.Get<HScrollBar>("hScrWave");
            Assert.True(scroll.Enabled);
            // The scroll value moves the container left by the same number of pixels.
            scroll.Value = 100;
            Assert.Equal(-100, s.Get<Panel>("panelContainer").Left);

            s.Click("cmdZoomOut");
            // Zooming out again returns the segment to its fitted width.
            Assert.Equal(nFitWidth, seg.Width);
            Assert.Empty(s.Messages);
        }
    }

    /// <summary>The packed project unzipped into a new folder.</summary>
    private static string Unpack(AdvSession s)
    {
        // The project file is a zip archive; a random folder name keeps two unpacks of one session
        // apart.
        string strDir = Path.Combine(s.Maker.Dir, "unpacked_" + Path.GetRandomFileName());
        System.IO.Compression.ZipFile.ExtractToDirectory(s.ProjectFile, strDir);
        return strDir;
    }

    private static double MeanVolume(string strFile)
    {
        // volumedetect logs a mean_volume line in dB; the -f null output decodes without writing a
        // file.
        string strLog = EditorSession.RunFFmpeg("-loglevel info -nostats -i \"" + strFile + "\" -af volumedetect -f null -");
        // Single throws unless the log has exactly one such line.
        string strLine = strLog.Split('\n').Single(l => l.Contains("mean_volume:"));
        return double.Parse(strLine.Substring(strLine.IndexOf(':') + 1).Replace("dB", "").Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void Save_RendersTheTimelineWithAFreezeFrameAndTheNewVolumes()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // Slide 1 now starts with 1 s that has no video; slide 2 is turned down to 0 %.
            DragTrack1(s, 10);
            s.Click("cmdNext");
            for (int i = 0; i < 4; i++)
                s.Click("cmdVolDown");
            s.Click("ToolbarSave");
            // Save rebuilds the timeline, and the track is empty until the rebuild is done.
            s.Maker.PumpUntil(() => !s.Form.m_bSeeking && s.Track(0).Count > 0);

            Assert.Empty(s.Messages);
            Assert.False(s.Get<ToolStripButton>("ToolbarSave").Enabled);
            // After the render the reloaded segment shows 100 %, since its new volume is already
            // in the media.
            Assert.Equal(new[] { 3500, 7000, 100 }, new[] { s.Track(0).m_Item[0].pos, s.Track(0).m_Item[0].posEnd, s.Track(0).m_Item[0].m_nVolPercent });

            string strDir = Unpack(s);
            ProjectFsp fsp = new ProjectFsp();
            Assert.True(fsp.Load(Path.Combine(strDir, "project.fsp"), false, "project/"));
            Assert.Equal(7000, fsp.Duration);
            Assert.Equal(new[] { 0, 3500, 3500, 7000 }, fsp.IndexList.SelectMany(x => new[] { x.Pos, int.Parse(x.PosEnd) }));
            // The saved media is split at 1000 (the gap), 3500 (the slide end) and 7000 (the
            // project's end).
            Assert.Equal(new[] { 0, 1000, 1000, 3500, 3500, 7000 }, fsp.FileList.SelectMany(f => new[] { f.nSrcPos, f.nSrcPosEnd }));
            Assert.DoesNotContain(fsp.FileList, f => f.strFsPath == "Fs001.mp4");
            string[] files = fsp.FileList.Select(f => Path.Combine(strDir, f.strFsPath)).ToArray();
            Assert.InRange(FsApi.GetMediaDuration(files[0]), 900, 1100);

            // The first second holds one frame; the rest still moves.
            string strFreeze = EditorSession.RunFFmpeg("-loglevel info -nostats -i \"" + files[0] + "\" -vf freezedetect=d=0.5 -an -f null -");
            // freezedetect with d=0.5 reports a still stretch of at least half a second from time
            // 0.
            Assert.Contains("freeze_start: 0", strFreeze);
            Assert.DoesNotContain("freeze_start", EditorSession.RunFFmpeg("-loglevel info -nostats -i \"" + files[1] + "\" -vf freezedetect=d=0.5 -an -f null -"));
            Assert.InRange(MeanVolume(files[1]), -40, 0);
            // A mean below -80 dB means that slide 2 was rendered silent at 0 %.
            Assert.True(MeanVolume(files[2]) < -80);
        }
    }

    [Fact]
    public void Exit_AsksToSaveAnEditAndSavesOnYes()
    {
        using (AdvSession s = new AdvSession(6, 2500).Open())
        {
            // Volume drops to 75 %, which marks the project as modified.
            s.Click("cmdVolDown");
            // Cancel on the save question leaves the editor open.
            s.Answer = DialogResult.Cancel;
            s.Click("ToolbarExit");
            Assert.Equal(new[] { "The project has been modified. Save the changes?" }, s.Messages);
            Assert.True(s.Form.Visible);

            string strProjectFolder = Global.ProjectFolder;
            s.Answer = DialogResult.Yes;
            s.Click("ToolbarExit");
            s.Maker.PumpUntil(() => s.Form.IsDisposed);
            // The second question was answered Yes; the form saved, closed and removed its project
            // folder.
            Assert.Equal(2, s.Messages.Count);
            Assert.False(Directory.Exists(strProjectFolder));

            string strDir = Unpack(s);
            ProjectFsp fsp = new ProjectFsp();
            Assert.True(fsp.Load(Path.Combine(strDir, "project.fsp"), false, "project/"));
            Assert.DoesNotContain(fsp.FileList, f => f.strFsPath == "Fs001.mp4");
            // The first saved file holds the sound at 75 % volume.
            Assert.InRange(MeanVolume(Path.Combine(strDir, fsp.FileList[0].strFsPath)), -40, -23);
        }
    }
}
