/*
 * Tests the editor's automation and diagnostics: replaying a simulation log, the random auto-test
 * steps, debug-mode logging with removal of old logs, and the touch-time heartbeat in the
 * registry. The static path and the flag file set here are undone in finally blocks, so other
 * tests start without them.
 */
using System;
using System.IO;
using System.Linq;
using PowerCam;
using Xunit;

public class AutomationJobTests
{
    [Fact]
    public void LogReplay_RepeatsTheLoggedSplitAndEndsWithAScreenshot()
    {
        string strLog = Path.Combine(Path.GetTempPath(), "replay_" + Path.GetRandomFileName() + ".txt");
        File.WriteAllLines(strLog, new[]
        {
            "10:00:00.00 open x.ecm",
            "10:00:01.00 ProgCtrl_ValueChange\tFsPos 3000",
            "10:00:02.00 ToolbarAddIndex_Click\tFsPos 3000, slide 0, slide pos 3000",
            "10:00:03.00 ToolbarUndo_Click",
            "10:00:04.00 ToolbarRedo_Click",
        });
        // The static path is set before the session opens and cleared in finally, so later
        // sessions do not replay it.
        Editor.frmEditor.m_strSimulationLogFile = strLog;
        try
        {
            using (EditorSession s = new EditorSession(6))
            {
                s.Open();
                // A short timer interval speeds up the replay; the screenshot file marks its end
                // and is waited for up to 30000 ms.
                s.Get<System.Windows.Forms.Timer>("m_tmrAutoTest").Interval = 100;
                s.PumpUntil(() => Directory.GetFiles(s.Dir, "lesson_log_*.png").Length > 0, 30000);
                // Adding an index at 3000, undoing it and redoing it leaves two rows, the second
                // at 3000.
                Assert.Equal(2, s.Grid.Rows());
                Assert.Equal("3000", s.Grid.GetPos(1));
            }
        }
        finally
        {
            Editor.frmEditor.m_strSimulationLogFile = "";
            File.Delete(strLog);
        }
    }

    [Fact]
    public void AutoTestRemoveSegment_GoesOnWhenBothSplitsAreRefused()
    {
        // The first index is 150 ms long: every position the steps choose in it rounds down to
        // its start, so both Add Index steps are refused and the first row stays current.
        using (EditorSession s = new EditorSession(6, 150).Open())
        {
            for (int nStep = 0; nStep < 7; nStep++)
            {
                // Each tick runs one step of the removal test, and the wait lets any seek it
                // starts finish before the next tick.
                s.Call("tmrRemoveSegment_Tick", null, EventArgs.Empty);
                s.WaitSeek();
            }
            // Both refusals show the message, yet only one row remains and the auto-test timer
            // keeps running.
            Assert.Equal(2, s.Messages.Count(m => m.StartsWith("An index already starts here.")));
            Assert.Equal(1, s.Grid.Rows());
            Assert.True(s.Get<System.Windows.Forms.Timer>("m_tmrAutoTest").Enabled);
        }
    }

    [Fact]
    public void AutoTest_DrawsTheExportOperationToo()
    {
        using (EditorSession s = new EditorSession(6, 1000, 2000, 3000, 4000).Open())
        {
            // With four indices, 300 random draws are expected to include an export step at least
            // once.
            Assert.Contains("ExportEcmx", Enumerable.Range(0, 300).Select(i => s.Call("GetRandomTestType").ToString()));
        }
    }

    [Fact]
    public void DebugMode_WritesOperationsToTheLogAndRemovesWeekOldLogs()
    {
        string strFlag = Path.Combine(Global.AppPath, "debugmode.txt");
        string strLogDir = Path.GetTempPath() + "EverCamLog";
        Directory.CreateDirectory(strLogDir);
        // The file name is dated eight days ago, so the startup cleanup of week-old logs should
        // delete it.
        string strOld = Path.Combine(strLogDir, "editor_" + DateTime.Now.AddDays(-8).ToString("yyyyMMddHHmmss") + ".txt");
        File.WriteAllText(strOld, "old");
        // The empty flag file turns on debug mode for the session.
        File.WriteAllText(strFlag, "");
        try
        {
            using (EditorSession s = new EditorSession(6).Open())
            {
                Assert.False(File.Exists(strOld));
                s.Seek(2000);
                s.Click("ToolbarAddIndex");
                string strLog = s.Get<string>("m_strLogFile");
                string[] lines = File.ReadAllLines(strLog);
                Assert.Contains(lines, l => l.Contains("open " + Global.SingleProjectFile));
                // Each logged line holds the handler name, a tab, then the position, the slide and
                // the position within that slide.
                Assert.Contains(lines, l => l.EndsWith("ToolbarAddIndex_Click\tFsPos 2000, slide 0, slide pos 2000"));
            }
        }
        finally
        {
            File.Delete(strFlag);
        }
    }

    [Fact]
    public void Heartbeat_WritesTheTouchTime()
    {
        using (EditorSession s = new EditorSession(4).Open())
        {
            // Clearing the value first shows that the rewrite came from the open session within
            // 5000 ms.
            FsRegistry.SaveSetting("configure", "touchTime", "");
            s.PumpUntil(() => FsRegistry.GetSetting("configure", "touchTime", "") != "", 5000);
            DateTime dt = DateTime.ParseExact(FsRegistry.GetSetting("configure", "touchTime", ""), "yyyy/M/d HH:mm:ss", null);
            // The stored time must be within 10 s of now.
            Assert.True(Math.Abs((DateTime.Now - dt).TotalSeconds) < 10);
        }
    }
}
