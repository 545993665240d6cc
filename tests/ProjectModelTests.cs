using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using PowerCam;
using Xunit;

public class ProjectModelTests : IDisposable
{
    private readonly string m_strDir;

    public ProjectModelTests()
    {
        m_strDir = Path.Combine(Path.GetTempPath(), "pm_test_" + Path.GetRandomFileName());
        Directory.CreateDirectory(m_strDir);
    }

    public void Dispose()
    {
        Global.FsDeleteFolder(Global.ProjectFolder);
        Global.ProjectFolder = "";
        Global.FsDeleteFolder(m_strDir);
    }

    [Fact]
    public void NewProject_ChangedAndPacked_ReopensWithSameIndexesFilesAndZooms()
    {
        // An AVI with MPEG-4 video and PCM audio: the new project has to convert it.
        string strVideo = Path.Combine(m_strDir, "lesson.avi");
        RunFFmpeg("-f lavfi -i testsrc=duration=4:size=160x120:rate=10 -f lavfi -i sine=frequency=440:duration=4 -c:v mpeg4 -c:a pcm_s16le \"" + strVideo + "\"");
        string strProject = Path.Combine(m_strDir, "lesson.ecm");

        Assert.True(frmNewProject.CreateProject(strVideo, strProject));
        string strFirstFolder = Global.ProjectFolder;
        Assert.Equal(Path.GetFullPath(strProject), Global.SingleProjectFile);
        foreach (string strName in new string[] { "Fs001.mp4", "project.fsp", "index.html", "icons/cursor.gif", Global.Fsp.PhotoFile })
            Assert.True(File.Exists(Path.Combine(strFirstFolder, strName)), strName);
        Assert.Equal(4000, Global.Fsp.Duration);
        FspIndex first = Assert.Single(Global.Fsp.IndexList);
        Assert.Equal(0, first.Pos);
        Assert.Equal("4000", first.PosEnd);
        Assert.Equal("lesson", first.Title);
        ProjectFileInfo file = Assert.Single(Global.Fsp.FileList);
        Assert.Equal("Fs001.mp4", file.strFsPath);
        Assert.Equal(4000, file.nSrcPosEnd);
        int nWidth = 0, nHeight = 0;
        Global.Fsp.GetFileHeaderDim(ref nWidth, ref nHeight);
        Assert.Equal(new Size(160, 120), new Size(nWidth, nHeight));

        // The editor's way: its own ProjectFsp, an index split off, a zoom, a note element of its own.
        ProjectFsp fsp = new ProjectFsp();
        Assert.True(fsp.Load(Global.ProjectFolder + "/project.fsp", false, "project/"));
        fsp.RemoveIndex(-99);
        fsp.AddIndex("Part 1", "0", first.RecDate, "", "2500", "2500", false, -1);
        fsp.AddIndex("Part 2", "2500", first.RecDate, "", "1500", "4000", false, -1);
        ZoomPosInfo zoom = new ZoomPosInfo();
        zoom.nTime = 3000;
        zoom.nStartZoomDuration = 300;
        zoom.rcZoomPos = new Rectangle(10, 20, 80, 60);
        fsp.ZoomList.Add(zoom);
        XmlElement note = fsp.XmlDoc.CreateElement("note");
        note.SetAttribute("canvasWidth", "160");
        fsp.XmlDoc.DocumentElement["project"].AppendChild(note);
        fsp.Save();
        Assert.True(Global.ZipFolderTo(Global.ProjectFolder, Global.SingleProjectFile, true));
        FsApi.EncryptFsFile(Global.SingleProjectFile);
        Global.FsDeleteFolder(strFirstFolder);

        Assert.True(Project.OpenProject(strProject));
        Assert.NotEqual(strFirstFolder, Global.ProjectFolder);
        ProjectFsp reopened = Global.Fsp;
        Assert.Equal(new[] { "Part 1|0|2500", "Part 2|2500|4000" },
            reopened.IndexList.ConvertAll(i => i.Title + "|" + i.Pos + "|" + i.PosEnd).ToArray());
        Assert.Equal("Fs001.mp4|0|4000", string.Join(",", reopened.FileList.ConvertAll(f => f.strFsPath + "|" + f.nSrcPos + "|" + f.nSrcPosEnd)));
        ZoomPosInfo z = Assert.Single(reopened.ZoomList);
        Assert.Equal(new object[] { 3000, 300, new Rectangle(10, 20, 80, 60) }, new object[] { z.nTime, z.nStartZoomDuration, z.rcZoomPos });
        Assert.Equal("160", ((XmlElement)reopened.XmlDoc.SelectSingleNode("powercam/project/note")).GetAttribute("canvasWidth"));
        Assert.True(File.Exists(Path.Combine(Global.ProjectFolder, "Fs001.mp4")));
    }

