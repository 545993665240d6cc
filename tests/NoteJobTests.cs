/*
 * Each test opens an EditorSession on the same two-index project and drives frmEditor's note
 * features. Input goes through the helpers at the end: Drag and Mouse call a control's protected
 * On* handlers by reflection, and Key calls ProcessCmdKey, so no real input device is needed.
 * Modal dialogs are answered by queuing a handler in s.OnDialog before the click and then waiting
 * with PumpUntil. Results are checked in three places: the canvas's m_listNote, the
 * NoteObjListView items, and the note element that SavedNote reads back from the project archive
 * after ToolbarSave_Click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using BasicUtility;
using Editor;
using NoteEditEngine;
using NoteEditEngine.Notes;
using PowerCam;
using Xunit;

/// <summary>
/// The note jobs of frmEditor (JOBS.md §3, 21-26), done through the editor's own controls on a
/// project of two indexes (0-2.5 s, 2.5-6 s).
/// </summary>
public class NoteJobTests
{
    /// <summary>
    /// Name stems for the tool buttons; "ToolBtn" is appended to find each button. Their order
    /// fixes the order of the notes drawn in the tools test. TextBoxV is the one whose note type
    /// has a different name (TextVertical).
    /// </summary>
    private static readonly string[] TOOLS =
    {
        "Rect", "Text", "TextBoxV", "Line", "Arrow", "Circle", "Mosaic", "RoundedRect", "RectCallout",
        "RoundedRectCallout", "EllipseCallout", "RightArrow", "DownArrow", "FreeForm", "HighLighter", "Pen",
        "Triangle", "Diamond", "Pentagon", "Hexagon", "Bezier", "EllipseArc",
    };

    /// <summary>
    /// Opening the panel narrows FsFrame so that the canvas and the frame both end left of the
    /// panel, and the toolbar button stays disabled while the panel is open. Closing restores the
    /// exact earlier width and re-enables the button.
    /// </summary>
    [Fact]
    public void NoteButtonShowsThePanelAndCloseHidesIt()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            Control panel = s.Get<Control>("RightPanel");
            EditorNoteEditWnd wnd = Canvas(s);
            Control frame = s.Get<Control>("FsFrame");
            // Width before the panel opens; the close step must restore exactly this value.
            int nFullWidth = frame.Width;
            Assert.False(panel.Visible);

            s.Click("ToolbarNoteList");
            Assert.True(panel.Visible);
            Assert.False(s.Get<ToolStripItem>("ToolbarNoteList").Enabled);
            Assert.True(wnd.Right <= panel.Left);
            Assert.True(frame.Right <= panel.Left);
            Assert.True(frame.Width < nFullWidth);

            s.Click("btnObjectListClose");
            Assert.False(panel.Visible);
            Assert.True(s.Get<ToolStripItem>("ToolbarNoteList").Enabled);
            Assert.Equal(nFullWidth, frame.Width);
        }
    }

    /// <summary>
    /// Draws one note per tool, each in its own cell of a grid, then adds an image note through the
    /// open-file dialog. The list, the saved note element, the packed image and a reopened project
    /// must all carry the same sequence of types.
    /// </summary>
    [Fact]
    public void EachToolAndTheImageButtonAddANoteThatIsListedSavedAndReopened()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            s.Click("ToolbarNoteList");
            EditorNoteEditWnd wnd = Canvas(s);
            ListView lv = s.Get<ListView>("NoteObjListView");
            for (int i = 0; i < TOOLS.Length; i++)
            {
                s.Click(TOOLS[i] + "ToolBtn");
                Assert.True(s.Get<ImageButton>(TOOLS[i] + "ToolBtn").Checked);
                // Six columns 70 px apart, derived from the index. For i = 7 this gives column 1,
                // row 1, so the drag runs from (90, 90) to (140, 130); the 22 tools fill four
                // rows.
                int x = 20 + (i % 6) * 70, y = 20 + (i / 6) * 70;
                Drag(wnd, new Point(x, y), new Point(x + 50, y + 40));
                Assert.Equal(i + 1, wnd.m_listNote.Count);
                Assert.Equal(i + 1, lv.Items.Count);
                // The tool unchecks after one drawing, so each loop pass must click its own button
                // again.
                Assert.False(s.Get<ImageButton>(TOOLS[i] + "ToolBtn").Checked);
            }

            string strPng = Path.Combine(s.Dir, "pic.png");
            using (Bitmap bmp = new Bitmap(40, 30))
                bmp.Save(strPng);
            // The image button opens its file dialog modally, so the answer is queued before the
            // click. The new note is then awaited by pumping messages rather than checked at once.
            s.OnDialog = f => PickFile(f, strPng);
            s.Click("ImageToolBtn");
            s.PumpUntil(() => wnd.m_listNote.Count == TOOLS.Length + 1);
            Assert.Equal(TOOLS.Length + 1, lv.Items.Count);

            // Expected types in drawing order, with the image last and TextBoxV stored under the
            // name TextVertical.
            string[] types = TOOLS.Select(t => t == "TextBoxV" ? "TextVertical" : t).Concat(new[] { "Image" }).ToArray();
            Assert.Equal(types, wnd.m_listNote.Select(n => n.m_type.ToString()).ToArray());

            s.Call("ToolbarSave_Click", null, EventArgs.Empty);
            XmlElement note = SavedNote(s);
            Assert.Equal("320", note.GetAttribute("canvasWidth"));
            Assert.Equal(types, note.ChildNodes.Cast<XmlElement>().Select(e => e.GetAttribute("type")).ToArray());
            // The image note is the last child, and its file attribute names the entry under
            // images/ in the packed project. Backslashes are turned into slashes before comparing,
            // because entry names may use either separator.
            string strImg = "images/" + note.ChildNodes.Cast<XmlElement>().Last().GetAttribute("file");
            using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
                Assert.Contains(zip.Entries, e => e.FullName.Replace('\\', '/') == strImg);

            // Reopen deletes the working folder first, so the types read here can only come from
            // the saved project.
            Reopen(s);
            Assert.Equal(types, Canvas(s).m_listNote.Select(n => n.m_type.ToString()).ToArray());
        }
    }

    [Fact]
    public void ScreenCaptureAddsThePickedRegionAsAnImageNote()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            s.Click("ToolbarNoteList");
            EditorNoteEditWnd wnd = Canvas(s);
            bool bEditorHidden = false;
            // The capture dialog is handled inside OnDialog. The flag records whether the editor
            // was hidden while the region was picked; afterwards the editor must be visible again.
            s.OnDialog = f =>
            {
                bEditorHidden = !s.Form.Visible;
                // Dragging from (10, 20) to (110, 80) selects a 100 by 60 region. That size
                // becomes both the note's rectangle and the saved bitmap's size.
                Drag(f, new Point(10, 20), new Point(110, 80));
            };
            s.Click("CapScreenBtn");
            s.PumpUntil(() => wnd.m_listNote.Count == 1);

            Assert.True(bEditorHidden);
            Assert.True(s.Form.Visible);
            CNoteImage img = Assert.IsType<CNoteImage>(wnd.m_listNote[0]);
            Assert.Equal(new Rectangle(10, 20, 100, 60), Rect(img));
            // The note keeps only a file name, which is resolved here against the images folder of
            // the working project.
            using (Bitmap bmp = new Bitmap(Path.Combine(Global.ProjectFolder, "images", img.m_strFilePath)))
                Assert.Equal(new Size(100, 60), bmp.Size);
            Assert.Single(s.Get<ListView>("NoteObjListView").Items);
        }
    }

    [Fact]
    public void TimesPauseAndAnimationsOfANote()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            s.Click("ToolbarNoteList");
            // Selects the second index, 2500 to 6000 ms. A note drawn there fills the whole slide,
            // and the timeline's slide length is 3500 ms.
            s.Select(1);
            EditorNoteEditWnd wnd = Canvas(s);
            s.Click("RectToolBtn");
            Drag(wnd, new Point(40, 40), new Point(120, 100));
            CNoteObject note = wnd.m_listNote[0];
            Assert.Equal(2500, note.m_nStartTime);
            Assert.Equal(6000, note.m_nEndTime);

            // The spins, in slide time: duration first (a note may not run past the slide end),
            // then the start.
            s.Get<TimespanSelector>("DurationSpinEdit").TimespanInMs = 1000;
            // The start stays at 2500, so the end becomes 2500 + 1000 = 3500.
            Assert.Equal(3500, note.m_nEndTime);
            s.Get<TimespanSelector>("StartTimeSpinEdit").TimespanInMs = 500;
            // A start of 500 in slide time is 2500 + 500 = 3000 absolute, and the 1000 ms duration
            // carries the end to 4000.
            Assert.Equal(3000, note.m_nStartTime);
            Assert.Equal(4000, note.m_nEndTime);
            // The list shows the start in slide time, not the absolute 3000.
            Assert.Equal("00:00.5", s.Get<ListView>("NoteObjListView").Items[0].SubItems[1].Text);

            // Dragging the note's bar on the timeline moves it and keeps its length.
            Control prog = s.Get<Control>("ProgCtrl");
            Assert.True(Prop<bool>(prog, "EnableNoteBeginEnd"));
            // Every press below lands two pixels above the timeline's bottom edge; the drags rely
            // on that row hitting the note's bar.
            int y = prog.Height - 2;
            // Slide time 1000 is the middle of the note's 500 to 1500 range, so the press grabs
            // the bar's body rather than a handle. On a 353 px wide control this is 1000 * 350 /
            // 3500 = 100.
            int xMid = MsToX(prog, 1000, 3500);
            ProgCtrlMoveNoteBeginEndEventArgs moved = null;
            // The event is attached by reflection and keeps the last arguments it was raised with,
            // so the begin and end it reports can be compared.
            prog.GetType().GetEvent("OnMoveNoteBeginEnd").AddEventHandler(prog, new EventHandler<ProgCtrlMoveNoteBeginEndEventArgs>((o, e) => moved = e));
            Mouse(prog, "OnMouseDown", xMid, y);
            Mouse(prog, "OnMouseMove", xMid + MsToX(prog, 500, 3500), y);
            Mouse(prog, "OnMouseUp", xMid + MsToX(prog, 500, 3500), y);
            // Pixel rounding makes the 500 ms move inexact, hence a range around 3000 + 500.
            Assert.InRange(note.m_nStartTime, 3400, 3600);
            Assert.Equal(1000, note.m_nEndTime - note.m_nStartTime);
            Assert.Equal(moved.NoteBeginValue + 1000, moved.NoteEndValue);
            // Moving the bar also seeks the player to the note's new start.
            Assert.Equal(note.m_nStartTime, s.Player.GetPos());
            // Dragging its end handle changes only the end.
            int nStart = note.m_nStartTime;
            // The note's end in slide time is nStart + 1000 - 2500. One extra pixel puts the press
            // on the end handle instead of the body.
            int xEnd = MsToX(prog, nStart + 1000 - 2500, 3500) + 1;
            Mouse(prog, "OnMouseDown", xEnd, y);
            Mouse(prog, "OnMouseMove", xEnd + MsToX(prog, 500, 3500), y);
            Mouse(prog, "OnMouseUp", xEnd + MsToX(prog, 500, 3500), y);
            Assert.Equal(nStart, note.m_nStartTime);
            // Only the end moves, by about 500 ms, so the length grows from 1000 to about 1500.
            Assert.InRange(note.m_nEndTime, nStart + 1400, nStart + 1600);

            // Pause while shown: the end follows start + duration on the source timeline.
            CheckBox chk = s.Get<CheckBox>("chkNotePauseVideo");
            Assert.True(chk.Enabled);
            // OnClick is invoked directly so the check toggles through the control's own handler.
            // The player's NoteBuffer must then carry the pause attribute.
            Invoke(chk, "OnClick", EventArgs.Empty);
            Assert.True(note.m_bPauseVideo);
            Assert.Contains("pause=\"True\"", Prop<string>(s.Player, "NoteBuffer"));

            // Start and end animations through FrmAniSetting.
            TypeOfNoteAni[] picks = { TypeOfNoteAni.FADE_ANI_TYPE, TypeOfNoteAni.FLY_ANI_TYPE };
            int nPick = 0;
            // The same handler answers both dialogs in turn: nPick advances on each call, so the
            // first opening picks FADE and the second picks FLY.
            s.OnDialog = f =>
            {
                ListBox lb = (ListBox)f.Controls["lbAni"];
                // The enum value is used as the list index, so the item order of lbAni must match
                // TypeOfNoteAni.
                lb.SelectedIndex = (int)picks[nPick++];
                ((Button)f.Controls["cmdOK"]).PerformClick();
            };
            s.Click("StartAniSettingBtn");
            // Waits until the answer has run and the dialog has closed, so the end button is not
            // clicked while the first dialog is still open.
            s.PumpUntil(() => nPick == 1 && !Application.OpenForms.OfType<FrmAniSetting>().Any());
            s.Click("EndAniSettingBtn");
            s.PumpUntil(() => nPick == 2 && !Application.OpenForms.OfType<FrmAniSetting>().Any());
            Assert.Equal(TypeOfNoteAni.FADE_ANI_TYPE, note.m_StartAni);
            Assert.Equal(TypeOfNoteAni.FLY_ANI_TYPE, note.m_EndAni);

            s.Call("ToolbarSave_Click", null, EventArgs.Empty);
            XmlElement e = (XmlElement)SavedNote(s).FirstChild;
            Assert.Equal(note.m_nStartTime.ToString(), e.GetAttribute("start"));
            Assert.Equal(note.m_nEndTime.ToString(), e.GetAttribute("end"));
            Assert.Equal("True", e.GetAttribute("pause"));
            Assert.Equal("FADE_ANI_TYPE", e.GetAttribute("startAni"));
            Assert.Equal("FLY_ANI_TYPE", e.GetAttribute("endAni"));
        }
    }

    [Fact]
    public void TextFormatButtonsChangeTheSelectedTextNote()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            // Types "Hi" into a new text note. The format controls then change the font, size,
            // styles, alignment and color, and both the note and its saved text element are
            // checked.
            CNoteShape note = TypeTextNote(s, "Hi");
            Assert.Equal("Hi", note.m_ntNoteText.m_strText);
            Assert.True(s.Get<ComboBox>("cmbFontName").Enabled);

            ComboBox cmbName = s.Get<ComboBox>("cmbFontName");
            // Takes the first listed font other than the current one, so the later equality proves
            // the font changed.
            string strFont = cmbName.Items.Cast<object>().Select(o => o.ToString()).First(n => n != note.m_ntNoteText.m_fontFamily.Name);
            cmbName.SelectedItem = cmbName.Items.Cast<object>().First(o => o.ToString() == strFont);
            s.Get<ComboBox>("cmbFontSize").SelectedItem = "20";
            // After 20 is chosen, the increase button must give a size above 20; the exact step is
            // not checked.
            s.Click("cmdFontSizeIncrease");
            s.Click("cmdBold");
            s.Click("cmdItalic");
            s.Click("cmdUnderline");
            s.Click("cmdFontShadow");
            s.Click("cmdAlignCenter");
            s.Click("cmdFontColor");
            // cmdFontColor opens the picker as a separate form; Single fails unless exactly one
            // picker is open.
            Form picker = Application.OpenForms.OfType<PowerPointColorPickerDropDown>().Single();
            // Clicks at (35, 35) in the picker's client area, where the test expects red. The pump
            // then lets the choice reach the note.
            Invoke(picker, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 4 + 22 + 9, 4 + 22 + 9, 0));
            s.Pump(100);

            Assert.Equal(strFont, note.m_ntNoteText.m_fontFamily.Name);
            Assert.True(note.m_ntNoteText.m_fFontSize > 20);
            Assert.True(note.m_ntNoteText.m_bBold && note.m_ntNoteText.m_bItalic && note.m_ntNoteText.m_bUnderline);
            Assert.True(note.m_ntNoteText.m_TextShadow.Visible);
            Assert.Equal(StringAlignment.Center, note.m_ntNoteText.m_Alignment);
            Assert.Equal(Color.Red.ToArgb(), note.m_ntNoteText.m_clrColor.ToArgb());

            s.Call("ToolbarSave_Click", null, EventArgs.Empty);
            // The text element is the first child of the first note.
            XmlElement text = (XmlElement)SavedNote(s).FirstChild.FirstChild;
            Assert.Equal(strFont, text.GetAttribute("font"));
            Assert.Equal(note.m_ntNoteText.m_fFontSize.ToString(), text.GetAttribute("size"));
            Assert.Equal("True", text.GetAttribute("shadow"));
            Assert.Equal("Center", text.GetAttribute("align"));
            Assert.Equal("Hi", text.InnerText);
        }
    }

    [Fact]
    public void ObjectListSelectRenameSeekEditDeleteAndCanvasKeys()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            s.Click("ToolbarNoteList");
            EditorNoteEditWnd wnd = Canvas(s);
            ListView lv = s.Get<ListView>("NoteObjListView");
            s.Click("RectToolBtn");
            // A rectangle and then a circle on the first index. The spins act on the last drawn
            // note, the circle, whose start the double-click later finds at 1200.
            Drag(wnd, new Point(40, 40), new Point(120, 100));
            s.Click("CircleToolBtn");
            Drag(wnd, new Point(200, 40), new Point(280, 100));
            s.Get<TimespanSelector>("DurationSpinEdit").TimespanInMs = 1000;
            s.Get<TimespanSelector>("StartTimeSpinEdit").TimespanInMs = 1200;
            CNoteObject rect = wnd.m_listNote[0], circle = wnd.m_listNote[1];

            // Select in the list: the canvas selects the same note.
            Assert.Equal("Rectangle", lv.Items[0].Text);
            // Clearing first leaves a single selected item, so the canvas has only the circle to
            // select.
            lv.SelectedIndices.Clear();
            lv.Items[1].Selected = true;
            s.Pump(100);
            Assert.True(circle.m_bSelected);
            Assert.False(rect.m_bSelected);

            // Double-click seeks to the note's start.
            s.Call("NoteObjListView_MouseDoubleClick", lv, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
            s.Pump(100);
            Assert.Equal(1200, s.Player.GetPos());

            // Menu Edit starts the rename; the new name is the note's alias.
            s.Click("mnuNLEdit");
            // The rename is completed by calling AfterLabelEdit with index 1, the circle's item,
            // and the new label.
            s.Call("NoteObjListView_AfterLabelEdit", lv, new LabelEditEventArgs(1, "Target"));
            Assert.Equal("Target", circle.m_strAlias);

            // Ctrl+C, Ctrl+V on the canvas: a copy at the current time, offset from the original.
            wnd.Focus();
            // Key reports whether frmEditor handled the shortcut; both copy and paste must be
            // handled.
            Assert.True(Key(s, Keys.Control | Keys.C));
            Assert.True(Key(s, Keys.Control | Keys.V));
            Assert.Equal(3, wnd.m_listNote.Count);
            CNoteObject copy = wnd.m_listNote[2];
            // The copy is offset by 10 px on both axes from the circle, and it starts at the
            // player's current time.
            Assert.Equal(Rect(circle).Location + new Size(10, 10), Rect(copy).Location);
            Assert.Equal(1200, copy.m_nStartTime);
            Assert.Equal(3, lv.Items.Count);

            // Delete on the canvas removes the selected note; menu Delete the one chosen in the list.
            Assert.True(Key(s, Keys.Delete));
            Assert.Equal(new[] { rect, circle }, wnd.m_listNote);
            lv.SelectedIndices.Clear();
            // Items are matched by Tag, which holds the note object, so the rectangle's item is
            // found whatever its place in the list.
            lv.Items.Cast<ListViewItem>().First(i => i.Tag == rect).Selected = true;
            s.Pump(100);
            s.Click("mnuNLDelete");
            Assert.Equal(new[] { circle }, wnd.m_listNote);
            Assert.Single(lv.Items);

            s.Call("ToolbarSave_Click", null, EventArgs.Empty);
            XmlElement e = (XmlElement)SavedNote(s).FirstChild;
            Assert.Equal("Target", e.GetAttribute("alias"));
            // Only the circle is left in the saved file.
            Assert.Single(SavedNote(s).ChildNodes);
        }
    }

    [Fact]
    public void TypingModeEndsWhenTheFocusLeavesTheCanvas()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            CNoteShape note = TypeTextNote(s, "Hi");

            // Into the Start time box: BackSpace is the box's, not the note's.
            s.Get<TimespanSelector>("StartTimeSpinEdit").Controls.OfType<TextBox>().Single().Focus();
            s.Pump(50);
            Assert.False(Key(s, Keys.Back));
            Assert.Equal("Hi", note.m_ntNoteText.m_strText);
        }
    }

    [Fact]
    public void EmptyRenameAndUnreadableFontSizeLeaveTheNoteAsItWas()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            s.Click("ToolbarNoteList");
            EditorNoteEditWnd wnd = Canvas(s);
            s.Click("TextToolBtn");
            Drag(wnd, new Point(40, 40), new Point(240, 120));
            CNoteShape note = (CNoteShape)wnd.m_listNote[0];
            string strAlias = note.m_strAlias;

            LabelEditEventArgs args = new LabelEditEventArgs(0, "");
            s.Call("NoteObjListView_AfterLabelEdit", s.Get<ListView>("NoteObjListView"), args);
            Assert.True(args.CancelEdit);
            Assert.Equal(strAlias, note.m_strAlias);

            ComboBox cmbSize = s.Get<ComboBox>("cmbFontSize");
            string strSize = cmbSize.Text;
            float fSize = note.m_ntNoteText.m_fFontSize;
            // Typed as the user types it, into the combo's own text box.
            Control tb = (Control)typeof(ComboBox).GetField("textbox_ctrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cmbSize);
            MethodInfo wndProc = typeof(TextBoxBase).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            wndProc.Invoke(tb, new object[] { Message.Create(tb.Handle, 0x0102 /* WM_CHAR */, (IntPtr)'b', IntPtr.Zero) });
            s.Pump(100);
            Assert.Equal(strSize, cmbSize.Text);
            Assert.Equal(fSize, note.m_ntNoteText.m_fFontSize);
        }
    }

    private static EditorNoteEditWnd Canvas(EditorSession s)
    {
        return s.Get<EditorNoteEditWnd>("EditNoteWnd");
    }

    /// <summary>Opens the note panel, draws a text note with the text tool and types strText into it.</summary>
    private static CNoteShape TypeTextNote(EditorSession s, string strText)
    {
        s.Click("ToolbarNoteList");
        EditorNoteEditWnd wnd = Canvas(s);
        s.Click("TextToolBtn");
        Drag(wnd, new Point(40, 40), new Point(240, 120));
        // Characters go to the canvas's OnKeyPress one at a time, right after the drag, with no
        // other control focused in between.
        foreach (char c in strText)
            Invoke(wnd, "OnKeyPress", new KeyPressEventArgs(c));
        return (CNoteShape)wnd.m_listNote[0];
    }

    /// <summary>Closes the editor and opens the saved project again, as a new start does.</summary>
    private static void Reopen(EditorSession s)
    {
        // The close is pumped before Dispose so the close handlers run. Deleting ProjectFolder
        // then removes the first session's working copy before Open starts again.
        s.Form.Close();
        s.Pump(200);
        s.Form.Dispose();
        Global.FsDeleteFolder(Global.ProjectFolder);
        s.Open();
    }

    private static XmlElement SavedNote(EditorSession s)
    {
        // Reads project.fsp straight from the saved archive, matching the entry by file name in
        // any folder. Returns null when there is no note element.
        XmlDocument doc = new XmlDocument();
        using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
        using (Stream st = zip.Entries.First(e => e.Name == "project.fsp").Open())
            doc.Load(st);
        return (XmlElement)doc.SelectSingleNode("powercam/project/note");
    }

    /// <summary>The x of a slide time on the timeline, as FsProgCtrl places it.</summary>
    private static int MsToX(Control prog, int nMs, int nSlideLen)
    {
        // The usable width is the control's width minus 3, scaled by nMs / nSlideLen; the long
        // product keeps large widths from overflowing. For example, 500 ms of 3500 on a 353 px
        // control gives 500 * 350 / 3500 = 50.
        return (int)((long)nMs * (prog.Width - 3) / nSlideLen);
    }

    private static Rectangle Rect(CNoteObject note)
    {
        // Converts the engine's left/top/right/bottom rectangle to a Rectangle so it can be
        // compared with drag points.
        return Rectangle.FromLTRB(note.m_rcRect.left, note.m_rcRect.top, note.m_rcRect.right, note.m_rcRect.bottom);
    }

    private static T Prop<T>(object o, string strName)
    {
        // Also finds non-public properties, such as the timeline's EnableNoteBeginEnd and the
        // player's NoteBuffer.
        return (T)o.GetType().GetProperty(strName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>A key pressed in the editor, as its ProcessCmdKey sees it; true when handled.</summary>
    private static bool Key(EditorSession s, Keys keys)
    {
        // ProcessCmdKey is protected, so it is invoked by reflection with an empty Message. The
        // pump afterwards lets any work the key queued finish before the caller checks the result.
        MethodInfo mi = typeof(frmEditor).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic);
        object[] args = { new Message(), keys };
        bool bHandled = (bool)mi.Invoke(s.Form, args);
        s.Pump(50);
        return bHandled;
    }

    /// <summary>
    /// Answers Mono's open-file dialog with the file, as a user does: the folder's name typed and
    /// Open pressed, then the file's name and Open.
    /// </summary>
    private static void PickFile(Form f, string strFile)
    {
        // The Form passed to OnDialog is the dialog window. Its private owner field leads to the
        // FileDialog, whose private name box and Open button are then driven.
        object dlg = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        Control name = (Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
        Button open = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
        name.Text = Path.GetDirectoryName(strFile);
        open.PerformClick();
        name.Text = Path.GetFileName(strFile);
        open.PerformClick();
    }

    private static void Drag(Control c, Point a, Point b)
    {
        Mouse(c, "OnMouseDown", a.X, a.Y);
        // The middle move goes halfway in x and two thirds of the way in y, so the path is not a
        // straight line. For example, (40, 40) to (120, 100) passes through (80, 80).
        Mouse(c, "OnMouseMove", (a.X + b.X) / 2, (a.Y + 2 * b.Y) / 3);
        Mouse(c, "OnMouseMove", b.X, b.Y);
        Mouse(c, "OnMouseUp", b.X, b.Y);
    }

    private static void Mouse(Control c, string strEvent, int x, int y)
    {
        // Every synthetic press uses the left button with a click count of 1.
        Invoke(c, strEvent, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    private static void Invoke(Control c, string strMethod, EventArgs arg)
    {
        MethodInfo mi = null;
        // Walks from the runtime type up through its bases until one declares the method itself.
        // DeclaredOnly with NonPublic finds protected On* handlers at the level where they are
        // declared or overridden.
        for (Type t = c.GetType(); mi == null; t = t.BaseType)
            mi = t.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        try
        {
            mi.Invoke(c, new object[] { arg });
        }
        catch (TargetInvocationException ex)
        {
            // Rethrows the handler's own exception instead of the reflection wrapper, so
            // assertions and errors raised inside the control surface as themselves.
            throw ex.InnerException;
        }
    }
}
