/*
 * Checks the editor's audio tools end to end. Each test opens a project through EditorSession,
 * answers the volume or noise dialog through its OnDialog hook, saves, then measures the saved
 * media. The project file is a zip holding one media entry whose name starts with Fs. SwapMedia
 * replaces that entry before opening, and SavedMedia extracts it after saving. Loudness is the
 * mean volume in dB that ffmpeg's volumedetect filter reports over a time window.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PowerCam;
using Xunit;

public class AudioJobTests
{
    private static double MeanDb(string strFile, double dFrom, double dLen)
    {
        // Analyses only dLen seconds from dFrom, with video dropped and no output file, formatting
        // both numbers with the invariant culture so the decimal point is a dot.
        string strErr = EditorSession.RunFFmpeg("-v info -ss " + dFrom.ToString(CultureInfo.InvariantCulture) + " -t " + dLen.ToString(CultureInfo.InvariantCulture)
            + " -i \"" + strFile + "\" -vn -af volumedetect -f null -");
        // If the report has no mean_volume line, the group is empty and double.Parse throws.
        return double.Parse(Regex.Match(strErr, @"mean_volume:\s*(-?[\d.]+) dB").Groups[1].Value, CultureInfo.InvariantCulture);
    }

    private static string SavedMedia(EditorSession s, string strFolder = "saved")
    {
        string strOut = Path.Combine(s.Dir, strFolder);
        // ExtractToDirectory fails on files that already exist, so a second extraction in one test
        // needs its own folder name.
        ZipFile.ExtractToDirectory(s.ProjectFile, strOut);
        return Directory.GetFiles(strOut, "Fs*.mp4").Single();
    }

    /// <summary>Puts another 6 s video (its audio from ffmpeg input args) in place of the project's media.</summary>
    private static string SwapMedia(EditorSession s, string strAudioInput)
    {
        string strVideo = Path.Combine(s.Dir, "swap.mp4");
        // With an empty audio argument the new video has no audio stream.
        EditorSession.RunFFmpeg("-f lavfi -i testsrc=size=320x240:rate=25 " + strAudioInput + " -t 6 -c:v libx264 -pix_fmt yuv420p -c:a aac \"" + strVideo + "\"");
        using (ZipArchive zip = ZipFile.Open(s.ProjectFile, ZipArchiveMode.Update))
        {
            // The new file goes in under the old entry's full name.
            ZipArchiveEntry entry = zip.Entries.Single(e => e.Name.StartsWith("Fs"));
            string strName = entry.FullName;
            entry.Delete();
            zip.CreateEntryFromFile(strVideo, strName);
        }
        return strVideo;
    }

    /// <summary>Answers frmSetVol2 with the given entry ("200%", or the automatic one at 0) for the current slide.</summary>
    private static void SetVolOfCurrentSlide(EditorSession s, string strEntry)
    {
        s.OnDialog = f =>
        {
            ComboBox cmb = (ComboBox)f.Controls.Find("cmbVol", true)[0];
            // A null entry picks index 0, the automatic level; an entry not in the list gives
            // IndexOf -1, which clears the selection.
            cmb.SelectedIndex = strEntry == null ? 0 : cmb.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(strEntry);
            ((RadioButton)f.Controls.Find("optApplyCurSlide", true)[0]).Checked = true;
            ((Button)f.Controls.Find("cmdSet", true)[0]).PerformClick();
        };
        s.Click("cmdSetVol");
        // Waits until the form is usable again and no seek is running, then drops the hook so
        // later dialogs are not answered by it.
        s.PumpUntil(() => s.Form.Enabled && !s.Get<bool>("m_bSeeking"));
        s.OnDialog = null;
    }

    [Fact]
    public void SegmentVolume_ManualAndAutomatic_ChangeTheSavedAudioOfTheSlideOnly()
    {
        using (EditorSession s = new EditorSession(9, 3000, 6000).Open())
        {
            s.Select(1);
            // The windows at 0.5, 3.5 and 6.5 s each lie inside one of the slides ending at 3000,
            // 6000 and 9000 ms. Setting 200% on the middle slide should add about 6 dB there
            // (20·log10 2 ≈ 6.02) and leave the last within 0.3 dB of the first.
            SetVolOfCurrentSlide(s, "200%");
            Assert.True(s.Get<Editor.CAudioVolSegment>("m_pAudioVolSegment").IsModified());
            s.Click("ToolbarSave");
            // Saving clears the modified state of the volume segments.
            Assert.False(s.Get<Editor.CAudioVolSegment>("m_pAudioVolSegment").IsModified());
            string strMedia = SavedMedia(s, "saved1");
            double dOther = MeanDb(strMedia, 0.5, 2);
            Assert.InRange(dOther, -21.6, -20.6);
            Assert.InRange(MeanDb(strMedia, 3.5, 2) - dOther, 5.5, 6.5);
            Assert.InRange(MeanDb(strMedia, 6.5, 2) - dOther, -0.3, 0.3);

            // Now far louder than the automatic target, the slide is turned down below the others.
            s.Select(1);
            SetVolOfCurrentSlide(s, null);
            s.Click("ToolbarSave");
            // The automatic adjustment raised no message box.
            Assert.Empty(s.Messages);
            strMedia = SavedMedia(s, "saved2");
            Assert.InRange(MeanDb(strMedia, 3.5, 2) - MeanDb(strMedia, 0.5, 2), -5, -2);
        }
    }

    [Fact]
    public void AutomaticVolume_OfASlideWithoutAudio_ReportsTheFailureAndChangesNothing()
    {
        using (EditorSession s = new EditorSession(6, 3000))
        {
            SwapMedia(s, "");
            s.Open();
            SetVolOfCurrentSlide(s, null);
            // The media has no audio, so the analysis fails and the message names slide 1 in place
            // of %s.
            Assert.Equal(new[] { Lang.GetResource("frmEditor", "msgAnalysisAudioFail", "").Replace("%s", "1") }, s.Messages);
            Assert.False(s.Get<Editor.CAudioVolSegment>("m_pAudioVolSegment").IsModified());
        }
    }

    [Fact]
    public void NoiseSuppression_ReachesThePlayer_IsAppliedAtSave_ThenResets()
    {
        using (EditorSession s = new EditorSession(6, 3000))
        {
            string strNoisy = SwapMedia(s, "-f lavfi -i anoisesrc=color=white:amplitude=0.005");
            s.Open();
            // The player keeps the level in a non-public property, read here by reflection.
            PropertyInfo level = s.Player.GetType().GetProperty("NoiseSuppressionLevel", BindingFlags.Instance | BindingFlags.NonPublic);
            s.OnDialog = f =>
            {
                ((ComboBox)f.Controls.Find("cmbAudioNoiseSuppressionLevel", true)[0]).SelectedIndex = 4;
                ((Button)f.Controls.Find("cmdSet", true)[0]).PerformClick();
            };
            s.Click("cmdSetNSLevel");
            s.OnDialog = null;
            Assert.Equal(4, s.Get<int>("m_nAudioNoiseSuppressionLevel"));
            // The chosen level reaches both the editor field and the player.
            Assert.Equal(4, level.GetValue(s.Player));

            s.Click("ToolbarSave");
            // After the save both are back at 0, and the saved audio must be more than 10 dB
            // quieter than the noisy source over the same window.
            Assert.Equal(0, s.Get<int>("m_nAudioNoiseSuppressionLevel"));
            Assert.Equal(0, level.GetValue(s.Player));
            Assert.True(MeanDb(SavedMedia(s), 0.5, 5) < MeanDb(strNoisy, 0.5, 5) - 10);
        }
    }
}
