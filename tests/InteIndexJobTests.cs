/*
 * Tests the auxiliary index import. A project is packed with an inteIndex.txt of four timed
 * titles, and the import dialog frmInteIndex is opened through the editor and driven by its
 * non-public fields and handlers. The effects are then checked in the editor's grid, its recorded
 * Messages and the saved project zip. Entries are filtered by a minimum length and by a type's
 * keywords, deleted and restored, and imported as new indexes. The last two tests build
 * frmInteType and frmInteIndex directly on plain lists and a standalone CGrid, without an editor
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Editor;
using PowerCam;
using Xunit;

/// <summary>
/// The interactive (auxiliary) index of a 10 s project with two slides (0 and 5 s) and
/// the entries Intro 1 s, Chapter A 3 s, Chapter B 5 s, Summary 9.5 s (0.5 s long).
/// </summary>
public class InteIndexJobTests
{
    /// <summary>
    /// Each line is a start time in ms, a tab and a title. If each entry runs to the next one or to
    /// the 10 s end, the lengths are Intro 2 s, Chapter A 2 s, Chapter B 4.5 s and Summary 0.5 s,
    /// which is why a 1 s floor hides only Summary.
    /// </summary>
    private const string INTE_INDEX = "1000\tIntro\r\n3000\tChapter A\r\n5000\tChapter B\r\n9500\tSummary\r\n";

    private static EditorSession OpenWithInteIndex()
    {
        EditorSession s = new EditorSession(10, 5000);
        // The entry is added to the project zip before Open so the editor finds it on load. The
        // writer is disposed before the archive, which flushes the text into the entry.
        using (ZipArchive zip = ZipFile.Open(s.ProjectFile, ZipArchiveMode.Update))
        using (StreamWriter w = new StreamWriter(zip.CreateEntry("inteIndex.txt").Open()))
            w.Write(INTE_INDEX);
        return s.Open();
    }

    /// <summary>
    /// GetField with Instance and NonPublic does not return private fields declared on a base
    /// class, so the names must belong to the owner's own type. A wrong name gives a
    /// NullReferenceException.
    /// </summary>
    private static T Field<T>(object owner, string strName)
    {
        return (T)owner.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    private static void Call(object owner, string strMethod, params object[] args)
    {
        owner.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
    }

    /// <summary>Clicks "* Import auxiliary indexes" and gives the dialog it opens.</summary>
    private static frmInteIndex OpenInteIndex(EditorSession s)
    {
        // The handler is called with a null sender. FirstOrDefault gives null when the editor
        // refused to open the dialog, which the tests assert on.
        s.Call("lImportInteIndex_Click", null, EventArgs.Empty);
        s.Pump(200);
        return Application.OpenForms.OfType<frmInteIndex>().FirstOrDefault();
    }

    /// <summary>Types the minimum length in seconds and presses Enter.</summary>
    private static void FilterSeconds(frmInteIndex f, string strSeconds)
    {
        TextBox txtFloorSec = Field<TextBox>(f, "txtFloorSec");
        txtFloorSec.Text = strSeconds;
        // The KeyDown handler is called with Return, the key the tests use to apply the typed
        // floor.
        Call(f, "txtFloorSec_KeyDown", txtFloorSec, new KeyEventArgs(Keys.Return));
    }

    private static string Rows(frmInteIndex f)
    {
        return string.Join(",", Field<ListView>(f, "m_ListView").Items.Cast<ListViewItem>().Select(i => i.Text));
    }

    private static string PackedInteIndex(EditorSession s)
    {
        using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
        using (StreamReader r = new StreamReader(zip.GetEntry("inteIndex.txt").Open()))
            return r.ReadToEnd();
    }

    [Fact]
    public void ChosenEntriesOfATypeSplitTheSlides()
    {
        // inteIndex_type.xml under the common application data folder holds the shared types. It
        // is deleted so the dialog starts from the default types, and the finally block deletes
        // the test's version and puts back any earlier content.
        string strShared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SymeRex/PowerCam/inteIndex_type.xml");
        string strSharedBefore = File.Exists(strShared) ? File.ReadAllText(strShared) : null;
        try
        {
            if (strSharedBefore != null)
                File.Delete(strShared);
            using (EditorSession s = OpenWithInteIndex())
            {
                frmInteIndex f = OpenInteIndex(s);
                // The default types beside the program: only "(None)". Entries up to 5 s long are
                // left out at first.
                ComboBox cmbType = Field<ComboBox>(f, "cmbType");
                Assert.Single(cmbType.Items);
                // All four entries last at most 4.5 s, so none passes the initial filter; a 1 s
                // floor leaves all but Summary.
                Assert.Equal("", Rows(f));
                FilterSeconds(f, "1");
                Assert.Equal("Intro,Chapter A,Chapter B", Rows(f));

                // (Custom) -> frmInteType: a new type "Chapters" with its keywords, kept in the
                // shared types file.
                bool bTypeAdded = false;
                // OnDialog runs for each dialog the session sees. The type dialog's clicks are
                // posted with BeginInvoke so they run once that dialog is up, and bTypeAdded keeps
                // that script from running twice. The frmInputBox raised during it is answered by
                // the second branch with the name "Chapters".
                s.OnDialog = d =>
                {
                    if (d is frmInteType && !bTypeAdded)
                    {
                        bTypeAdded = true;
                        d.BeginInvoke((Action)(() =>
                        {
                            Field<Button>(d, "cmdAdd").PerformClick();
                            Field<TextBox>(d, "txtKeywords").Text = "chapter";
                            Field<Button>(d, "cmdOK").PerformClick();
                        }));
                    }
                    else if (d.Name == "frmInputBox")
                    {
                        d.Controls.Find("txtInput", false)[0].Text = "Chapters";
                        ((Button)d.Controls.Find("cmdOK", false)[0]).PerformClick();
                    }
                };
                Call(f, "lCustom_Click", null, EventArgs.Empty);
                Assert.Contains("<name>Chapters</name>", File.ReadAllText(strShared));
                // Index 1 is the new Chapters type. Its keyword "chapter" matches Chapter A and
                // Chapter B whatever the case, while Intro and Summary drop out.
                cmbType.SelectedIndex = 1;
                Assert.Equal("Chapter A,Chapter B", Rows(f));

                // Selecting an entry seeks the player; Chapter B lies on slide 2's start (bold).
                ListView lv = Field<ListView>(f, "m_ListView");
                lv.Items[0].Selected = true;
                // WaitSeek waits for the seek started by the selection before the player position
                // is checked.
                s.WaitSeek();
                Assert.Equal(3000, s.Player.GetPos());
                // Chapter B at 5000 sits on slide 2's start, hence bold.
                Assert.True(lv.Items[1].Font.Bold);
                lv.Items[1].Selected = true;
                s.WaitSeek();
                // Yes accepts the question about entries at an existing index position.
                s.Answer = DialogResult.Yes;
                Field<Button>(f, "cmdImport").PerformClick();
                s.Pump(300);

                // Chapter A at 3000 splits Part 1 into 0-3000 and 3000-5000. Chapter B at 5000
                // meets the existing slide start, so no row is added there and that row takes the
                // title Chapter B, giving three rows, not four.
                Assert.Equal(new[] { "Some selected indexes are at the position of an existing index. Import them anyway?" }, s.Messages);
                Assert.Equal(3, s.Grid.Rows());
                Assert.Equal("Part 1|0|3000,Chapter A|3000|5000,Chapter B|5000|10000",
                    string.Join(",", Enumerable.Range(0, 3).Select(i => s.Grid.GetTitle(i) + "|" + s.Grid.GetPos(i) + "|" + s.Grid.GetEnd(i))));
            }
        }
        finally
        {
            File.Delete(strShared);
            if (strSharedBefore != null)
                File.WriteAllText(strShared, strSharedBefore);
        }
    }

    [Fact]
    public void DeletedEntriesAskForASaveAndLeaveInteIndexTxtAtSaveAndClose()
    {
        using (EditorSession s = OpenWithInteIndex())
        {
            frmInteIndex f = OpenInteIndex(s);
            // A 0 s floor shows all four entries, so item 3 is Summary.
            FilterSeconds(f, "0");
            Field<ListView>(f, "m_ListView").Items[3].Selected = true;
            s.WaitSeek();
            Field<Button>(f, "cmdDelete").PerformClick();
            Field<Button>(f, "cmdExit").PerformClick();
            s.Pump(200);

            // Deletions change the project: the dialog opens again only after a Save.
            Assert.Null(OpenInteIndex(s));
            Assert.Equal("Please save the project first.", s.Messages.Last());
            s.Click("ToolbarSave");
            // After the save, the packed file lacks only the Summary line.
            Assert.Equal("1000\tIntro\r\n3000\tChapter A\r\n5000\tChapter B\r\n", PackedInteIndex(s));

            // Every entry deleted: nothing is left to import; closing keeps the deletions.
            f = OpenInteIndex(s);
            FilterSeconds(f, "0");
            // Setting Checked does not raise Click, so the handler is called to select every
            // entry.
            Field<CheckBox>(f, "chkSelectAll").Checked = true;
            Call(f, "chkSelectAll_Click", null, EventArgs.Empty);
            s.WaitSeek();
            Field<Button>(f, "cmdDelete").PerformClick();
            Field<Button>(f, "cmdExit").PerformClick();
            s.Pump(200);
            Assert.Null(OpenInteIndex(s));
            Assert.Equal("There are no auxiliary indexes to import.", s.Messages.Last());

            // Yes answers the save question raised on close, after which the packed file is empty.
            s.Answer = DialogResult.Yes;
            s.Form.Close();
            s.Pump(300);
            Assert.Equal("Auxiliary indexes have been deleted. Save the changes?", s.Messages.Last());
            Assert.Equal("", PackedInteIndex(s));
        }
    }
    [Fact]
    public void RemovingTheSelectedTypeKeepsTheTypeDialogGoing()
    {
        // Type names and keywords are parallel lists; index 0 is "(None)" with no keywords.
        List<string> types = new List<string> { "(None)", "Chapters", "Extra" };
        List<string> keywords = new List<string> { "", "chapter", "extra" };
        using (frmInteType f = new frmInteType(types, keywords))
        {
            f.Show();
            Application.DoEvents();
            ComboBox cmbType = Field<ComboBox>(f, "cmbType");
            // Removing Extra, the selected last type, moves the selection to Chapters and loads
            // its keywords. OK writes the result back into the same list objects the dialog was
            // given.
            cmbType.SelectedIndex = 2;
            Field<Button>(f, "cmdRemove").PerformClick();
            Assert.Equal(1, cmbType.SelectedIndex);
            Assert.Equal("chapter", Field<TextBox>(f, "txtKeywords").Text);
            Field<Button>(f, "cmdOK").PerformClick();
            Assert.Equal(new[] { "(None)", "Chapters" }, types);
            Assert.Equal(new[] { "", "chapter" }, keywords);
        }
    }

    private static CInteItem Entry(int nPos, string strTitle)
    {
        CInteItem item = new CInteItem();
        item.m_nPos = nPos;
        item.m_strTitle = strTitle;
        return item;
    }

    [Fact]
    public void InteIndexDialogFiltersByKeywordsAndDeletesAndRestoresTogether()
    {
        // LoadAry takes the four entries and the 10000 ms duration.
        CInteList list = new CInteList();
        list.LoadAry(new List<CInteItem> { Entry(1000, "Intro"), Entry(3000, "Chapter A"), Entry(5000, "Chapter B"), Entry(9500, "Summary") }, 10000);
        // The dialog is given a CGrid built here with six details columns, a 10000 ms duration and
        // rows at 0 and 5000.
        CGrid grid = new CGrid();
        grid.m_ListView = new CustomListView();
        grid.m_ListView.View = View.Details;
        for (int i = 0; i < 6; i++)
            grid.m_ListView.Columns.Add("");
        grid.m_nDuration = 10000;
        grid.Append("Part 1", "0", "2024/1/1 10:00:00", "", "");
        grid.Append("Part 2", "5000", "2024/1/1 10:00:00", "", "");
        grid.Update();
        using (frmInteIndex f = new frmInteIndex(list, grid))
        {
            f.Show();
            Application.DoEvents();
            FilterSeconds(f, "0");
            TextBox txtKeywords = Field<TextBox>(f, "txtKeywords");
            // Keywords are comma separated and match regardless of case. CHAPTER picks both
            // chapters, summary picks Summary, and Intro matches neither.
            txtKeywords.Text = "CHAPTER, summary";
            Call(f, "txtKeywords_KeyDown", txtKeywords, new KeyEventArgs(Keys.Return));
            Assert.Equal("Chapter A,Chapter B,Summary", Rows(f));

            // Two entries deleted by one click come back by one Restore.
            ListView lv = Field<ListView>(f, "m_ListView");
            lv.Items[0].Selected = true;
            lv.Items[2].Selected = true;
            // Chapter A and Summary go in one click, and the list itself drops them, leaving Intro
            // and Chapter B even though Intro is hidden by the keyword filter.
            Field<Button>(f, "cmdDelete").PerformClick();
            Assert.Equal("Chapter B", Rows(f));
            Assert.Equal(2, list.Count());
            Button cmdRestore = Field<Button>(f, "cmdRestore");
            Assert.True(cmdRestore.Enabled);
            // One Restore brings both back, empties the deleted count and disables the button.
            cmdRestore.PerformClick();
            Assert.Equal("Chapter A,Chapter B,Summary", Rows(f));
            Assert.Equal(0, list.DelCount());
            Assert.False(cmdRestore.Enabled);
        }
    }
}
