/*
 * Builds and starts the editor form. The constructor loads the language table, sizes toolbar
 * images and slide icons by screen DPI, and records the auto-test flag. The Load handler resets
 * the editing flags, localizes captions and tooltips, and opens project.fsp, stopping early if
 * that fails. It then reads the slide canvas size, connects the note edit window's events to this
 * form's handlers, and registers the form as the note engine's project, undo and mode-check
 * provider. Last, it builds a thumbnail frame and panel scaled to the canvas, hides unused
 * controls, and starts either a simulation-log replay or the auto-test timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Editor.Resource;
using PowerCam;
using PowerCam.Themes;
using BasicUtility;
using NoteEditEngine.Resource;
using NoteEditEngine;
using NoteEditEngine.UndoRedo;
using NoteEditEngine.Notes;
using System.Linq;


namespace Editor
{
    public partial class frmEditor : Form, NoteEditEngine.IProjectOp, NoteEditEngine.IUndoMgr, NoteEditEngine.IFramePainter, NoteEditEngine.IModeChecker
    {
        public frmEditor(bool bAutoTest = false)
        {

            // The language table is loaded from res.xml before InitializeComponent, so the
            // Lang.GetResource and FormCultureLanguage calls that follow read from it.
            PowerCam.Lang.Init(PowerCam.Global.AppPath + "/res.xml");
            InitializeComponent();
            ToolBar.ImageScalingSize = new Size(BasicUtility.FSUtility.ScaleX_ByDpi(24), BasicUtility.FSUtility.ScaleY_ByDpi(24));

            // Icon limits scale with DPI from a base of 160x90, capped at 240x180.
            SLIDE_ICON_MAX_WIDTH = Math.Min(BasicUtility.FSUtility.ScaleX_ByDpi(160), 240);
            SLIDE_ICON_MAX_HEIGHT = Math.Min(BasicUtility.FSUtility.ScaleY_ByDpi(90), 180);
            // Each image-list cell is 12 pixels wider and taller than the largest slide icon.
            ApplyThemeImgList.ImageSize = new Size(SLIDE_ICON_MAX_WIDTH + 12, SLIDE_ICON_MAX_HEIGHT + 12);

            DurationSpinEdit.SetSecondsForm();

            m_bAutoTest = bAutoTest;
        }

        private void frmEditor_Load(object sender, EventArgs e)
        {

            m_nActionID = 0;
            m_bLoadHtml = false;
            m_bSeeking = false;
            m_bInit = false;
            m_bUnloading = false;

            // Logging is on when debugmode.txt exists in the application folder or auto-test mode
            // was requested; a simulation log found later turns it off again.
            m_bWriteLog = File.Exists(Global.AppPath + "/debugmode.txt") || m_bAutoTest;

            PowerCam.Lang.FormCultureLanguage(this);
            SetLvMenuCaption();

            this.Text = this.Text + " - " + Global.SingleProjectFile;


            // The Play and Pause captions are kept in fields; the Play button's tooltip is set
            // from m_strPlay below.
            m_strPlay = PowerCam.Lang.GetResource(this.Name, "cmdPlay", "");
            m_strPause = PowerCam.Lang.GetResource(this.Name, "cmdPause", "");


            // The checkbox shows no text; its localized caption becomes its tooltip instead.
            chkDefaultCursor.Text = "";

            ToolTip.SetToolTip(chkDefaultCursor, PowerCam.Lang.GetResource(this.Name, "chkDefaultCursor", ""));

            ToolTip.SetToolTip(cmdZoomIn, PowerCam.Lang.GetResource(this.Name, "tipZoomIn", ""));
            ToolTip.SetToolTip(cmdZoomOut, PowerCam.Lang.GetResource(this.Name, "tipZoomOut", ""));
            ToolTip.SetToolTip(cmdSetVol, PowerCam.Lang.GetResource(this.Name, "tipSetVol", ""));
            ToolTip.SetToolTip(cmdSetNSLevel, PowerCam.Lang.GetResource(this.Name, "tipSetNSLevel", ""));
            ToolTip.SetToolTip(TrimBtn, PowerCam.Lang.GetResource(this.Name, "tipTrim", ""));
            ToolTip.SetToolTip(cmdSpeed, PowerCam.Lang.GetResource(this.Name, "tipSpeed", ""));
            ToolTip.SetToolTip(cmdStop, PowerCam.Lang.GetResource(this.Name, "cmdStop", ""));
            ToolTip.SetToolTip(cmdPlay, m_strPlay);
            ToolTip.SetToolTip(cmdPrevFrame, PowerCam.Lang.GetResource(this.Name, "cmdPrevFrame", ""));
            ToolTip.SetToolTip(cmdNextFrame, PowerCam.Lang.GetResource(this.Name, "cmdNextFrame", ""));
            ToolTip.SetToolTip(cmdPrev, PowerCam.Lang.GetResource(this.Name, "cmdPrev", ""));
            ToolTip.SetToolTip(cmdNext, PowerCam.Lang.GetResource(this.Name, "cmdNext", ""));


            SubTitleTextEditorSaveBtn.Text = PowerCam.Lang.GetResource(this.Name, "ToolbarSave", "");
            SubTitleTextEditorCancelBtn.Text = PowerCam.Lang.GetResource("frmCommon", "btnCancel", "");

            // If project.fsp fails to load, a message is shown and Load returns. The timers,
            // note-window events, thumbnail and auto-test setup below are then never set up.
            if (!m_fsp1.Load(PowerCam.Global.ProjectFolder + "/project.fsp", false, "project/"))
            {
                MessageBox.Show(PowerCam.Lang.GetResource(this.Name, "msgFspError", ""));
                return;
            }
            m_bFreeTag = m_fsp1.GetFreeTag();


            m_strCursorPicFile = "";


            fsPlayer.uiMode = 6;
            fsPlayer.ShowMenu = 0;
            fsPlayer.SetLanguage(PowerCam.Lang.GetResource("frmCommon", "lang", ""));

            m_nTrimBeginMarker = -1;
            m_nTrimEndMarker = -1;

            // Both timers start here, before the toolbar widths, canvas size and thumbnail below
            // are set.
            tmrLayout.Enabled = true;
            tmrTouchReg.Enabled = true;



            // All non-separator toolbar items get the width of the widest item, with AutoSize
            // turned off so they keep it. Separators still count toward the maximum. For example,
            // widths 40, 56 and 48 all become 56.
            Int32 nToolbarMaxWidth = 0;

            foreach (ToolStripItem ctl in ToolBar.Items)
            {
                nToolbarMaxWidth = Math.Max(nToolbarMaxWidth, ctl.Width);
            }
            foreach (ToolStripItem ctl in ToolBar.Items)
            {
                if (ctl.GetType().Name != "ToolStripSeparator")
                {
                    ctl.AutoSize = false;
                    ctl.Width = nToolbarMaxWidth;
                }
            }


            // The canvas width and height are written by reference into NoteEditUtility's static
            // fields. The thumbnail size below and the log header read them from there.
            m_fsp1.GetFileHeaderDim(ref NoteEditUtility.nSlideCanvasWidth, ref NoteEditUtility.nSlideCanvasHeight);

            EditNoteWnd.OnNoteAdd += new EventHandler(OnNoteAdd);
            EditNoteWnd.OnNoteAddCancel += new EventHandler(OnNoteAddCancel);
            EditNoteWnd.OnNoteRemove += new EventHandler(OnNoteRemove);

            EditNoteWnd.OnNoteSelectChange += new EventHandler(OnNoteSelectChange);
            EditNoteWnd.OnNoteAdjusting += new EventHandler(OnNoteAdjusting);
            EditNoteWnd.OnNoteAdjustFinished += new EventHandler(OnNoteAdjustFinished);
            EditNoteWnd.OnNoteFsObjEdited += new EventHandler(OnNoteFsObjEdited);
            EditNoteWnd.OnNoteZOrderChanged += new EventHandler(OnNoteZOrderChanged);
            EditNoteWnd.Enter += new EventHandler(EditNoteWnd_Enter);

            EditNoteWnd.OnAddZoomDone += new EventHandler(OnAddZoomDone);
            EditNoteWnd.OnEditZoomDone += new EventHandler(OnEditZoomDone);
            EditNoteWnd.OnModifyZoomCanceled += new EventHandler(OnModifyZoomCanceled);
            EditNoteWnd.OnCheckCanEndZoom += new EventHandler<CheckCanEndZoomEventArgs>(OnCheckCanEndZoom);

            EditNoteWnd.OnMoveQuizPosDone += new EventHandler(EditNoteWnd_OnMoveQuizPosDone);

            EditNoteWnd.OnEverCamTeacherChromaKeyItemClick += EditNoteWnd_OnEverCamTeacherChromaKeyItemClick;
            EditNoteWnd.OnEverCamFSChromaKeyItemClick += EditNoteWnd_OnEverCamFSChromaKeyItemClick;

            // The copy buffer list is handed to the edit window as the same instance, so notes
            // copied there are held in m_listCopiedNote.
            EditNoteWnd.m_curUndoMgr = this;
            m_listCopiedNote = new List<CNoteObject>();
            EditNoteWnd.SetCopyBuffList(m_listCopiedNote);

            EditNoteWnd.ImeMode = ImeMode.OnHalf;
            ProgCtrl.ImeMode = ImeMode.OnHalf;

            // These are static fields, so the text editor, player, project and mode checker set
            // here are shared by every edit window and note object.
            NoteEditEngine.BaseEditWnd.m_TextEditor = new NoteEditEngine.TextEditor();
            Editor.EditorNoteEditWnd.fsPlayer = fsPlayer;
            NoteEditEngine.BaseEditWnd.m_IProject = this;
            NoteEditEngine.BaseEditWnd.m_IModeChecker = this;
            CNoteObject.m_pIModeChecker = this;

            this.SubTitleListView.m_Grid = this.m_List;


            // The thumbnail is 240 pixels high, and its width keeps the canvas aspect ratio using
            // integer division. A 1920x1080 canvas gives 1920*240/1080 = 426. A zero canvas height
            // would throw here.
            int nHeight = 240;
            int nWidth = NoteEditUtility.nSlideCanvasWidth * nHeight / NoteEditUtility.nSlideCanvasHeight;
            m_pFsFrame = FsApi.CreateFsFrame(Global.ProjectFolder + "/project.fsp", nWidth, nHeight, PowerCam.Lang.GetResource(this.Name, "ThumbnailNotReady", ""));
            m_bmpThumbnail = new Bitmap(nWidth, nHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            this.InitialImage();



            // Reading Handle creates the window handle now, so the stored value is ready for code
            // running on other threads.
            m_hWndForThreadUse = this.Handle;




            this.InitialRightPanelSet();

            // The thumbnail panel matches the frame size. It starts hidden, is drawn by
            // m_panelThumbnail_Paint and sits above the other controls.
            m_panelThumbnail.ClientSize = new Size(nWidth, nHeight);
            m_panelThumbnail.Visible = false;
            m_panelThumbnail.Paint += new PaintEventHandler(m_panelThumbnail_Paint);
            this.Controls.Add(m_panelThumbnail);
            m_panelThumbnail.BringToFront();








            //=================================================
            //Debug 
            //=================================================
            DeleteOldLog();

            if (m_bWriteLog)
            {
                WriteLog("================================================================================================================");
                WriteLog("open " + PowerCam.Global.SingleProjectFile);
                // This logs the size of the project file itself, not of project.fsp.
                WriteLog("filesize " + new System.IO.FileInfo(PowerCam.Global.SingleProjectFile).Length.ToString());
                WriteLog("resolution " + NoteEditUtility.nSlideCanvasWidth.ToString() + "x" + NoteEditUtility.nSlideCanvasHeight.ToString());
            }

            //===================状态栏=======================
            if (this.IsEngVer())
            {
                // For the English version, AutoSize is switched on briefly to measure the width
                // that fits the label text. The label is then fixed at that width with its
                // original height.
                Size sizeOld = EndAniLbl.ClientSize;
                EndAniLbl.AutoSize = true;
                int nFitWidth = EndAniLbl.Width;
                EndAniLbl.AutoSize = false;
                EndAniLbl.ClientSize = new Size(nFitWidth, sizeOld.Height);
            }
            ToolbarThemeList.Visible = false;
            chkDefaultCursor.Visible = false;
            lCursorSetting.Visible = false;
            cmdNextFrame.Visible = false;
            cmdPrevFrame.Visible = false;

            // The previous/next frame buttons were hidden above, so the buttons and checkbox after
            // them slide left by the gap they leave. For example, with cmdPrevFrame at 100 and
            // cmdPrev at 130, all three move 30 pixels left.
            Int32 nDelta = cmdPrev.Left - cmdPrevFrame.Left;
            cmdPrev.Left -= nDelta;
            cmdNext.Left -= nDelta;
            chkAuto.Left -= nDelta;
            //=================================================
            if (File.Exists(m_strSimulationLogFile))
            {
                m_bWriteLog = false;
                m_srSimulationLog = new StreamReader(m_strSimulationLogFile, System.Text.Encoding.UTF8);
                m_tmrAutoTest.Tick += tmrSimulationLog_Tick;

                m_tmrAutoTest.Interval = 5000;
                m_tmrAutoTestStep.Interval = 2000;

                m_tmrAutoTest.Enabled = true;
                m_tmrAutoTestStep.Enabled = false;
            }
            else
            {
                // In auto-test mode, tmrAutoTest_Tick runs every 2 seconds. The step timer is
                // configured but stays off.
                if (m_bAutoTest)
                {
                    m_tmrAutoTest.Tick += tmrAutoTest_Tick;

                    m_tmrAutoTest.Interval = 2000;
                    m_tmrAutoTestStep.Interval = 2000;

                    m_tmrAutoTest.Enabled = true;
                    m_tmrAutoTestStep.Enabled = false;

                    {
                        // Each import path is stored only if its simulation file exists under
                        // m_strSimulationFilePathForImportFile; otherwise the field keeps its
                        // earlier value.
                        string strImportVideoFile = m_strSimulationFilePathForImportFile + "/simulation.mp4";
                        if (File.Exists(strImportVideoFile))
                        {
                            m_strImportVideoFile = strImportVideoFile;
                        }
                    }
                    {
                        string strImportEcmxFile = m_strSimulationFilePathForImportFile + "/project/simulation.ecmx";
                        if (File.Exists(strImportEcmxFile))
                        {
                            m_strImportEcmxFile = strImportEcmxFile;
                        }
                    }
                }
            }
        }
    }
}
