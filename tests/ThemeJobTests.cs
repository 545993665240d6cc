/*
 * Drives the editor's theme panel and note canvas through an EditorSession, reaching handlers,
 * fields and non-public members by reflection. OpenWithThemes unpacks the session's project
 * archive and gives the first file entry the lesson video. It then appends a themes element
 * holding two themes with the same three notes, repacks the folder and opens it. Both tests open
 * the panel with its click handler before picking themes with ChooseTheme, and canvas work goes
 * through Drag or Mouse, which turn canvas coordinates into control pixels. After ToolbarSave,
 * PackedFsp reads project.fsp back out of the archive so the saved themescfg can be checked.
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
using Editor;
using NoteEditEngine.Notes;
using PowerCam;
using Xunit;

/// <summary>
/// The theme panel (its toolbar button stays hidden) and the chroma keys of a
/// theme's camera and screen grids, on a 6 s project with two slides, a teacher camera video and
/// the themes Blue and Red, each with a rectangle "logo", a camera grid and a screen grid.
/// </summary>
public class ThemeJobTests
{
    /// <summary>
    /// Theme identifiers written into the themeID attributes; GetThemeID results and the saved
    /// themescfg are compared against them.
    /// </summary>
    private const string BLUE = "11111111-1111-1111-1111-111111111111";
    private const string RED = "22222222-2222-2222-2222-222222222222";

    private static EditorSession OpenWithThemes()
    {
        EditorSession s = new EditorSession(6, 2500);
        string strFolder = Path.Combine(s.Dir, "prj");
        // The project file is a zip. project.fsp is edited on disk in this folder, and the folder
        // is zipped back over the same path before Open, so the editor loads the altered project.
        Global.UnZipFileTo(s.ProjectFile, strFolder);
        ProjectFsp fsp = new ProjectFsp();
        fsp.Load(strFolder + "/project.fsp", false, "project/");
        File.Copy(Path.Combine(s.Dir, "lesson.mp4"), Path.Combine(strFolder, "Video001.mp4"));
        ProjectFileInfo file = fsp.FileList[0];
        file.strVideoPath = "Video001.mp4";
        file.nVideoWidth = 320;
        file.nVideoHeight = 240;
        // The video covers exactly the slide's source range.
        file.nVideoSrcPos = file.nSrcPos;
        file.nVideoSrcPosEnd = file.nSrcPosEnd;
        XmlDocumentFragment themes = fsp.XmlDoc.CreateDocumentFragment();
        // Both themes get these notes, so their rectangles match in either theme. The logo spans
        // (20,20)-(120,60) with centre (70,40), where the drag in the first test starts. The
        // camera grid's centre (255,190) is where the second test right-clicks.
        string strNotes = "<object type=\"Rect\" alias=\"logo\" left=\"20\" top=\"20\" right=\"120\" bottom=\"60\" />"
            + "<object type=\"TeacherGrid\" alias=\"camera\" left=\"200\" top=\"150\" right=\"310\" bottom=\"230\" />"
            + "<object type=\"FsGrid\" alias=\"screen\" left=\"10\" top=\"80\" right=\"190\" bottom=\"230\" />";
        themes.InnerXml = "<themes><theme title=\"Blue\" themeID=\"" + BLUE + "\">" + strNotes + "</theme><theme title=\"Red\" themeID=\"" + RED + "\">" + strNotes + "</theme></themes>";
        fsp.XmlDoc.DocumentElement["project"].AppendChild(themes);
        fsp.Save();
        Global.ZipFolderTo(strFolder, s.ProjectFile, true);
        return s.Open();
    }

    private static Point CanvasToControl(EditorNoteEditWnd wnd, int x, int y)
    {
        // Scales through the display rectangle: control x = d.X + x * d.Width / cw. With d.X 10,
        // d.Width 640 and cw 320, canvas x 100 becomes 10 + 100 * 2 = 210. The product is float
        // because d.Width is, and the cast truncates.
        RectangleF d = (RectangleF)typeof(EditorNoteEditWnd).GetMethod("GetDisplayRect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wnd, null);
        int cw = (int)typeof(EditorNoteEditWnd).GetProperty("CanvasWidth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wnd);
        int ch = (int)typeof(EditorNoteEditWnd).GetProperty("CanvasHeight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wnd);
        return new Point((int)(d.X + x * d.Width / cw), (int)(d.Y + y * d.Height / ch));
    }

    private static void Mouse(EditorNoteEditWnd wnd, string strEvent, MouseButtons button, Point pt)
    {
        // Calls the protected On<event> override directly, without the message loop, as a single
        // click with no wheel delta.
        typeof(EditorNoteEditWnd).GetMethod("On" + strEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wnd, new object[] { new MouseEventArgs(button, 1, pt.X, pt.Y, 0) });
    }

    private static XmlDocument PackedFsp(EditorSession s)
    {
        XmlDocument doc = new XmlDocument();
        using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
        using (Stream st = zip.GetEntry("project.fsp").Open())
            doc.Load(st);
        return doc;
    }

    /// <summary>Chooses a theme in the panel's list for the selected slides.</summary>
    private static void ChooseTheme(EditorSession s, string strTitle)
    {
        ListView lv = s.Get<ListView>("ApplyThemeListView");
        // First throws if no item has the title. Selecting the item is what applies the theme, as
        // the assertions that follow show, and the session is then waited on before the caller
        // checks the result.
        lv.Items.Cast<ListViewItem>().First(i => i.Text == strTitle).Selected = true;
        s.WaitSeek();
    }

    /// <summary>Drags on the note canvas from one canvas point to another.</summary>
    private static void Drag(EditorNoteEditWnd wnd, int x0, int y0, int x1, int y1)
    {
        Mouse(wnd, "MouseDown", MouseButtons.Left, CanvasToControl(wnd, x0, y0));
        Mouse(wnd, "MouseMove", MouseButtons.Left, CanvasToControl(wnd, (x0 + x1) / 2, (y0 + y1) / 2));
        Mouse(wnd, "MouseMove", MouseButtons.Left, CanvasToControl(wnd, x1, y1));
        Mouse(wnd, "MouseUp", MouseButtons.Left, CanvasToControl(wnd, x1, y1));
    }

    [Fact]
    public void ThemePanelAppliesThemesAndThemescfgKeepsThem()
    {
        using (EditorSession s = OpenWithThemes())
        {
            Assert.False(s.Get<ToolStripButton>("ToolbarThemeList").Visible);
            // The toolbar button is hidden, so the panel is opened by calling its click handler.
            s.Call("ToolbarThemeList_Click", null, EventArgs.Empty);
            s.Pump(200);
            Assert.True(s.Get<Panel>("ThemeRightPanel").Visible);

            // Blue on slide 1; Red on slide 2 and then the default, which slide 2 then follows.
            s.Select(0);
            ChooseTheme(s, "Blue");
            s.Select(1);
            ChooseTheme(s, "Red");
            Assert.Equal(RED, s.Grid.GetThemeID(1));
            // Red is still selected in the list, so it becomes the default. Slide 2 then has no
            // theme of its own, and the saved DefaultThemeID is Red.
            s.Call("mnuSetDefaultTheme_Click", null, EventArgs.Empty);
            s.WaitSeek();
            Assert.Null(s.Grid.GetThemeID(1));
            // With no theme chosen in the list, the menu item leaves the default as it is.
            s.Get<ListView>("ApplyThemeListView").SelectedItems.Clear();
            s.Call("mnuSetDefaultTheme_Click", null, EventArgs.Empty);

            // The logo moves on slide 1 only while editing note positions is enabled.
            s.Select(0);
            EditorNoteEditWnd wnd = s.Get<EditorNoteEditWnd>("EditNoteWnd");
            s.Click("cmdEnableModifyThemeNoteLocation");
            // The drag moves the logo's centre by (30,20), so left goes from 20 to 50 and top from
            // 20 to 40. The second drag starts on the moved logo's centre, (100,60), so a left
            // still at 50 shows the disabled state rather than a missed hit.
            Drag(wnd, 70, 40, 100, 60);
            s.Click("cmdDisableModifyThemeNoteLocation");
            Drag(wnd, 100, 60, 130, 80);
            Assert.Equal(50, wnd.m_listNote.First(n => n.m_strAlias == "logo").m_rcRect.left);

            s.Click("ToolbarSave");
            XmlElement cfg = (XmlElement)PackedFsp(s).SelectSingleNode("powercam/project/themescfg");
            Assert.Equal(RED, cfg.GetAttribute("DefaultThemeID"));
            XmlNodeList items = cfg.SelectNodes("item");
            // Item 0 is slide 1 with Blue and the moved logo. Item 1, slide 2, follows the default
            // and so carries no themeID.
            Assert.Equal(BLUE, ((XmlElement)items[0]).GetAttribute("themeID"));
            Assert.Equal("50,40", string.Join(",", new[] { "left", "top" }.Select(a => ((XmlElement)items[0].SelectSingleNode("object[@alias='logo']")).GetAttribute(a))));
            Assert.False(((XmlElement)items[1]).HasAttribute("themeID"));

            // The designer (its stand-in ends at once) is given the project; the editor then
            // reloads the themes from the project file, here with one the designer added.
            using (ZipArchive zip = ZipFile.Open(s.ProjectFile, ZipArchiveMode.Update))
            {
                // Deleting and recreating the entry replaces project.fsp inside the archive; the
                // added Green theme has only a title.
                XmlDocument doc = new XmlDocument();
                using (Stream st = zip.GetEntry("project.fsp").Open())
                    doc.Load(st);
                XmlElement green = doc.CreateElement("theme");
                green.SetAttribute("title", "Green");
                doc.SelectSingleNode("powercam/project/themes").AppendChild(green);
                zip.GetEntry("project.fsp").Delete();
                using (Stream st = zip.CreateEntry("project.fsp").Open())
                    doc.Save(st);
            }
            s.Click("cmdOpenThemeEditor");
            Assert.True(s.Form.Visible);
            // The list starts with the no-theme entry and keeps file order, so Green comes last;
            // slide 1 keeps Blue after the reload.
            Assert.Equal("No theme,Blue,Red,Green", string.Join(",", s.Get<ListView>("ApplyThemeListView").Items.Cast<ListViewItem>().Select(i => i.Text)));
            Assert.Equal(BLUE, s.Grid.GetThemeID(0));
        }
    }

    [Fact]
    public void ChromaKeysOfCameraAndScreenAreKeptPerSlideAndSaved()
    {
        using (EditorSession s = OpenWithThemes())
        {
            s.Call("ToolbarThemeList_Click", null, EventArgs.Empty);
            s.Select(0);
            ChooseTheme(s, "Blue");
            EditorNoteEditWnd wnd = s.Get<EditorNoteEditWnd>("EditNoteWnd");

            // A right click on a grid offers its chroma key; in the dialog a click on the frame
            // adds a key colour, and OK keeps it for the slide.
            s.OnDialog = d =>
            {
                // Tag marks a dialog that is already handled, so each FrmChromaKey instance is
                // keyed once. BeginInvoke defers the preview click at (240,135) and the OK click
                // until the dialog runs its own message loop.
                if (!(d is FrmChromaKey) || d.Tag != null)
                    return;
                d.Tag = "keyed";
                d.BeginInvoke((Action)(() =>
                {
                    typeof(FrmChromaKey).GetMethod("picPreview_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(d, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 240, 135, 0) });
                    ((Button)d.Controls.Find("cmdOK", false)[0]).PerformClick();
                }));
            };
            foreach (string strItem in new[] { "m_mnuTeacherChromaKey", "m_mnuFsChromaKey" })
            {
                // The camera item is tried at the camera grid's centre, and the screen item at a
                // point inside the screen grid (10,80)-(190,230).
                Point pt = strItem == "m_mnuTeacherChromaKey" ? CanvasToControl(wnd, 255, 190) : CanvasToControl(wnd, 100, 150);
                Mouse(wnd, "MouseDown", MouseButtons.Right, pt);
                Mouse(wnd, "MouseUp", MouseButtons.Right, pt);
                Assert.True(((ContextMenuStrip)typeof(EditorNoteEditWnd).GetField("m_menu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wnd)).Visible);
                ((ToolStripItem)typeof(EditorNoteEditWnd).GetField(strItem, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wnd)).PerformClick();
                s.WaitSeek();
            }
            int nType = 0;
            // One key each on slide 0 and none on slide 1 show that the keys are kept per slide;
            // nType is passed by ref and not checked.
            Assert.Single(s.Grid.GetTeacherChromaKey(0, ref nType));
            Assert.Single(s.Grid.GetFsChromaKey(0, ref nType));
            Assert.Empty(s.Grid.GetFsChromaKey(1, ref nType));

            s.Click("ToolbarSave");
            XmlNode item = PackedFsp(s).SelectSingleNode("powercam/project/themescfg/item");
            // In the saved item, the camera key is expected as the one child that is neither fs
            // nor an object note, and the screen key as the single child of fs.
            Assert.Equal(1, item.SelectNodes("*[not(self::fs) and not(self::object)]").Count);
            Assert.Equal(1, item.SelectSingleNode("fs").ChildNodes.Count);
        }
    }
}
