/*
 * Drives the editor's automated testing and its replay of recorded operation logs using timers,
 * and appends timestamped lines to a session log file. In the random test, m_tmrAutoTest picks an
 * operation and attaches one step handler to m_tmrAutoTestStep. That handler does one UI action
 * per tick, indexed by m_nAutoTestStep, then detaches itself and re-enables m_tmrAutoTest. In
 * replay, tmrSimulationLog_Tick pulls the next recognised entry from m_srSimulationLog and
 * reproduces it through the same toolbar buttons and seek calls. Both modes stop by leaving
 * m_tmrAutoTest disabled after saving a screenshot beside the project file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using NoteEditEngine;
namespace Editor
{
    public partial class frmEditor : Form, IProjectOp, IUndoMgr, IFramePainter, IModeChecker
    {
        #region RightPanelSet

        /// <summary>
        /// Pairs a toolbar button with the right-hand panel it belongs to, so both can be handled
        /// as one unit.
        /// </summary>
        private class RightPanelSet
        {
            public ToolStripButton m_ToolBarButton;
            public Panel m_RightPanel;
            public RightPanelSet(ToolStripButton ToolBarButton,
                Panel RightPanel)
            {
                m_ToolBarButton = ToolBarButton;
                m_RightPanel = RightPanel;
            }
        }

        #endregion





        #region log

        /// <summary>
        /// Builds the log path once and caches it in m_strLogFile, so every later call returns the
        /// same file. The folder under the temp directory is created when missing. The file name
        /// carries the time of the first call, down to the second.
        /// </summary>
        private string GetLogPath()
        {
            if (string.IsNullOrEmpty(m_strLogFile))
            {
                // Path.GetTempPath returns a path ending in a separator, so plain concatenation
                // gives a subfolder of the temp directory.
                string sPath = Path.GetTempPath() + "EverCamLog";
                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }

                m_strLogFile = sPath + "/editor_"
                    + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                    + ".txt";
            }

            return m_strLogFile;
        }

        /// <summary>
        /// Appends one line of the form "HH:mm:ss.ff text" to the session log, but only while
        /// m_bWriteLog is set. ReadValidLog later skips everything up to the first space, which
        /// drops exactly this time prefix.
        /// </summary>
        private void WriteLog(string strLog)
        {
            if (!m_bWriteLog)
            {
                return;
            }

            // Any failure while resolving the path, opening the file or writing is swallowed, so
            // logging can never interrupt editing or a test run.
            try
            {
                string strPath = GetLogPath();
                // The file is opened in append mode and closed again on every call, so no handle
                // is held between lines and earlier lines are never overwritten.
                using (StreamWriter sw = new StreamWriter(strPath, true))
                {
                    string strTime =
                        System.DateTime.Now.ToString("HH:mm:ss.ff");
                    strTime += " " + strLog;
                    sw.WriteLine(strTime);
                }
            }
            catch (System.Exception)
            {
            }

        }
        #endregion

        #region auto_test

        public static string m_strSimulationLogFile = "";
        public static string m_strSimulationFilePathForImportFile = "";


        /// <summary>
        /// The declared order matters. GetRandomTestType draws indices from 0 or 1 up to Final, so
        /// RemoveSegment must stay at index 0 to be excluded on lists of 10 or more rows, and Final
        /// must stay last.
        /// </summary>
        private enum AUTO_TEST_TYPE
        {
            /// <summary>
            /// 标记删除片段
            /// </summary>
            RemoveSegment,

            /// <summary>
            /// 标记删除片头片尾
            /// </summary>
            RemoveTrimSegment,

            /// <summary>
            /// 上移
            /// </summary>
            MoveUp,

            /// <summary>
            /// 下移
            /// </summary>
            MoveDown,

            /// <summary>
            /// 删除当前项
            /// </summary>
            Delete,

            /// <summary>
            /// 撤销重做
            /// </summary>
            UndoRedo,

            /// <summary>
            /// 预览录制文件
            /// </summary>
            PlayPause,

            /// <summary>
            /// 插入媒体文件
            /// </summary>
            ImportVideo,

            /// <summary>
            /// 插入ecmx文件
            /// </summary>
            ImportEcmx,

            /// <summary>
            /// 导出ecmx文件
            /// </summary>
            ExportEcmx,

            /// <summary>
            /// Sentinel only. It is passed as the exclusive upper bound to Random.Next, so it can
            /// never be drawn as a test type.
            /// </summary>
            Final
        }
        /// <summary>
        /// Copies the full primary screen, and no other monitor, into a bitmap and writes it to
        /// strFilePath. Callers pass a .png name built from the project file and the current time.
        /// </summary>
        private void CaptureScreen(string strFilePath)
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Bitmap bitmap = new Bitmap(
                bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            using (Graphics G = Graphics.FromImage(bitmap))
            {
                G.CopyFromScreen(new Point(0, 0),
                    new Point(0, 0), Screen.PrimaryScreen.Bounds.Size);
            }
            bitmap.Save(strFilePath);
            bitmap.Dispose();
        }

        /// <summary>
        /// Chooses the next random operation, drawing again recursively whenever the pick is not
        /// allowed in the current state.
        /// </summary>
        private AUTO_TEST_TYPE GetRandomTestType()
        {
            // Short lists are only grown. Below 5 rows every run is a RemoveSegment sequence.
            if (this.m_List.Rows() < 5)
            {
                return AUTO_TEST_TYPE.RemoveSegment;
            }

            // Random.Next excludes its upper bound. With 5 to 9 rows the draw is 0..9
            // (RemoveSegment..ExportEcmx); with 10 or more rows it is 1..9, so RemoveSegment is no
            // longer picked.
            int nNmbMin = this.m_List.Rows() < 10 ? 0 : 1;
            AUTO_TEST_TYPE eRet =
                (AUTO_TEST_TYPE)m_Rnd.Next(nNmbMin, (int)AUTO_TEST_TYPE.Final);

            // Importing a video is allowed only when the configured file exists and the list
            // reports nothing to undo. Otherwise a fresh type is drawn.
            if (eRet == AUTO_TEST_TYPE.ImportVideo)
            {
                if (!File.Exists(m_strImportVideoFile)
                    || this.m_List.CanUndo())
                {
                    return GetRandomTestType();
                }
            }

            // Same rule as the video import: the .ecmx file must exist and CanUndo must be false.
            if (eRet == AUTO_TEST_TYPE.ImportEcmx)
            {
                if (!File.Exists(m_strImportEcmxFile)
                    || this.m_List.CanUndo())
                {
                    return GetRandomTestType();
                }
            }

            // Export is likewise refused while CanUndo is true. Only the undo state, not any file,
            // decides this one.
            if (eRet == AUTO_TEST_TYPE.ExportEcmx)
            {
                if (this.m_List.CanUndo())
                {
                    return GetRandomTestType();
                }
            }

            return eRet;
        }

        /// <summary>
        /// One tick starts one randomised operation. The main timer stays off until the chosen step
        /// handler finishes its last step and turns it back on.
        /// </summary>
        private void tmrAutoTest_Tick(object sender, EventArgs e)
        {
            // Disabled first so the main timer cannot fire again and attach a second step handler
            // while the current sequence is still running.
            m_tmrAutoTest.Enabled = false;
            // The run has reached its limit. A screenshot named "<project>_auto_<time>.png" is
            // saved next to the project file. The method returns with the timer still disabled,
            // which ends the automated test.
            if (m_nAutoTest >= AUTO_TEST_TOTAL_COUNT)
            {
                string sPath =
                    Path.GetDirectoryName(PowerCam.Global.SingleProjectFile)
                    + "/" 
                    + Path.GetFileNameWithoutExtension(
                        PowerCam.Global.SingleProjectFile);
                string sPathScreen = sPath + "_auto_"
                    + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                    + ".png";
                CaptureScreen(sPathScreen);

                return;
            }

            // The window title shows the 1-based run number and, after the switch, the operation
            // name, e.g. "AutoTest Step 3 - MoveUp".
            this.Text = "AutoTest Step " + (m_nAutoTest + 1).ToString();
            AUTO_TEST_TYPE eTestType = GetRandomTestType();
            // Exactly one step handler is attached per run. Each handler removes itself on its
            // final step, so handlers never pile up on m_tmrAutoTestStep.
            switch (eTestType)
            {
                case AUTO_TEST_TYPE.RemoveSegment:
                    {
                        m_tmrAutoTestStep.Tick += tmrRemoveSegment_Tick;
                        this.Text += " - RemoveSegment";
                        break;
                    }
                case AUTO_TEST_TYPE.RemoveTrimSegment:
                    {
                        m_tmrAutoTestStep.Tick += tmrRemoveTrimSegment_Tick;
                        this.Text += " - RemoveTrimSegment";
                        break;
                    }
                case AUTO_TEST_TYPE.MoveUp:
                    {
                        m_tmrAutoTestStep.Tick += tmrMoveUp_Tick;
                        this.Text += " - MoveUp";
                        break;
                    }
                case AUTO_TEST_TYPE.MoveDown:
                    {
                        m_tmrAutoTestStep.Tick += tmrMoveDown_Tick;
                        this.Text += " - MoveDown";
                        break;
                    }
                case AUTO_TEST_TYPE.Delete:
                    {
                        m_tmrAutoTestStep.Tick += tmrDelete_Tick;
                        this.Text += " - Delete";
                        break;
                    }
                case AUTO_TEST_TYPE.UndoRedo:
                    {
                        m_tmrAutoTestStep.Tick += tmrUndoRedo_Tick;
                        this.Text += " - UndoRedo";
                        break;
                    }
                case AUTO_TEST_TYPE.PlayPause:
                    {
                        m_tmrAutoTestStep.Tick += tmrPlayPause_Tick;
                        this.Text += " - PlayPause";
                        break;
                    }
                case AUTO_TEST_TYPE.ImportVideo:
                    {
                        m_tmrAutoTestStep.Tick += tmrImportVideo_Tick;
                        this.Text += " - ImportVideo";
                        break;
                    }
                case AUTO_TEST_TYPE.ImportEcmx:
                    {
                        m_tmrAutoTestStep.Tick += tmrImportEcmx_Tick;
                        this.Text += " - ImportEcmx";
                        break;
                    }
                case AUTO_TEST_TYPE.ExportEcmx:
                    {
                        m_tmrAutoTestStep.Tick += tmrExportEcmx_Tick;
                        this.Text += " - ExportEcmx";
                        break;
                    }
                default:
                    {
                        MessageBox.Show("won't default");
                        m_tmrAutoTestStep.Tick += tmrRemoveSegment_Tick;
                        break;
                    }
            }
            // The counter goes up when a run starts, not when it ends, so the limit check above
            // counts started runs.
            ++m_nAutoTest;

            if (m_nAutoTest <= AUTO_TEST_TOTAL_COUNT)
            {
                // Each step handler reads m_nAutoTestStep as its step index, so it is reset to 0
                // before the step timer is started.
                m_nAutoTestStep = 0;
                m_tmrAutoTestStep.Enabled = true;
            }
        }
        /// <summary>
        /// 读取缺陷复现log
        /// 每次读取一条有效操作后退出
        /// </summary>
        private List<string> ReadValidLog()
        {
            // The result is either empty or exactly two items: the operation name and its value,
            // which is "" for undo and redo. Every call consumes lines until it finds one accepted
            // entry.
            List<string> listRet = new List<string>();

            string strLine;
            // Reading stops at the end of the stream and also at the first empty line. A blank
            // line therefore ends the replay just as the end of the file does.
            while (!string.IsNullOrEmpty(strLine = m_srSimulationLog.ReadLine()))
            {
                // Everything up to the first space, such as the time prefix WriteLog writes, is
                // dropped. Lines with no space at all are skipped.
                int nSpace = strLine.IndexOf(' ');
                if (nSpace < 0)
                {
                    continue;
                }

                string strEntry = strLine.Substring(nSpace + 1);
                // A tab separates the operation name from its value, e.g. "10:15:30.42
                // ToolbarUp_Click\tx" yields ["ToolbarUp_Click", "x"].
                int nTab = strEntry.IndexOf('\t');
                string strLog;

                string strVal;
                if (nTab >= 0)
                {
                    strLog = strEntry.Substring(0, nTab);
                    strVal = strEntry.Substring(nTab + 1);
                    // Only the operations tmrSimulationLog_Tick knows how to replay are accepted.
                    // Any other named entry is skipped and the loop goes on to the next line.
                    switch (strLog)
                    {
                        case "ProgCtrl_ValueChange":
                        case "m_ListView_SelectedIndexChanged":
                        case "ToolbarDelete_Click":
                        case "ToolbarAddIndex_Click":
                        case "ToolbarRemoveIndex_Click":
                        case "ToolbarUp_Click":
                        case "ToolbarDown_Click":
                        case "play":
                        case "pause":
                        case "HandleAddDefaultTrimPos":
                        case "AddTrimBegin":
                        case "AddTrimEnd":
                        case "RemoveTrimSegment":
                        case "ToolbarInsertVideo_Click":
                        case "ToolbarImport_Click":
                        {
                            listRet.Add(strLog);
                            listRet.Add(strVal);
                            break;
                        }
                        default:
                        {
                            break;
                        }
                    }
                    // Stops at the first accepted entry, so the stream is left positioned just
                    // after it for the next tick.
                    if (listRet.Count > 0)
                    {
                      break;
                    }
                }
                else
                {
                    // Without a tab, the whole remainder is the name. Only undo and redo are
                    // accepted in this form, and they get an empty value so the list still has two
                    // items.
                    switch (strEntry)
                    {
                        case "ToolbarUndo_Click":
                        case "ToolbarRedo_Click":
                        {
                            listRet.Add(strEntry);
                            listRet.Add("");
                            break;
                        }
                        default:
                        {
                            break;
                        }
                    }
                    if (listRet.Count > 0)
                    {
                        break;
                    }
                }
            }

            return listRet;
        }

        /// <summary>
        /// Replays one logged operation per tick. m_tmrAutoTest is paused during the replay and
        /// re-enabled only after the operation succeeded, so every entry is fully handled before
        /// the next one is read.
        /// </summary>
        private void tmrSimulationLog_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTest.Enabled = false;
            List<string> listValidLog = ReadValidLog();
            // Two items means an entry was found. Anything else means the log is exhausted, and
            // the else branch ends the replay.
            if (listValidLog.Count == 2)
            {
                string strToken = "";
                int pos = 0;
                string strLog = listValidLog[0];
                switch (strLog)
                {
                    case "ProgCtrl_ValueChange":
                        // The value must contain "FsPos" followed directly by an integer and
                        // nothing that Convert.ToInt32 rejects. For example, "FsPos1200" seeks the
                        // player to 1200.
                        strToken = "FsPos";
                        pos = listValidLog[1].IndexOf(strToken);
                        if (pos >= 0)
                        {
                            string strPos = listValidLog[1].Substring(
                                pos + strToken.Length);
                            fsSeekTo(Convert.ToInt32(strPos));
                        }
                        break;
                    case "m_ListView_SelectedIndexChanged":
                        // The value holds "selected slide:" followed by comma-separated item
                        // indices, ended by a space. For example, "selected slide:2,5 ..." yields
                        // "2,5" and selects items 2 and 5.
                        strToken = "selected slide:";
                        pos = listValidLog[1].IndexOf(strToken);
                        if (pos >= 0)
                        {
                            string strVal = listValidLog[1].Substring(
                                pos + strToken.Length);
                            // A space must follow the index list, since the text before it is what
                            // gets split.
                            int nSpace = strVal.IndexOf(' ');
                            strVal = strVal.Substring(0, nSpace);
                            string[] arrVal = strVal.Split(',');

                            if (arrVal.Length > 0)
                            {
                                // m_bSeeking is raised while the selection is cleared and while a
                                // multi-item selection is built. It is lowered again before the
                                // single-item case, so only a single selection is made with the
                                // flag down.
                                m_bSeeking = true;
                                m_ListView.SelectedItems.Clear();
                                if (arrVal.Length > 1)
                                {
                                    foreach (string strIndex in arrVal)
                                    {
                                        m_ListView.Items[
                                            Convert.ToInt32(strIndex)
                                            ].Selected = true;
                                    }
                                }

                                m_bSeeking = false;

                                // A single index is selected last, after m_bSeeking is lowered, to
                                // restore a one-item selection.
                                if (arrVal.Length == 1)
                                {
                                    m_ListView.Items[
                                        Convert.ToInt32(arrVal[0])
                                        ].Selected = true;
                                }
                            }
                        }
                        break;
                    // Toolbar operations are replayed through PerformClick, so they run the same
                    // click handlers a user click would.
                    case "ToolbarDelete_Click":
                        ToolbarDelete.PerformClick();
                        break;
                    case "ToolbarAddIndex_Click":
                        ToolbarAddIndex.PerformClick();
                        break;
                    case "ToolbarRemoveIndex_Click":
                        ToolbarRemoveIndex.PerformClick();
                        break;
                    case "ToolbarUp_Click":
                        ToolbarUp.PerformClick();
                        break;
                    case "ToolbarDown_Click":
                        ToolbarDown.PerformClick();
                        break;
                    case "ToolbarUndo_Click":
                        ToolbarUndo.PerformClick();
                        break;
                    case "ToolbarRedo_Click":
                        ToolbarRedo.PerformClick();
                        break;
                    case "play":
                        cmdPlay.PerformClick();
                        break;
                    case "pause":
                        // Pause is replayed only if the player is running; the logged position
                        // is then restored in either case.
                        if (fsPlayer.PlayState == FsPlayerStatePlaying)
                        {
                            cmdPlay.PerformClick();
                        }
                        strToken = "FsPos";
                        pos = listValidLog[1].IndexOf(strToken);
                        if (pos >= 0)
                        {
                            string strPos = listValidLog[1].Substring(
                                pos + strToken.Length);
                            fsSeekTo(Convert.ToInt32(strPos));
                        }
                        break;
                    case "HandleAddDefaultTrimPos":
                        // The trim operations carry no usable value here. They act on the editor's
                        // current position and selection, which earlier seek and selection entries
                        // restore.
                        HandleAddDefaultTrimPos();
                        break;
                    case "AddTrimBegin":
                        AddTrimBegin();
                        break;
                    case "AddTrimEnd":
                        AddTrimEnd();
                        break;
                    case "RemoveTrimSegment":
                        RemoveTrimSegment();
                        break;

                    case "ToolbarInsertVideo_Click":
                        // A missing media file stops the replay. The method returns before
                        // m_tmrAutoTest is re-enabled, so no further entries are read.
                        if (!File.Exists(listValidLog[1]))
                        {
                            MessageBox.Show(listValidLog[1] + " not exist!\nStopping the simulation.");
                            return;
                        }

                        // The logged path is placed in m_strImportVideoFile only for the length of
                        // the click and then cleared again.
                        m_strImportVideoFile = listValidLog[1];
                        this.ToolbarInsertVideo.PerformClick();
                        m_strImportVideoFile = "";
                        break;
                    case "ToolbarImport_Click":
                        {
                            // The value is "path,index,index,...", e.g. "file.ecmx,0,2" imports
                            // file.ecmx with indices 0 and 2. A path with no indices leaves the
                            // index list empty.
                            string[] arrImportVal = (listValidLog[1])
                                .Split(',');
                            if (!File.Exists(arrImportVal[0]))
                            {
                                MessageBox.Show(arrImportVal[0]
                                    + " not exist!\nStopping the simulation.");
                                return;
                            }

                            m_strImportEcmxFile = arrImportVal[0];
                            // The import file and index list are filled just before the click and
                            // cleared right after it, so they hold replay data only while
                            // ToolbarImport's handler runs.
                            this.m_listImportEcmxIndex.Clear();
                            for (int i = 1; i < arrImportVal.Length; ++i)
                            {
                                this.m_listImportEcmxIndex.Add(Convert.ToInt32(arrImportVal[i]));
                            }
                            this.ToolbarImport.PerformClick();
                            m_strImportEcmxFile = "";
                            this.m_listImportEcmxIndex.Clear();
                            break;
                        }
                    default:
                        MessageBox.Show("won't default");
                        break;
                }
                // Re-enabled only after a successful replay. The early returns for missing files
                // leave the timer off.
                m_tmrAutoTest.Enabled = true;
            }
            else
            {
                // Log exhausted: a screenshot named "<project>_log_<time>.png" is saved next to
                // the project file, and m_tmrAutoTest stays disabled.
                string strPath =
                    Path.GetDirectoryName(PowerCam.Global.SingleProjectFile)
                    + "/"
                    + Path.GetFileNameWithoutExtension(
                        PowerCam.Global.SingleProjectFile);
                string sPathScreen = strPath + "_log_"
                    + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                    + ".png";
                CaptureScreen(sPathScreen);
            }
        }

        /// <summary>
        /// Seven-step sequence: select a row, seek, add an index, seek earlier, add another index,
        /// select the row before the current one, then delete. One step runs per tick.
        /// </summary>
        private void tmrRemoveSegment_Tick(object sender, EventArgs e)
        {
            // Every step handler turns its timer off first and back on only if steps remain, so a
            // slow UI action cannot overlap the next tick.
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    // Random.Next excludes its upper bound, so the row is 0..Rows-2 and the last
                    // row is never picked.
                    int nRow = m_Rnd.Next(0, m_List.Rows() - 1);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    // Seeks to a random 10%..49% of the position control, e.g. Next returns 37 and
                    // the value becomes 0.37. The change handler is called directly, so the seek
                    // takes effect at once.
                    ProgCtrl.value
                        = (float)m_Rnd.Next(10, 50) / 100;
                    ProgCtrl_ValueChange(this, new EventArgs());
                    break;
                case 2:
                    this.ToolbarAddIndex.PerformClick();
                    break;
                case 3:
                    // The second seek lands in 10%..24%, which can be before or after the first
                    // one.
                    ProgCtrl.value
                        = (float)m_Rnd.Next(10, 25) / 100;
                    ProgCtrl_ValueChange(this, new EventArgs());
                    break;
                case 4:
                    this.ToolbarAddIndex.PerformClick();
                    break;
                case 5:
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    // Selects the row before m_List.m_nCurrIndex, clamped to 0 so a current index
                    // of 0 still selects row 0.
                    m_ListView.Items[Math.Max(0, m_List.m_nCurrIndex - 1)].Selected = true;
                    break;
                case 6:
                    this.ToolbarDelete.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            // After step 6 the handler detaches itself and hands control back to m_tmrAutoTest for
            // the next run.
            if (m_nAutoTestStep < 7)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrRemoveSegment_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Six-step sequence: select a row, seek, set a default trim position, seek later, add a
        /// trim end, then remove the trimmed segment.
        /// </summary>
        private void tmrRemoveTrimSegment_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    int nRow = m_Rnd.Next(0, m_List.Rows() - 1);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    ProgCtrl.value
                        = (float)m_Rnd.Next(10, 50) / 100;
                    ProgCtrl_ValueChange(this, new EventArgs());
                    break;
                case 2:
                    HandleAddDefaultTrimPos();
                    break;
                case 3:
                    // The new position is drawn from the current one up to 98%. For example, with
                    // a value of 0.37, Next(37, 99) gives 37..98, so the trim end never precedes
                    // the current position.
                    ProgCtrl.value
                        = (float)m_Rnd.Next((int)(
                            ProgCtrl.value * 100), 99) / 100;
                    ProgCtrl_ValueChange(this, new EventArgs());
                    break;
                case 4:
                    AddTrimEnd();
                    break;
                case 5:
                    RemoveTrimSegment();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            // Steps 0..5 run, and the handler detaches after the sixth.
            if (m_nAutoTestStep < 6)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrRemoveTrimSegment_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Selects a row and then clicks Move Up on the next tick.
        /// </summary>
        private void tmrMoveUp_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    // The row is 1..Rows-2, so row 0 is never chosen to move up, and neither is
                    // the last row.
                    int nRow = m_Rnd.Next(1, m_List.Rows() - 1);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    this.ToolbarUp.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrMoveUp_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Selects a row and then clicks Move Down on the next tick.
        /// </summary>
        private void tmrMoveDown_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    // The row is 0..Rows-3, so the last two rows are never chosen to move down.
                    int nRow = m_Rnd.Next(0, m_List.Rows() - 2);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    this.ToolbarDown.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrMoveDown_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Selects a random row, 0..Rows-2, and then clicks Delete on the next tick.
        /// </summary>
        private void tmrDelete_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    int nRow = m_Rnd.Next(0, m_List.Rows() - 1);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    this.ToolbarDelete.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrDelete_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Clicks Undo, then Redo one tick later, so the list should end in the state it had before
        /// the pair.
        /// </summary>
        private void tmrUndoRedo_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    this.ToolbarUndo.PerformClick();
                    break;
                case 1:
                    this.ToolbarRedo.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrUndoRedo_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Starts playback, waits a random share of m_nSlideLen, then clicks the play button again
        /// to pause.
        /// </summary>
        private void tmrPlayPause_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    // The wait is a quarter to a half of m_nSlideLen and at least 100. For
                    // example, with m_nSlideLen = 10000, Next(2500, 5000) might give 3456.
                    int nPlayTime = Math.Max(100, m_Rnd.Next(m_nSlideLen / 4, m_nSlideLen / 2));
                    // Integer division rounds down to a multiple of 100 (3456 becomes 3400). This
                    // sets the delay before the pause tick fires, in milliseconds.
                    m_tmrAutoTestStep.Interval = nPlayTime / 100 * 100;
                    cmdPlay.PerformClick();
                    break;
                case 1:
                    // The interval is set to 2000 here because m_tmrAutoTestStep is shared, so the
                    // long play delay would otherwise carry into every later step.
                    m_tmrAutoTestStep.Interval = 2000;
                    cmdPlay.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrPlayPause_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Selects a row and then clicks Insert Video. GetRandomTestType only picks this when
        /// m_strImportVideoFile exists and CanUndo is false.
        /// </summary>
        private void tmrImportVideo_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    int nRow = m_Rnd.Next(0, m_List.Rows() - 1);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    this.ToolbarInsertVideo.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrImportVideo_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Selects a row and then clicks Import. GetRandomTestType only picks this when
        /// m_strImportEcmxFile exists and CanUndo is false.
        /// </summary>
        private void tmrImportEcmx_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    int nRow = m_Rnd.Next(0, m_List.Rows() - 1);
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;
                    break;
                case 1:
                    this.ToolbarImport.PerformClick();
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrImportEcmx_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a random selection and then exports it to a new .ecmx file beside the project.
        /// </summary>
        private void tmrExportEcmx_Tick(object sender, EventArgs e)
        {
            m_tmrAutoTestStep.Enabled = false;
            switch (m_nAutoTestStep)
            {
                case 0:
                    List<int> listIndex = new List<int>();
                    // Each item is included when Random.Next() is even, which gives roughly a
                    // one-in-two chance per item.
                    for (int i = 0; i < this.m_ListView.Items.Count; ++i)
                    {
                        if (this.m_Rnd.Next() % 2 == 0)
                        {
                            listIndex.Add(i);
                        }
                    }
                    // If no item was drawn, item 0 is used, so at least one item is always
                    // selected before export.
                    if (listIndex.Count == 0)
                    {
                        listIndex.Add(0);
                    }

                    // The first chosen item is selected with m_bSeeking lowered. The remaining
                    // items are added with it raised.
                    int nRow = listIndex[0];
                    m_bSeeking = true;
                    m_ListView.SelectedItems.Clear();
                    m_bSeeking = false;
                    m_ListView.Items[nRow].Selected = true;

                    if (listIndex.Count > 1)
                    {
                        m_bSeeking = true;
                        for (int i = 1; i < listIndex.Count; ++i)
                        {
                            m_ListView.Items[listIndex[i]].Selected = true;
                        }
                        m_bSeeking = false;
                    }
                    break;
                case 1:
                    string sPath =
                        Path.GetDirectoryName(PowerCam.Global.SingleProjectFile)
                        + "/"
                        + Path.GetFileNameWithoutExtension(
                            PowerCam.Global.SingleProjectFile);
                    // The export target, "<project>_auto_<time>.ecmx", is set in
                    // m_strExportEcmxFile only while the Export click runs, then cleared.
                    this.m_strExportEcmxFile = sPath + "_auto_"
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ".ecmx";
                    this.ToolbarExport.PerformClick();
                    this.m_strExportEcmxFile = "";
                    break;
                default:
                    break;
            }
            ++m_nAutoTestStep;
            if (m_nAutoTestStep < 2)
            {
                m_tmrAutoTestStep.Enabled = true;
            }
            else
            {
                m_tmrAutoTestStep.Tick -= tmrExportEcmx_Tick;
                m_tmrAutoTest.Enabled = true;
            }
        }
        #endregion

        #region struct TMediaSeg
        struct TMediaSeg
        {
            public int nPos;
            public int nPosEnd;
            public int nDstPos;
        }
        #endregion
    }
}
