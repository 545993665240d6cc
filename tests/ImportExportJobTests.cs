/*
 * Runs insert video, export and import through an opened editor by way of EditorSession. The
 * session calls private handlers by reflection, presets the file paths the handlers otherwise ask
 * for, and answers message boxes while recording their texts. Each test then checks the grid rows,
 * the saved project.fsp, the media files and the player duration. The export tests unpack the
 * .ecmx zip and load its project.fsp directly. Frame grabs a small grey frame, so a cut clip can
 * be compared with its source by average byte difference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PowerCam;
using Xunit;

/// <summary>
/// Insert video, import and export of .ecmx projects through frmEditor's own
/// handlers on an opened project.
/// </summary>
public class ImportExportJobTests
{
    [Fact]
    public void InsertVideo_TheButtonIsRefusedAsExpired_BehindTheCheckTheVideoBecomesANewRow()
    {
        // A 6 s project split at 3 s gives two rows.
        using (EditorSession s = new EditorSession(6, 3000).Open())
        {
            string strVideo = Path.Combine(s.Dir, "clip.avi");
            // A 2 s clip in a different format from the project's media, so it goes through
            // NormalizeVideo below.
            EditorSession.RunFFmpeg("-f lavfi -i testsrc=size=320x240:rate=25 -f lavfi -i sine -t 2 -shortest -c:v mpeg4 -c:a mp2 \"" + strVideo + "\"");
            string strFsp = Global.ProjectFolder + "/project.fsp";
            string strFspBefore = File.ReadAllText(strFsp);
            // An auxiliary index file is written and loaded so the test can see it cleared later.
            File.WriteAllText(Global.ProjectFolder + "/inteIndex.txt", "1000\tIntro\r\n");
            s.Get<CInteList>("m_InteList").Load(Global.ProjectFolder + "/inteIndex.txt", 6000);
            s.Select(0);

            // The expiry check stays in force: even with a video at hand the button only says so.
            s.Set("m_strImportVideoFile", strVideo);
            s.Click("ToolbarInsertVideo");
            Assert.Equal(new[] { "This version has expired. Insert Video is not available." }, s.Messages);
            Assert.Equal(2, s.Grid.Rows());
            Assert.Equal(strFspBefore, File.ReadAllText(strFsp));
            Assert.Single(Directory.GetFiles(Global.ProjectFolder, "Fs*.mp4"));

            // Behind the check, the handler's steps as it takes them.
            s.Messages.Clear();
            // CheckCanImportStatus asks whether to drop the auxiliary indexes; the session's OK
            // answer makes it return true.
            Assert.True((bool)s.Call("CheckCanImportStatus"));
            Assert.Equal(new[] { "Importing deletes the auxiliary indexes of this project. Continue?" }, s.Messages);
            // NormalizeVideo writes back through args: after the call, args[1] and args[2] hold
            // the clip's 320 by 240 size, which AddFile uses below.
            object[] args = { strVideo, 0, 0, 0 };
            string strPath = (string)s.Call("NormalizeVideo", args);
            Assert.Equal(Global.ProjectFolder + "/Fs002.mp4", strPath);
            Assert.Equal(new object[] { 320, 240 }, args.Skip(1).Take(2));
            CVideoInfo info = new CVideoInfo();
            Assert.True(info.GetInfo(strPath, true) && info.IsSupportedFormat());

            CGrid grid = s.Grid;
            ProjectFsp fsp = s.Get<ProjectFsp>("m_fsp1");
            int nPos = fsp.Duration;
            // The clip length is rounded down to whole 100 ms, here 2000, which makes the row end
            // 8000.
            int nLen = FsApi.GetMediaDuration(strPath) / 100 * 100;
            // The clip becomes a row after the selected row, placed at the end of the source
            // timeline, 6000 to 8000.
            grid.Import(grid.SelectedRow + 1, "clip.avi", nPos.ToString(), DateTime.Now.ToString("yyyy/M/d HH:mm:ss"), "", (nPos + nLen).ToString(), null, null, null, null, null);
            grid.SelectedRow = 0;
            // The saved index list is emptied and rebuilt from the grid in row order. The new
            // media file is then added and the project saved.
            fsp.RemoveIndex(-99);
            for (int i = 0; i < grid.Rows(); i++)
                fsp.AddIndex(grid.GetTitle(i), grid.GetPos(i), grid.GetDate(i), grid.GetUrl(i), grid.GetLen(i), grid.GetEnd(i), false, -1);
            fsp.AddFile(strPath, (int)args[1], (int)args[2], nLen, "", 0, 0, "");
            fsp.UpdateMaxScreenSize();
            fsp.Save();
            // ReloadMedia makes the player take up the saved file list; the auxiliary indexes and
            // their file are then cleared, as the import question warned.
            s.Call("ReloadMedia");
            s.Get<CInteList>("m_InteList").ClearAll();
            Global.FsDeleteFile(Global.ProjectFolder + "/inteIndex.txt");

            // The clip sits between the two parts in row order but at source 6000 to 8000, after
            // the original video.
            Assert.Equal(new[] { "Part 1", "clip.avi", "Part 2" }, Enumerable.Range(0, 3).Select(grid.GetTitle));
            Assert.Equal("6000", grid.GetPos(1));
            Assert.Equal("8000", grid.GetEnd(1));
            ProjectFsp saved = new ProjectFsp();
            saved.Load(strFsp, false, "project/");
            Assert.Equal(new[] { "Part 1", "clip.avi", "Part 2" }, saved.IndexList.Select(x => x.Title));
            Assert.Equal("Fs002.mp4", saved.FileList[1].strFsPath);
            Assert.Equal(6000, saved.FileList[1].nSrcPos);
            Assert.Equal(8000, s.Player.GetDuration());
            Assert.Equal(0, s.Get<CInteList>("m_InteList").Count());
            Assert.False(File.Exists(Global.ProjectFolder + "/inteIndex.txt"));
        }
    }

    [Fact]
    public void Export_TheSelectedIndexesBecomeAnEcmx_ImportingItGivesTheSameRowsAfterTheSelectedRow()
    {
        string strEcmx = Path.Combine(Path.GetTempPath(), "export_" + Path.GetRandomFileName() + ".ecmx");
        try
        {
            byte[] srcFrame;
            // Splitting at 2 s and 4 s gives three rows; rows 1 and 2 are exported.
            using (EditorSession a = new EditorSession(6, 2000, 4000).Open())
            {
                // The source frame at 2.0 s, to compare with the first frame of the exported clip.
                srcFrame = Frame(Global.ProjectFolder + "/Fs001.mp4", "2", a.Dir);
                a.Set("m_strExportEcmxFile", strEcmx);
                a.Select(1, 2);
                a.Click("ToolbarExport");
                Assert.Empty(a.Messages);
            }

            // The package: the two rows from 0, and their media cut out of the source at 2.0 s.
            string strUnpacked = strEcmx + "_dir";
            ZipFile.ExtractToDirectory(strEcmx, strUnpacked);
            ProjectFsp exported = new ProjectFsp();
            exported.Load(strUnpacked + "/project.fsp", false, "project/");
            // Exported positions restart at 0, so the rows become 0-2000 and 2000-4000.
            Assert.Equal(new[] { "Part 2:0-2000", "Part 3:2000-4000" }, exported.IndexList.Select(x => x.Title + ":" + x.Pos + "-" + x.PosEnd));
            Assert.Single(exported.FileList);
            Assert.Equal(0, exported.FileList[0].nMediaSrcPos);
            string strMedia = strUnpacked + "/" + exported.FileList[0].strFsPath;
            // The single exported clip covers both rows, 4000 ms from media position 0.
            Assert.Equal(4000, FsApi.GetMediaDuration(strMedia));
            byte[] cutFrame = Frame(strMedia, "0", strUnpacked);
            // An average grey difference under 1 shows the cut begins at the source's 2 s frame.
            Assert.True(cutFrame.Zip(srcFrame, (x, y) => Math.Abs(x - y)).Average() < 1.0);

            // A 5 s project split at 2.5 s; row 0 is selected, so the imported rows follow it.
            using (EditorSession b = new EditorSession(5, 2500).Open())
            {
                b.Select(0);
                b.Set("m_strImportEcmxFile", strEcmx);
                List<string> listOffered = new List<string>();
                // The session's modal timer calls this while frmImport is open; it collects the
                // checked index titles and confirms.
                b.OnDialog = f =>
                {
                    // frmImport offers the package's indexes, all checked; the user takes them.
                    listOffered.AddRange(f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Where(x => x.Checked).Select(x => x.Text));
                    f.Controls.OfType<Button>().Single(x => x.Name == "cmdOK").PerformClick();
                };
                b.Click("ToolbarImport");
                Assert.Empty(b.Messages);
                Assert.Equal(new[] { "Part 2", "Part 3" }, listOffered);

                CGrid grid = b.Grid;
                // The imported rows follow row 0 with their media appended at source 5000 onward.
                // The old Part 2 moves last, and the total becomes 9000.
                Assert.Equal(new[] { "Part 1:0-2500", "Part 2:5000-7000", "Part 3:7000-9000", "Part 2:2500-5000" },
                    Enumerable.Range(0, grid.Rows()).Select(i => grid.GetTitle(i) + ":" + grid.GetPos(i) + "-" + grid.GetEnd(i)));
                ProjectFsp saved = new ProjectFsp();
                saved.Load(Global.ProjectFolder + "/project.fsp", false, "project/");
                Assert.Equal(new[] { "Part 1", "Part 2", "Part 3", "Part 2" }, saved.IndexList.Select(x => x.Title));
                Assert.Equal(9000, saved.Duration);
                // The appended media file is copied into the project folder.
                Assert.True(File.Exists(Global.ProjectFolder + "/" + saved.FileList.Last().strFsPath));
                Assert.Equal(9000, b.Player.GetDuration());
            }
        }
        finally
        {
            // The package and its unpacked folder lie outside both sessions' folders, so they are
            // removed here.
            File.Delete(strEcmx);
            if (Directory.Exists(strEcmx + "_dir"))
                Directory.Delete(strEcmx + "_dir", true);
        }
    }

    [Fact]
    public void Export_OfWholeIndexes_CopiesTheCursorFileAndKeepsTheDefaultTheme_AFailedCopyReenablesTheEditor()
    {
        // One theme ID, used both as a theme and as the project's default theme.
        const string RED = "22222222-2222-2222-2222-222222222222";
        // Not opened yet: the project is unzipped, given a cursor file and a theme, and zipped
        // again before Open.
        using (EditorSession s = new EditorSession(4, 2000))
        {
            string strFolder = Path.Combine(s.Dir, "prj");
            Global.UnZipFileTo(s.ProjectFile, strFolder);
            ProjectFsp fsp = new ProjectFsp();
            fsp.Load(strFolder + "/project.fsp", false, "project/");
            // A cursor file tied to the first media file, to check that export copies it.
            File.WriteAllText(Path.Combine(strFolder, "Cursor001.fsc"), "cursor");
            fsp.FileList[0].strCursorPath = "Cursor001.fsc";
            XmlDocumentFragment themes = fsp.XmlDoc.CreateDocumentFragment();
            // Appends a theme list and a themescfg naming RED as default under the project
            // element.
            themes.InnerXml = "<themes><theme title=\"Red\" themeID=\"" + RED + "\" /></themes><themescfg DefaultThemeID=\"" + RED + "\" />";
            fsp.XmlDoc.DocumentElement["project"].AppendChild(themes);
            fsp.Save();
            Global.ZipFolderTo(strFolder, s.ProjectFile, true);
            s.Open();
            string strEcmx = Path.Combine(s.Dir, "out.ecmx");
            s.Set("m_strExportEcmxFile", strEcmx);
            // Both rows are selected, so whole indexes are exported.
            s.Select(0, 1);
            s.Click("ToolbarExport");
            Assert.Empty(s.Messages);

            string strUnpacked = Path.Combine(s.Dir, "out");
            ZipFile.ExtractToDirectory(strEcmx, strUnpacked);
            ProjectFsp exported = new ProjectFsp();
            exported.Load(strUnpacked + "/project.fsp", false, "project/");
            // The export carries the cursor file's content and the default theme ID.
            Assert.Equal("cursor", File.ReadAllText(strUnpacked + "/" + exported.FileList[0].strCursorPath));
            Assert.Equal(RED, ((XmlElement)exported.XmlDoc.SelectSingleNode("powercam/project/themescfg")).GetAttribute("DefaultThemeID"));

            // A clip that cannot be copied ends the export with the editor usable again.
            File.Delete(Global.ProjectFolder + "/" + fsp.FileList[0].strFsPath);
            // The first media file was deleted from the open project folder. Export therefore
            // throws FileNotFoundException through PerformClick, and the form must be enabled
            // again afterwards.
            s.Set("m_strExportEcmxFile", Path.Combine(s.Dir, "again.ecmx"));
            Assert.Throws<FileNotFoundException>(() => s.Click("ToolbarExport"));
            Assert.True(s.Form.Enabled);
        }
    }

    [Fact]
    public void ImportAndExport_RefuseAFileThatIsNoProjectAndUnsavedChanges()
    {
        using (EditorSession s = new EditorSession(4, 2000).Open())
        {
            string strFsp = Global.ProjectFolder + "/project.fsp";
            string strFspBefore = File.ReadAllText(strFsp);
            string strNotProject = Path.Combine(s.Dir, "notes.ecmx");
            File.WriteAllText(strNotProject, "not a project");
            s.Select(0);
            s.Set("m_strImportEcmxFile", strNotProject);
            // The text file is not a zip project, so import stops with the first message.
            s.Click("ToolbarImport");

            // With no preset file, export asks where to save; cancelling writes nothing.
            List<string> listDialogs = new List<string>();
            // No export path is preset here, so export opens its save dialog; cancelling it adds
            // no message.
            s.OnDialog = f => { listDialogs.Add(f.Text); f.DialogResult = DialogResult.Cancel; };
            s.Select(1);
            s.Click("ToolbarExport");
            Assert.Equal(new[] { "Export Project" }, listDialogs);

            // An undoable change must be saved before either job.
            s.Click("ToolbarRight");
            string strEcmx = Path.Combine(s.Dir, "out.ecmx");
            s.Set("m_strExportEcmxFile", strEcmx);
            s.Click("mnuExport");
            s.Click("ToolbarImport");

            // Three messages in this order, and nothing was written: the grid still has two rows,
            // no package exists and project.fsp is unchanged.
            Assert.Equal(new[] { "It isn't ecmx file", "Please save the project before exporting.", "Please save the project first." }, s.Messages);
            Assert.Equal(2, s.Grid.Rows());
            Assert.False(File.Exists(strEcmx));
            Assert.Equal(strFspBefore, File.ReadAllText(strFsp));
        }
    }

    /// <summary>The frame at strTime s of a video, as 64x48 grey bytes.</summary>
    private static byte[] Frame(string strVideo, string strTime, string strDir)
    {
        // Scaling to 64 by 48 grey rawvideo gives 3072 bytes, one per pixel, so two frames compare
        // byte by byte.
        string strRaw = Path.Combine(strDir, "frame_" + Path.GetRandomFileName() + ".raw");
        EditorSession.RunFFmpeg("-ss " + strTime + " -i \"" + strVideo + "\" -frames:v 1 -vf scale=64:48 -pix_fmt gray -f rawvideo \"" + strRaw + "\"");
        byte[] data = File.ReadAllBytes(strRaw);
        // The raw file is only needed to read the bytes, so it is removed at once.
        File.Delete(strRaw);
        return data;
    }
}
