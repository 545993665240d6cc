/*
 * Declares the editor window as a Windows Forms Form that also implements the NoteEditEngine
 * interfaces IProjectOp, IUndoMgr, IFramePainter and IModeChecker, so the form can be passed
 * wherever any of those interfaces is expected. Its controls, menus and timers are held as private
 * fields, next to the playback and editing state the form keeps between events. A few objects are
 * created by field initializers and so exist before any constructor body runs; every other
 * reference-type field is null until something assigns it. Dispose frees the components container
 * only on an explicit dispose, then always defers to the Form base class.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AxPLAYERLib_x64;
using System.Threading;
using System.IO;

namespace Editor
{
    public partial class frmEditor : Form, 
        NoteEditEngine.IProjectOp, 
        NoteEditEngine.IUndoMgr, 
        NoteEditEngine.IFramePainter, 
        NoteEditEngine.IModeChecker
    {
        /// <summary>
        /// This is WM_APP + 1. Message numbers from WM_APP (0x8000) upward are private to the
        /// application; Mono's own windowing already uses WM_USER + 1 (its mouse-enter message),
        /// so this value must not clash with any other private message that this window handles.
        /// </summary>
        private const int WM_USER_FRAMETICK = 0x8001;
        /// <summary>
        /// Being a const, the value 30 is copied into each place that reads it when the code is
        /// built, rather than read from the instance at run time.
        /// </summary>
        private const int AUTO_TEST_TOTAL_COUNT = 30;

        /// <summary>
        /// Dispose releases this container only when it is non-null, so the form still disposes
        /// without error if no components were ever added to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Toolbar and its buttons; the ToolStripSeparator fields in this group only split the
        /// buttons into visual groups and carry no behaviour of their own.
        /// </summary>
        private System.Windows.Forms.ToolStrip ToolBar;
        private System.Windows.Forms.ToolStripButton ToolbarDelete;
        private System.Windows.Forms.ToolStripButton ToolbarAddIndex;
        private System.Windows.Forms.ToolStripButton ToolbarRemoveIndex;
        private System.Windows.Forms.ToolStripButton ToolbarEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton ToolbarUp;
        private System.Windows.Forms.ToolStripButton ToolbarDown;
        private System.Windows.Forms.ToolStripButton ToolbarLeft;
        private System.Windows.Forms.ToolStripButton ToolbarRight;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton ToolbarNoteList;
        private System.Windows.Forms.ToolStripButton ToolbarQuizList;
        private System.Windows.Forms.ToolStripButton ToolbarSubTitleList;
        private System.Windows.Forms.ToolStripButton ToolbarInsertVideo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton ToolbarImport;
        private System.Windows.Forms.ToolStripButton ToolbarExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton ToolbarUndo;
        private System.Windows.Forms.ToolStripButton ToolbarRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton ToolbarSave;
        private System.Windows.Forms.ToolStripButton ToolbarExit;
        /// <summary>
        /// Panels are plain layout containers here; controls placed inside them move, hide and
        /// dispose together with the panel.
        /// </summary>
        private System.Windows.Forms.Panel FsFrame;
        private System.Windows.Forms.Panel fspBorder;
        private System.Windows.Forms.Panel VcrCtrl;
        private BasicUtility.ImageButton cmdSetNSLevel;
        private System.Windows.Forms.Label lSeek;
        private BasicUtility.ImageButton cmdZoomOut;
        private BasicUtility.ImageButton cmdZoomIn;
        private BasicUtility.ImageButton TrimBtn;
        private System.Windows.Forms.CheckBox chkAuto;
        private BasicUtility.ImageButton cmdSetVol;
        private BasicUtility.ImageButton cmdNext;
        private BasicUtility.ImageButton cmdPrev;
        private BasicUtility.ImageButton cmdNextFrame;
        private BasicUtility.ImageButton cmdPrevFrame;
        private BasicUtility.ImageButton cmdStop;
        private BasicUtility.ImageButton cmdPlay;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lPlayInfo;
        private BasicUtility.ImageButton cmdSpeed;
        private BasicUtility.ImageButton cmdZoomLeft;
        private BasicUtility.ImageButton cmdZoomRight;
        private PowerCam.CustomListView m_ListView;
        private System.Windows.Forms.Panel VideoFrame;
        private System.Windows.Forms.PictureBox picVideo;
        private System.Windows.Forms.Label lImportInteIndex;
        private System.Windows.Forms.CheckBox chkIndexType;
        private System.Windows.Forms.Label lCursorSetting;
        private System.Windows.Forms.ToolTip ToolTip;
        /// <summary>
        /// Windows Forms timers raise Tick on the UI thread through the message loop, so their
        /// handlers may touch controls directly, and ticks are skipped while that thread is busy.
        /// </summary>
        private System.Windows.Forms.Timer tmrLayout;
        private System.Windows.Forms.Timer tmrTouchReg;
        /// <summary>
        /// Context menu whose items follow; the separators only divide the item groups.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip LvMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.ToolStripMenuItem mnuMerge;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mnuUp;
        private System.Windows.Forms.ToolStripMenuItem mnuDown;
        private System.Windows.Forms.ToolStripMenuItem mnuUnindent;
        private System.Windows.Forms.ToolStripMenuItem mnuIndent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mnuExport;
        /// <summary>
        /// Unlike the Windows Forms timers above, a System.Timers.Timer raises Elapsed on a
        /// thread-pool thread unless SynchronizingObject is set, so any handler that touches
        /// controls has to marshal back to the UI thread first.
        /// </summary>
        private System.Timers.Timer TmrFrame;
        private System.Windows.Forms.ContextMenuStrip SpeedMenu;
        private System.Windows.Forms.ToolStripMenuItem mnu_1_0;
        private System.Windows.Forms.ToolStripMenuItem mnu_1_2;
        private System.Windows.Forms.ToolStripMenuItem mnu_1_4;
        private System.Windows.Forms.ToolStripMenuItem mnu_1_6;
        private System.Windows.Forms.ToolStripMenuItem mnu_2_0;
        private System.Windows.Forms.ToolStripMenuItem mnu_3_0;
        private System.Windows.Forms.ToolStripMenuItem mnu_5_0;
        private System.Windows.Forms.Panel RightPanel;
        private BasicUtility.ImageButton btnObjectListClose;
        private System.Windows.Forms.Panel NoteToolPanel;
        private System.Windows.Forms.Label line1;
        private System.Windows.Forms.Panel panelFontColor;
        private BasicUtility.ImageButton cmdFontColor;
        private System.Windows.Forms.Panel panelFontAlignment;
        private BasicUtility.ImageButton cmdAlignRight;
        private BasicUtility.ImageButton cmdAlignCenter;
        private BasicUtility.ImageButton cmdAlignLeft;
        private System.Windows.Forms.Panel panelFontStyle;
        private BasicUtility.ImageButton cmdFontShadow;
        private BasicUtility.ImageButton cmdUnderline;
        private BasicUtility.ImageButton cmdItalic;
        private BasicUtility.ImageButton cmdBold;
        private System.Windows.Forms.Panel panelFontSize;
        private BasicUtility.ImageButton cmdFontSizeDecrease;
        private BasicUtility.ImageButton cmdFontSizeIncrease;
        private System.Windows.Forms.ComboBox cmbFontSize;
        private System.Windows.Forms.ComboBox cmbFontName;
        private System.Windows.Forms.CheckBox chkDefaultCursor;
        private FsProgCtrl ProgCtrl;
        private AxPLAYERLib_x64.AxocxPlayer fsPlayer;
        private System.Windows.Forms.ColumnHeader colTitle;
        private System.Windows.Forms.ColumnHeader colLen;
        private System.Windows.Forms.ColumnHeader colPos;
        private System.Windows.Forms.ColumnHeader colEnd;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colRecDate;
        private System.Windows.Forms.PictureBox picMarkerIn;
        private System.Windows.Forms.PictureBox picMarkerOut;
        private BasicUtility.FixedColumnWidthListView ThemeBKObjListView;
        private System.Windows.Forms.ColumnHeader ThemeBKHeader;
        private BasicUtility.TimespanSelector EndTimeSpinEdit;
        private BasicUtility.TimespanSelector StartTimeSpinEdit;
        private System.Windows.Forms.Label EndAniLbl;
        private System.Windows.Forms.Label StartAniLbl;
        private System.Windows.Forms.Button EndAniSettingBtn;
        private System.Windows.Forms.Button StartAniSettingBtn;
        private BasicUtility.FixedColumnWidthListView NoteObjListView;
        private System.Windows.Forms.ColumnHeader columnHeaderObject;
        private System.Windows.Forms.ColumnHeader columnBeginTimeObject;
        private BasicUtility.ImageButton TextToolBtn;
        private BasicUtility.ImageButton RectToolBtn;
        private BasicUtility.ImageButton TextBoxVToolBtn;
        private BasicUtility.ImageButton DownArrowToolBtn;
        private BasicUtility.ImageButton RightArrowToolBtn;
        private BasicUtility.ImageButton HighLighterToolBtn;
        private BasicUtility.ImageButton PenToolBtn;
        private BasicUtility.ImageButton ArrowToolBtn;
        private BasicUtility.ImageButton LineToolBtn;
        private BasicUtility.ImageButton MosaicToolBtn;
        private BasicUtility.ImageButton EllipseCalloutToolBtn;
        private BasicUtility.ImageButton RoundedRectCalloutToolBtn;
        private BasicUtility.ImageButton RectCalloutToolBtn;
        private BasicUtility.ImageButton FreeFormToolBtn;
        private BasicUtility.ImageButton RoundedRectToolBtn;
        private BasicUtility.ImageButton CircleToolBtn;
        private EditorNoteEditWnd EditNoteWnd;
        private System.Windows.Forms.Panel QuizRightPanel;
        private BasicUtility.ImageButton btnQuizListClose;
        private System.Windows.Forms.Button QuizAddBtn;
        private BasicUtility.FixedColumnWidthListView QuizListView;
        private System.Windows.Forms.ColumnHeader QuizHeader;
        private System.Windows.Forms.ColumnHeader QuizTimeHeader;
        private System.Windows.Forms.ContextMenuStrip QuizListViewMenu;
        private System.Windows.Forms.ToolStripMenuItem QuizEditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem QuizViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem QuizDeleteMenuItem;
        private System.Windows.Forms.Panel SubTitleRightPanel;
        private BasicUtility.ImageButton btnSubTitleListClose;
        private System.Windows.Forms.Button SubTitleAddBtn;
        private System.Windows.Forms.Button SubTitleSettingBtn;
        private CSubTitleListView SubTitleListView;
        private System.Windows.Forms.ColumnHeader SubTitleHeader;
        private BasicUtility.TimespanSelector SubTitleEndTimeSpinEdit;
        private BasicUtility.TimespanSelector SubTitleBeginTimeSpinEdit;
        private System.Windows.Forms.Label SubTitleEndLbl;
        private System.Windows.Forms.Label SubTitleBeginLbl;
        private System.Windows.Forms.ContextMenuStrip SubTitleListViewMenu;
        private System.Windows.Forms.ToolStripMenuItem SubTitleEditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SubTitleDeleteMenuItem;
        private BasicUtility.ImageButton SetSubTitleEndTimeBtn;
        private BasicUtility.ImageButton SetSubTitleBeginTimeBtn;
        private System.Windows.Forms.Button SubTitleTextEditorBtn;
        private System.Windows.Forms.Button SubTitleTextEditorCancelBtn;
        private System.Windows.Forms.Button SubTitleTextEditorSaveBtn;
        private System.Windows.Forms.TextBox txtSubTitleTextEditor;
        private System.Windows.Forms.Label lSubTitleTextEditorSample;
        private System.Windows.Forms.CheckBox chkNotePauseVideo;
        private BasicUtility.TimespanSelector DurationSpinEdit;
        private BasicUtility.ImageButton EllipseArcToolBtn;
        private BasicUtility.ImageButton BezierToolBtn;
        private BasicUtility.ImageButton HexagonToolBtn;
        private BasicUtility.ImageButton PentagonToolBtn;
        private BasicUtility.ImageButton DiamondToolBtn;
        private BasicUtility.ImageButton TriangleToolBtn;
        private BasicUtility.ImageButton CapScreenBtn;
        private BasicUtility.ImageButton ImageToolBtn;
        private System.Windows.Forms.Panel ThemeRightPanel;
        private BasicUtility.ImageButton btnThemeListClose;
        private System.Windows.Forms.ToolStripButton ToolbarThemeList;
        private ApplyThemeListView ApplyThemeListView;
        private System.Windows.Forms.ImageList ApplyThemeImgList;
        private System.Windows.Forms.Button cmdOpenThemeEditor;
        private System.Windows.Forms.Button cmdEnableModifyThemeNoteLocation;
        private System.Windows.Forms.Button cmdDisableModifyThemeNoteLocation;
        private System.Windows.Forms.Label lApplyThemeNote;
        private System.Windows.Forms.ContextMenuStrip ApplyThemeMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuSetDefaultTheme;
        private System.Windows.Forms.Label lTotalDuration;
        private System.Windows.Forms.ContextMenuStrip NoteListMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuNLEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuNLDelete;

        private int m_nActionID;
        private bool m_bLoadHtml;
        private bool m_bSeeking;
        private bool m_bInit;
        private bool m_bUnloading;
        private bool m_bInteIndexMode;
        private int m_nSlideLen;
        private string m_strPlay;
        private string m_strPause;
        private bool m_bFreeTag;
        private string m_strCursorPicFile;
        private int m_nTrimBeginMarker;
        private int m_nTrimEndMarker;
        private bool m_bAutoPlay;
        /// <summary>
        /// These three are created by field initializers, which run before the constructor body, so
        /// they are never null when constructor or event code first reads them.
        /// </summary>
        private PowerCam.ProjectFsp m_fsp1 = new PowerCam.ProjectFsp();
        private PowerCam.CGrid m_List = new PowerCam.CGrid();
        private PowerCam.CInteList m_InteList = new PowerCam.CInteList();
        private PowerCam.frmSetPos m_frmSetPos;
        private PowerCam.frmSetVol m_frmSetVol;
        private frmTrimSetting m_frmTrimSetting;
        private frmInteIndex m_frmInteIndex;
        private CFsWaveDraw m_pWaveDraw;
        private CAudioVolSegment m_pAudioVolSegment;
        /// <summary>
        /// Starts null; there is no initializer, so code must create the list before adding to it.
        /// </summary>
        private List<NoteEditEngine.Notes.CNoteObject> m_listCopiedNote;
        private bool m_bUpdatingSpinTime;
        private bool m_bUpdatingNoteObjListView;
        private bool m_bUpdatingFontSize;
        private bool m_bUpdatingThemeListView;
        private NoteEditEngine.PowerPointColorPickerDropDown m_PPTColorPickerDropDown;
        private bool m_bLabelEditting;
        private ListViewItem m_edittingLabel;
        private frmAddZoom m_frmAddZoom;
        private frmEditZoom m_frmEditZoom;
        private frmQuizEditor m_frmQuizEditor;
        /// <summary>
        /// Each Bitmap wraps unmanaged GDI+ image memory that is held until the Bitmap is disposed;
        /// all of these fields start null.
        /// </summary>
        private Bitmap m_bmpVCR_Normal;
        private Bitmap m_bmpVCR_Hover;
        private Bitmap m_bmpVCR_Press;
        private Bitmap m_bmpVCR_Disable;
        private Bitmap m_bmpPlay_Normal;
        private Bitmap m_bmpPlay_Hover;
        private Bitmap m_bmpPlay_Press;
        private Bitmap m_bmpPlay_Disable;
        private Bitmap m_bmpPause_Normal;
        private Bitmap m_bmpPause_Hover;
        private Bitmap m_bmpPause_Press;
        private Bitmap m_bmpPause_Disable;
        private Bitmap m_bmp20_Normal;
        private Bitmap m_bmp20_Hover;
        private Bitmap m_bmp20_Press;
        private Bitmap m_bmp16_Normal;
        private Bitmap m_bmp16_Hover;
        private Bitmap m_bmp16_Press;
        /// <summary>
        /// Starts as IntPtr.Zero. A stored handle value can be read from any thread, whereas
        /// reading Control.Handle from another thread trips the Windows Forms cross-thread check.
        /// </summary>
        private IntPtr m_hWndForThreadUse;
        /// <summary>
        /// Created empty with the form, so it can be enumerated or added to at once without a null
        /// check.
        /// </summary>
        private List<RightPanelSet> m_listRightPanel = new List<RightPanelSet>();
        private bool m_bAddingSubTitle;
        private int m_nOldSubTitlePanelWidth;
        private int m_nAudioNoiseSuppressionLevel;
        private bool m_bCursorYellowBG;
        private bool m_bCursorClickRedBorder;
        /// <summary>
        /// Starts as IntPtr.Zero until code assigns it.
        /// </summary>
        private IntPtr m_pFsFrame;
        private Bitmap m_bmpThumbnail;
        /// <summary>
        /// Created with the form but not part of any Controls collection until code adds it, so
        /// until then it is not shown and not disposed with the form.
        /// </summary>
        private Panel m_panelThumbnail = new Panel();
        private int m_nOldSubTitleFontSize;
        private PowerCam.SubTitleInfo.SubTitleType m_OldSubTitleType;
        private Color m_clrOldSubTitleFill;
        private Color m_clrOldSubTitleBorder;
        /// <summary>
        /// Despite their upper-case names these are mutable instance fields, not constants, and
        /// both are 0 until code assigns them.
        /// </summary>
        private int SLIDE_ICON_MAX_WIDTH;
        private int SLIDE_ICON_MAX_HEIGHT;
        private string m_strDefaultThemeID;
        private string m_strOldDefaultThemeID;
        private List<string> m_listThemeImageFileName = new List<string>();
        private bool m_bWriteLog;
        private string m_strLogFile;
        private string m_strImportVideoFile;
        private string m_strImportEcmxFile;
        /// <summary>
        /// Both lists are created empty with the form, so callers can add to them straight away.
        /// </summary>
        private List<int> m_listImportEcmxIndex = new List<int>();
        /// <summary>
        /// Starts as an empty string, while the import path fields above start null; any check on
        /// these fields has to account for the difference.
        /// </summary>
        private string m_strExportEcmxFile = "";
        private StreamReader m_srSimulationLog;
        private PowerCam.CVideoInfo m_NormalizeVideoInfo;
        private string m_strNormalizeVideoPath;
        /// <summary>
        /// Null until a thread object is assigned; a Thread object created but not yet started
        /// reports IsAlive as false.
        /// </summary>
        private System.Threading.Thread m_thNormalizeVideo;
        private bool m_bAutoTest;
        /// <summary>
        /// Both timers are created with the form and start disabled, since a Windows Forms Timer
        /// stays off until Enabled is set or Start is called; each raises Tick on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer m_tmrAutoTest = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer m_tmrAutoTestStep = new System.Windows.Forms.Timer();
        private int m_nAutoTest;
        private int m_nAutoTestStep;
        /// <summary>
        /// One shared Random keeps every draw in one sequence; separate Random objects made in
        /// quick succession on .NET Framework can get the same time-based seed and repeat each
        /// other's values.
        /// </summary>
        private Random m_Rnd = new Random();

        #region Constructor and Destructor
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on an explicit Dispose call; on the finalizer path it is
            // false and managed objects are left alone, because they may already have been
            // finalized.
            if (disposing)
            {
                // The null check covers a form whose container was never created.
                if (components != null) 
				{
					components.Dispose();
				}
            }
            // Called outside the if so the Form base class runs its own cleanup on both the
            // explicit and the finalizer paths, including its child controls and window handle.
            base.Dispose( disposing );
        }
        #endregion
    }
}
