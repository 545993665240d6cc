/*
 * Drives the editor's index list end to end. Each test opens a fresh EditorSession on a
 * three-index project and acts through the form's named controls, toolbar clicks or non-public
 * handlers invoked by name. It then checks the rows through the session's grid. Rows flattens the
 * grid into one string, so a single assertion covers order, titles and times together. Refusals
 * are checked by comparing the session's recorded Messages with the Lang resource text, and
 * persistence by saving, reading the project zip and reopening the same session.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PowerCam;
using Xunit;

/// <summary>
/// The index list jobs of the editor (delete, split, merge, rename, reorder, indent, select,
/// numbering), done through frmEditor's own controls and handlers on an opened project of three
/// indexes: Part 1 0-2000, Part 2 2000-4000, Part 3 4000-6000.
/// </summary>
public class IndexListJobTests
{
    /// <summary>
    /// The arguments read as a 6 s duration followed by the start times in milliseconds of the
    /// second and third index, which gives the three parts named in the class summary. The tests
    /// dispose the session that Open returns.
    /// </summary>
    private static EditorSession OpenThreeParts()
    {
        return new EditorSession(6, 2000, 4000).Open();
    }

    /// <summary>Each row as "title pos-end".</summary>
    private static string Rows(EditorSession s)
    {
        // Positions are the source times kept by the grid, not timeline times. That is why a
        // reordered or shortened list still shows each part's original pos-end.
        return string.Join(", ", Enumerable.Range(0, s.Grid.Rows())
            .Select(i => s.Grid.GetTitle(i) + " " + s.Grid.GetPos(i) + "-" + s.Grid.GetEnd(i)));
    }

    /// <summary>
    /// Calls the list view's KeyUp handler by name with the list view as sender, so key handling is
    /// tested without focus or real input. The pump that follows lets the later assertions see what
    /// the handler did.
    /// </summary>
    private static void KeyUp(EditorSession s, Keys keys)
    {
        s.Call("m_ListView_KeyUp", s.Get<ListView>("m_ListView"), new KeyEventArgs(keys));
        s.Pump(100);
    }

    /// <summary>
    /// Only nTime matters to the tests; the 160x120 rectangle just gives the zoom a size.
    /// </summary>
    private static ZoomPosInfo Zoom(int nTime)
    {
        ZoomPosInfo zoom = new ZoomPosInfo();
        zoom.nTime = nTime;
        zoom.rcZoomPos = new Rectangle(0, 0, 160, 120);
        return zoom;
    }

    [Fact]
    public void DeleteKey_RemovesTheSelectedIndexWithItsTimeAndZooms()
    {
        using (EditorSession s = OpenThreeParts())
        {
            // 2500 lies inside Part 2 (2000-4000) and 4500 inside Part 3, so deleting Part 2 must
            // drop the first zoom and keep the second.
            s.Grid.m_listZoomPosInfo.Add(Zoom(2500));
            s.Grid.m_listZoomPosInfo.Add(Zoom(4500));
            s.Select(1);
            KeyUp(s, Keys.Delete);

            Assert.Equal("Part 1 0-2000, Part 3 4000-6000", Rows(s));
            // The total falls by Part 2's 2000 ms, from 6000 to 4000. The surviving zoom keeps its
            // 4500, a source time, and the label shows the new total as 0:00:04.
            Assert.Equal(4000, s.Grid.GetTotalDuration());
            Assert.Equal(new[] { 4500 }, s.Grid.m_listZoomPosInfo.Select(z => z.nTime));
            Assert.Equal("0:00:04", s.Get<Label>("lTotalDuration").Text);
        }
    }

    [Fact]
    public void AddIndex_SplitsTheIndexAtThePlayhead()
    {
        using (EditorSession s = OpenThreeParts())
        {
            // An open-ended subtitle after the cut goes with the new index.
            SubTitleInfo sub = new SubTitleInfo();
            // 3500 lies after the 3200 cut, so this subtitle must move to the new index, row 2.
            sub.m_nBeginTime = 3500;
            sub.m_nEndTime = -1;
            s.Grid.GetSubTitle(1).Add(sub);
            s.Select(1);
            // 3234 ms becomes 3200, so Part 2 shrinks to 2000-3200 and the new row covers
            // 3200-4000 under the title "index 4".
            s.Seek(3234);
            s.Click("ToolbarAddIndex");

            // The cut falls on the playhead rounded down to 100 ms; the new index is selected.
            Assert.Equal("Part 1 0-2000, Part 2 2000-3200, index 4 3200-4000, Part 3 4000-6000", Rows(s));
            Assert.Empty(s.Grid.GetSubTitle(1));
            Assert.Equal(3500, s.Grid.GetSubTitle(2).Single().m_nBeginTime);
            Assert.Equal(2, s.Grid.SelectedRow);
            // A split only adds a boundary, so the total stays 6000.
            Assert.Equal(6000, s.Grid.GetTotalDuration());
        }
    }

    [Fact]
    public void MergeMenu_JoinsTheIndexIntoThePreviousOneWithItsQuizAndSubtitle()
    {
        using (EditorSession s = OpenThreeParts())
        {
            SubTitleInfo sub = new SubTitleInfo();
            sub.m_nBeginTime = 2500;
            // The subtitle (2500-3500) and the quiz at 3000 both lie in Part 2, so after the merge
            // both must be found under row 0.
            sub.m_nEndTime = sub.m_nDrawEndTime = 3500;
            s.Grid.GetSubTitle(1).Add(sub);
            s.Grid.GetQuiz(1).Add(new QuizInfo(3000));
            s.Select(1);
            s.Click("mnuMerge");

            // Part 2's 2000 start follows Part 1's 2000 end, so the merged row covers 0-4000 and
            // keeps Part 1's title.
            Assert.Equal("Part 1 0-4000, Part 3 4000-6000", Rows(s));
            Assert.Equal(2500, s.Grid.GetSubTitle(0).Single().m_nBeginTime);
            Assert.Equal(3000, s.Grid.GetQuiz(0).Single().m_nQuizTime);
            Assert.Equal(0, s.Grid.SelectedRow);
        }
    }

    [Fact]
    public void Edit_RenamesTheIndexAndRefusesABlankTitle()
    {
        using (EditorSession s = OpenThreeParts())
        {
            s.Select(1);
            Rename(s, "Intro");
            Assert.Equal("Intro", s.Grid.GetTitle(1));
            // A rename is undoable, so the Undo button becomes enabled.
            Assert.True(s.Get<ToolStripItem>("ToolbarUndo").Enabled);

            // A whitespace-only title is refused and "Intro" stays.
            Rename(s, "   ");
            Assert.Equal("Intro", s.Grid.GetTitle(1));
        }
    }

    /// <summary>Clicks Edit, types the title into the list's label editor and presses Enter.</summary>
    private static void Rename(EditorSession s, string strTitle)
    {
        s.Click("ToolbarEdit");
        ListView lv = s.Get<ListView>("m_ListView");
        // The label editor is among the children of the list view's non-public item_control.
        // Single over the visible TextBoxes fails the test unless Edit opened exactly one editor.
        Control items = (Control)typeof(ListView).GetField("item_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lv);
        TextBox box = items.Controls.OfType<TextBox>().Single(t => t.Visible);
        box.Text = strTitle;
        // OnKeyDown is invoked directly with Return to commit the edit as a key press would.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
        s.Pump(100);
    }

    [Fact]
    public void MoveDownAndDragDrop_ReorderTheIndexes()
    {
        using (EditorSession s = OpenThreeParts())
        {
            s.Select(0);
            // Down moves Part 1 one row lower.
            s.Click("ToolbarDown");
            Assert.Equal("Part 2 2000-4000, Part 1 0-2000, Part 3 4000-6000", Rows(s));

            // Part 3 dragged onto the upper half of the first row goes before it.
            s.Select(2);
            ListView lv = s.Get<ListView>("m_ListView");
            // Top + 2 puts the drop point in the upper half of row 0. PointToScreen is needed
            // because DragEventArgs carries screen coordinates.
            Rectangle rc = lv.GetItemRect(0);
            Point pt = lv.PointToScreen(new Point(rc.X + 5, rc.Top + 2));
            // The data object carries the list's own row format name, with the same string serving
            // as the data.
            DataObject data = new DataObject("PowerCam.CustomListView.Rows", "PowerCam.CustomListView.Rows");
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(lv, new object[] { new DragEventArgs(data, 0, pt.X, pt.Y, DragDropEffects.Move, DragDropEffects.Move) });
            s.Pump(100);
            Assert.Equal("Part 3 4000-6000, Part 2 2000-4000, Part 1 0-2000", Rows(s));
        }
    }

    [Fact]
    public void IndentAndUnindent_AddAndStripOneLevelOfTheSelectedTitles()
    {
        using (EditorSession s = OpenThreeParts())
        {
            s.Select(1, 2);
            s.Click("ToolbarRight");
            s.Click("mnuIndent");
            // After Right and the Indent menu item, each selected title carries a single "..."
            // prefix; Part 1, outside the selection, is untouched.
            Assert.Equal("Part 1 0-2000, ...Part 2 2000-4000, ...Part 3 4000-6000", Rows(s));

            s.Select(2);
            // Left strips the level from Part 3 only, since only row 2 is selected.
            s.Click("ToolbarLeft");
            Assert.Equal("Part 1 0-2000, ...Part 2 2000-4000, Part 3 4000-6000", Rows(s));
        }
    }

    [Fact]
    public void SelectingASlide_LoadsIt_CtrlA_SelectsAll_RightClick_ShowsTheListMenu()
    {
        using (EditorSession s = OpenThreeParts())
        {
            // Selecting row 2 makes it the current index and seeks the player to its source start
            // of 4000. lPlayInfo then shows position 0 within the slide's 2 s length.
            s.Select(2);
            Assert.Equal(2, s.Grid.m_nCurrIndex);
            Assert.Equal(4000, s.Player.GetPos());
            Assert.Equal("0:00:00.0 / 0:00:02.0", s.Get<Label>("lPlayInfo").Text);

            // Ctrl+A goes through the same KeyUp handler as Delete.
            KeyUp(s, Keys.A | Keys.Control);
            Assert.Equal(3, s.Get<ListView>("m_ListView").SelectedIndices.Count);

            // A right-button MouseUp at (5, 5) opens the list's context menu, which is closed
            // again before the session is disposed.
            s.Call("m_ListView_MouseUp", s.Get<ListView>("m_ListView"), new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            ContextMenuStrip menu = s.Get<ContextMenuStrip>("LvMenu");
            Assert.True(menu.Visible);
            Assert.True(s.Get<ToolStripItem>("mnuDelete").Enabled);
            // The first row is in the selection: it has nothing to merge into.
            Assert.False(s.Get<ToolStripItem>("mnuMerge").Enabled);
            menu.Close();
        }
    }

    [Fact]
    public void IndexRefusals_DeleteAll_SplitOnABoundary_MergeFirstRow_MergeAcrossAGap()
    {
        using (EditorSession s = OpenThreeParts())
        {
            // The rows are saved first so every refusal below can be checked to leave the list
            // unchanged.
            string strRows = Rows(s);
            KeyUp(s, Keys.A | Keys.Control);
            // Deleting every index is refused with msgDeleteAll.
            KeyUp(s, Keys.Delete);
            Assert.Equal(Lang.GetResource("frmEditor", "msgDeleteAll", ""), s.Messages.Last());

            s.Select(1);
            // 2000 is exactly Part 2's start, so the cut would fall on an existing boundary and is
            // refused with msgAddIndexExist.
            s.Seek(2000);
            s.Click("ToolbarAddIndex");
            Assert.Equal(Lang.GetResource("frmEditor", "msgAddIndexExist", ""), s.Messages.Last());

            // With the first row added to the selection (Ctrl+click) Merge is greyed out, and
            // its handler refuses.
            s.Get<ListView>("m_ListView").Items[0].Selected = true;
            s.Pump(100);
            // ToolbarRemoveIndex is the merge button. s.Click still reaches its handler while the
            // button is disabled, which brings out the handler's own msgRemoveFirstRow check.
            Assert.False(s.Get<ToolStripItem>("ToolbarRemoveIndex").Enabled);
            s.Click("ToolbarRemoveIndex");
            Assert.Equal(Lang.GetResource("frmEditor", "msgRemoveFirstRow", ""), s.Messages.Last());
            Assert.Equal(strRows, Rows(s));
            // Exactly three messages: one per refusal so far, none extra.
            Assert.Equal(3, s.Messages.Count);

            // Part 3 moved above Part 2 does not follow on Part 1 in the media.
            s.Select(2);
            // Up puts Part 3 right after Part 1. Part 1 ends at 2000 while Part 3 starts at 4000,
            // so merging across that gap is refused with msgRemoveSave and the moved order stays.
            s.Click("ToolbarUp");
            s.Click("ToolbarRemoveIndex");
            Assert.Equal(Lang.GetResource("frmEditor", "msgRemoveSave", ""), s.Messages.Last());
            Assert.Equal("Part 1 0-2000, Part 3 4000-6000, Part 2 2000-4000", Rows(s));
        }
    }

    [Fact]
    public void DisableLineNumber_HidesTheNumbersAndIsSavedAsIndexType()
    {
        using (EditorSession s = OpenThreeParts())
        {
            CheckBox chk = s.Get<CheckBox>("chkIndexType");
            Assert.True(ShowsNumbers(s));
            // Setting Checked does not raise Click, so the handler is called by name afterwards.
            chk.Checked = true;
            s.Call("chkIndexType_Click", chk, EventArgs.Empty);
            Assert.False(ShowsNumbers(s));
            Assert.True(s.Get<ToolStripItem>("ToolbarSave").Enabled);

            // Saving writes the project zip, whose project.fsp entry must record the checked box
            // as indexType="UL".
            s.Click("ToolbarSave");
            using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
            using (StreamReader reader = new StreamReader(zip.GetEntry("project.fsp").Open()))
            {
                Assert.Contains("indexType=\"UL\"", reader.ReadToEnd());
            }
            // Closing and reopening the same session shows the setting is restored from the saved
            // project on load.
            s.Form.Close();
            s.Pump(200);
            s.Open();
            Assert.True(s.Get<CheckBox>("chkIndexType").Checked);
            Assert.False(ShowsNumbers(s));
        }
    }

    private static bool ShowsNumbers(EditorSession s)
    {
        // Reads the list's non-public m_bShowIndex flag, which the checkbox turns off.
        return (bool)typeof(CustomListView).GetField("m_bShowIndex", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(s.Get<CustomListView>("m_ListView"));
    }
}
