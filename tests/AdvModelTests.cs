/*
 * Drives the advanced editor form in-process and the video-info class through ffmpeg. The first
 * test fills the form's private fields by reflection with one slide holding one clip. It then
 * checks that a grouped split, a move and a volume change undo back to the single clip and redo to
 * the same segments and slide end. The second test builds a short AVI in a fresh temp folder,
 * reads it, converts it to MP4 and reads that back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AdvEditor;
using PowerCam;
using Xunit;

public class AdvModelTests
{
    /// <summary>
    /// Reads a non-public field of frmAdvEditor by name, instance or static. An unknown name makes
    /// GetField return null so GetValue throws, and a wrong T throws InvalidCastException.
    /// </summary>
    private static T Field<T>(object o, string strName)
    {
        return (T)typeof(frmAdvEditor).GetField(strName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>
    /// One slide [0,10000) with one clip on track 2, as the editor has it after an import; the
    /// project loading itself is not part of this test.
    /// </summary>
    private static CWaveTrack OpenOneSlide(frmAdvEditor editor)
    {
        CWaveTrack[] tracks = Field<CWaveTrack[]>(editor, "m_WaveTrack");
        tracks[0] = new CWaveTrack(Field<Panel>(editor, "panelTrack1"));
        tracks[1] = new CWaveTrack(Field<Panel>(editor, "panelTrack2"));
        // Each per-slide list gets one entry for slide 0: zoom-out ratio 1, already initialised,
        // ending at 10000.
        Field<List<int>>(editor, "m_listSlideZoomOutRatios").Add(1);
        Field<List<bool>>(editor, "m_listHasInitSlides").Add(true);
        Field<CSlideList>(editor, "m_SlideList").Add("Slide", "0", "", "", "10000");
        Field<CustomListView>(editor, "m_ListView").Items.Add("Slide");
        CHistory history = Field<CHistory>(editor, "m_History");
        history.m_frmAdvEditor = editor;
        history.m_List = Field<CGrid>(editor, "m_List");

        FsWaveSegment seg = new FsWaveSegment();
        seg.Top = 1;
        seg.Width = 101;
        seg.Parent = tracks[1].Parent;
        // Undoing every step must bring this clip back as segment 1 on 0 to 10000 at volume 100.
        tracks[1].Add(seg, 1, 0, 1, 0, 10000, new short[100], "clip.mp3", 0, 10000, 100);
        return tracks[1];
    }

    [Fact]
    public void UndoRedoRestoresSplitMoveAndVolume()
    {
        using (frmAdvEditor editor = new frmAdvEditor())
        {
            CWaveTrack track = OpenOneSlide(editor);
            CHistory history = Field<CHistory>(editor, "m_History");
            CSlideList slides = Field<CSlideList>(editor, "m_SlideList");

            // The group makes the split one undo step, so with the move and the volume change
            // there are exactly three steps.
            history.StartGroup();
            editor.SplitWaveSeg(1, 4000);
            history.EndGroup();
            // Split at 4000: left half 0 to 4000, right half 4000 to 10000; their indices are
            // checked again after redo.
            int nLeft = track.m_Item[0].m_nSegIndex, nRight = track.m_Item[1].m_nSegIndex;
            // Moving the right half by 1000 gives 5000 to 11000, past the slide end, which grows
            // from 10000 to 11000; the left half's volume then goes from 100 to 125.
            editor.MoveWaveSeg(nRight, 1000);
            editor.VolAdjust(nLeft, 25);
            Assert.Equal(11000, slides.GetEnd(0));

            history.Undo();
            history.Undo();
            history.Undo();
            Assert.False(history.CanUndo());
            FsWaveSegment whole = Assert.Single(track.m_Item);
            Assert.Equal(new[] { 1, 0, 10000, 100 }, new[] { whole.m_nSegIndex, whole.pos, whole.posEnd, whole.m_nVolPercent });
            Assert.Equal(10000, slides.GetEnd(0));

            // The redone split gives the halves their old indices, so the move and the volume
            // change after it find their segments again.
            history.Redo();
            history.Redo();
            history.Redo();
            Assert.False(history.CanRedo());
            Assert.Equal(2, track.Count);
            Assert.Equal(new[] { nLeft, 0, 4000, 125 }, new[] { track.m_Item[0].m_nSegIndex, track.m_Item[0].pos, track.m_Item[0].posEnd, track.m_Item[0].m_nVolPercent });
            Assert.Equal(new[] { nRight, 5000, 11000 }, new[] { track.m_Item[1].m_nSegIndex, track.m_Item[1].pos, track.m_Item[1].posEnd });
            Assert.Equal(11000, slides.GetEnd(0));
        }
    }

    private static string MakeVideo(string strDir, string strName, string strCodecArgs)
    {
        string strFile = Path.Combine(strDir, strName);
        // Writes a 2 s 320x240 10 fps test pattern with a 2 s sine tone, using the caller's
        // codecs; -y overwrites an existing file.
        using (Process p = Process.Start(new ProcessStartInfo("ffmpeg",
            "-v error -y -f lavfi -i testsrc=duration=2:size=320x240:rate=10 -f lavfi -i sine=duration=2 " + strCodecArgs + " \"" + strFile + "\"")
            { UseShellExecute = false }))
        {
            p.WaitForExit();
        }
        return strFile;
    }

    [Fact]
    public void VideoInfoReadsAndNormalizesAVideo()
    {
        string strDir = Path.Combine(Path.GetTempPath(), "videoinfo_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strDir);
        try
        {
            string strAvi = MakeVideo(strDir, "src.avi", "-c:v mpeg4 -c:a mp3");
            CVideoInfo info = new CVideoInfo();
            // MPEG-4 and MP3 in AVI must read as 320x240, 4:3, unrotated and 2 s, and count as
            // unsupported, so it is converted below.
            Assert.True(info.GetInfo(strAvi, true));
            Assert.Equal(new[] { 320, 240, 4, 3, 0, 2 }, new[] { info.Width, info.Height, info.DisplayRatioW, info.DisplayRatioH, info.Rotate, info.DurationInSec });
            Assert.InRange(info.DurationInMs, 1900, 2100);
            Assert.False(info.IsSupportedFormat());

            string strMp4 = Path.Combine(strDir, "Fs001.mp4");
            // Join blocks until NormalizeVideo returns, so its progress must read 1 by then.
            Thread th = new Thread(() => info.NormalizeVideo(strMp4));
            th.Start();
            th.Join();
            Assert.Equal(1f, info.GetNormalizeVideoProgress());

            CVideoInfo normalized = new CVideoInfo();
            Assert.True(normalized.GetInfo(strMp4, true));
            Assert.True(normalized.IsSupportedFormat());
            Assert.Equal(new[] { 320, 240 }, new[] { normalized.Width, normalized.Height });

            string strText = Path.Combine(strDir, "notes.txt");
            File.WriteAllText(strText, "not a video");
            // A text file is not a video, so GetInfo returns false.
            Assert.False(new CVideoInfo().GetInfo(strText, true));
        }
        finally
        {
            Directory.Delete(strDir, true);
        }
    }
}