    [Fact]
    public void AdjustPosForSplit_PacksKeptRangesAndMarksCutFiles()
    {
        ProjectFsp fsp = new ProjectFsp();
        Assert.True(fsp.Load(Path.Combine(m_strDir, "project.fsp"), true, "project/"));
        fsp.AddFile("Fs001.mp4", 160, 120, 3000, "", 0, 0, "");
        fsp.AddFile("Fs002.mp4", 320, 240, 3000, "", 0, 0, "");

        // Keep 1000-2000 of the first file and all of the second, placed anywhere: they are packed.
        fsp.AdjustPosForSplit(new List<FS_FrameSegment> { Segment(1000, 2000, 1000), Segment(3000, 6000, 3000) });

        Assert.Equal(4000, fsp.Duration);
        Assert.Equal("Fs001.mp4|0|1000|1000|-1,Fs002.mp4|1000|4000|0|0", string.Join(",",
            fsp.FileList.ConvertAll(f => f.strFsPath + "|" + f.nSrcPos + "|" + f.nSrcPosEnd + "|" + f.nMediaSrcPos + "|" + f.nMediaSrcPosEnd)));
        Assert.Equal(1500, fsp.GetMediaSrcPos(500, false));
        Assert.Equal(1000, fsp.FindNextResChangeIndexPos(0));
    }

    [Fact]
    public void InteIndex_DeleteRestoreAndSave_RoundTrip()
    {
        string strFile = Path.Combine(m_strDir, "inteIndex.txt");
        File.WriteAllText(strFile, "1000\tIntro\r\n5000\tChapter one\r\n12050\tchapter two\r\nnot an entry\r\n20000\tEnd\r\n30000\tAfter the end\r\n");
        CInteList list = new CInteList();
        list.Load(strFile, 25000);
        Assert.Equal(4, list.Count());

        List<CInteItem> sifted = new List<CInteItem>();
        list.GetSiftedInteAry(sifted, "CHAPTER", 0);
        Assert.Equal(new[] { 5000, 12050 }, sifted.ConvertAll(i => i.m_nPos).ToArray());
        Assert.Equal(new[] { 5000, 12000 }, sifted.ConvertAll(i => i.m_nPosShift).ToArray());
        list.GetSiftedInteAry(sifted, "", 7);
        Assert.Equal(new[] { 5000, 12050 }, sifted.ConvertAll(i => i.m_nPos).ToArray());

        // One click deletes both chapters; one Restore brings both back.
        list.DeletePos(12050, false);
        list.DeletePos(5000, true);
        Assert.Equal(2, list.Count());
        Assert.Equal(2, list.DelCount());
        list.GetSiftedInteAry(sifted, "chapter", 0);
        Assert.Equal(-1, Assert.Single(sifted).m_nPos);
        list.Restore();
        Assert.Equal(4, list.Count());
        Assert.Equal(0, list.DelCount());
        list.GetSiftedInteAry(sifted, "", 0);
        Assert.Equal(new[] { 5000, 12050, 20000, 25000 }, sifted.ConvertAll(i => i.m_nPosEnd).ToArray());

        // A deletion that is saved is gone for good.
        list.DeletePos(20000, false);
        sifted[0].m_bSelected = true;
        Assert.Equal(1, list.SelectionCount());
        string strSaved = Path.Combine(m_strDir, "inteIndex2.txt");
        list.Save(strSaved);
        CInteList reloaded = new CInteList();
        reloaded.Load(strSaved, 25000);
        Assert.Equal(0, reloaded.DelCount());
        List<CInteItem> all = new List<CInteItem>();
        reloaded.GetInteAry(all);
        Assert.Equal(new[] { "1000 Intro", "5000 Chapter one", "12050 chapter two" }, all.ConvertAll(i => i.m_nPos + " " + i.m_strTitle).ToArray());
    }

