/*
 * Drives frmEditor through an EditorSession opened on a six-second recording split at 2000 and
 * 4000 ms. Edits are then checked three ways: the grid's rows and total duration, the project.fsp
 * and media packed in the project zip, and frames pulled from that media with FFmpeg. Rows and
 * PackedIndexes render the grid and the saved index list in the same "title pos-end" form, so the
 * two compare as plain strings. Each step clicks a toolbar item or sends a key through
 * ProcessCmdKey and pumps messages before state is read. Save and exit are proven by reopening the
 * project, or by the project file's bytes and the working folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PowerCam;
using Xunit;

/// <summary>
/// Undo/redo, Save and Exit of the editor, done through frmEditor's own controls and handlers on
/// an opened project of three indexes (Part 1 0-2000, Part 2 2000-4000, Part 3 4000-6000), and
/// read back from the packed project file.
/// </summary>
public class ProjectSaveJobTests
{
    /// <summary>
    /// Joins every grid row as "title pos-end", giving "Part 1 0-2000, Part 2 2000-4000, Part 3
    /// 4000-6000" for the freshly opened project, so a whole layout is compared in one assertion.
    /// </summary>
    private static string Rows(EditorSession s)
    {
        return string.Join(", ", Enumerable.Range(0, s.Grid.Rows())
            .Select(i => s.Grid.GetTitle(i) + " " + s.Grid.GetPos(i) + "-" + s.Grid.GetEnd(i)));
    }

    /// <summary>project.fsp as packed in the project file.</summary>
    private static XmlDocument PackedFsp(EditorSession s)
    {
        XmlDocument doc = new XmlDocument();
        // Reads from the zip at s.ProjectFile rather than the working folder, so the result holds
        // only what a save wrote to disk; the entry stream stays open while Load reads it.
        using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
        using (Stream stream = zip.GetEntry("project.fsp").Open())
        {
            doc.Load(stream);
        }
        return doc;
    }

    /// <summary>
    /// Builds the same "title pos-end" string as Rows, from the title, pos and posEnd attributes of
    /// each indexes/index element, so a saved layout compares directly with a grid layout.
    /// </summary>
    private static string PackedIndexes(EditorSession s)
    {
        return string.Join(", ", PackedFsp(s).SelectNodes("//indexes/index").Cast<XmlElement>()
            .Select(e => e.GetAttribute("title") + " " + e.GetAttribute("pos") + "-" + e.GetAttribute("posEnd")));
    }

    /// <summary>The video frame at nMs, as 32x24 grey pixels.</summary>
    private static byte[] Frame(EditorSession s, string strVideo, int nMs)
    {
        // A random file name in the session folder keeps repeated grabs from overwriting each
        // other.
        string strOut = Path.Combine(s.Dir, Path.GetRandomFileName());
        // The offset is given in seconds with the invariant culture so the decimal point is always
        // a dot, e.g. 4500 ms becomes "4.5"; one frame is scaled to 32x24 and written as raw 8-bit
        // grey, 768 bytes.
        EditorSession.RunFFmpeg("-ss " + (nMs / 1000.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + " -i \"" + strVideo
            + "\" -frames:v 1 -s 32x24 -pix_fmt gray -f rawvideo \"" + strOut + "\"");
        return File.ReadAllBytes(strOut);
    }

    private static int Distance(byte[] a, byte[] b)
    {
        // Sum of the absolute per-pixel differences; lower means more alike, e.g. {10, 20} against
        // {13, 15} gives 3 + 5 = 8. Zip stops at the shorter array.
        return a.Zip(b, (x, y) => Math.Abs(x - y)).Sum();
    }

    private static void Key(EditorSession s, Keys keys)
    {
        // Sends the shortcut straight to the form's ProcessCmdKey with an empty Message, then
        // pumps 100 ms before the caller reads state.
        s.Call("ProcessCmdKey", new Message(), keys);
        s.Pump(100);
    }

    [Fact]
    public void UndoAndRedo_ByToolbarAndKeys_RevertAndRepeatAnEdit()
    {
        // Deleting Part 2 is the only edit, so a single Ctrl+Z leaves nothing to undo and
        // ToolbarUndo must be disabled.
        using (EditorSession s = new EditorSession(6, 2000, 4000).Open())
        {
            string strRows = Rows(s);
            s.Select(1);
            s.Click("ToolbarDelete");
            string strDeleted = Rows(s);

            Key(s, Keys.Control | Keys.Z);
            Assert.Equal(strRows, Rows(s));
            Assert.Equal(6000, s.Grid.GetTotalDuration());
            Assert.False(s.Get<ToolStripItem>("ToolbarUndo").Enabled);

            // Redo by key, then undo and redo by toolbar; after the delete Part 3 keeps its
            // 4000-6000 positions while the total duration falls to 4000.
            Key(s, Keys.Control | Keys.Y);
            Assert.Equal(strDeleted, Rows(s));
            s.Click("ToolbarUndo");
            Assert.Equal(strRows, Rows(s));
            s.Click("ToolbarRedo");
            Assert.Equal("Part 1 0-2000, Part 3 4000-6000", Rows(s));
            Assert.Equal(4000, s.Grid.GetTotalDuration());
        }
    }

    [Fact]
    public void Save_CutsTheRemovedRangeOutOfTheMediaAndRewritesTheProjectFile()
    {
        using (EditorSession s = new EditorSession(6, 2000, 4000).Open())
        {
            // Part 2 is removed, then ToolbarRight is clicked on both remaining rows before
            // saving.
            s.Select(1);
            s.Click("ToolbarDelete");
            s.Select(0);
            s.Click("ToolbarRight");
            s.Select(1);
            s.Click("ToolbarRight");
            s.Click("ToolbarSave");

            // The first title loses its indent; Part 3 now follows on Part 1 in the new media.
            Assert.Equal("Part 1 0-2000, ...Part 3 2000-4000", PackedIndexes(s));
            // The project's duration attribute is the 2000 + 2000 ms that were kept.
            Assert.Equal("4000", PackedFsp(s).SelectSingleNode("//project/@duration").Value);
            // The media files the saved project names last as long as what was kept, and 2.5 s
            // into the new timeline shows the recording's 4.5 s.
            int nMediaMs = 0;
            byte[] frame = null;
            using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
            {
                foreach (XmlElement file in PackedFsp(s).SelectNodes("//files/file"))
                {
                    string strMedia = Path.Combine(s.Dir, file.GetAttribute("fs"));
                    // Extracts the entry into the session folder, overwriting any earlier copy, so
                    // FsApi and FFmpeg can read it.
                    zip.GetEntry(file.GetAttribute("fs")).ExtractToFile(strMedia, true);
                    nMediaMs += FsApi.GetMediaDuration(strMedia);
                    int nSrcPos = Convert.ToInt32(file.GetAttribute("srcPos"));
                    if (nSrcPos <= 2500 && 2500 < Convert.ToInt32(file.GetAttribute("srcPosEnd")))
                        frame = Frame(s, strMedia, 2500 - nSrcPos);
                }
            }
            // Allows a few hundred ms around the 4000 ms that were kept.
            Assert.InRange(nMediaMs, 3900, 4300);
            string strRecording = Path.Combine(s.Dir, "lesson.mp4");
            // Part 3 started at 4 s in the recording and now starts at 2 s, so the frame must
            // resemble the recording at 4.5 s more than at 2.5 s, which lay in the deleted Part 2.
            Assert.True(Distance(frame, Frame(s, strRecording, 4500)) < Distance(frame, Frame(s, strRecording, 2500)));
            // Nothing is pending right after a save.
            Assert.False(s.Get<ToolStripItem>("ToolbarSave").Enabled);

            // Closing after a save must raise no message, and reopening must load the saved layout
            // and a 4000 ms player.
            s.Form.Close();
            s.Pump(200);
            Assert.Empty(s.Messages);
            s.Open();
            Assert.Equal("Part 1 0-2000, ...Part 3 2000-4000", Rows(s));
            Assert.Equal(4000, s.Player.GetDuration());
        }
    }

    [Fact]
    public void Exit_AsksToSave_CancelStays_NoKeepsTheFile_YesSavesIt_ThenTheFolderIsRemoved()
    {
        using (EditorSession s = new EditorSession(6, 2000, 4000).Open())
        {
            // The packed bytes are kept to prove later that answering No leaves the file
            // untouched.
            byte[] packed = File.ReadAllBytes(s.ProjectFile);
            s.Select(2);
            s.Click("ToolbarRight");

            // Cancel on the save prompt gives exactly one message, the msgIsSave resource, and
            // keeps the form open.
            s.Answer = DialogResult.Cancel;
            s.Click("ToolbarExit");
            Assert.Equal(Lang.GetResource("frmEditor", "msgIsSave", ""), s.Messages.Single());
            Assert.True(s.Form.Visible);

            // The folder is captured before exiting because the form is disposed afterwards and
            // the folder must then be gone.
            string strFolder = Global.ProjectFolder;
            s.Answer = DialogResult.No;
            s.Click("ToolbarExit");
            Assert.True(s.Form.IsDisposed);
            Assert.Equal(packed, File.ReadAllBytes(s.ProjectFile));
            Assert.False(Directory.Exists(strFolder));

            // Reopening makes a new working folder, so it is captured again; Yes saves the
            // indented Part 3 and the folder is still removed.
            s.Open();
            strFolder = Global.ProjectFolder;
            s.Select(2);
            s.Click("ToolbarRight");
            s.Answer = DialogResult.Yes;
            s.Click("ToolbarExit");
            Assert.True(s.Form.IsDisposed);
            Assert.Equal("Part 1 0-2000, Part 2 2000-4000, ...Part 3 4000-6000", PackedIndexes(s));
            Assert.False(Directory.Exists(strFolder));
        }
    }
}
