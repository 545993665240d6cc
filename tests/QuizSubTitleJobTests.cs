/*
 * Drives frmEditor's quiz and subtitle panels on a project split at 2500 ms, with the second index
 * (2500-6000) selected. The results are checked in that row's EditorTag, in the panel list views
 * and in the saved project.fsp. Many controls are private fields of the form or its dialogs, so
 * Field and Invoke reach them by reflection, and protected handlers such as OnKeyDown and
 * OnMouseDown are called directly. Times live in two frames: spin boxes, list columns and SRT text
 * are relative to the index start, while QuizInfo and SubTitleInfo hold project times, e.g. a
 * playhead at 3500 shows as 0:00:01 and is stored as 3500. Messages raised by validation are
 * collected in s.Messages and compared in order, and s.Answer is the reply given to confirmation
 * prompts.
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
using PowerCam;
using Xunit;

/// <summary>
/// Quizzes and subtitles of a slide, done through frmEditor's panels on an opened project of
/// two indexes (0-2.5 s, 2.5-6 s); the second index is the one worked on.
/// </summary>
public class QuizSubTitleJobTests
{
    /// <summary>
    /// Covers both public and non-public instance members, so private designer fields and protected
    /// On* methods are both found.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    /// <summary>
    /// Reads a named instance field by reflection and casts it; a wrong name makes GetField return
    /// null and GetValue throw.
    /// </summary>
    private static T Field<T>(object o, string strName)
    {
        return (T)o.GetType().GetField(strName, Any).GetValue(o);
    }

    /// <summary>
    /// Calls an instance method by name and returns its boxed result; used for the protected mouse
    /// and key raisers and for GetDisplayRect.
    /// </summary>
    private static object Invoke(object o, string strMethod, params object[] args)
    {
        return o.GetType().GetMethod(strMethod, Any).Invoke(o, args);
    }

    /// <summary>
    /// Row 1 is the 2500-6000 index that every test edits; the caller owns and disposes the
    /// session.
    /// </summary>
    private static EditorSession OpenOnSecondIndex()
    {
        EditorSession s = new EditorSession(6, 2500).Open();
        s.Select(1);
        return s;
    }

    private static EditorTag Tag(EditorSession s)
    {
        // Row 1's tag carries that index's quiz and subtitle lists, which the tests read after
        // each action.
        return (EditorTag)s.Get<ListView>("m_ListView").Items[1].Tag;
    }

    /// <summary>Saves the project and reads the given part of project.fsp from the packed file.</summary>
    private static XmlElement SavedPart(EditorSession s, string strPart)
    {
        // The packed file changes only on Save, so saving comes first; the element under
        // powercam/project is returned, or null if it is absent.
        s.Click("ToolbarSave");
        XmlDocument doc = new XmlDocument();
        using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
        using (Stream stream = zip.GetEntry("project.fsp").Open())
            doc.Load(stream);
        return (XmlElement)doc.SelectSingleNode("powercam/project/" + strPart);
    }

    /// <summary>Types a label into the list view's open label edit and presses Enter.</summary>
    private static void TypeLabel(EditorSession s, ListView lv, string strText)
    {
        // The label editor is not exposed, so the list view's item_control and its edit_text_box
        // are read by reflection; the box must already be visible, meaning a label edit is open.
        object items = typeof(ListView).GetField("item_control", Any).GetValue(lv);
        TextBox box = Field<TextBox>(items, "edit_text_box");
        Assert.True(box.Visible);
        box.Text = strText;
        // Raising Return on the box commits the edit the way pressing Enter would.
        Invoke(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
        s.Pump(100);
    }

    /// <summary>
    /// Writes the title, then the answers into Txt_A onward in order; an empty string leaves that
    /// box blank, and at most five answers fit the box names.
    /// </summary>
    private static void FillQuiz(Form quiz, string strTitle, params string[] answers)
    {
        Field<TextBox>(quiz, "TxtQuizTitle").Text = strTitle;
        string[] boxes = { "Txt_A", "Txt_B", "Txt_C", "Txt_D", "Txt_E" };
        for (int i = 0; i < answers.Length; i++)
            Field<TextBox>(quiz, boxes[i]).Text = answers[i];
    }

    /// <summary>
    /// A left drag on EditNoteWnd made of one down, one move and one up; the points are rounded to
    /// whole pixels first.
    /// </summary>
    private static void DragOnCanvas(EditorSession s, PointF from, PointF to)
    {
        Control canvas = s.Get<Control>("EditNoteWnd");
        Point p0 = Point.Round(from), p1 = Point.Round(to);
        Invoke(canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p0.X, p0.Y, 0));
        Invoke(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, p1.X, p1.Y, 0));
        Invoke(canvas, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p1.X, p1.Y, 0));
        s.Pump(100);
    }

    [Fact]
    public void QuizAddedEditedViewedAndDeleted_SavedUnderQuiz()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            // The Click handler is called directly; afterwards the toolbar button is hidden and
            // QuizRightPanel is shown.
            s.Call("ToolbarQuizList_Click", null, EventArgs.Empty);
            Assert.False(s.Get<ToolStripButton>("ToolbarQuizList").Visible);
            Assert.True(s.Get<Panel>("QuizRightPanel").Visible);
            // 3500 is 1000 ms into the index, which is the time the new quiz dialog starts with.
            s.Seek(3500);

            s.Click("QuizAddBtn");
            Form quiz = s.Get<Form>("m_frmQuizEditor");
            Assert.Equal(1000, Field<BasicUtility.TimespanSelector>(quiz, "QuizTimeSpinEdit").TimespanInMs);
            // OK with no question is refused with a single message and the dialog stays open.
            Field<Button>(quiz, "BtnOK").PerformClick();
            s.Pump(100);
            Assert.Equal(new[] { "Please enter the question." }, s.Messages);
            Assert.False(quiz.IsDisposed);

            FillQuiz(quiz, "Which colour?", "red", "green");
            Field<RadioButton>(quiz, "Rdo_B").Checked = true;
            // The custom position is set by dragging from 5 px inside the canvas's display
            // rectangle across a quarter of its width and half its height; the position is
            // expected back as 0.25 and 0.5 to two decimals.
            Field<RadioButton>(quiz, "RdoQuizPositionCustom").PerformClick();
            RectangleF rcCanvas = (RectangleF)Invoke(s.Get<Control>("EditNoteWnd"), "GetDisplayRect");
            DragOnCanvas(s, new PointF(rcCanvas.X + 5, rcCanvas.Y + 5), new PointF(rcCanvas.X + 5 + rcCanvas.Width / 4, rcCanvas.Y + 5 + rcCanvas.Height / 2));
            Field<Button>(quiz, "BtnOK").PerformClick();
            s.Pump(100);

            // Rdo_B becomes answer index 1; the quiz time is stored as the absolute 3500, while
            // the list shows it relative as 0:00:01.
            QuizInfo added = Assert.Single(Tag(s).listQuiz);
            Assert.Equal(3500, added.m_nQuizTime);
            Assert.Equal(new[] { "red", "green" }, added.m_listStrAnswer);
            Assert.Equal(new[] { 1 }, added.m_listAnswer);
            Assert.True(added.m_bCustomPos);
            Assert.Equal(0.25f, added.m_fCustomPosX, 2);
            Assert.Equal(0.5f, added.m_fCustomPosY, 2);
            ListView lv = s.Get<ListView>("QuizListView");
            Assert.Equal("Which colour?", lv.Items[0].Text);
            Assert.Equal("0:00:01", lv.Items[0].SubItems[1].Text);

            // Edit from the list's menu changes the quiz in place.
            lv.Items[0].Selected = true;
            s.Click("QuizEditMenuItem");
            quiz = s.Get<Form>("m_frmQuizEditor");
            Field<TextBox>(quiz, "TxtQuizTitle").Text = "Which colour is grass?";
            // A relative 2000 is stored as 2500 + 2000 = 4500, and the custom position set earlier
            // carries over.
            Field<BasicUtility.TimespanSelector>(quiz, "QuizTimeSpinEdit").TimespanInMs = 2000;
            Field<Button>(quiz, "BtnOK").PerformClick();
            s.Pump(100);
            QuizInfo edited = Assert.Single(Tag(s).listQuiz);
            Assert.Equal("Which colour is grass?", edited.m_strQuizTitle);
            Assert.Equal(4500, edited.m_nQuizTime);
            Assert.Equal(0.25f, edited.m_fCustomPosX, 2);

            // The saved quiz element holds a single item whose time attribute is the absolute
            // 4500.
            XmlElement saved = SavedPart(s, "quiz");
            XmlElement item = (XmlElement)Assert.Single(saved.SelectNodes("item").Cast<XmlNode>());
            Assert.Equal("4500", item.GetAttribute("time"));
            Assert.Contains("Which colour is grass?", item.InnerXml);

            // View shows it read-only; closing it changes nothing.
            lv.Items[0].Selected = true;
            // In view mode OK is hidden and frameQuiz disabled; Cancel must leave the very same
            // QuizInfo object in the list.
            s.Click("QuizViewMenuItem");
            quiz = s.Get<Form>("m_frmQuizEditor");
            Assert.False(Field<Button>(quiz, "BtnOK").Visible);
            Assert.False(Field<GroupBox>(quiz, "frameQuiz").Enabled);
            Field<Button>(quiz, "BtnCancel").PerformClick();
            s.Pump(100);
            Assert.Same(edited, Assert.Single(Tag(s).listQuiz));

            lv.Items[0].Selected = true;
            // Delete empties both the tag's quiz list and QuizListView.
            s.Click("QuizDeleteMenuItem");
            Assert.Empty(Tag(s).listQuiz);
            Assert.Empty(lv.Items);
        }
    }

    /// <summary>
    /// Seeks, adds a subtitle at the playhead, which opens a label edit on its new row, and types
    /// the text.
    /// </summary>
    private static void AddSubTitle(EditorSession s, int nPos, string strText)
    {
        s.Seek(nPos);
        s.Click("SubTitleAddBtn");
        TypeLabel(s, s.Get<ListView>("SubTitleListView"), strText);
    }

    private static string Times(EditorSession s)
    {
        // Each subtitle as absolute "begin-end:text"; an end of -1 means open-ended, shown as
        // "4000--1:World".
        return string.Join(" ", Tag(s).listSubTitle.Select(t => t.m_nBeginTime + "-" + t.m_nEndTime + ":" + t.m_strText));
    }

    [Fact]
    public void SubtitlesAddedEditedTimedAndDeleted_SavedUnderSubtitle()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            s.Click("ToolbarSubTitleList");
            Assert.True(s.Get<Panel>("SubTitleRightPanel").Visible);
            ListView lv = s.Get<ListView>("SubTitleListView");
            AddSubTitle(s, 3000, "Hello");
            AddSubTitle(s, 4000, "World");
            // Both are open-ended; each draw end runs to the next subtitle's begin or, for the
            // last, to the index end at 6000.
            Assert.Equal("3000--1:Hello 4000--1:World", Times(s));
            Assert.Equal(new[] { 4000, 6000 }, Tag(s).listSubTitle.Select(t => t.m_nDrawEndTime));

            // A second subtitle at a taken time is refused.
            s.Seek(4000);
            s.Click("SubTitleAddBtn");
            Assert.Equal(new[] { "時間與別的字幕重疊" }, s.Messages);
            Assert.Equal(2, lv.Items.Count);

            // Selecting row 0 and choosing Edit reopens its label edit; the spins show times
            // relative to 2500, so Hello at 3000 reads 500.
            lv.Items[0].Selected = true;
            s.Pump(100);
            s.Click("SubTitleEditMenuItem");
            TypeLabel(s, lv, "Hello again");

            BasicUtility.TimespanSelector spinBegin = s.Get<BasicUtility.TimespanSelector>("SubTitleBeginTimeSpinEdit");
            BasicUtility.TimespanSelector spinEnd = s.Get<BasicUtility.TimespanSelector>("SubTitleEndTimeSpinEdit");
            Assert.Equal(500, spinBegin.TimespanInMs);
            // End first, then begin: end 1200 becomes 3700 and begin 200 becomes 2700, both
            // measured from 2500.
            spinEnd.TimespanInMs = 1200;
            spinBegin.TimespanInMs = 200;
            s.Pump(100);
            Assert.Equal("2700-3700:Hello again 4000--1:World", Times(s));

            // Its end may not run into the next subtitle.
            spinEnd.TimespanInMs = 1800;
            s.Pump(100);
            Assert.Equal("The next subtitle is already shown at this time. Set an earlier end time.", s.Messages.Last());
            Assert.Equal(1200, spinEnd.TimespanInMs);

            // The clock buttons take the playhead.
            lv.Items[1].Selected = true;
            s.Pump(100);
            // The playhead times 4300 and 5600 are taken as-is for World's begin and end.
            s.Seek(4300);
            s.Click("SetSubTitleBeginTimeBtn");
            s.Seek(5600);
            s.Click("SetSubTitleEndTimeBtn");
            Assert.Equal("2700-3700:Hello again 4300-5600:World", Times(s));

            // Saved items carry the absolute begin and end attributes with the text as content.
            XmlElement saved = SavedPart(s, "subtitle");
            Assert.Equal(new[] { "2700/3700/Hello again", "4300/5600/World" },
                saved.SelectNodes("item").Cast<XmlElement>().Select(e => e.GetAttribute("begin") + "/" + e.GetAttribute("end") + "/" + e.InnerText));

            lv.Items[1].Selected = true;
            lv.Focus();
            s.Pump(100);
            // Delete is routed through ProcessCmdKey with the list focused; true means the key was
            // handled, and the selected row 1 is removed.
            Message msg = new Message();
            object[] args = { msg, Keys.Delete };
            Assert.True((bool)typeof(Editor.frmEditor).GetMethod("ProcessCmdKey", Any).Invoke(s.Form, args));
            s.Pump(100);
            Assert.Equal("2700-3700:Hello again", Times(s));
            Assert.Single(lv.Items.Cast<ListViewItem>());
        }
    }

    private static int CountPixels(Control c, Func<Color, bool> match)
    {
        // Renders the control into a bitmap of its own size and counts every pixel the predicate
        // accepts.
        using (Bitmap bmp = new Bitmap(c.Width, c.Height))
        {
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (match(bmp.GetPixel(x, y)))
                        n++;
            return n;
        }
    }

    private static bool IsYellow(Color c)
    {
        // Bright red and green with little blue.
        return c.R > 200 && c.G > 200 && c.B < 60;
    }

    [Fact]
    public void SubtitleStyleReachesTheCanvasAndIsSaved()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            s.Click("ToolbarSubTitleList");
            AddSubTitle(s, 3000, "Hello");
            // Saving first leaves ToolbarSave disabled, so its re-enabling later shows the style
            // change counts as a pending edit.
            SavedPart(s, "subtitle");
            Assert.False(s.Get<ToolStripButton>("ToolbarSave").Enabled);
            // 3200 falls inside Hello, which begins at 3000 and stays open, so the subtitle is
            // drawn; this yellow count is the baseline.
            s.Seek(3200);
            Control canvas = s.Get<Control>("EditNoteWnd");
            int nYellowBefore = CountPixels(canvas, IsYellow);

            List<string> choices = new List<string>();
            // Runs against the settings dialog when it opens: records the items of all three combo
            // boxes, picks index 0, 1 and 1, then presses OK.
            s.OnDialog = f =>
            {
                ComboBox size = Field<ComboBox>(f, "cmbFontSize");
                ComboBox type = Field<ComboBox>(f, "cmbSubTitleType");
                ComboBox colour = Field<ComboBox>(f, "cmbSubTitleColor");
                choices.AddRange(size.Items.Cast<string>().Concat(type.Items.Cast<string>()).Concat(colour.Items.Cast<string>()));
                size.SelectedIndex = 0;
                type.SelectedIndex = 1;
                colour.SelectedIndex = 1;
                Field<Button>(f, "cmdOK").PerformClick();
            };
            s.Click("SubTitleSettingBtn");
            // Going by the recorded items, the picks are Large (40), Border and Yellow.
            Assert.Equal(new[] { "Large (40)", "Medium (32)", "Small (27)", "Transparent", "Border", "White", "Yellow", "Black" }, choices);
            Assert.Equal(40, Field<int>(canvas, "m_nSubTitleFontSize"));
            s.Pump(200);
            // The yellow subtitle must add more than 50 yellow pixels to the canvas.
            Assert.True(CountPixels(canvas, IsYellow) > nYellowBefore + 50);
            Assert.True(s.Get<ToolStripButton>("ToolbarSave").Enabled);

            XmlElement saved = SavedPart(s, "subtitle");
            Assert.Equal("40", saved.GetAttribute("fontSize"));
            Assert.Equal("SubTitle_Border", saved.GetAttribute("type"));
        }
    }

    [Fact]
    public void SrtTextEditorShowsAndTakesBackTheSlidesSubtitles()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            s.Click("ToolbarSubTitleList");
            AddSubTitle(s, 3000, "Hello");
            // The SRT editor replaces the list; an entry shows its number, its begin relative to
            // the index (3000 shows as 500 ms) and an open end as -:--:--.-.
            s.Click("SubTitleTextEditorBtn");
            TextBox text = s.Get<TextBox>("txtSubTitleTextEditor");
            Assert.True(text.Visible);
            Assert.False(s.Get<ListView>("SubTitleListView").Visible);
            string nl = Environment.NewLine;
            Assert.Equal("1" + nl + "00:00:00,500 --> -:--:--.-" + nl + "Hello", text.Text);

            // Entry 1 gets an end of 1,500, i.e. 4000, and a new entry 2 begins at 2,000, i.e.
            // 4500, and stays open; saving closes the editor and rebuilds the list rows.
            text.Text = "1" + nl + "00:00:00,500 --> 00:00:01,500" + nl + "Hello" + nl + nl
                + "2" + nl + "00:00:02,000 --> -:--:--.-" + nl + "World";
            s.Click("SubTitleTextEditorSaveBtn");
            Assert.False(text.Visible);
            Assert.Equal("3000-4000:Hello 4500--1:World", Times(s));
            Assert.Equal(2, s.Get<ListView>("SubTitleListView").Items.Count);

            // Bad text is refused and the editor stays open with the subtitles as they were.
            s.Click("SubTitleTextEditorBtn");
            // A begin of "0:00:01" is not accepted; the message quotes the bad time on its first
            // line, and Cancel then closes the editor with the earlier subtitles kept.
            text.Text = "1" + nl + "0:00:01 --> 00:00:01,500" + nl + "Hello";
            s.Click("SubTitleTextEditorSaveBtn");
            Assert.Equal("0:00:01" + nl + "不是合法的時間格式", s.Messages.Last());
            Assert.True(text.Visible);
            s.Click("SubTitleTextEditorCancelBtn");
            Assert.False(text.Visible);
            Assert.Equal("3000-4000:Hello 4500--1:World", Times(s));
        }
    }

    [Fact]
    public void QuizEditor_HandsBackTheQuizItEdits()
    {
        // A multiple-choice quiz with answers 0 and 2 and direction 4 is opened in edit mode with
        // 3000 as the last argument.
        QuizInfo given = new QuizInfo(1500);
        given.m_qtQuizType = QuizType.qt_multiple;
        given.m_listStrAnswer.AddRange(new[] { "one", "two", "three" });
        given.m_listAnswer.AddRange(new[] { 0, 2 });
        given.m_bCustomPos = true;
        given.m_fCustomPosX = 0.4f;
        given.m_nQuizDirection = 4;
        given.m_strQuizTitle = "Odd numbers?";
        using (Editor.frmQuizEditor quiz = new Editor.frmQuizEditor(false, given, 3000))
        {
            quiz.Show();
            Application.DoEvents();
            // Answers 0 and 2 show as Chk_A and Chk_C; direction 4 shows as index 2 of
            // QuizDirectionCmb.
            Assert.True(Field<CheckBox>(quiz, "Chk_A").Checked && Field<CheckBox>(quiz, "Chk_C").Checked);
            Assert.Equal(2, Field<ComboBox>(quiz, "QuizDirectionCmb").SelectedIndex);

            // The answer is padded to show it comes back trimmed.
            Field<TextBox>(quiz, "Txt_D").Text = "  four ";
            Field<CheckBox>(quiz, "Chk_C").Checked = false;
            Field<ComboBox>(quiz, "QuizDirectionCmb").SelectedIndex = 3;
            Field<BasicUtility.TimespanSelector>(quiz, "QuizTimeSpinEdit").TimespanInMs = 9000;
            quiz.SetCustomQuizPos(0.1f, 0.9f);
            Field<Button>(quiz, "BtnOK").PerformClick();

            // The result keeps the constructor's 3000 rather than the 9000 set on the spin, maps
            // direction index 3 to 6, and adds "four" without marking it.
            QuizInfo result = quiz.GetResult();
            Assert.Equal(DialogResult.OK, quiz.DialogResult);
            Assert.Equal(Editor.frmQuizExitType.Add, quiz.m_ExitType);
            Assert.Equal(new[] { "one", "two", "three", "four" }, result.m_listStrAnswer);
            Assert.Equal(new[] { 0 }, result.m_listAnswer);
            Assert.Equal(6, result.m_nQuizDirection);
            Assert.Equal(3000, result.m_nQuizTime);
            Assert.Equal(0.1f, result.m_fCustomPosX);
            Assert.Equal(0.9f, result.m_fCustomPosY);
            Assert.Equal(QuizType.qt_multiple, result.m_qtQuizType);
            // The given quiz is unchanged, so the result is a separate object from the one passed
            // in.
            Assert.Equal(new[] { 0, 2 }, given.m_listAnswer);
            Assert.Equal(0.4f, given.m_fCustomPosX);
        }
        // Viewed, it either turns into an edit or hands back a delete.
        using (Editor.frmQuizEditor view = new Editor.frmQuizEditor(true, given, 3000))
        {
            view.Show();
            Application.DoEvents();
            Field<Button>(view, "BtnEdit").PerformClick();
            Assert.Equal(Editor.frmQuizExitType.Modify, view.m_ExitType);
            Assert.True(Field<Button>(view, "BtnOK").Visible && Field<GroupBox>(view, "frameQuiz").Enabled);
        }
        using (Editor.frmQuizEditor view = new Editor.frmQuizEditor(true, given, 3000))
        {
            view.Show();
            Application.DoEvents();
            Field<Button>(view, "BtnDelete").PerformClick();
            Assert.Equal(DialogResult.OK, view.DialogResult);
            Assert.Equal(Editor.frmQuizExitType.Delete, view.m_ExitType);
        }
    }

    [Fact]
    public void QuizEditor_RefusesTooFewUnmarkedOrGappedAnswers()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            s.Call("ToolbarQuizList_Click", null, EventArgs.Empty);
            s.Click("QuizAddBtn");
            Form quiz = s.Get<Form>("m_frmQuizEditor");
            Button ok = Field<Button>(quiz, "BtnOK");
            // Three refusals in turn: a single answer; answers with gaps; and, after the gaps are
            // closed up, no marked answer.
            FillQuiz(quiz, "Pick one", "only");
            Field<RadioButton>(quiz, "Rdo_A").Checked = true;
            ok.PerformClick();
            FillQuiz(quiz, "Pick one", "", "yes", "", "no");
            Field<RadioButton>(quiz, "Rdo_D").Checked = true;
            ok.PerformClick();
            // Closing up moved "yes" and "no" to A and B and carried the mark from D to B.
            Assert.Equal(new[] { "yes", "no", "", "" }, new[] { "Txt_A", "Txt_B", "Txt_C", "Txt_D" }.Select(n => Field<TextBox>(quiz, n).Text));
            Assert.True(Field<RadioButton>(quiz, "Rdo_B").Checked);
            Field<RadioButton>(quiz, "Rdo_B").Checked = false;
            ok.PerformClick();
            s.Pump(100);
            Assert.Equal(new[] { "Please enter at least two options.",
                "Options must be filled in from A on without gaps. The options have been moved up; please check them and press OK again.",
                "Please mark at least one option with text as the answer." }, s.Messages);
            // Nothing is added until the OK that finally passes.
            Assert.Empty(Tag(s).listQuiz);

            Field<RadioButton>(quiz, "Rdo_B").Checked = true;
            ok.PerformClick();
            s.Pump(100);
            Assert.Equal(new[] { 1 }, Assert.Single(Tag(s).listQuiz).m_listAnswer);
        }
    }

    /// <summary>
    /// Writes the text with \n turned into Environment.NewLine and saves it; refused text leaves
    /// the editor open and the subtitles unchanged.
    /// </summary>
    private static void SetSrt(EditorSession s, string strText)
    {
        s.Click("SubTitleTextEditorBtn");
        s.Get<TextBox>("txtSubTitleTextEditor").Text = strText.Replace("\n", Environment.NewLine);
        s.Click("SubTitleTextEditorSaveBtn");
    }

    [Fact]
    public void SubtitleTimesThatCrossANeighbourAreRefused()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            s.Click("ToolbarSubTitleList");
            // Relative to 2500: A 500-1500 becomes 3000-4000 and B 2000-2500 becomes 4500-5000.
            SetSrt(s, "1\n00:00:00,500 --> 00:00:01,500\nA\n\n2\n00:00:02,000 --> 00:00:02,500\nB");
            const string strBoth = "3000-4000:A 4500-5000:B";
            Assert.Equal(strBoth, Times(s));
            ListView lv = s.Get<ListView>("SubTitleListView");
            BasicUtility.TimespanSelector spinBegin = s.Get<BasicUtility.TimespanSelector>("SubTitleBeginTimeSpinEdit");
            BasicUtility.TimespanSelector spinEnd = s.Get<BasicUtility.TimespanSelector>("SubTitleEndTimeSpinEdit");

            lv.Items[1].Selected = true;
            s.Pump(100);
            // For B, 300 gives 2800, before A's begin at 3000, and 1000 gives 3500, inside A; both
            // are refused and the spin stays 2000.
            spinBegin.TimespanInMs = 300;
            spinBegin.TimespanInMs = 1000;
            Assert.Equal(2000, spinBegin.TimespanInMs);
            // A begin from the playhead past its end asks first; on Cancel nothing changes.
            s.Seek(5500);
            s.Answer = DialogResult.Cancel;
            s.Click("SetSubTitleBeginTimeBtn");
            s.Answer = DialogResult.OK;
            Assert.Equal(strBoth, Times(s));

            lv.Items[0].Selected = true;
            s.Pump(100);
            // For A, end 3000 gives 5500, past B's end at 5000; then a playhead of 2600 lies
            // before A's own begin at 3000. Both ends are refused.
            spinEnd.TimespanInMs = 3000;
            s.Seek(2600);
            s.Click("SetSubTitleEndTimeBtn");
            Assert.Equal(strBoth, Times(s));
            // A begin inside the next subtitle is refused, though the end would be cleared.
            s.Seek(4700);
            s.Click("SetSubTitleBeginTimeBtn");
            Assert.Equal(strBoth, Times(s));
            // Seven messages, one for each refused step above, in the order the steps ran.
            Assert.Equal(new[] {
                "The begin time cannot be before the begin time of the previous subtitle.",
                "The previous subtitle is still shown at this time. Set a later begin time.",
                "The begin time is not before the end time. The end time will be cleared. Continue?",
                "The end time cannot be after the end of the next subtitle.",
                "The end time must be after the begin time.",
                "The begin time is not before the end time. The end time will be cleared. Continue?",
                "The begin time must be before the begin time of the next subtitle." }, s.Messages);
        }
    }

    [Fact]
    public void SrtTextOutsideTheSlideOrOverlappingIsRefused()
    {
        using (EditorSession s = OpenOnSecondIndex())
        {
            s.Click("ToolbarSubTitleList");
            // The first begins at 3,500, i.e. 2500 + 3500 = 6000, the index end; the second lacks
            // the arrow; in the third, B begins at 1,000 inside A. Each message quotes the
            // offending part.
            SetSrt(s, "1\n00:00:03,500 --> 00:00:01,000\nLate");
            SetSrt(s, "1\n00:00:00,500 00:00:01,000\nNo arrow");
            SetSrt(s, "1\n00:00:00,500 --> 00:00:01,500\nA\n\n2\n00:00:01,000 --> 00:00:02,000\nB");
            Assert.Equal(new[] { "00:00:03,500\n時間超過此段落長度", "00:00:00,500 00:00:01,000\n時間欄位不足二欄", "B\n時間與別的字幕重疊" }
                .Select(m => m.Replace("\n", Environment.NewLine)), s.Messages);
            // Every text was refused, so no subtitles were ever added.
            Assert.Empty(Tag(s).listSubTitle);
        }
    }
}