    [Fact]
    public void ZipFolderTo_UnZipFileTo_KeepTheFolder()
    {
        string strSrc = Path.Combine(m_strDir, "src");
        Directory.CreateDirectory(Path.Combine(strSrc, "images"));
        Directory.CreateDirectory(Path.Combine(strSrc, "icons"));
        File.WriteAllText(Path.Combine(strSrc, "project.fsp"), "<powercam />");
        File.WriteAllBytes(Path.Combine(strSrc, "icons", "cursor.gif"), new byte[] { 71, 73, 70, 0, 255 });
        string strZip = Path.Combine(m_strDir, "p.ecm");
        File.WriteAllText(strZip, "old");

        Assert.False(Global.ZipFolderTo(strSrc, strZip, false));
        Assert.True(Global.ZipFolderTo(strSrc, strZip, true));
        Assert.True(Global.IsZipFile(strZip));
        Assert.True(Global.FileInZipFile(strZip, "icons/cursor.gif"));
        Assert.False(Global.FileInZipFile(strZip, "index.html"));
        Assert.False(Global.IsZipFile(Path.Combine(strSrc, "project.fsp")));

        string strDst = Path.Combine(m_strDir, "dst");
        Global.UnZipFileTo(strZip, strDst);
        Assert.Equal("<powercam />", File.ReadAllText(Path.Combine(strDst, "project.fsp")));
        Assert.Equal(new byte[] { 71, 73, 70, 0, 255 }, File.ReadAllBytes(Path.Combine(strDst, "icons", "cursor.gif")));
        Assert.True(Directory.Exists(Path.Combine(strDst, "images")));
    }

    [Fact]
    public void FsTime_SrtAndFFmpegTimes()
    {
        Assert.Equal("01:02:03,456", FsTime.GetTime_SRT(3723.456f));
        Assert.Equal(3723456, FsTime.GetMillisec_SRT("01:02:03,456"));
        Assert.Throws<FormatException>(() => FsTime.GetMillisec_SRT("1:02:03.456"));
        Assert.Equal(12340, FsTime.GetMillisec("00:00:12.34"));
        Assert.Equal(3723400, FsTime.GetMillisec(FsTime.GetTime2(3723456)));
        Assert.Equal("00:00:12.345", FsTime.GetString(12345, "ms", false, false));
        Assert.Throws<FormatException>(() => FsTime.GetMillisec("N/A"));
    }

    private static FS_FrameSegment Segment(uint nSrcPos, uint nSrcPosEnd, uint nPos)
    {
        FS_FrameSegment seg = new FS_FrameSegment();
        seg.srcPos = nSrcPos;
        seg.srcPosEnd = nSrcPosEnd;
        seg.pos = nPos;
        seg.posEnd = nPos + nSrcPosEnd - nSrcPos;
        return seg;
    }

    private static void RunFFmpeg(string strArgs)
    {
        ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", "-y -nostdin -loglevel error " + strArgs);
        psi.UseShellExecute = false;
        using (Process p = Process.Start(psi))
        {
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }
    }
}
