namespace Editor
{
    public partial class frmEditor : System.Windows.Forms.Form, NoteEditEngine.IProjectOp, NoteEditEngine.IUndoMgr, NoteEditEngine.IFramePainter, NoteEditEngine.IModeChecker
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditor));
            this.ToolBar = new System.Windows.Forms.ToolStrip();
            this.ToolbarDelete = new System.Windows.Forms.ToolStripButton();
            this.ToolbarAddIndex = new System.Windows.Forms.ToolStripButton();
            this.ToolbarRemoveIndex = new System.Windows.Forms.ToolStripButton();
            this.ToolbarEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolbarUp = new System.Windows.Forms.ToolStripButton();
            this.ToolbarDown = new System.Windows.Forms.ToolStripButton();
            this.ToolbarLeft = new System.Windows.Forms.ToolStripButton();
            this.ToolbarRight = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolbarNoteList = new System.Windows.Forms.ToolStripButton();
            this.ToolbarQuizList = new System.Windows.Forms.ToolStripButton();
            this.ToolbarSubTitleList = new System.Windows.Forms.ToolStripButton();
            this.ToolbarInsertVideo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolbarThemeList = new System.Windows.Forms.ToolStripButton();
            this.ToolbarImport = new System.Windows.Forms.ToolStripButton();
            this.ToolbarExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolbarUndo = new System.Windows.Forms.ToolStripButton();
            this.ToolbarRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolbarSave = new System.Windows.Forms.ToolStripButton();
            this.ToolbarExit = new System.Windows.Forms.ToolStripButton();
            this.FsFrame = new System.Windows.Forms.Panel();
            this.fspBorder = new System.Windows.Forms.Panel();
            this.VcrCtrl = new System.Windows.Forms.Panel();
            this.cmdSetNSLevel = new BasicUtility.ImageButton();
            this.lSeek = new System.Windows.Forms.Label();
            this.cmdZoomOut = new BasicUtility.ImageButton();
            this.cmdZoomIn = new BasicUtility.ImageButton();
            this.TrimBtn = new BasicUtility.ImageButton();
            this.chkAuto = new System.Windows.Forms.CheckBox();
            this.cmdSetVol = new BasicUtility.ImageButton();
            this.cmdNext = new BasicUtility.ImageButton();
            this.cmdPrev = new BasicUtility.ImageButton();
            this.cmdNextFrame = new BasicUtility.ImageButton();
            this.cmdPrevFrame = new BasicUtility.ImageButton();
            this.cmdStop = new BasicUtility.ImageButton();
            this.cmdPlay = new BasicUtility.ImageButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lPlayInfo = new System.Windows.Forms.Label();
            this.cmdSpeed = new BasicUtility.ImageButton();
            this.VideoFrame = new System.Windows.Forms.Panel();
            this.picVideo = new System.Windows.Forms.PictureBox();
            this.lImportInteIndex = new System.Windows.Forms.Label();
            this.chkIndexType = new System.Windows.Forms.CheckBox();
            this.lCursorSetting = new System.Windows.Forms.Label();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tmrLayout = new System.Windows.Forms.Timer(this.components);
            this.tmrTouchReg = new System.Windows.Forms.Timer(this.components);
            this.LvMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUnindent = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIndent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.TmrFrame = new System.Timers.Timer();
            this.SpeedMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_1_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_1_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_1_4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_1_6 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_2_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_3_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_5_0 = new System.Windows.Forms.ToolStripMenuItem();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.DurationSpinEdit = new BasicUtility.TimespanSelector();
            this.chkNotePauseVideo = new System.Windows.Forms.CheckBox();
            this.btnObjectListClose = new BasicUtility.ImageButton();
            this.NoteToolPanel = new System.Windows.Forms.Panel();
            this.EllipseArcToolBtn = new BasicUtility.ImageButton();
            this.BezierToolBtn = new BasicUtility.ImageButton();
            this.HexagonToolBtn = new BasicUtility.ImageButton();
            this.PentagonToolBtn = new BasicUtility.ImageButton();
            this.DiamondToolBtn = new BasicUtility.ImageButton();
            this.TriangleToolBtn = new BasicUtility.ImageButton();
            this.CapScreenBtn = new BasicUtility.ImageButton();
            this.ImageToolBtn = new BasicUtility.ImageButton();
            this.line1 = new System.Windows.Forms.Label();
            this.panelFontColor = new System.Windows.Forms.Panel();
            this.cmdFontColor = new BasicUtility.ImageButton();
            this.panelFontAlignment = new System.Windows.Forms.Panel();
            this.cmdAlignRight = new BasicUtility.ImageButton();
            this.cmdAlignCenter = new BasicUtility.ImageButton();
            this.cmdAlignLeft = new BasicUtility.ImageButton();
            this.panelFontStyle = new System.Windows.Forms.Panel();
            this.cmdFontShadow = new BasicUtility.ImageButton();
            this.cmdUnderline = new BasicUtility.ImageButton();
            this.cmdItalic = new BasicUtility.ImageButton();
            this.cmdBold = new BasicUtility.ImageButton();
            this.panelFontSize = new System.Windows.Forms.Panel();
            this.cmdFontSizeDecrease = new BasicUtility.ImageButton();
            this.cmdFontSizeIncrease = new BasicUtility.ImageButton();
            this.cmbFontSize = new System.Windows.Forms.ComboBox();
            this.cmbFontName = new System.Windows.Forms.ComboBox();
            this.MosaicToolBtn = new BasicUtility.ImageButton();
            this.EllipseCalloutToolBtn = new BasicUtility.ImageButton();
            this.RoundedRectCalloutToolBtn = new BasicUtility.ImageButton();
            this.RectCalloutToolBtn = new BasicUtility.ImageButton();
            this.FreeFormToolBtn = new BasicUtility.ImageButton();
            this.RoundedRectToolBtn = new BasicUtility.ImageButton();
            this.CircleToolBtn = new BasicUtility.ImageButton();
            this.DownArrowToolBtn = new BasicUtility.ImageButton();
            this.RightArrowToolBtn = new BasicUtility.ImageButton();
            this.HighLighterToolBtn = new BasicUtility.ImageButton();
            this.PenToolBtn = new BasicUtility.ImageButton();
            this.ArrowToolBtn = new BasicUtility.ImageButton();
            this.LineToolBtn = new BasicUtility.ImageButton();
            this.TextBoxVToolBtn = new BasicUtility.ImageButton();
            this.RectToolBtn = new BasicUtility.ImageButton();
            this.TextToolBtn = new BasicUtility.ImageButton();
            this.ThemeBKObjListView = new BasicUtility.FixedColumnWidthListView();
            this.ThemeBKHeader = new System.Windows.Forms.ColumnHeader();
            this.EndTimeSpinEdit = new BasicUtility.TimespanSelector();
            this.StartTimeSpinEdit = new BasicUtility.TimespanSelector();
            this.EndAniLbl = new System.Windows.Forms.Label();
            this.StartAniLbl = new System.Windows.Forms.Label();
            this.EndAniSettingBtn = new System.Windows.Forms.Button();
            this.StartAniSettingBtn = new System.Windows.Forms.Button();
            this.NoteObjListView = new BasicUtility.FixedColumnWidthListView();
            this.columnHeaderObject = new System.Windows.Forms.ColumnHeader();
            this.columnBeginTimeObject = new System.Windows.Forms.ColumnHeader();
            this.picMarkerOut = new System.Windows.Forms.PictureBox();
            this.picMarkerIn = new System.Windows.Forms.PictureBox();
            this.chkDefaultCursor = new System.Windows.Forms.CheckBox();
            this.QuizRightPanel = new System.Windows.Forms.Panel();
            this.btnQuizListClose = new BasicUtility.ImageButton();
            this.QuizAddBtn = new System.Windows.Forms.Button();
            this.QuizListView = new BasicUtility.FixedColumnWidthListView();
            this.QuizHeader = new System.Windows.Forms.ColumnHeader();
            this.QuizTimeHeader = new System.Windows.Forms.ColumnHeader();
            this.QuizListViewMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.QuizEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.QuizViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.QuizDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SubTitleRightPanel = new System.Windows.Forms.Panel();
            this.lSubTitleTextEditorSample = new System.Windows.Forms.Label();
            this.txtSubTitleTextEditor = new System.Windows.Forms.TextBox();
            this.SubTitleTextEditorCancelBtn = new System.Windows.Forms.Button();
            this.SubTitleTextEditorSaveBtn = new System.Windows.Forms.Button();
            this.SubTitleTextEditorBtn = new System.Windows.Forms.Button();
            this.SetSubTitleEndTimeBtn = new BasicUtility.ImageButton();
            this.SetSubTitleBeginTimeBtn = new BasicUtility.ImageButton();
            this.SubTitleEndTimeSpinEdit = new BasicUtility.TimespanSelector();
            this.SubTitleBeginTimeSpinEdit = new BasicUtility.TimespanSelector();
            this.SubTitleEndLbl = new System.Windows.Forms.Label();
            this.SubTitleBeginLbl = new System.Windows.Forms.Label();
            this.btnSubTitleListClose = new BasicUtility.ImageButton();
            this.SubTitleAddBtn = new System.Windows.Forms.Button();
            this.SubTitleSettingBtn = new System.Windows.Forms.Button();
            this.SubTitleListViewMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SubTitleEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SubTitleDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ThemeRightPanel = new System.Windows.Forms.Panel();
            this.lApplyThemeNote = new System.Windows.Forms.Label();
            this.cmdOpenThemeEditor = new System.Windows.Forms.Button();
            this.cmdEnableModifyThemeNoteLocation = new System.Windows.Forms.Button();
            this.cmdDisableModifyThemeNoteLocation = new System.Windows.Forms.Button();
            this.ApplyThemeListView = new Editor.ApplyThemeListView();
            this.ApplyThemeImgList = new System.Windows.Forms.ImageList(this.components);
            this.btnThemeListClose = new BasicUtility.ImageButton();
            this.cmdZoomRight = new BasicUtility.ImageButton();
            this.cmdZoomLeft = new BasicUtility.ImageButton();
            this.fsPlayer = new AxPLAYERLib_x64.AxocxPlayer();
            this.m_ListView = new PowerCam.CustomListView();
            this.colTitle = new System.Windows.Forms.ColumnHeader();
            this.colLen = new System.Windows.Forms.ColumnHeader();
            this.colPos = new System.Windows.Forms.ColumnHeader();
            this.colEnd = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colRecDate = new System.Windows.Forms.ColumnHeader();
            this.SubTitleListView = new Editor.CSubTitleListView();
            this.SubTitleHeader = new System.Windows.Forms.ColumnHeader();
            this.EditNoteWnd = new Editor.EditorNoteEditWnd();
            this.ProgCtrl = new Editor.FsProgCtrl();
            this.ApplyThemeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSetDefaultTheme = new System.Windows.Forms.ToolStripMenuItem();
            this.lTotalDuration = new System.Windows.Forms.Label();
            this.NoteListMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuNLEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNLDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBar.SuspendLayout();
            this.FsFrame.SuspendLayout();
            this.VcrCtrl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.VideoFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVideo)).BeginInit();
            this.LvMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TmrFrame)).BeginInit();
            this.SpeedMenu.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.NoteToolPanel.SuspendLayout();
            this.panelFontColor.SuspendLayout();
            this.panelFontAlignment.SuspendLayout();
            this.panelFontStyle.SuspendLayout();
            this.panelFontSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMarkerOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMarkerIn)).BeginInit();
            this.QuizRightPanel.SuspendLayout();
            this.QuizListViewMenu.SuspendLayout();
            this.SubTitleRightPanel.SuspendLayout();
            this.SubTitleListViewMenu.SuspendLayout();
            this.ThemeRightPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fsPlayer)).BeginInit();
            this.ApplyThemeMenu.SuspendLayout();
            this.NoteListMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolBar
            // 
            this.ToolBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.ToolbarDelete,            this.ToolbarAddIndex,            this.ToolbarRemoveIndex,            this.ToolbarEdit,            this.toolStripSeparator1,            this.ToolbarUp,            this.ToolbarDown,            this.ToolbarLeft,            this.ToolbarRight,            this.toolStripSeparator2,            this.ToolbarNoteList,            this.ToolbarQuizList,            this.ToolbarSubTitleList,            this.ToolbarInsertVideo,            this.toolStripSeparator7,            this.ToolbarThemeList,            this.ToolbarImport,            this.ToolbarExport,            this.toolStripSeparator3,            this.ToolbarUndo,            this.ToolbarRedo,            this.toolStripSeparator4,            this.ToolbarSave,            this.ToolbarExit});
            this.ToolBar.Location = new System.Drawing.Point(0, 0);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.Size = new System.Drawing.Size(1370, 47);
            this.ToolBar.TabIndex = 0;
            this.ToolBar.Click += new System.EventHandler(this.ToolBar_Click);
            // 
            // ToolbarDelete
            // 
            this.ToolbarDelete.Image = global::Editor.Properties.Resources.EmptyToolBarIcon;
            this.ToolbarDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarDelete.Name = "ToolbarDelete";
            this.ToolbarDelete.Size = new System.Drawing.Size(48, 44);
            this.ToolbarDelete.Text = "delete";
            this.ToolbarDelete.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.ToolbarDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarDelete.Click += new System.EventHandler(this.ToolbarDelete_Click);
            // 
            // ToolbarAddIndex
            // 
            this.ToolbarAddIndex.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarAddIndex.Name = "ToolbarAddIndex";
            this.ToolbarAddIndex.Size = new System.Drawing.Size(67, 44);
            this.ToolbarAddIndex.Text = "AddIndex";
            this.ToolbarAddIndex.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarAddIndex.Click += new System.EventHandler(this.ToolbarAddIndex_Click);
            // 
            // ToolbarRemoveIndex
            // 
            this.ToolbarRemoveIndex.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarRemoveIndex.Name = "ToolbarRemoveIndex";
            this.ToolbarRemoveIndex.Size = new System.Drawing.Size(90, 44);
            this.ToolbarRemoveIndex.Text = "RemoveIndex";
            this.ToolbarRemoveIndex.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarRemoveIndex.Click += new System.EventHandler(this.ToolbarRemoveIndex_Click);
            // 
            // ToolbarEdit
            // 
            this.ToolbarEdit.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarEdit.Name = "ToolbarEdit";
            this.ToolbarEdit.Size = new System.Drawing.Size(34, 44);
            this.ToolbarEdit.Text = "Edit";
            this.ToolbarEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarEdit.Click += new System.EventHandler(this.ToolbarEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 47);
            // 
            // ToolbarUp
            // 
            this.ToolbarUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarUp.Name = "ToolbarUp";
            this.ToolbarUp.Size = new System.Drawing.Size(29, 44);
            this.ToolbarUp.Text = "Up";
            this.ToolbarUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarUp.Click += new System.EventHandler(this.ToolbarUp_Click);
            // 
            // ToolbarDown
            // 
            this.ToolbarDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarDown.Name = "ToolbarDown";
            this.ToolbarDown.Size = new System.Drawing.Size(45, 44);
            this.ToolbarDown.Text = "Down";
            this.ToolbarDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarDown.Click += new System.EventHandler(this.ToolbarDown_Click);
            // 
            // ToolbarLeft
            // 
            this.ToolbarLeft.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarLeft.Name = "ToolbarLeft";
            this.ToolbarLeft.Size = new System.Drawing.Size(33, 44);
            this.ToolbarLeft.Text = "Left";
            this.ToolbarLeft.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarLeft.Click += new System.EventHandler(this.ToolbarLeft_Click);
            // 
            // ToolbarRight
            // 
            this.ToolbarRight.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarRight.Name = "ToolbarRight";
            this.ToolbarRight.Size = new System.Drawing.Size(42, 44);
            this.ToolbarRight.Text = "Right";
            this.ToolbarRight.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarRight.Click += new System.EventHandler(this.ToolbarRight_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 47);
            // 
            // ToolbarNoteList
            // 
            this.ToolbarNoteList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarNoteList.Name = "ToolbarNoteList";
            this.ToolbarNoteList.Size = new System.Drawing.Size(41, 44);
            this.ToolbarNoteList.Text = "Note";
            this.ToolbarNoteList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarNoteList.Click += new System.EventHandler(this.ToolbarNoteList_Click);
            // 
            // ToolbarQuizList
            // 
            this.ToolbarQuizList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarQuizList.Name = "ToolbarQuizList";
            this.ToolbarQuizList.Size = new System.Drawing.Size(38, 44);
            this.ToolbarQuizList.Text = "Quiz";
            this.ToolbarQuizList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarQuizList.Visible = false;
            this.ToolbarQuizList.Click += new System.EventHandler(this.ToolbarQuizList_Click);
            // 
            // ToolbarSubTitleList
            // 
            this.ToolbarSubTitleList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarSubTitleList.Name = "ToolbarSubTitleList";
            this.ToolbarSubTitleList.Size = new System.Drawing.Size(58, 44);
            this.ToolbarSubTitleList.Text = "SubTitle";
            this.ToolbarSubTitleList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarSubTitleList.Click += new System.EventHandler(this.ToolbarSubTitleList_Click);
            // 
            // ToolbarInsertVideo
            // 
            this.ToolbarInsertVideo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarInsertVideo.Name = "ToolbarInsertVideo";
            this.ToolbarInsertVideo.Size = new System.Drawing.Size(76, 44);
            this.ToolbarInsertVideo.Text = "InsertVideo";
            this.ToolbarInsertVideo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarInsertVideo.Click += new System.EventHandler(this.ToolbarInsertVideo_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 47);
            // 
            // ToolbarThemeList
            // 
            this.ToolbarThemeList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarThemeList.Name = "ToolbarThemeList";
            this.ToolbarThemeList.Size = new System.Drawing.Size(51, 44);
            this.ToolbarThemeList.Text = "Theme";
            this.ToolbarThemeList.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarThemeList.Click += new System.EventHandler(this.ToolbarThemeList_Click);
            // 
            // ToolbarImport
            // 
            this.ToolbarImport.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarImport.Name = "ToolbarImport";
            this.ToolbarImport.Size = new System.Drawing.Size(50, 44);
            this.ToolbarImport.Text = "Import";
            this.ToolbarImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarImport.Click += new System.EventHandler(this.ToolbarImport_Click);
            // 
            // ToolbarExport
            // 
            this.ToolbarExport.ImageTransparentColor = System.Drawing.Color.White;
            this.ToolbarExport.Name = "ToolbarExport";
            this.ToolbarExport.Size = new System.Drawing.Size(49, 44);
            this.ToolbarExport.Text = "Export";
            this.ToolbarExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarExport.Click += new System.EventHandler(this.ToolbarExport_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 47);
            // 
            // ToolbarUndo
            // 
            this.ToolbarUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarUndo.Name = "ToolbarUndo";
            this.ToolbarUndo.Size = new System.Drawing.Size(44, 44);
            this.ToolbarUndo.Text = "Undo";
            this.ToolbarUndo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarUndo.Click += new System.EventHandler(this.ToolbarUndo_Click);
            // 
            // ToolbarRedo
            // 
            this.ToolbarRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarRedo.Name = "ToolbarRedo";
            this.ToolbarRedo.Size = new System.Drawing.Size(43, 44);
            this.ToolbarRedo.Text = "Redo";
            this.ToolbarRedo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarRedo.Click += new System.EventHandler(this.ToolbarRedo_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 47);
            // 
            // ToolbarSave
            // 
            this.ToolbarSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarSave.Name = "ToolbarSave";
            this.ToolbarSave.Size = new System.Drawing.Size(39, 44);
            this.ToolbarSave.Text = "Save";
            this.ToolbarSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarSave.Click += new System.EventHandler(this.ToolbarSave_Click);
            // 
            // ToolbarExit
            // 
            this.ToolbarExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolbarExit.Name = "ToolbarExit";
            this.ToolbarExit.Size = new System.Drawing.Size(32, 44);
            this.ToolbarExit.Text = "Exit";
            this.ToolbarExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolbarExit.Click += new System.EventHandler(this.ToolbarExit_Click);
            // 
            // FsFrame
            // 
            this.FsFrame.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.FsFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FsFrame.Controls.Add(this.fspBorder);
            this.FsFrame.Location = new System.Drawing.Point(207, 50);
            this.FsFrame.Name = "FsFrame";
            this.FsFrame.Size = new System.Drawing.Size(865, 336);
            this.FsFrame.TabIndex = 2;
            // 
            // fspBorder
            // 
            this.fspBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.fspBorder.Location = new System.Drawing.Point(212, 20);
            this.fspBorder.Name = "fspBorder";
            this.fspBorder.Size = new System.Drawing.Size(429, 288);
            this.fspBorder.TabIndex = 1;
            // 
            // VcrCtrl
            // 
            this.VcrCtrl.Controls.Add(this.cmdSetNSLevel);
            this.VcrCtrl.Controls.Add(this.lSeek);
            this.VcrCtrl.Controls.Add(this.cmdZoomOut);
            this.VcrCtrl.Controls.Add(this.cmdZoomIn);
            this.VcrCtrl.Controls.Add(this.TrimBtn);
            this.VcrCtrl.Controls.Add(this.chkAuto);
            this.VcrCtrl.Controls.Add(this.cmdSetVol);
            this.VcrCtrl.Controls.Add(this.cmdNext);
            this.VcrCtrl.Controls.Add(this.cmdPrev);
            this.VcrCtrl.Controls.Add(this.cmdNextFrame);
            this.VcrCtrl.Controls.Add(this.cmdPrevFrame);
            this.VcrCtrl.Controls.Add(this.cmdStop);
            this.VcrCtrl.Controls.Add(this.cmdPlay);
            this.VcrCtrl.Controls.Add(this.panel1);
            this.VcrCtrl.Controls.Add(this.cmdSpeed);
            this.VcrCtrl.Location = new System.Drawing.Point(209, 444);
            this.VcrCtrl.Name = "VcrCtrl";
            this.VcrCtrl.Size = new System.Drawing.Size(766, 21);
            this.VcrCtrl.TabIndex = 5;
            // 
            // cmdSetNSLevel
            // 
            this.cmdSetNSLevel.BmpChecked = null;
            this.cmdSetNSLevel.BmpDisable = null;
            this.cmdSetNSLevel.BmpHover = null;
            this.cmdSetNSLevel.BmpNormal = null;
            this.cmdSetNSLevel.BmpPress = null;
            this.cmdSetNSLevel.Checked = false;
            this.cmdSetNSLevel.ClickImageOffset = false;
            this.cmdSetNSLevel.ImageChecked = null;
            this.cmdSetNSLevel.ImageDisable = null;
            this.cmdSetNSLevel.ImageHover = null;
            this.cmdSetNSLevel.ImagePress = null;
            this.cmdSetNSLevel.Location = new System.Drawing.Point(100, 0);
            this.cmdSetNSLevel.Name = "cmdSetNSLevel";
            this.cmdSetNSLevel.Size = new System.Drawing.Size(20, 20);
            this.cmdSetNSLevel.TabIndex = 14;
            this.cmdSetNSLevel.Toggled = false;
            this.cmdSetNSLevel.UseVisualStyleBackColor = true;
            this.cmdSetNSLevel.Click += new System.EventHandler(this.cmdSetNSLevel_Click);
            // 
            // lSeek
            // 
            this.lSeek.BackColor = System.Drawing.Color.Red;
            this.lSeek.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSeek.ForeColor = System.Drawing.Color.White;
            this.lSeek.Location = new System.Drawing.Point(0, 0);
            this.lSeek.Name = "lSeek";
            this.lSeek.Size = new System.Drawing.Size(53, 20);
            this.lSeek.TabIndex = 0;
            this.lSeek.Text = "Seeking";
            this.lSeek.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lSeek.Visible = false;
            // 
            // cmdZoomOut
            // 
            this.cmdZoomOut.BmpChecked = null;
            this.cmdZoomOut.BmpDisable = null;
            this.cmdZoomOut.BmpHover = null;
            this.cmdZoomOut.BmpNormal = null;
            this.cmdZoomOut.BmpPress = null;
            this.cmdZoomOut.Checked = false;
            this.cmdZoomOut.ClickImageOffset = false;
            this.cmdZoomOut.ImageChecked = null;
            this.cmdZoomOut.ImageDisable = null;
            this.cmdZoomOut.ImageHover = null;
            this.cmdZoomOut.ImagePress = null;
            this.cmdZoomOut.Location = new System.Drawing.Point(751, 0);
            this.cmdZoomOut.Name = "cmdZoomOut";
            this.cmdZoomOut.Size = new System.Drawing.Size(20, 20);
            this.cmdZoomOut.TabIndex = 13;
            this.cmdZoomOut.Toggled = false;
            this.cmdZoomOut.UseVisualStyleBackColor = true;
            this.cmdZoomOut.Click += new System.EventHandler(this.cmdZoomOut_Click);
            // 
            // cmdZoomIn
            // 
            this.cmdZoomIn.BmpChecked = null;
            this.cmdZoomIn.BmpDisable = null;
            this.cmdZoomIn.BmpHover = null;
            this.cmdZoomIn.BmpNormal = null;
            this.cmdZoomIn.BmpPress = null;
            this.cmdZoomIn.Checked = false;
            this.cmdZoomIn.ClickImageOffset = false;
            this.cmdZoomIn.ImageChecked = null;
            this.cmdZoomIn.ImageDisable = null;
            this.cmdZoomIn.ImageHover = null;
            this.cmdZoomIn.ImagePress = null;
            this.cmdZoomIn.Location = new System.Drawing.Point(56, 0);
            this.cmdZoomIn.Name = "cmdZoomIn";
            this.cmdZoomIn.Size = new System.Drawing.Size(20, 20);
            this.cmdZoomIn.TabIndex = 12;
            this.cmdZoomIn.Toggled = false;
            this.cmdZoomIn.UseVisualStyleBackColor = true;
            this.cmdZoomIn.Click += new System.EventHandler(this.cmdZoomIn_Click);
            // 
            // TrimBtn
            // 
            this.TrimBtn.BmpChecked = null;
            this.TrimBtn.BmpDisable = null;
            this.TrimBtn.BmpHover = null;
            this.TrimBtn.BmpNormal = null;
            this.TrimBtn.BmpPress = null;
            this.TrimBtn.Checked = false;
            this.TrimBtn.ClickImageOffset = false;
            this.TrimBtn.ImageChecked = null;
            this.TrimBtn.ImageDisable = null;
            this.TrimBtn.ImageHover = null;
            this.TrimBtn.ImagePress = null;
            this.TrimBtn.Location = new System.Drawing.Point(122, 0);
            this.TrimBtn.Name = "TrimBtn";
            this.TrimBtn.Size = new System.Drawing.Size(20, 20);
            this.TrimBtn.TabIndex = 11;
            this.TrimBtn.Toggled = false;
            this.TrimBtn.UseVisualStyleBackColor = true;
            this.TrimBtn.Click += new System.EventHandler(this.TrimBtn_Click);
            // 
            // chkAuto
            // 
            this.chkAuto.AutoSize = true;
            this.chkAuto.Location = new System.Drawing.Point(674, 2);
            this.chkAuto.Name = "chkAuto";
            this.chkAuto.Size = new System.Drawing.Size(72, 16);
            this.chkAuto.TabIndex = 10;
            this.chkAuto.Text = "連續播放";
            this.chkAuto.UseVisualStyleBackColor = true;
            // 
            // cmdSetVol
            // 
            this.cmdSetVol.BmpChecked = null;
            this.cmdSetVol.BmpDisable = null;
            this.cmdSetVol.BmpHover = null;
            this.cmdSetVol.BmpNormal = null;
            this.cmdSetVol.BmpPress = null;
            this.cmdSetVol.Checked = false;
            this.cmdSetVol.ClickImageOffset = false;
            this.cmdSetVol.ImageChecked = null;
            this.cmdSetVol.ImageDisable = null;
            this.cmdSetVol.ImageHover = null;
            this.cmdSetVol.ImagePress = null;
            this.cmdSetVol.Location = new System.Drawing.Point(78, 0);
            this.cmdSetVol.Name = "cmdSetVol";
            this.cmdSetVol.Size = new System.Drawing.Size(20, 20);
            this.cmdSetVol.TabIndex = 9;
            this.cmdSetVol.Toggled = false;
            this.cmdSetVol.UseVisualStyleBackColor = true;
            this.cmdSetVol.Click += new System.EventHandler(this.cmdSetVol_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.BmpChecked = null;
            this.cmdNext.BmpDisable = null;
            this.cmdNext.BmpHover = null;
            this.cmdNext.BmpNormal = null;
            this.cmdNext.BmpPress = null;
            this.cmdNext.Checked = false;
            this.cmdNext.ClickImageOffset = false;
            this.cmdNext.ImageChecked = null;
            this.cmdNext.ImageDisable = null;
            this.cmdNext.ImageHover = null;
            this.cmdNext.ImagePress = null;
            this.cmdNext.Location = new System.Drawing.Point(626, 0);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(41, 21);
            this.cmdNext.TabIndex = 8;
            this.cmdNext.Toggled = false;
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdPrev
            // 
            this.cmdPrev.BmpChecked = null;
            this.cmdPrev.BmpDisable = null;
            this.cmdPrev.BmpHover = null;
            this.cmdPrev.BmpNormal = null;
            this.cmdPrev.BmpPress = null;
            this.cmdPrev.Checked = false;
            this.cmdPrev.ClickImageOffset = false;
            this.cmdPrev.ImageChecked = null;
            this.cmdPrev.ImageDisable = null;
            this.cmdPrev.ImageHover = null;
            this.cmdPrev.ImagePress = null;
            this.cmdPrev.Location = new System.Drawing.Point(579, 0);
            this.cmdPrev.Name = "cmdPrev";
            this.cmdPrev.Size = new System.Drawing.Size(41, 21);
            this.cmdPrev.TabIndex = 7;
            this.cmdPrev.Toggled = false;
            this.cmdPrev.UseVisualStyleBackColor = true;
            this.cmdPrev.Click += new System.EventHandler(this.cmdPrev_Click);
            // 
            // cmdNextFrame
            // 
            this.cmdNextFrame.BmpChecked = null;
            this.cmdNextFrame.BmpDisable = null;
            this.cmdNextFrame.BmpHover = null;
            this.cmdNextFrame.BmpNormal = null;
            this.cmdNextFrame.BmpPress = null;
            this.cmdNextFrame.Checked = false;
            this.cmdNextFrame.ClickImageOffset = false;
            this.cmdNextFrame.ImageChecked = null;
            this.cmdNextFrame.ImageDisable = null;
            this.cmdNextFrame.ImageHover = null;
            this.cmdNextFrame.ImagePress = null;
            this.cmdNextFrame.Location = new System.Drawing.Point(532, 0);
            this.cmdNextFrame.Name = "cmdNextFrame";
            this.cmdNextFrame.Size = new System.Drawing.Size(41, 21);
            this.cmdNextFrame.TabIndex = 6;
            this.cmdNextFrame.Toggled = false;
            this.cmdNextFrame.UseVisualStyleBackColor = true;
            this.cmdNextFrame.Click += new System.EventHandler(this.cmdNextFrame_Click);
            // 
            // cmdPrevFrame
            // 
            this.cmdPrevFrame.BmpChecked = null;
            this.cmdPrevFrame.BmpDisable = null;
            this.cmdPrevFrame.BmpHover = null;
            this.cmdPrevFrame.BmpNormal = null;
            this.cmdPrevFrame.BmpPress = null;
            this.cmdPrevFrame.Checked = false;
            this.cmdPrevFrame.ClickImageOffset = false;
            this.cmdPrevFrame.ImageChecked = null;
            this.cmdPrevFrame.ImageDisable = null;
            this.cmdPrevFrame.ImageHover = null;
            this.cmdPrevFrame.ImagePress = null;
            this.cmdPrevFrame.Location = new System.Drawing.Point(485, 0);
            this.cmdPrevFrame.Name = "cmdPrevFrame";
            this.cmdPrevFrame.Size = new System.Drawing.Size(41, 21);
            this.cmdPrevFrame.TabIndex = 5;
            this.cmdPrevFrame.Toggled = false;
            this.cmdPrevFrame.UseVisualStyleBackColor = true;
            this.cmdPrevFrame.Click += new System.EventHandler(this.cmdPrevFrame_Click);
            // 
            // cmdStop
            // 
            this.cmdStop.BmpChecked = null;
            this.cmdStop.BmpDisable = null;
            this.cmdStop.BmpHover = null;
            this.cmdStop.BmpNormal = null;
            this.cmdStop.BmpPress = null;
            this.cmdStop.Checked = false;
            this.cmdStop.ClickImageOffset = false;
            this.cmdStop.ImageChecked = null;
            this.cmdStop.ImageDisable = null;
            this.cmdStop.ImageHover = null;
            this.cmdStop.ImagePress = null;
            this.cmdStop.Location = new System.Drawing.Point(438, 0);
            this.cmdStop.Name = "cmdStop";
            this.cmdStop.Size = new System.Drawing.Size(41, 21);
            this.cmdStop.TabIndex = 4;
            this.cmdStop.Toggled = false;
            this.cmdStop.UseVisualStyleBackColor = true;
            this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
            // 
            // cmdPlay
            // 
            this.cmdPlay.BmpChecked = null;
            this.cmdPlay.BmpDisable = null;
            this.cmdPlay.BmpHover = null;
            this.cmdPlay.BmpNormal = null;
            this.cmdPlay.BmpPress = null;
            this.cmdPlay.Checked = false;
            this.cmdPlay.ClickImageOffset = false;
            this.cmdPlay.ImageChecked = null;
            this.cmdPlay.ImageDisable = null;
            this.cmdPlay.ImageHover = null;
            this.cmdPlay.ImagePress = null;
            this.cmdPlay.Location = new System.Drawing.Point(391, 0);
            this.cmdPlay.Name = "cmdPlay";
            this.cmdPlay.Size = new System.Drawing.Size(41, 21);
            this.cmdPlay.TabIndex = 3;
            this.cmdPlay.Toggled = false;
            this.cmdPlay.UseVisualStyleBackColor = true;
            this.cmdPlay.Click += new System.EventHandler(this.cmdPlay_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lPlayInfo);
            this.panel1.Location = new System.Drawing.Point(151, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(231, 20);
            this.panel1.TabIndex = 2;
            // 
            // lPlayInfo
            // 
            this.lPlayInfo.BackColor = System.Drawing.Color.Transparent;
            this.lPlayInfo.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPlayInfo.ForeColor = System.Drawing.Color.Yellow;
            this.lPlayInfo.Location = new System.Drawing.Point(8, 0);
            this.lPlayInfo.Name = "lPlayInfo";
            this.lPlayInfo.Size = new System.Drawing.Size(220, 17);
            this.lPlayInfo.TabIndex = 0;
            this.lPlayInfo.Text = "0:00:00.0 / 0:00:00.0";
            this.lPlayInfo.Click += new System.EventHandler(this.lPlayInfo_Click);
            // 
            // cmdSpeed
            // 
            this.cmdSpeed.BmpChecked = null;
            this.cmdSpeed.BmpDisable = null;
            this.cmdSpeed.BmpHover = global::Editor.Properties.Resources.speed_hover;
            this.cmdSpeed.BmpNormal = global::Editor.Properties.Resources.speed;
            this.cmdSpeed.BmpPress = global::Editor.Properties.Resources.speed_click;
            this.cmdSpeed.Checked = false;
            this.cmdSpeed.ClickImageOffset = false;
            this.cmdSpeed.ImageChecked = null;
            this.cmdSpeed.ImageDisable = null;
            this.cmdSpeed.ImageHover = null;
            this.cmdSpeed.ImagePress = null;
            this.cmdSpeed.Location = new System.Drawing.Point(0, 0);
            this.cmdSpeed.Name = "cmdSpeed";
            this.cmdSpeed.Size = new System.Drawing.Size(53, 20);
            this.cmdSpeed.TabIndex = 14;
            this.cmdSpeed.Text = "1.0X";
            this.cmdSpeed.Toggled = false;
            this.cmdSpeed.UseVisualStyleBackColor = true;
            this.cmdSpeed.Click += new System.EventHandler(this.cmdSpeed_Click);
            // 
            // VideoFrame
            // 
            this.VideoFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.VideoFrame.Controls.Add(this.picVideo);
            this.VideoFrame.Location = new System.Drawing.Point(8, 344);
            this.VideoFrame.Name = "VideoFrame";
            this.VideoFrame.Size = new System.Drawing.Size(210, 137);
            this.VideoFrame.TabIndex = 6;
            // 
            // picVideo
            // 
            this.picVideo.BackColor = System.Drawing.Color.White;
            this.picVideo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picVideo.Enabled = false;
            this.picVideo.Location = new System.Drawing.Point(24, 7);
            this.picVideo.Name = "picVideo";
            this.picVideo.Size = new System.Drawing.Size(162, 122);
            this.picVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picVideo.TabIndex = 4;
            this.picVideo.TabStop = false;
            // 
            // lImportInteIndex
            // 
            this.lImportInteIndex.AutoSize = true;
            this.lImportInteIndex.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lImportInteIndex.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lImportInteIndex.ForeColor = System.Drawing.Color.Blue;
            this.lImportInteIndex.Location = new System.Drawing.Point(12, 240);
            this.lImportInteIndex.Name = "lImportInteIndex";
            this.lImportInteIndex.Size = new System.Drawing.Size(86, 12);
            this.lImportInteIndex.TabIndex = 7;
            this.lImportInteIndex.Text = "* 匯入輔助索引";
            this.lImportInteIndex.Click += new System.EventHandler(this.lImportInteIndex_Click);
            // 
            // chkIndexType
            // 
            this.chkIndexType.Location = new System.Drawing.Point(8, 255);
            this.chkIndexType.Name = "chkIndexType";
            this.chkIndexType.Size = new System.Drawing.Size(186, 25);
            this.chkIndexType.TabIndex = 8;
            this.chkIndexType.Text = "Disable line number";
            this.chkIndexType.UseVisualStyleBackColor = true;
            this.chkIndexType.Click += new System.EventHandler(this.chkIndexType_Click);
            // 
            // lCursorSetting
            // 
            this.lCursorSetting.AutoSize = true;
            this.lCursorSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lCursorSetting.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lCursorSetting.ForeColor = System.Drawing.Color.Blue;
            this.lCursorSetting.Location = new System.Drawing.Point(57, 291);
            this.lCursorSetting.Name = "lCursorSetting";
            this.lCursorSetting.Size = new System.Drawing.Size(61, 12);
            this.lCursorSetting.TabIndex = 10;
            this.lCursorSetting.Text = "(詳細設定)";
            this.lCursorSetting.Click += new System.EventHandler(this.lCursorSetting_Click);
            // 
            // tmrLayout
            // 
            this.tmrLayout.Interval = 50;
            this.tmrLayout.Tick += new System.EventHandler(this.tmrLayout_Tick);
            // 
            // tmrTouchReg
            // 
            this.tmrTouchReg.Interval = 2000;
            this.tmrTouchReg.Tick += new System.EventHandler(this.tmrTouchReg_Tick);
            // 
            // LvMenu
            // 
            this.LvMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.mnuDelete,            this.mnuMerge,            this.mnuEdit,            this.toolStripSeparator5,            this.mnuUp,            this.mnuDown,            this.mnuUnindent,            this.mnuIndent,            this.toolStripSeparator6,            this.mnuExport});
            this.LvMenu.Name = "LvMenu";
            this.LvMenu.Size = new System.Drawing.Size(154, 192);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(153, 22);
            this.mnuDelete.Text = "mnuDelete";
            this.mnuDelete.Click += new System.EventHandler(this.ToolbarDelete_Click);
            // 
            // mnuMerge
            // 
            this.mnuMerge.Name = "mnuMerge";
            this.mnuMerge.Size = new System.Drawing.Size(153, 22);
            this.mnuMerge.Text = "mnuMerge";
            this.mnuMerge.Click += new System.EventHandler(this.ToolbarRemoveIndex_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(153, 22);
            this.mnuEdit.Text = "mnuEdit";
            this.mnuEdit.Click += new System.EventHandler(this.ToolbarEdit_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(150, 6);
            // 
            // mnuUp
            // 
            this.mnuUp.Name = "mnuUp";
            this.mnuUp.Size = new System.Drawing.Size(153, 22);
            this.mnuUp.Text = "mnuUp";
            this.mnuUp.Click += new System.EventHandler(this.ToolbarUp_Click);
            // 
            // mnuDown
            // 
            this.mnuDown.Name = "mnuDown";
            this.mnuDown.Size = new System.Drawing.Size(153, 22);
            this.mnuDown.Text = "mnuDown";
            this.mnuDown.Click += new System.EventHandler(this.ToolbarDown_Click);
            // 
            // mnuUnindent
            // 
            this.mnuUnindent.Name = "mnuUnindent";
            this.mnuUnindent.Size = new System.Drawing.Size(153, 22);
            this.mnuUnindent.Text = "mnuUnindent";
            this.mnuUnindent.Click += new System.EventHandler(this.ToolbarLeft_Click);
            // 
            // mnuIndent
            // 
            this.mnuIndent.Name = "mnuIndent";
            this.mnuIndent.Size = new System.Drawing.Size(153, 22);
            this.mnuIndent.Text = "mnuIndent";
            this.mnuIndent.Click += new System.EventHandler(this.ToolbarRight_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(150, 6);
            // 
            // mnuExport
            // 
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.Size = new System.Drawing.Size(153, 22);
            this.mnuExport.Text = "mnuExport";
            this.mnuExport.Click += new System.EventHandler(this.ToolbarExport_Click);
            // 
            // TmrFrame
            // 
            this.TmrFrame.Elapsed += new System.Timers.ElapsedEventHandler(this.TmrFrame_Elapsed);
            // 
            // SpeedMenu
            // 
            this.SpeedMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.mnu_1_0,            this.mnu_1_2,            this.mnu_1_4,            this.mnu_1_6,            this.mnu_2_0,            this.mnu_3_0,            this.mnu_5_0});
            this.SpeedMenu.Name = "SpeedMenu";
            this.SpeedMenu.Size = new System.Drawing.Size(100, 158);
            // 
            // mnu_1_0
            // 
            this.mnu_1_0.Name = "mnu_1_0";
            this.mnu_1_0.Size = new System.Drawing.Size(99, 22);
            this.mnu_1_0.Text = "1x";
            this.mnu_1_0.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // mnu_1_2
            // 
            this.mnu_1_2.Name = "mnu_1_2";
            this.mnu_1_2.Size = new System.Drawing.Size(99, 22);
            this.mnu_1_2.Text = "1.2x";
            this.mnu_1_2.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // mnu_1_4
            // 
            this.mnu_1_4.Name = "mnu_1_4";
            this.mnu_1_4.Size = new System.Drawing.Size(99, 22);
            this.mnu_1_4.Text = "1.4x";
            this.mnu_1_4.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // mnu_1_6
            // 
            this.mnu_1_6.Name = "mnu_1_6";
            this.mnu_1_6.Size = new System.Drawing.Size(99, 22);
            this.mnu_1_6.Text = "1.6x";
            this.mnu_1_6.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // mnu_2_0
            // 
            this.mnu_2_0.Name = "mnu_2_0";
            this.mnu_2_0.Size = new System.Drawing.Size(99, 22);
            this.mnu_2_0.Text = "2x";
            this.mnu_2_0.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // mnu_3_0
            // 
            this.mnu_3_0.Name = "mnu_3_0";
            this.mnu_3_0.Size = new System.Drawing.Size(99, 22);
            this.mnu_3_0.Text = "3x";
            this.mnu_3_0.Visible = false;
            this.mnu_3_0.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // mnu_5_0
            // 
            this.mnu_5_0.Name = "mnu_5_0";
            this.mnu_5_0.Size = new System.Drawing.Size(99, 22);
            this.mnu_5_0.Text = "5x";
            this.mnu_5_0.Visible = false;
            this.mnu_5_0.Click += new System.EventHandler(this.mnu_SpeedMenu_Click);
            // 
            // RightPanel
            // 
            this.RightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RightPanel.Controls.Add(this.DurationSpinEdit);
            this.RightPanel.Controls.Add(this.chkNotePauseVideo);
            this.RightPanel.Controls.Add(this.btnObjectListClose);
            this.RightPanel.Controls.Add(this.NoteToolPanel);
            this.RightPanel.Controls.Add(this.ThemeBKObjListView);
            this.RightPanel.Controls.Add(this.EndTimeSpinEdit);
            this.RightPanel.Controls.Add(this.StartTimeSpinEdit);
            this.RightPanel.Controls.Add(this.EndAniLbl);
            this.RightPanel.Controls.Add(this.StartAniLbl);
            this.RightPanel.Controls.Add(this.EndAniSettingBtn);
            this.RightPanel.Controls.Add(this.StartAniSettingBtn);
            this.RightPanel.Controls.Add(this.NoteObjListView);
            this.RightPanel.Location = new System.Drawing.Point(860, 50);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(219, 365);
            this.RightPanel.TabIndex = 16;
            this.RightPanel.Visible = false;
            // 
            // DurationSpinEdit
            // 
            this.DurationSpinEdit.ChangeUnit = 1;
            this.DurationSpinEdit.Location = new System.Drawing.Point(40, 192);
            this.DurationSpinEdit.Margin = new System.Windows.Forms.Padding(0);
            this.DurationSpinEdit.Maximum = 359999900;
            this.DurationSpinEdit.Minimum = 0;
            this.DurationSpinEdit.Name = "DurationSpinEdit";
            this.DurationSpinEdit.Size = new System.Drawing.Size(96, 22);
            this.DurationSpinEdit.TabIndex = 23;
            this.DurationSpinEdit.TimespanInMs = 0;
            this.DurationSpinEdit.ValueChange += new System.EventHandler(this.DurationSpinEdit_ValueChanged);
            // 
            // chkNotePauseVideo
            // 
            this.chkNotePauseVideo.AutoSize = true;
            this.chkNotePauseVideo.Location = new System.Drawing.Point(10, 226);
            this.chkNotePauseVideo.Name = "chkNotePauseVideo";
            this.chkNotePauseVideo.Size = new System.Drawing.Size(120, 16);
            this.chkNotePauseVideo.TabIndex = 22;
            this.chkNotePauseVideo.Text = "出現期間暫停播放";
            this.chkNotePauseVideo.UseVisualStyleBackColor = true;
            this.chkNotePauseVideo.Click += new System.EventHandler(this.chkNotePauseVideo_Click);
            // 
            // btnObjectListClose
            // 
            this.btnObjectListClose.BmpChecked = null;
            this.btnObjectListClose.BmpDisable = null;
            this.btnObjectListClose.BmpHover = global::Editor.Properties.Resources.close8;
            this.btnObjectListClose.BmpNormal = global::Editor.Properties.Resources.close8;
            this.btnObjectListClose.BmpPress = global::Editor.Properties.Resources.close8_r;
            this.btnObjectListClose.Checked = false;
            this.btnObjectListClose.ClickImageOffset = false;
            this.btnObjectListClose.FlatAppearance.BorderSize = 0;
            this.btnObjectListClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnObjectListClose.ImageChecked = null;
            this.btnObjectListClose.ImageDisable = null;
            this.btnObjectListClose.ImageHover = null;
            this.btnObjectListClose.ImagePress = null;
            this.btnObjectListClose.Location = new System.Drawing.Point(202, 3);
            this.btnObjectListClose.Name = "btnObjectListClose";
            this.btnObjectListClose.Size = new System.Drawing.Size(10, 10);
            this.btnObjectListClose.TabIndex = 20;
            this.btnObjectListClose.Toggled = false;
            this.btnObjectListClose.UseVisualStyleBackColor = true;
            this.btnObjectListClose.Click += new System.EventHandler(this.btnObjectListClose_Click);
            // 
            // NoteToolPanel
            // 
            this.NoteToolPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.NoteToolPanel.Controls.Add(this.EllipseArcToolBtn);
            this.NoteToolPanel.Controls.Add(this.BezierToolBtn);
            this.NoteToolPanel.Controls.Add(this.HexagonToolBtn);
            this.NoteToolPanel.Controls.Add(this.PentagonToolBtn);
            this.NoteToolPanel.Controls.Add(this.DiamondToolBtn);
            this.NoteToolPanel.Controls.Add(this.TriangleToolBtn);
            this.NoteToolPanel.Controls.Add(this.CapScreenBtn);
            this.NoteToolPanel.Controls.Add(this.ImageToolBtn);
            this.NoteToolPanel.Controls.Add(this.line1);
            this.NoteToolPanel.Controls.Add(this.panelFontColor);
            this.NoteToolPanel.Controls.Add(this.panelFontAlignment);
            this.NoteToolPanel.Controls.Add(this.panelFontStyle);
            this.NoteToolPanel.Controls.Add(this.panelFontSize);
            this.NoteToolPanel.Controls.Add(this.cmbFontSize);
            this.NoteToolPanel.Controls.Add(this.cmbFontName);
            this.NoteToolPanel.Controls.Add(this.MosaicToolBtn);
            this.NoteToolPanel.Controls.Add(this.EllipseCalloutToolBtn);
            this.NoteToolPanel.Controls.Add(this.RoundedRectCalloutToolBtn);
            this.NoteToolPanel.Controls.Add(this.RectCalloutToolBtn);
            this.NoteToolPanel.Controls.Add(this.FreeFormToolBtn);
            this.NoteToolPanel.Controls.Add(this.RoundedRectToolBtn);
            this.NoteToolPanel.Controls.Add(this.CircleToolBtn);
            this.NoteToolPanel.Controls.Add(this.DownArrowToolBtn);
            this.NoteToolPanel.Controls.Add(this.RightArrowToolBtn);
            this.NoteToolPanel.Controls.Add(this.HighLighterToolBtn);
            this.NoteToolPanel.Controls.Add(this.PenToolBtn);
            this.NoteToolPanel.Controls.Add(this.ArrowToolBtn);
            this.NoteToolPanel.Controls.Add(this.LineToolBtn);
            this.NoteToolPanel.Controls.Add(this.TextBoxVToolBtn);
            this.NoteToolPanel.Controls.Add(this.RectToolBtn);
            this.NoteToolPanel.Controls.Add(this.TextToolBtn);
            this.NoteToolPanel.Location = new System.Drawing.Point(10, 16);
            this.NoteToolPanel.Name = "NoteToolPanel";
            this.NoteToolPanel.Size = new System.Drawing.Size(196, 136);
            this.NoteToolPanel.TabIndex = 21;
            // 
            // EllipseArcToolBtn
            // 
            this.EllipseArcToolBtn.BmpChecked = null;
            this.EllipseArcToolBtn.BmpDisable = null;
            this.EllipseArcToolBtn.BmpHover = null;
            this.EllipseArcToolBtn.BmpNormal = null;
            this.EllipseArcToolBtn.BmpPress = null;
            this.EllipseArcToolBtn.Checked = false;
            this.EllipseArcToolBtn.ClickImageOffset = false;
            this.EllipseArcToolBtn.ImageChecked = null;
            this.EllipseArcToolBtn.ImageDisable = null;
            this.EllipseArcToolBtn.ImageHover = null;
            this.EllipseArcToolBtn.ImagePress = null;
            this.EllipseArcToolBtn.Location = new System.Drawing.Point(170, 108);
            this.EllipseArcToolBtn.Name = "EllipseArcToolBtn";
            this.EllipseArcToolBtn.Size = new System.Drawing.Size(22, 22);
            this.EllipseArcToolBtn.TabIndex = 32;
            this.EllipseArcToolBtn.Toggled = true;
            this.EllipseArcToolBtn.UseVisualStyleBackColor = true;
            this.EllipseArcToolBtn.Click += new System.EventHandler(this.EllipseArcToolBtn_Click);
            // 
            // BezierToolBtn
            // 
            this.BezierToolBtn.BmpChecked = null;
            this.BezierToolBtn.BmpDisable = null;
            this.BezierToolBtn.BmpHover = null;
            this.BezierToolBtn.BmpNormal = null;
            this.BezierToolBtn.BmpPress = null;
            this.BezierToolBtn.Checked = false;
            this.BezierToolBtn.ClickImageOffset = false;
            this.BezierToolBtn.ImageChecked = null;
            this.BezierToolBtn.ImageDisable = null;
            this.BezierToolBtn.ImageHover = null;
            this.BezierToolBtn.ImagePress = null;
            this.BezierToolBtn.Location = new System.Drawing.Point(146, 108);
            this.BezierToolBtn.Name = "BezierToolBtn";
            this.BezierToolBtn.Size = new System.Drawing.Size(22, 22);
            this.BezierToolBtn.TabIndex = 31;
            this.BezierToolBtn.Toggled = true;
            this.BezierToolBtn.UseVisualStyleBackColor = true;
            this.BezierToolBtn.Click += new System.EventHandler(this.BezierToolBtn_Click);
            // 
            // HexagonToolBtn
            // 
            this.HexagonToolBtn.BmpChecked = null;
            this.HexagonToolBtn.BmpDisable = null;
            this.HexagonToolBtn.BmpHover = null;
            this.HexagonToolBtn.BmpNormal = null;
            this.HexagonToolBtn.BmpPress = null;
            this.HexagonToolBtn.Checked = false;
            this.HexagonToolBtn.ClickImageOffset = false;
            this.HexagonToolBtn.ImageChecked = null;
            this.HexagonToolBtn.ImageDisable = null;
            this.HexagonToolBtn.ImageHover = null;
            this.HexagonToolBtn.ImagePress = null;
            this.HexagonToolBtn.Location = new System.Drawing.Point(122, 108);
            this.HexagonToolBtn.Name = "HexagonToolBtn";
            this.HexagonToolBtn.Size = new System.Drawing.Size(22, 22);
            this.HexagonToolBtn.TabIndex = 30;
            this.HexagonToolBtn.Toggled = true;
            this.HexagonToolBtn.UseVisualStyleBackColor = true;
            this.HexagonToolBtn.Click += new System.EventHandler(this.HexagonToolBtn_Click);
            // 
            // PentagonToolBtn
            // 
            this.PentagonToolBtn.BmpChecked = null;
            this.PentagonToolBtn.BmpDisable = null;
            this.PentagonToolBtn.BmpHover = null;
            this.PentagonToolBtn.BmpNormal = null;
            this.PentagonToolBtn.BmpPress = null;
            this.PentagonToolBtn.Checked = false;
            this.PentagonToolBtn.ClickImageOffset = false;
            this.PentagonToolBtn.ImageChecked = null;
            this.PentagonToolBtn.ImageDisable = null;
            this.PentagonToolBtn.ImageHover = null;
            this.PentagonToolBtn.ImagePress = null;
            this.PentagonToolBtn.Location = new System.Drawing.Point(98, 108);
            this.PentagonToolBtn.Name = "PentagonToolBtn";
            this.PentagonToolBtn.Size = new System.Drawing.Size(22, 22);
            this.PentagonToolBtn.TabIndex = 29;
            this.PentagonToolBtn.Toggled = true;
            this.PentagonToolBtn.UseVisualStyleBackColor = true;
            this.PentagonToolBtn.Click += new System.EventHandler(this.PentagonToolBtn_Click);
            // 
            // DiamondToolBtn
            // 
            this.DiamondToolBtn.BmpChecked = null;
            this.DiamondToolBtn.BmpDisable = null;
            this.DiamondToolBtn.BmpHover = null;
            this.DiamondToolBtn.BmpNormal = null;
            this.DiamondToolBtn.BmpPress = null;
            this.DiamondToolBtn.Checked = false;
            this.DiamondToolBtn.ClickImageOffset = false;
            this.DiamondToolBtn.ImageChecked = null;
            this.DiamondToolBtn.ImageDisable = null;
            this.DiamondToolBtn.ImageHover = null;
            this.DiamondToolBtn.ImagePress = null;
            this.DiamondToolBtn.Location = new System.Drawing.Point(74, 108);
            this.DiamondToolBtn.Name = "DiamondToolBtn";
            this.DiamondToolBtn.Size = new System.Drawing.Size(22, 22);
            this.DiamondToolBtn.TabIndex = 28;
            this.DiamondToolBtn.Toggled = true;
            this.DiamondToolBtn.UseVisualStyleBackColor = true;
            this.DiamondToolBtn.Click += new System.EventHandler(this.DiamondToolBtn_Click);
            // 
            // TriangleToolBtn
            // 
            this.TriangleToolBtn.BmpChecked = null;
            this.TriangleToolBtn.BmpDisable = null;
            this.TriangleToolBtn.BmpHover = null;
            this.TriangleToolBtn.BmpNormal = null;
            this.TriangleToolBtn.BmpPress = null;
            this.TriangleToolBtn.Checked = false;
            this.TriangleToolBtn.ClickImageOffset = false;
            this.TriangleToolBtn.ImageChecked = null;
            this.TriangleToolBtn.ImageDisable = null;
            this.TriangleToolBtn.ImageHover = null;
            this.TriangleToolBtn.ImagePress = null;
            this.TriangleToolBtn.Location = new System.Drawing.Point(50, 108);
            this.TriangleToolBtn.Name = "TriangleToolBtn";
            this.TriangleToolBtn.Size = new System.Drawing.Size(22, 22);
            this.TriangleToolBtn.TabIndex = 27;
            this.TriangleToolBtn.Toggled = true;
            this.TriangleToolBtn.UseVisualStyleBackColor = true;
            this.TriangleToolBtn.Click += new System.EventHandler(this.TriangleToolBtn_Click);
            // 
            // CapScreenBtn
            // 
            this.CapScreenBtn.BmpChecked = null;
            this.CapScreenBtn.BmpDisable = null;
            this.CapScreenBtn.BmpHover = null;
            this.CapScreenBtn.BmpNormal = null;
            this.CapScreenBtn.BmpPress = null;
            this.CapScreenBtn.Checked = false;
            this.CapScreenBtn.ClickImageOffset = false;
            this.CapScreenBtn.ImageChecked = null;
            this.CapScreenBtn.ImageDisable = null;
            this.CapScreenBtn.ImageHover = null;
            this.CapScreenBtn.ImagePress = null;
            this.CapScreenBtn.Location = new System.Drawing.Point(26, 108);
            this.CapScreenBtn.Name = "CapScreenBtn";
            this.CapScreenBtn.Size = new System.Drawing.Size(22, 22);
            this.CapScreenBtn.TabIndex = 26;
            this.CapScreenBtn.Toggled = false;
            this.CapScreenBtn.UseVisualStyleBackColor = true;
            this.CapScreenBtn.Click += new System.EventHandler(this.CapScreenBtn_Click);
            // 
            // ImageToolBtn
            // 
            this.ImageToolBtn.BmpChecked = null;
            this.ImageToolBtn.BmpDisable = null;
            this.ImageToolBtn.BmpHover = null;
            this.ImageToolBtn.BmpNormal = null;
            this.ImageToolBtn.BmpPress = null;
            this.ImageToolBtn.Checked = false;
            this.ImageToolBtn.ClickImageOffset = false;
            this.ImageToolBtn.ImageChecked = null;
            this.ImageToolBtn.ImageDisable = null;
            this.ImageToolBtn.ImageHover = null;
            this.ImageToolBtn.ImagePress = null;
            this.ImageToolBtn.Location = new System.Drawing.Point(2, 108);
            this.ImageToolBtn.Name = "ImageToolBtn";
            this.ImageToolBtn.Size = new System.Drawing.Size(22, 22);
            this.ImageToolBtn.TabIndex = 25;
            this.ImageToolBtn.Toggled = false;
            this.ImageToolBtn.UseVisualStyleBackColor = true;
            this.ImageToolBtn.Click += new System.EventHandler(this.ImageToolBtn_Click);
            // 
            // line1
            // 
            this.line1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.line1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.line1.Location = new System.Drawing.Point(3, 56);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(190, 1);
            this.line1.TabIndex = 24;
            // 
            // panelFontColor
            // 
            this.panelFontColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFontColor.Controls.Add(this.cmdFontColor);
            this.panelFontColor.Location = new System.Drawing.Point(159, 29);
            this.panelFontColor.Name = "panelFontColor";
            this.panelFontColor.Size = new System.Drawing.Size(32, 22);
            this.panelFontColor.TabIndex = 23;
            // 
            // cmdFontColor
            // 
            this.cmdFontColor.BmpChecked = null;
            this.cmdFontColor.BmpDisable = null;
            this.cmdFontColor.BmpHover = null;
            this.cmdFontColor.BmpNormal = null;
            this.cmdFontColor.BmpPress = null;
            this.cmdFontColor.Checked = false;
            this.cmdFontColor.ClickImageOffset = false;
            this.cmdFontColor.ImageChecked = null;
            this.cmdFontColor.ImageDisable = null;
            this.cmdFontColor.ImageHover = null;
            this.cmdFontColor.ImagePress = null;
            this.cmdFontColor.Location = new System.Drawing.Point(0, 0);
            this.cmdFontColor.Name = "cmdFontColor";
            this.cmdFontColor.Size = new System.Drawing.Size(30, 20);
            this.cmdFontColor.TabIndex = 0;
            this.cmdFontColor.Toggled = false;
            this.cmdFontColor.UseVisualStyleBackColor = true;
            this.cmdFontColor.Click += new System.EventHandler(this.cmdFontColor_Click);
            // 
            // panelFontAlignment
            // 
            this.panelFontAlignment.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFontAlignment.Controls.Add(this.cmdAlignRight);
            this.panelFontAlignment.Controls.Add(this.cmdAlignCenter);
            this.panelFontAlignment.Controls.Add(this.cmdAlignLeft);
            this.panelFontAlignment.Location = new System.Drawing.Point(91, 29);
            this.panelFontAlignment.Name = "panelFontAlignment";
            this.panelFontAlignment.Size = new System.Drawing.Size(62, 22);
            this.panelFontAlignment.TabIndex = 22;
            // 
            // cmdAlignRight
            // 
            this.cmdAlignRight.BmpChecked = null;
            this.cmdAlignRight.BmpDisable = null;
            this.cmdAlignRight.BmpHover = null;
            this.cmdAlignRight.BmpNormal = null;
            this.cmdAlignRight.BmpPress = null;
            this.cmdAlignRight.Checked = false;
            this.cmdAlignRight.ClickImageOffset = false;
            this.cmdAlignRight.ImageChecked = null;
            this.cmdAlignRight.ImageDisable = null;
            this.cmdAlignRight.ImageHover = null;
            this.cmdAlignRight.ImagePress = null;
            this.cmdAlignRight.Location = new System.Drawing.Point(40, 0);
            this.cmdAlignRight.Name = "cmdAlignRight";
            this.cmdAlignRight.Size = new System.Drawing.Size(20, 20);
            this.cmdAlignRight.TabIndex = 2;
            this.cmdAlignRight.Toggled = true;
            this.cmdAlignRight.UseVisualStyleBackColor = true;
            this.cmdAlignRight.Click += new System.EventHandler(this.cmdAlignRight_Click);
            // 
            // cmdAlignCenter
            // 
            this.cmdAlignCenter.BmpChecked = null;
            this.cmdAlignCenter.BmpDisable = null;
            this.cmdAlignCenter.BmpHover = null;
            this.cmdAlignCenter.BmpNormal = null;
            this.cmdAlignCenter.BmpPress = null;
            this.cmdAlignCenter.Checked = false;
            this.cmdAlignCenter.ClickImageOffset = false;
            this.cmdAlignCenter.ImageChecked = null;
            this.cmdAlignCenter.ImageDisable = null;
            this.cmdAlignCenter.ImageHover = null;
            this.cmdAlignCenter.ImagePress = null;
            this.cmdAlignCenter.Location = new System.Drawing.Point(20, 0);
            this.cmdAlignCenter.Name = "cmdAlignCenter";
            this.cmdAlignCenter.Size = new System.Drawing.Size(20, 20);
            this.cmdAlignCenter.TabIndex = 1;
            this.cmdAlignCenter.Toggled = true;
            this.cmdAlignCenter.UseVisualStyleBackColor = true;
            this.cmdAlignCenter.Click += new System.EventHandler(this.cmdAlignCenter_Click);
            // 
            // cmdAlignLeft
            // 
            this.cmdAlignLeft.BmpChecked = null;
            this.cmdAlignLeft.BmpDisable = null;
            this.cmdAlignLeft.BmpHover = null;
            this.cmdAlignLeft.BmpNormal = null;
            this.cmdAlignLeft.BmpPress = null;
            this.cmdAlignLeft.Checked = false;
            this.cmdAlignLeft.ClickImageOffset = false;
            this.cmdAlignLeft.ImageChecked = null;
            this.cmdAlignLeft.ImageDisable = null;
            this.cmdAlignLeft.ImageHover = null;
            this.cmdAlignLeft.ImagePress = null;
            this.cmdAlignLeft.Location = new System.Drawing.Point(0, 0);
            this.cmdAlignLeft.Name = "cmdAlignLeft";
            this.cmdAlignLeft.Size = new System.Drawing.Size(20, 20);
            this.cmdAlignLeft.TabIndex = 0;
            this.cmdAlignLeft.Toggled = true;
            this.cmdAlignLeft.UseVisualStyleBackColor = true;
            this.cmdAlignLeft.Click += new System.EventHandler(this.cmdAlignLeft_Click);
            // 
            // panelFontStyle
            // 
            this.panelFontStyle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFontStyle.Controls.Add(this.cmdFontShadow);
            this.panelFontStyle.Controls.Add(this.cmdUnderline);
            this.panelFontStyle.Controls.Add(this.cmdItalic);
            this.panelFontStyle.Controls.Add(this.cmdBold);
            this.panelFontStyle.Location = new System.Drawing.Point(3, 29);
            this.panelFontStyle.Name = "panelFontStyle";
            this.panelFontStyle.Size = new System.Drawing.Size(82, 22);
            this.panelFontStyle.TabIndex = 21;
            // 
            // cmdFontShadow
            // 
            this.cmdFontShadow.BmpChecked = null;
            this.cmdFontShadow.BmpDisable = null;
            this.cmdFontShadow.BmpHover = null;
            this.cmdFontShadow.BmpNormal = null;
            this.cmdFontShadow.BmpPress = null;
            this.cmdFontShadow.Checked = false;
            this.cmdFontShadow.ClickImageOffset = false;
            this.cmdFontShadow.ImageChecked = null;
            this.cmdFontShadow.ImageDisable = null;
            this.cmdFontShadow.ImageHover = null;
            this.cmdFontShadow.ImagePress = null;
            this.cmdFontShadow.Location = new System.Drawing.Point(60, 0);
            this.cmdFontShadow.Name = "cmdFontShadow";
            this.cmdFontShadow.Size = new System.Drawing.Size(20, 20);
            this.cmdFontShadow.TabIndex = 3;
            this.cmdFontShadow.Toggled = true;
            this.cmdFontShadow.UseVisualStyleBackColor = true;
            this.cmdFontShadow.Click += new System.EventHandler(this.cmdFontShadow_Click);
            // 
            // cmdUnderline
            // 
            this.cmdUnderline.BmpChecked = null;
            this.cmdUnderline.BmpDisable = null;
            this.cmdUnderline.BmpHover = null;
            this.cmdUnderline.BmpNormal = null;
            this.cmdUnderline.BmpPress = null;
            this.cmdUnderline.Checked = false;
            this.cmdUnderline.ClickImageOffset = false;
            this.cmdUnderline.ImageChecked = null;
            this.cmdUnderline.ImageDisable = null;
            this.cmdUnderline.ImageHover = null;
            this.cmdUnderline.ImagePress = null;
            this.cmdUnderline.Location = new System.Drawing.Point(40, 0);
            this.cmdUnderline.Name = "cmdUnderline";
            this.cmdUnderline.Size = new System.Drawing.Size(20, 20);
            this.cmdUnderline.TabIndex = 2;
            this.cmdUnderline.Toggled = true;
            this.cmdUnderline.UseVisualStyleBackColor = true;
            this.cmdUnderline.Click += new System.EventHandler(this.cmdUnderline_Click);
            // 
            // cmdItalic
            // 
            this.cmdItalic.BmpChecked = null;
            this.cmdItalic.BmpDisable = null;
            this.cmdItalic.BmpHover = null;
            this.cmdItalic.BmpNormal = null;
            this.cmdItalic.BmpPress = null;
            this.cmdItalic.Checked = false;
            this.cmdItalic.ClickImageOffset = false;
            this.cmdItalic.ImageChecked = null;
            this.cmdItalic.ImageDisable = null;
            this.cmdItalic.ImageHover = null;
            this.cmdItalic.ImagePress = null;
            this.cmdItalic.Location = new System.Drawing.Point(20, 0);
            this.cmdItalic.Name = "cmdItalic";
            this.cmdItalic.Size = new System.Drawing.Size(20, 20);
            this.cmdItalic.TabIndex = 1;
            this.cmdItalic.Toggled = true;
            this.cmdItalic.UseVisualStyleBackColor = true;
            this.cmdItalic.Click += new System.EventHandler(this.cmdItalic_Click);
            // 
            // cmdBold
            // 
            this.cmdBold.BmpChecked = null;
            this.cmdBold.BmpDisable = null;
            this.cmdBold.BmpHover = null;
            this.cmdBold.BmpNormal = null;
            this.cmdBold.BmpPress = null;
            this.cmdBold.Checked = false;
            this.cmdBold.ClickImageOffset = false;
            this.cmdBold.ImageChecked = null;
            this.cmdBold.ImageDisable = null;
            this.cmdBold.ImageHover = null;
            this.cmdBold.ImagePress = null;
            this.cmdBold.Location = new System.Drawing.Point(0, 0);
            this.cmdBold.Name = "cmdBold";
            this.cmdBold.Size = new System.Drawing.Size(20, 20);
            this.cmdBold.TabIndex = 0;
            this.cmdBold.Toggled = true;
            this.cmdBold.UseVisualStyleBackColor = true;
            this.cmdBold.Click += new System.EventHandler(this.cmdBold_Click);
            // 
            // panelFontSize
            // 
            this.panelFontSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFontSize.Controls.Add(this.cmdFontSizeDecrease);
            this.panelFontSize.Controls.Add(this.cmdFontSizeIncrease);
            this.panelFontSize.Location = new System.Drawing.Point(153, 4);
            this.panelFontSize.Name = "panelFontSize";
            this.panelFontSize.Size = new System.Drawing.Size(38, 20);
            this.panelFontSize.TabIndex = 20;
            // 
            // cmdFontSizeDecrease
            // 
            this.cmdFontSizeDecrease.BmpChecked = null;
            this.cmdFontSizeDecrease.BmpDisable = null;
            this.cmdFontSizeDecrease.BmpHover = null;
            this.cmdFontSizeDecrease.BmpNormal = null;
            this.cmdFontSizeDecrease.BmpPress = null;
            this.cmdFontSizeDecrease.Checked = false;
            this.cmdFontSizeDecrease.ClickImageOffset = false;
            this.cmdFontSizeDecrease.ImageChecked = null;
            this.cmdFontSizeDecrease.ImageDisable = null;
            this.cmdFontSizeDecrease.ImageHover = null;
            this.cmdFontSizeDecrease.ImagePress = null;
            this.cmdFontSizeDecrease.Location = new System.Drawing.Point(18, 0);
            this.cmdFontSizeDecrease.Name = "cmdFontSizeDecrease";
            this.cmdFontSizeDecrease.Size = new System.Drawing.Size(18, 18);
            this.cmdFontSizeDecrease.TabIndex = 19;
            this.cmdFontSizeDecrease.Toggled = false;
            this.cmdFontSizeDecrease.UseVisualStyleBackColor = true;
            this.cmdFontSizeDecrease.Click += new System.EventHandler(this.cmdFontSizeDecrease_Click);
            // 
            // cmdFontSizeIncrease
            // 
            this.cmdFontSizeIncrease.BmpChecked = null;
            this.cmdFontSizeIncrease.BmpDisable = null;
            this.cmdFontSizeIncrease.BmpHover = null;
            this.cmdFontSizeIncrease.BmpNormal = null;
            this.cmdFontSizeIncrease.BmpPress = null;
            this.cmdFontSizeIncrease.Checked = false;
            this.cmdFontSizeIncrease.ClickImageOffset = false;
            this.cmdFontSizeIncrease.ImageChecked = null;
            this.cmdFontSizeIncrease.ImageDisable = null;
            this.cmdFontSizeIncrease.ImageHover = null;
            this.cmdFontSizeIncrease.ImagePress = null;
            this.cmdFontSizeIncrease.Location = new System.Drawing.Point(0, 0);
            this.cmdFontSizeIncrease.Name = "cmdFontSizeIncrease";
            this.cmdFontSizeIncrease.Size = new System.Drawing.Size(18, 18);
            this.cmdFontSizeIncrease.TabIndex = 18;
            this.cmdFontSizeIncrease.Toggled = false;
            this.cmdFontSizeIncrease.UseVisualStyleBackColor = true;
            this.cmdFontSizeIncrease.Click += new System.EventHandler(this.cmdFontSizeIncrease_Click);
            // 
            // cmbFontSize
            // 
            this.cmbFontSize.FormattingEnabled = true;
            this.cmbFontSize.Location = new System.Drawing.Point(109, 4);
            this.cmbFontSize.Name = "cmbFontSize";
            this.cmbFontSize.Size = new System.Drawing.Size(40, 20);
            this.cmbFontSize.TabIndex = 17;
            this.cmbFontSize.SelectedIndexChanged += new System.EventHandler(this.cmbFontSize_SelectedIndexChanged);
            this.cmbFontSize.TextUpdate += new System.EventHandler(this.cmbFontSize_TextUpdate);
            // 
            // cmbFontName
            // 
            this.cmbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontName.FormattingEnabled = true;
            this.cmbFontName.Location = new System.Drawing.Point(3, 4);
            this.cmbFontName.Name = "cmbFontName";
            this.cmbFontName.Size = new System.Drawing.Size(106, 20);
            this.cmbFontName.TabIndex = 16;
            this.cmbFontName.SelectedIndexChanged += new System.EventHandler(this.cmbFontName_SelectedIndexChanged);
            // 
            // MosaicToolBtn
            // 
            this.MosaicToolBtn.BmpChecked = null;
            this.MosaicToolBtn.BmpDisable = null;
            this.MosaicToolBtn.BmpHover = null;
            this.MosaicToolBtn.BmpNormal = null;
            this.MosaicToolBtn.BmpPress = null;
            this.MosaicToolBtn.Checked = false;
            this.MosaicToolBtn.ClickImageOffset = false;
            this.MosaicToolBtn.ImageChecked = null;
            this.MosaicToolBtn.ImageDisable = null;
            this.MosaicToolBtn.ImageHover = null;
            this.MosaicToolBtn.ImagePress = null;
            this.MosaicToolBtn.Location = new System.Drawing.Point(170, 84);
            this.MosaicToolBtn.Name = "MosaicToolBtn";
            this.MosaicToolBtn.Size = new System.Drawing.Size(22, 22);
            this.MosaicToolBtn.TabIndex = 15;
            this.MosaicToolBtn.Toggled = true;
            this.MosaicToolBtn.UseVisualStyleBackColor = true;
            this.MosaicToolBtn.Click += new System.EventHandler(this.MosaicToolBtn_Click);
            // 
            // EllipseCalloutToolBtn
            // 
            this.EllipseCalloutToolBtn.BmpChecked = null;
            this.EllipseCalloutToolBtn.BmpDisable = null;
            this.EllipseCalloutToolBtn.BmpHover = null;
            this.EllipseCalloutToolBtn.BmpNormal = null;
            this.EllipseCalloutToolBtn.BmpPress = null;
            this.EllipseCalloutToolBtn.Checked = false;
            this.EllipseCalloutToolBtn.ClickImageOffset = false;
            this.EllipseCalloutToolBtn.ImageChecked = null;
            this.EllipseCalloutToolBtn.ImageDisable = null;
            this.EllipseCalloutToolBtn.ImageHover = null;
            this.EllipseCalloutToolBtn.ImagePress = null;
            this.EllipseCalloutToolBtn.Location = new System.Drawing.Point(146, 84);
            this.EllipseCalloutToolBtn.Name = "EllipseCalloutToolBtn";
            this.EllipseCalloutToolBtn.Size = new System.Drawing.Size(22, 22);
            this.EllipseCalloutToolBtn.TabIndex = 14;
            this.EllipseCalloutToolBtn.Toggled = true;
            this.EllipseCalloutToolBtn.UseVisualStyleBackColor = true;
            this.EllipseCalloutToolBtn.Click += new System.EventHandler(this.EllipseCalloutToolBtn_Click);
            // 
            // RoundedRectCalloutToolBtn
            // 
            this.RoundedRectCalloutToolBtn.BmpChecked = null;
            this.RoundedRectCalloutToolBtn.BmpDisable = null;
            this.RoundedRectCalloutToolBtn.BmpHover = null;
            this.RoundedRectCalloutToolBtn.BmpNormal = null;
            this.RoundedRectCalloutToolBtn.BmpPress = null;
            this.RoundedRectCalloutToolBtn.Checked = false;
            this.RoundedRectCalloutToolBtn.ClickImageOffset = false;
            this.RoundedRectCalloutToolBtn.ImageChecked = null;
            this.RoundedRectCalloutToolBtn.ImageDisable = null;
            this.RoundedRectCalloutToolBtn.ImageHover = null;
            this.RoundedRectCalloutToolBtn.ImagePress = null;
            this.RoundedRectCalloutToolBtn.Location = new System.Drawing.Point(122, 84);
            this.RoundedRectCalloutToolBtn.Name = "RoundedRectCalloutToolBtn";
            this.RoundedRectCalloutToolBtn.Size = new System.Drawing.Size(22, 22);
            this.RoundedRectCalloutToolBtn.TabIndex = 13;
            this.RoundedRectCalloutToolBtn.Toggled = true;
            this.RoundedRectCalloutToolBtn.UseVisualStyleBackColor = true;
            this.RoundedRectCalloutToolBtn.Click += new System.EventHandler(this.RoundedRectCalloutToolBtn_Click);
            // 
            // RectCalloutToolBtn
            // 
            this.RectCalloutToolBtn.BmpChecked = null;
            this.RectCalloutToolBtn.BmpDisable = null;
            this.RectCalloutToolBtn.BmpHover = null;
            this.RectCalloutToolBtn.BmpNormal = null;
            this.RectCalloutToolBtn.BmpPress = null;
            this.RectCalloutToolBtn.Checked = false;
            this.RectCalloutToolBtn.ClickImageOffset = false;
            this.RectCalloutToolBtn.ImageChecked = null;
            this.RectCalloutToolBtn.ImageDisable = null;
            this.RectCalloutToolBtn.ImageHover = null;
            this.RectCalloutToolBtn.ImagePress = null;
            this.RectCalloutToolBtn.Location = new System.Drawing.Point(98, 84);
            this.RectCalloutToolBtn.Name = "RectCalloutToolBtn";
            this.RectCalloutToolBtn.Size = new System.Drawing.Size(22, 22);
            this.RectCalloutToolBtn.TabIndex = 12;
            this.RectCalloutToolBtn.Toggled = true;
            this.RectCalloutToolBtn.UseVisualStyleBackColor = true;
            this.RectCalloutToolBtn.Click += new System.EventHandler(this.RectCalloutToolBtn_Click);
            // 
            // FreeFormToolBtn
            // 
            this.FreeFormToolBtn.BmpChecked = null;
            this.FreeFormToolBtn.BmpDisable = null;
            this.FreeFormToolBtn.BmpHover = null;
            this.FreeFormToolBtn.BmpNormal = null;
            this.FreeFormToolBtn.BmpPress = null;
            this.FreeFormToolBtn.Checked = false;
            this.FreeFormToolBtn.ClickImageOffset = false;
            this.FreeFormToolBtn.ImageChecked = null;
            this.FreeFormToolBtn.ImageDisable = null;
            this.FreeFormToolBtn.ImageHover = null;
            this.FreeFormToolBtn.ImagePress = null;
            this.FreeFormToolBtn.Location = new System.Drawing.Point(74, 84);
            this.FreeFormToolBtn.Name = "FreeFormToolBtn";
            this.FreeFormToolBtn.Size = new System.Drawing.Size(22, 22);
            this.FreeFormToolBtn.TabIndex = 11;
            this.FreeFormToolBtn.Toggled = true;
            this.FreeFormToolBtn.UseVisualStyleBackColor = true;
            this.FreeFormToolBtn.Click += new System.EventHandler(this.FreeFormToolBtn_Click);
            // 
            // RoundedRectToolBtn
            // 
            this.RoundedRectToolBtn.BmpChecked = null;
            this.RoundedRectToolBtn.BmpDisable = null;
            this.RoundedRectToolBtn.BmpHover = null;
            this.RoundedRectToolBtn.BmpNormal = null;
            this.RoundedRectToolBtn.BmpPress = null;
            this.RoundedRectToolBtn.Checked = false;
            this.RoundedRectToolBtn.ClickImageOffset = false;
            this.RoundedRectToolBtn.ImageChecked = null;
            this.RoundedRectToolBtn.ImageDisable = null;
            this.RoundedRectToolBtn.ImageHover = null;
            this.RoundedRectToolBtn.ImagePress = null;
            this.RoundedRectToolBtn.Location = new System.Drawing.Point(50, 84);
            this.RoundedRectToolBtn.Name = "RoundedRectToolBtn";
            this.RoundedRectToolBtn.Size = new System.Drawing.Size(22, 22);
            this.RoundedRectToolBtn.TabIndex = 10;
            this.RoundedRectToolBtn.Toggled = true;
            this.RoundedRectToolBtn.UseVisualStyleBackColor = true;
            this.RoundedRectToolBtn.Click += new System.EventHandler(this.RoundedRectToolBtn_Click);
            // 
            // CircleToolBtn
            // 
            this.CircleToolBtn.BmpChecked = null;
            this.CircleToolBtn.BmpDisable = null;
            this.CircleToolBtn.BmpHover = null;
            this.CircleToolBtn.BmpNormal = null;
            this.CircleToolBtn.BmpPress = null;
            this.CircleToolBtn.Checked = false;
            this.CircleToolBtn.ClickImageOffset = false;
            this.CircleToolBtn.ImageChecked = null;
            this.CircleToolBtn.ImageDisable = null;
            this.CircleToolBtn.ImageHover = null;
            this.CircleToolBtn.ImagePress = null;
            this.CircleToolBtn.Location = new System.Drawing.Point(26, 84);
            this.CircleToolBtn.Name = "CircleToolBtn";
            this.CircleToolBtn.Size = new System.Drawing.Size(22, 22);
            this.CircleToolBtn.TabIndex = 9;
            this.CircleToolBtn.Toggled = true;
            this.CircleToolBtn.UseVisualStyleBackColor = true;
            this.CircleToolBtn.Click += new System.EventHandler(this.CircleToolBtn_Click);
            // 
            // DownArrowToolBtn
            // 
            this.DownArrowToolBtn.BmpChecked = null;
            this.DownArrowToolBtn.BmpDisable = null;
            this.DownArrowToolBtn.BmpHover = null;
            this.DownArrowToolBtn.BmpNormal = null;
            this.DownArrowToolBtn.BmpPress = null;
            this.DownArrowToolBtn.Checked = false;
            this.DownArrowToolBtn.ClickImageOffset = false;
            this.DownArrowToolBtn.ImageChecked = null;
            this.DownArrowToolBtn.ImageDisable = null;
            this.DownArrowToolBtn.ImageHover = null;
            this.DownArrowToolBtn.ImagePress = null;
            this.DownArrowToolBtn.Location = new System.Drawing.Point(170, 60);
            this.DownArrowToolBtn.Name = "DownArrowToolBtn";
            this.DownArrowToolBtn.Size = new System.Drawing.Size(22, 22);
            this.DownArrowToolBtn.TabIndex = 8;
            this.DownArrowToolBtn.Toggled = true;
            this.DownArrowToolBtn.UseVisualStyleBackColor = true;
            this.DownArrowToolBtn.Click += new System.EventHandler(this.DownArrowToolBtn_Click);
            // 
            // RightArrowToolBtn
            // 
            this.RightArrowToolBtn.BmpChecked = null;
            this.RightArrowToolBtn.BmpDisable = null;
            this.RightArrowToolBtn.BmpHover = null;
            this.RightArrowToolBtn.BmpNormal = null;
            this.RightArrowToolBtn.BmpPress = null;
            this.RightArrowToolBtn.Checked = false;
            this.RightArrowToolBtn.ClickImageOffset = false;
            this.RightArrowToolBtn.ImageChecked = null;
            this.RightArrowToolBtn.ImageDisable = null;
            this.RightArrowToolBtn.ImageHover = null;
            this.RightArrowToolBtn.ImagePress = null;
            this.RightArrowToolBtn.Location = new System.Drawing.Point(146, 60);
            this.RightArrowToolBtn.Name = "RightArrowToolBtn";
            this.RightArrowToolBtn.Size = new System.Drawing.Size(22, 22);
            this.RightArrowToolBtn.TabIndex = 7;
            this.RightArrowToolBtn.Toggled = true;
            this.RightArrowToolBtn.UseVisualStyleBackColor = true;
            this.RightArrowToolBtn.Click += new System.EventHandler(this.RightArrowToolBtn_Click);
            // 
            // HighLighterToolBtn
            // 
            this.HighLighterToolBtn.BmpChecked = null;
            this.HighLighterToolBtn.BmpDisable = null;
            this.HighLighterToolBtn.BmpHover = null;
            this.HighLighterToolBtn.BmpNormal = null;
            this.HighLighterToolBtn.BmpPress = null;
            this.HighLighterToolBtn.Checked = false;
            this.HighLighterToolBtn.ClickImageOffset = false;
            this.HighLighterToolBtn.ImageChecked = null;
            this.HighLighterToolBtn.ImageDisable = null;
            this.HighLighterToolBtn.ImageHover = null;
            this.HighLighterToolBtn.ImagePress = null;
            this.HighLighterToolBtn.Location = new System.Drawing.Point(122, 60);
            this.HighLighterToolBtn.Name = "HighLighterToolBtn";
            this.HighLighterToolBtn.Size = new System.Drawing.Size(22, 22);
            this.HighLighterToolBtn.TabIndex = 6;
            this.HighLighterToolBtn.Toggled = true;
            this.HighLighterToolBtn.UseVisualStyleBackColor = true;
            this.HighLighterToolBtn.Click += new System.EventHandler(this.HighLighterToolBtn_Click);
            // 
            // PenToolBtn
            // 
            this.PenToolBtn.BmpChecked = null;
            this.PenToolBtn.BmpDisable = null;
            this.PenToolBtn.BmpHover = null;
            this.PenToolBtn.BmpNormal = null;
            this.PenToolBtn.BmpPress = null;
            this.PenToolBtn.Checked = false;
            this.PenToolBtn.ClickImageOffset = false;
            this.PenToolBtn.ImageChecked = null;
            this.PenToolBtn.ImageDisable = null;
            this.PenToolBtn.ImageHover = null;
            this.PenToolBtn.ImagePress = null;
            this.PenToolBtn.Location = new System.Drawing.Point(98, 60);
            this.PenToolBtn.Name = "PenToolBtn";
            this.PenToolBtn.Size = new System.Drawing.Size(22, 22);
            this.PenToolBtn.TabIndex = 5;
            this.PenToolBtn.Toggled = true;
            this.PenToolBtn.UseVisualStyleBackColor = true;
            this.PenToolBtn.Click += new System.EventHandler(this.PenToolBtn_Click);
            // 
            // ArrowToolBtn
            // 
            this.ArrowToolBtn.BmpChecked = null;
            this.ArrowToolBtn.BmpDisable = null;
            this.ArrowToolBtn.BmpHover = null;
            this.ArrowToolBtn.BmpNormal = null;
            this.ArrowToolBtn.BmpPress = null;
            this.ArrowToolBtn.Checked = false;
            this.ArrowToolBtn.ClickImageOffset = false;
            this.ArrowToolBtn.ImageChecked = null;
            this.ArrowToolBtn.ImageDisable = null;
            this.ArrowToolBtn.ImageHover = null;
            this.ArrowToolBtn.ImagePress = null;
            this.ArrowToolBtn.Location = new System.Drawing.Point(74, 60);
            this.ArrowToolBtn.Name = "ArrowToolBtn";
            this.ArrowToolBtn.Size = new System.Drawing.Size(22, 22);
            this.ArrowToolBtn.TabIndex = 4;
            this.ArrowToolBtn.Toggled = true;
            this.ArrowToolBtn.UseVisualStyleBackColor = true;
            this.ArrowToolBtn.Click += new System.EventHandler(this.ArrowToolBtn_Click);
            // 
            // LineToolBtn
            // 
            this.LineToolBtn.BmpChecked = null;
            this.LineToolBtn.BmpDisable = null;
            this.LineToolBtn.BmpHover = null;
            this.LineToolBtn.BmpNormal = null;
            this.LineToolBtn.BmpPress = null;
            this.LineToolBtn.Checked = false;
            this.LineToolBtn.ClickImageOffset = false;
            this.LineToolBtn.ImageChecked = null;
            this.LineToolBtn.ImageDisable = null;
            this.LineToolBtn.ImageHover = null;
            this.LineToolBtn.ImagePress = null;
            this.LineToolBtn.Location = new System.Drawing.Point(50, 60);
            this.LineToolBtn.Name = "LineToolBtn";
            this.LineToolBtn.Size = new System.Drawing.Size(22, 22);
            this.LineToolBtn.TabIndex = 3;
            this.LineToolBtn.Toggled = true;
            this.LineToolBtn.UseVisualStyleBackColor = true;
            this.LineToolBtn.Click += new System.EventHandler(this.LineToolBtn_Click);
            // 
            // TextBoxVToolBtn
            // 
            this.TextBoxVToolBtn.BmpChecked = null;
            this.TextBoxVToolBtn.BmpDisable = null;
            this.TextBoxVToolBtn.BmpHover = null;
            this.TextBoxVToolBtn.BmpNormal = null;
            this.TextBoxVToolBtn.BmpPress = null;
            this.TextBoxVToolBtn.Checked = false;
            this.TextBoxVToolBtn.ClickImageOffset = false;
            this.TextBoxVToolBtn.ImageChecked = null;
            this.TextBoxVToolBtn.ImageDisable = null;
            this.TextBoxVToolBtn.ImageHover = null;
            this.TextBoxVToolBtn.ImagePress = null;
            this.TextBoxVToolBtn.Location = new System.Drawing.Point(26, 60);
            this.TextBoxVToolBtn.Name = "TextBoxVToolBtn";
            this.TextBoxVToolBtn.Size = new System.Drawing.Size(22, 22);
            this.TextBoxVToolBtn.TabIndex = 2;
            this.TextBoxVToolBtn.Toggled = true;
            this.TextBoxVToolBtn.UseVisualStyleBackColor = true;
            this.TextBoxVToolBtn.Click += new System.EventHandler(this.TextBoxVToolBtn_Click);
            // 
            // RectToolBtn
            // 
            this.RectToolBtn.BmpChecked = null;
            this.RectToolBtn.BmpDisable = null;
            this.RectToolBtn.BmpHover = null;
            this.RectToolBtn.BmpNormal = null;
            this.RectToolBtn.BmpPress = null;
            this.RectToolBtn.Checked = false;
            this.RectToolBtn.ClickImageOffset = false;
            this.RectToolBtn.ImageChecked = null;
            this.RectToolBtn.ImageDisable = null;
            this.RectToolBtn.ImageHover = null;
            this.RectToolBtn.ImagePress = null;
            this.RectToolBtn.Location = new System.Drawing.Point(2, 84);
            this.RectToolBtn.Name = "RectToolBtn";
            this.RectToolBtn.Size = new System.Drawing.Size(22, 22);
            this.RectToolBtn.TabIndex = 1;
            this.RectToolBtn.Toggled = true;
            this.RectToolBtn.UseVisualStyleBackColor = true;
            this.RectToolBtn.Click += new System.EventHandler(this.RectToolBtn_Click);
            // 
            // TextToolBtn
            // 
            this.TextToolBtn.BmpChecked = null;
            this.TextToolBtn.BmpDisable = null;
            this.TextToolBtn.BmpHover = null;
            this.TextToolBtn.BmpNormal = null;
            this.TextToolBtn.BmpPress = null;
            this.TextToolBtn.Checked = false;
            this.TextToolBtn.ClickImageOffset = false;
            this.TextToolBtn.ImageChecked = null;
            this.TextToolBtn.ImageDisable = null;
            this.TextToolBtn.ImageHover = null;
            this.TextToolBtn.ImagePress = null;
            this.TextToolBtn.Location = new System.Drawing.Point(2, 60);
            this.TextToolBtn.Name = "TextToolBtn";
            this.TextToolBtn.Size = new System.Drawing.Size(22, 22);
            this.TextToolBtn.TabIndex = 0;
            this.TextToolBtn.Toggled = true;
            this.TextToolBtn.UseVisualStyleBackColor = true;
            this.TextToolBtn.Click += new System.EventHandler(this.TextToolBtn_Click);
            // 
            // ThemeBKObjListView
            // 
            this.ThemeBKObjListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {            this.ThemeBKHeader});
            this.ThemeBKObjListView.FullRowSelect = true;
            this.ThemeBKObjListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ThemeBKObjListView.HideSelection = false;
            this.ThemeBKObjListView.Location = new System.Drawing.Point(10, 300);
            this.ThemeBKObjListView.m_nDropIndex = 0;
            this.ThemeBKObjListView.Name = "ThemeBKObjListView";
            this.ThemeBKObjListView.Size = new System.Drawing.Size(196, 55);
            this.ThemeBKObjListView.TabIndex = 19;
            this.ThemeBKObjListView.UseCompatibleStateImageBehavior = false;
            this.ThemeBKObjListView.View = System.Windows.Forms.View.Details;
            this.ThemeBKObjListView.Visible = false;
            // 
            // ThemeBKHeader
            // 
            this.ThemeBKHeader.Text = "NoteObject";
            this.ThemeBKHeader.Width = 174;
            // 
            // EndTimeSpinEdit
            // 
            this.EndTimeSpinEdit.ChangeUnit = 1;
            this.EndTimeSpinEdit.Enabled = false;
            this.EndTimeSpinEdit.Location = new System.Drawing.Point(40, 192);
            this.EndTimeSpinEdit.Margin = new System.Windows.Forms.Padding(0);
            this.EndTimeSpinEdit.Maximum = 359999900;
            this.EndTimeSpinEdit.Minimum = 0;
            this.EndTimeSpinEdit.Name = "EndTimeSpinEdit";
            this.EndTimeSpinEdit.Size = new System.Drawing.Size(96, 22);
            this.EndTimeSpinEdit.TabIndex = 18;
            this.EndTimeSpinEdit.TimespanInMs = 0;
            this.EndTimeSpinEdit.Visible = false;
            this.EndTimeSpinEdit.ValueChange += new System.EventHandler(this.EndTimeSpinEdit_ValueChanged);
            // 
            // StartTimeSpinEdit
            // 
            this.StartTimeSpinEdit.ChangeUnit = 1;
            this.StartTimeSpinEdit.Enabled = false;
            this.StartTimeSpinEdit.Location = new System.Drawing.Point(40, 164);
            this.StartTimeSpinEdit.Margin = new System.Windows.Forms.Padding(0);
            this.StartTimeSpinEdit.Maximum = 359999900;
            this.StartTimeSpinEdit.Minimum = 0;
            this.StartTimeSpinEdit.Name = "StartTimeSpinEdit";
            this.StartTimeSpinEdit.Size = new System.Drawing.Size(96, 22);
            this.StartTimeSpinEdit.TabIndex = 17;
            this.StartTimeSpinEdit.TimespanInMs = 0;
            this.StartTimeSpinEdit.ValueChange += new System.EventHandler(this.StartTimeSpinEdit_ValueChanged);
            // 
            // EndAniLbl
            // 
            this.EndAniLbl.Location = new System.Drawing.Point(8, 192);
            this.EndAniLbl.Name = "EndAniLbl";
            this.EndAniLbl.Size = new System.Drawing.Size(38, 22);
            this.EndAniLbl.TabIndex = 16;
            this.EndAniLbl.Text = "消失";
            this.EndAniLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StartAniLbl
            // 
            this.StartAniLbl.Location = new System.Drawing.Point(8, 164);
            this.StartAniLbl.Name = "StartAniLbl";
            this.StartAniLbl.Size = new System.Drawing.Size(38, 22);
            this.StartAniLbl.TabIndex = 15;
            this.StartAniLbl.Text = "出現";
            this.StartAniLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EndAniSettingBtn
            // 
            this.EndAniSettingBtn.Enabled = false;
            this.EndAniSettingBtn.Location = new System.Drawing.Point(146, 192);
            this.EndAniSettingBtn.Name = "EndAniSettingBtn";
            this.EndAniSettingBtn.Size = new System.Drawing.Size(60, 22);
            this.EndAniSettingBtn.TabIndex = 12;
            this.EndAniSettingBtn.Text = "無效果";
            this.EndAniSettingBtn.UseVisualStyleBackColor = true;
            this.EndAniSettingBtn.Click += new System.EventHandler(this.EndAniSettingBtn_Click);
            // 
            // StartAniSettingBtn
            // 
            this.StartAniSettingBtn.Enabled = false;
            this.StartAniSettingBtn.Location = new System.Drawing.Point(146, 164);
            this.StartAniSettingBtn.Name = "StartAniSettingBtn";
            this.StartAniSettingBtn.Size = new System.Drawing.Size(60, 22);
            this.StartAniSettingBtn.TabIndex = 11;
            this.StartAniSettingBtn.Text = "無效果";
            this.StartAniSettingBtn.UseVisualStyleBackColor = true;
            this.StartAniSettingBtn.Click += new System.EventHandler(this.StartAniSettingBtn_Click);
            // 
            // NoteObjListView
            // 
            this.NoteObjListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {            this.columnHeaderObject,            this.columnBeginTimeObject});
            this.NoteObjListView.FullRowSelect = true;
            this.NoteObjListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.NoteObjListView.HideSelection = false;
            this.NoteObjListView.LabelEdit = true;
            this.NoteObjListView.Location = new System.Drawing.Point(10, 255);
            this.NoteObjListView.m_nDropIndex = 0;
            this.NoteObjListView.Name = "NoteObjListView";
            this.NoteObjListView.Size = new System.Drawing.Size(196, 100);
            this.NoteObjListView.TabIndex = 10;
            this.NoteObjListView.UseCompatibleStateImageBehavior = false;
            this.NoteObjListView.View = System.Windows.Forms.View.Details;
            this.NoteObjListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.NoteObjListView_AfterLabelEdit);
            this.NoteObjListView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ListView_BeforeLabelEdit);
            this.NoteObjListView.SelectedIndexChanged += new System.EventHandler(this.NoteObjListView_SelectedIndexChanged);
            this.NoteObjListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseClick);
            this.NoteObjListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NoteObjListView_MouseDoubleClick);
            this.NoteObjListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.NoteObjListView_MouseUp);
            // 
            // columnHeaderObject
            // 
            this.columnHeaderObject.Text = "NoteObject";
            this.columnHeaderObject.Width = 128;
            // 
            // columnBeginTimeObject
            // 
            this.columnBeginTimeObject.Text = "開始";
            this.columnBeginTimeObject.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnBeginTimeObject.Width = 46;
            // 
            // picMarkerOut
            // 
            this.picMarkerOut.Location = new System.Drawing.Point(433, 432);
            this.picMarkerOut.Name = "picMarkerOut";
            this.picMarkerOut.Size = new System.Drawing.Size(7, 7);
            this.picMarkerOut.TabIndex = 13;
            this.picMarkerOut.TabStop = false;
            this.picMarkerOut.Visible = false;
            // 
            // picMarkerIn
            // 
            this.picMarkerIn.Location = new System.Drawing.Point(414, 433);
            this.picMarkerIn.Name = "picMarkerIn";
            this.picMarkerIn.Size = new System.Drawing.Size(7, 7);
            this.picMarkerIn.TabIndex = 12;
            this.picMarkerIn.TabStop = false;
            this.picMarkerIn.Visible = false;
            // 
            // chkDefaultCursor
            // 
            this.chkDefaultCursor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkDefaultCursor.Location = new System.Drawing.Point(8, 286);
            this.chkDefaultCursor.Name = "chkDefaultCursor";
            this.chkDefaultCursor.Size = new System.Drawing.Size(43, 25);
            this.chkDefaultCursor.TabIndex = 9;
            this.chkDefaultCursor.UseVisualStyleBackColor = true;
            this.chkDefaultCursor.Click += new System.EventHandler(this.chkDefaultCursor_Click);
            // 
            // QuizRightPanel
            // 
            this.QuizRightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.QuizRightPanel.Controls.Add(this.btnQuizListClose);
            this.QuizRightPanel.Controls.Add(this.QuizAddBtn);
            this.QuizRightPanel.Controls.Add(this.QuizListView);
            this.QuizRightPanel.Location = new System.Drawing.Point(1082, 50);
            this.QuizRightPanel.Name = "QuizRightPanel";
            this.QuizRightPanel.Size = new System.Drawing.Size(219, 444);
            this.QuizRightPanel.TabIndex = 19;
            this.QuizRightPanel.Visible = false;
            // 
            // btnQuizListClose
            // 
            this.btnQuizListClose.BmpChecked = null;
            this.btnQuizListClose.BmpDisable = null;
            this.btnQuizListClose.BmpHover = global::Editor.Properties.Resources.close8;
            this.btnQuizListClose.BmpNormal = global::Editor.Properties.Resources.close8;
            this.btnQuizListClose.BmpPress = global::Editor.Properties.Resources.close8_r;
            this.btnQuizListClose.Checked = false;
            this.btnQuizListClose.ClickImageOffset = false;
            this.btnQuizListClose.FlatAppearance.BorderSize = 0;
            this.btnQuizListClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuizListClose.ImageChecked = null;
            this.btnQuizListClose.ImageDisable = null;
            this.btnQuizListClose.ImageHover = null;
            this.btnQuizListClose.ImagePress = null;
            this.btnQuizListClose.Location = new System.Drawing.Point(202, 3);
            this.btnQuizListClose.Name = "btnQuizListClose";
            this.btnQuizListClose.Size = new System.Drawing.Size(10, 10);
            this.btnQuizListClose.TabIndex = 2;
            this.btnQuizListClose.Toggled = false;
            this.btnQuizListClose.UseVisualStyleBackColor = true;
            this.btnQuizListClose.Click += new System.EventHandler(this.btnQuizListClose_Click);
            // 
            // QuizAddBtn
            // 
            this.QuizAddBtn.Location = new System.Drawing.Point(16, 6);
            this.QuizAddBtn.Name = "QuizAddBtn";
            this.QuizAddBtn.Size = new System.Drawing.Size(75, 23);
            this.QuizAddBtn.TabIndex = 1;
            this.QuizAddBtn.Text = "Add Quiz";
            this.QuizAddBtn.UseVisualStyleBackColor = true;
            this.QuizAddBtn.Click += new System.EventHandler(this.QuizAddBtn_Click);
            // 
            // QuizListView
            // 
            this.QuizListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {            this.QuizHeader,            this.QuizTimeHeader});
            this.QuizListView.FullRowSelect = true;
            this.QuizListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.QuizListView.Location = new System.Drawing.Point(10, 35);
            this.QuizListView.m_nDropIndex = 0;
            this.QuizListView.MultiSelect = false;
            this.QuizListView.Name = "QuizListView";
            this.QuizListView.Size = new System.Drawing.Size(196, 372);
            this.QuizListView.TabIndex = 0;
            this.QuizListView.UseCompatibleStateImageBehavior = false;
            this.QuizListView.View = System.Windows.Forms.View.Details;
            this.QuizListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.QuizListView_MouseClick);
            // 
            // QuizHeader
            // 
            this.QuizHeader.Text = "Question List";
            this.QuizHeader.Width = 174;
            // 
            // QuizTimeHeader
            // 
            this.QuizTimeHeader.Text = "Time";
            this.QuizTimeHeader.Width = 54;
            // 
            // QuizListViewMenu
            // 
            this.QuizListViewMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.QuizEditMenuItem,            this.QuizViewMenuItem,            this.QuizDeleteMenuItem});
            this.QuizListViewMenu.Name = "QuizListViewMenu";
            this.QuizListViewMenu.Size = new System.Drawing.Size(101, 70);
            // 
            // QuizEditMenuItem
            // 
            this.QuizEditMenuItem.Name = "QuizEditMenuItem";
            this.QuizEditMenuItem.Size = new System.Drawing.Size(100, 22);
            this.QuizEditMenuItem.Text = "編輯";
            this.QuizEditMenuItem.Click += new System.EventHandler(this.QuizEditMenuItem_Click);
            // 
            // QuizViewMenuItem
            // 
            this.QuizViewMenuItem.Name = "QuizViewMenuItem";
            this.QuizViewMenuItem.Size = new System.Drawing.Size(100, 22);
            this.QuizViewMenuItem.Text = "檢視";
            this.QuizViewMenuItem.Click += new System.EventHandler(this.QuizViewMenuItem_Click);
            // 
            // QuizDeleteMenuItem
            // 
            this.QuizDeleteMenuItem.Name = "QuizDeleteMenuItem";
            this.QuizDeleteMenuItem.Size = new System.Drawing.Size(100, 22);
            this.QuizDeleteMenuItem.Text = "刪除";
            this.QuizDeleteMenuItem.Click += new System.EventHandler(this.QuizDeleteMenuItem_Click);
            // 
            // SubTitleRightPanel
            // 
            this.SubTitleRightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SubTitleRightPanel.Controls.Add(this.lSubTitleTextEditorSample);
            this.SubTitleRightPanel.Controls.Add(this.txtSubTitleTextEditor);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleTextEditorCancelBtn);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleTextEditorSaveBtn);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleTextEditorBtn);
            this.SubTitleRightPanel.Controls.Add(this.SetSubTitleEndTimeBtn);
            this.SubTitleRightPanel.Controls.Add(this.SetSubTitleBeginTimeBtn);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleEndTimeSpinEdit);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleBeginTimeSpinEdit);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleEndLbl);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleBeginLbl);
            this.SubTitleRightPanel.Controls.Add(this.btnSubTitleListClose);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleAddBtn);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleSettingBtn);
            this.SubTitleRightPanel.Controls.Add(this.SubTitleListView);
            this.SubTitleRightPanel.Location = new System.Drawing.Point(1301, 50);
            this.SubTitleRightPanel.Name = "SubTitleRightPanel";
            this.SubTitleRightPanel.Size = new System.Drawing.Size(303, 444);
            this.SubTitleRightPanel.TabIndex = 20;
            this.SubTitleRightPanel.Visible = false;
            // 
            // lSubTitleTextEditorSample
            // 
            this.lSubTitleTextEditorSample.AutoSize = true;
            this.lSubTitleTextEditorSample.Location = new System.Drawing.Point(9, 396);
            this.lSubTitleTextEditorSample.Name = "lSubTitleTextEditorSample";
            this.lSubTitleTextEditorSample.Size = new System.Drawing.Size(289, 36);
            this.lSubTitleTextEditorSample.TabIndex = 29;
            this.lSubTitleTextEditorSample.Text = "Samples:\r\n00:11.2 00:20.5 using space to separate start, end and subtitle\r\n02:22.0" +
                " --:--.- end time is not specified";
            this.lSubTitleTextEditorSample.Visible = false;
            // 
            // txtSubTitleTextEditor
            // 
            this.txtSubTitleTextEditor.Location = new System.Drawing.Point(178, 37);
            this.txtSubTitleTextEditor.Multiline = true;
            this.txtSubTitleTextEditor.Name = "txtSubTitleTextEditor";
            this.txtSubTitleTextEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtSubTitleTextEditor.Size = new System.Drawing.Size(480, 50);
            this.txtSubTitleTextEditor.TabIndex = 28;
            this.txtSubTitleTextEditor.Visible = false;
            this.txtSubTitleTextEditor.WordWrap = false;
            // 
            // SubTitleTextEditorCancelBtn
            // 
            this.SubTitleTextEditorCancelBtn.Location = new System.Drawing.Point(259, 6);
            this.SubTitleTextEditorCancelBtn.Name = "SubTitleTextEditorCancelBtn";
            this.SubTitleTextEditorCancelBtn.Size = new System.Drawing.Size(75, 23);
            this.SubTitleTextEditorCancelBtn.TabIndex = 27;
            this.SubTitleTextEditorCancelBtn.Text = "Cancel";
            this.SubTitleTextEditorCancelBtn.UseVisualStyleBackColor = true;
            this.SubTitleTextEditorCancelBtn.Visible = false;
            this.SubTitleTextEditorCancelBtn.Click += new System.EventHandler(this.SubTitleTextEditorCancelBtn_Click);
            // 
            // SubTitleTextEditorSaveBtn
            // 
            this.SubTitleTextEditorSaveBtn.Location = new System.Drawing.Point(178, 6);
            this.SubTitleTextEditorSaveBtn.Name = "SubTitleTextEditorSaveBtn";
            this.SubTitleTextEditorSaveBtn.Size = new System.Drawing.Size(75, 23);
            this.SubTitleTextEditorSaveBtn.TabIndex = 26;
            this.SubTitleTextEditorSaveBtn.Text = "Save";
            this.SubTitleTextEditorSaveBtn.UseVisualStyleBackColor = true;
            this.SubTitleTextEditorSaveBtn.Visible = false;
            this.SubTitleTextEditorSaveBtn.Click += new System.EventHandler(this.SubTitleTextEditorSaveBtn_Click);
            // 
            // SubTitleTextEditorBtn
            // 
            this.SubTitleTextEditorBtn.Location = new System.Drawing.Point(97, 6);
            this.SubTitleTextEditorBtn.Name = "SubTitleTextEditorBtn";
            this.SubTitleTextEditorBtn.Size = new System.Drawing.Size(75, 23);
            this.SubTitleTextEditorBtn.TabIndex = 25;
            this.SubTitleTextEditorBtn.Text = "Text Editor";
            this.SubTitleTextEditorBtn.UseVisualStyleBackColor = true;
            this.SubTitleTextEditorBtn.Click += new System.EventHandler(this.SubTitleTextEditorBtn_Click);
            // 
            // SetSubTitleEndTimeBtn
            // 
            this.SetSubTitleEndTimeBtn.BmpChecked = null;
            this.SetSubTitleEndTimeBtn.BmpDisable = null;
            this.SetSubTitleEndTimeBtn.BmpHover = null;
            this.SetSubTitleEndTimeBtn.BmpNormal = null;
            this.SetSubTitleEndTimeBtn.BmpPress = null;
            this.SetSubTitleEndTimeBtn.Checked = false;
            this.SetSubTitleEndTimeBtn.ClickImageOffset = false;
            this.SetSubTitleEndTimeBtn.Enabled = false;
            this.SetSubTitleEndTimeBtn.ImageChecked = null;
            this.SetSubTitleEndTimeBtn.ImageDisable = null;
            this.SetSubTitleEndTimeBtn.ImageHover = null;
            this.SetSubTitleEndTimeBtn.ImagePress = null;
            this.SetSubTitleEndTimeBtn.Location = new System.Drawing.Point(145, 63);
            this.SetSubTitleEndTimeBtn.Name = "SetSubTitleEndTimeBtn";
            this.SetSubTitleEndTimeBtn.Size = new System.Drawing.Size(24, 24);
            this.SetSubTitleEndTimeBtn.TabIndex = 24;
            this.SetSubTitleEndTimeBtn.Toggled = false;
            this.SetSubTitleEndTimeBtn.UseVisualStyleBackColor = true;
            this.SetSubTitleEndTimeBtn.Click += new System.EventHandler(this.SetSubTitleEndTimeBtn_Click);
            // 
            // SetSubTitleBeginTimeBtn
            // 
            this.SetSubTitleBeginTimeBtn.BmpChecked = null;
            this.SetSubTitleBeginTimeBtn.BmpDisable = null;
            this.SetSubTitleBeginTimeBtn.BmpHover = null;
            this.SetSubTitleBeginTimeBtn.BmpNormal = null;
            this.SetSubTitleBeginTimeBtn.BmpPress = null;
            this.SetSubTitleBeginTimeBtn.Checked = false;
            this.SetSubTitleBeginTimeBtn.ClickImageOffset = false;
            this.SetSubTitleBeginTimeBtn.Enabled = false;
            this.SetSubTitleBeginTimeBtn.ImageChecked = null;
            this.SetSubTitleBeginTimeBtn.ImageDisable = null;
            this.SetSubTitleBeginTimeBtn.ImageHover = null;
            this.SetSubTitleBeginTimeBtn.ImagePress = null;
            this.SetSubTitleBeginTimeBtn.Location = new System.Drawing.Point(145, 35);
            this.SetSubTitleBeginTimeBtn.Name = "SetSubTitleBeginTimeBtn";
            this.SetSubTitleBeginTimeBtn.Size = new System.Drawing.Size(24, 24);
            this.SetSubTitleBeginTimeBtn.TabIndex = 23;
            this.SetSubTitleBeginTimeBtn.Toggled = false;
            this.SetSubTitleBeginTimeBtn.UseVisualStyleBackColor = true;
            this.SetSubTitleBeginTimeBtn.Click += new System.EventHandler(this.SetSubTitleBeginTimeBtn_Click);
            // 
            // SubTitleEndTimeSpinEdit
            // 
            this.SubTitleEndTimeSpinEdit.ChangeUnit = 1;
            this.SubTitleEndTimeSpinEdit.Enabled = false;
            this.SubTitleEndTimeSpinEdit.Location = new System.Drawing.Point(46, 65);
            this.SubTitleEndTimeSpinEdit.Margin = new System.Windows.Forms.Padding(0);
            this.SubTitleEndTimeSpinEdit.Maximum = 359999900;
            this.SubTitleEndTimeSpinEdit.Minimum = 0;
            this.SubTitleEndTimeSpinEdit.Name = "SubTitleEndTimeSpinEdit";
            this.SubTitleEndTimeSpinEdit.Size = new System.Drawing.Size(96, 22);
            this.SubTitleEndTimeSpinEdit.TabIndex = 22;
            this.SubTitleEndTimeSpinEdit.TimespanInMs = 0;
            this.SubTitleEndTimeSpinEdit.ValueChange += new System.EventHandler(this.SubTitleEndTimeSpinEdit_ValueChange);
            // 
            // SubTitleBeginTimeSpinEdit
            // 
            this.SubTitleBeginTimeSpinEdit.ChangeUnit = 1;
            this.SubTitleBeginTimeSpinEdit.Enabled = false;
            this.SubTitleBeginTimeSpinEdit.Location = new System.Drawing.Point(46, 37);
            this.SubTitleBeginTimeSpinEdit.Margin = new System.Windows.Forms.Padding(0);
            this.SubTitleBeginTimeSpinEdit.Maximum = 359999900;
            this.SubTitleBeginTimeSpinEdit.Minimum = 0;
            this.SubTitleBeginTimeSpinEdit.Name = "SubTitleBeginTimeSpinEdit";
            this.SubTitleBeginTimeSpinEdit.Size = new System.Drawing.Size(96, 22);
            this.SubTitleBeginTimeSpinEdit.TabIndex = 21;
            this.SubTitleBeginTimeSpinEdit.TimespanInMs = 0;
            this.SubTitleBeginTimeSpinEdit.ValueChange += new System.EventHandler(this.SubTitleBeginTimeSpinEdit_ValueChange);
            // 
            // SubTitleEndLbl
            // 
            this.SubTitleEndLbl.Location = new System.Drawing.Point(14, 65);
            this.SubTitleEndLbl.Name = "SubTitleEndLbl";
            this.SubTitleEndLbl.Size = new System.Drawing.Size(38, 22);
            this.SubTitleEndLbl.TabIndex = 20;
            this.SubTitleEndLbl.Text = "消失";
            this.SubTitleEndLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SubTitleBeginLbl
            // 
            this.SubTitleBeginLbl.Location = new System.Drawing.Point(14, 37);
            this.SubTitleBeginLbl.Name = "SubTitleBeginLbl";
            this.SubTitleBeginLbl.Size = new System.Drawing.Size(38, 22);
            this.SubTitleBeginLbl.TabIndex = 19;
            this.SubTitleBeginLbl.Text = "出現";
            this.SubTitleBeginLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSubTitleListClose
            // 
            this.btnSubTitleListClose.BmpChecked = null;
            this.btnSubTitleListClose.BmpDisable = null;
            this.btnSubTitleListClose.BmpHover = global::Editor.Properties.Resources.close8;
            this.btnSubTitleListClose.BmpNormal = global::Editor.Properties.Resources.close8;
            this.btnSubTitleListClose.BmpPress = global::Editor.Properties.Resources.close8_r;
            this.btnSubTitleListClose.Checked = false;
            this.btnSubTitleListClose.ClickImageOffset = false;
            this.btnSubTitleListClose.FlatAppearance.BorderSize = 0;
            this.btnSubTitleListClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSubTitleListClose.ImageChecked = null;
            this.btnSubTitleListClose.ImageDisable = null;
            this.btnSubTitleListClose.ImageHover = null;
            this.btnSubTitleListClose.ImagePress = null;
            this.btnSubTitleListClose.Location = new System.Drawing.Point(286, 3);
            this.btnSubTitleListClose.Name = "btnSubTitleListClose";
            this.btnSubTitleListClose.Size = new System.Drawing.Size(10, 10);
            this.btnSubTitleListClose.TabIndex = 2;
            this.btnSubTitleListClose.Toggled = false;
            this.btnSubTitleListClose.UseVisualStyleBackColor = true;
            this.btnSubTitleListClose.Click += new System.EventHandler(this.btnSubTitleListClose_Click);
            // 
            // SubTitleAddBtn
            // 
            this.SubTitleAddBtn.Location = new System.Drawing.Point(16, 6);
            this.SubTitleAddBtn.Name = "SubTitleAddBtn";
            this.SubTitleAddBtn.Size = new System.Drawing.Size(75, 23);
            this.SubTitleAddBtn.TabIndex = 1;
            this.SubTitleAddBtn.Text = "Add SubTitle";
            this.SubTitleAddBtn.UseVisualStyleBackColor = true;
            this.SubTitleAddBtn.Click += new System.EventHandler(this.SubTitleAddBtn_Click);
            // 
            // SubTitleSettingBtn
            // 
            this.SubTitleSettingBtn.Location = new System.Drawing.Point(178, 6);
            this.SubTitleSettingBtn.Name = "SubTitleSettingBtn";
            this.SubTitleSettingBtn.Size = new System.Drawing.Size(75, 23);
            this.SubTitleSettingBtn.TabIndex = 1;
            this.SubTitleSettingBtn.Text = "SubTitle Setting";
            this.SubTitleSettingBtn.UseVisualStyleBackColor = true;
            this.SubTitleSettingBtn.Click += new System.EventHandler(this.SubTitleSettingBtn_Click);
            // 
            // SubTitleListViewMenu
            // 
            this.SubTitleListViewMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.SubTitleEditMenuItem,            this.SubTitleDeleteMenuItem});
            this.SubTitleListViewMenu.Name = "SubTitleListViewMenu";
            this.SubTitleListViewMenu.Size = new System.Drawing.Size(101, 48);
            // 
            // SubTitleEditMenuItem
            // 
            this.SubTitleEditMenuItem.Name = "SubTitleEditMenuItem";
            this.SubTitleEditMenuItem.Size = new System.Drawing.Size(100, 22);
            this.SubTitleEditMenuItem.Text = "編輯";
            this.SubTitleEditMenuItem.Click += new System.EventHandler(this.SubTitleEditMenuItem_Click);
            // 
            // SubTitleDeleteMenuItem
            // 
            this.SubTitleDeleteMenuItem.Name = "SubTitleDeleteMenuItem";
            this.SubTitleDeleteMenuItem.Size = new System.Drawing.Size(100, 22);
            this.SubTitleDeleteMenuItem.Text = "刪除";
            this.SubTitleDeleteMenuItem.Click += new System.EventHandler(this.SubTitleDeleteMenuItem_Click);
            // 
            // ThemeRightPanel
            // 
            this.ThemeRightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ThemeRightPanel.Controls.Add(this.lApplyThemeNote);
            this.ThemeRightPanel.Controls.Add(this.cmdOpenThemeEditor);
            this.ThemeRightPanel.Controls.Add(this.cmdEnableModifyThemeNoteLocation);
            this.ThemeRightPanel.Controls.Add(this.cmdDisableModifyThemeNoteLocation);
            this.ThemeRightPanel.Controls.Add(this.ApplyThemeListView);
            this.ThemeRightPanel.Controls.Add(this.btnThemeListClose);
            this.ThemeRightPanel.Location = new System.Drawing.Point(630, 50);
            this.ThemeRightPanel.Name = "ThemeRightPanel";
            this.ThemeRightPanel.Size = new System.Drawing.Size(230, 444);
            this.ThemeRightPanel.TabIndex = 20;
            this.ThemeRightPanel.Visible = false;
            // 
            // lApplyThemeNote
            // 
            this.lApplyThemeNote.Location = new System.Drawing.Point(3, 17);
            this.lApplyThemeNote.Name = "lApplyThemeNote";
            this.lApplyThemeNote.Size = new System.Drawing.Size(222, 82);
            this.lApplyThemeNote.TabIndex = 6;
            this.lApplyThemeNote.Text = "選擇下方版型，即可套用到目前的標題段落。如果要取消套用，請選擇「無套用」。若要更改預設版型，請按滑鼠右鍵「設成預設版型」。\r\n\r\n設計版型，請至「進階／設計布景主題」";
            // 
            // cmdOpenThemeEditor
            // 
            this.cmdOpenThemeEditor.Location = new System.Drawing.Point(70, 402);
            this.cmdOpenThemeEditor.Name = "cmdOpenThemeEditor";
            this.cmdOpenThemeEditor.Size = new System.Drawing.Size(90, 30);
            this.cmdOpenThemeEditor.TabIndex = 5;
            this.cmdOpenThemeEditor.Text = "設計布景主題";
            this.cmdOpenThemeEditor.UseVisualStyleBackColor = true;
            this.cmdOpenThemeEditor.Click += new System.EventHandler(this.OpenThemeEditor_Click);
            // 
            // cmdEnableModifyThemeNoteLocation
            // 
            this.cmdEnableModifyThemeNoteLocation.Location = new System.Drawing.Point(5, 402);
            this.cmdEnableModifyThemeNoteLocation.Name = "cmdEnableModifyThemeNoteLocation";
            this.cmdEnableModifyThemeNoteLocation.Size = new System.Drawing.Size(65, 30);
            this.cmdEnableModifyThemeNoteLocation.TabIndex = 5;
            this.cmdEnableModifyThemeNoteLocation.Text = "啟用編輯";
            this.cmdEnableModifyThemeNoteLocation.UseVisualStyleBackColor = true;
            this.cmdEnableModifyThemeNoteLocation.Click += new System.EventHandler(this.cmdEnableModifyThemeNoteLocation_Click);
            // 
            // cmdDisableModifyThemeNoteLocation
            // 
            this.cmdDisableModifyThemeNoteLocation.Location = new System.Drawing.Point(5, 402);
            this.cmdDisableModifyThemeNoteLocation.Name = "cmdDisableModifyThemeNoteLocation";
            this.cmdDisableModifyThemeNoteLocation.Size = new System.Drawing.Size(65, 30);
            this.cmdDisableModifyThemeNoteLocation.TabIndex = 5;
            this.cmdDisableModifyThemeNoteLocation.Text = "關閉編輯";
            this.cmdDisableModifyThemeNoteLocation.UseVisualStyleBackColor = true;
            this.cmdDisableModifyThemeNoteLocation.Visible = false;
            this.cmdDisableModifyThemeNoteLocation.Click += new System.EventHandler(this.cmdDisableModifyThemeNoteLocation_Click);
            // 
            // ApplyThemeImgList
            // 
            this.ApplyThemeImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ApplyThemeImgList.ImageSize = new System.Drawing.Size(172, 102);
            this.ApplyThemeImgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnThemeListClose
            // 
            this.btnThemeListClose.BmpChecked = null;
            this.btnThemeListClose.BmpDisable = null;
            this.btnThemeListClose.BmpHover = global::Editor.Properties.Resources.close8;
            this.btnThemeListClose.BmpNormal = global::Editor.Properties.Resources.close8;
            this.btnThemeListClose.BmpPress = global::Editor.Properties.Resources.close8_r;
            this.btnThemeListClose.Checked = false;
            this.btnThemeListClose.ClickImageOffset = false;
            this.btnThemeListClose.FlatAppearance.BorderSize = 0;
            this.btnThemeListClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThemeListClose.ImageChecked = null;
            this.btnThemeListClose.ImageDisable = null;
            this.btnThemeListClose.ImageHover = null;
            this.btnThemeListClose.ImagePress = null;
            this.btnThemeListClose.Location = new System.Drawing.Point(213, 3);
            this.btnThemeListClose.Name = "btnThemeListClose";
            this.btnThemeListClose.Size = new System.Drawing.Size(10, 10);
            this.btnThemeListClose.TabIndex = 2;
            this.btnThemeListClose.Toggled = false;
            this.btnThemeListClose.UseVisualStyleBackColor = true;
            this.btnThemeListClose.Click += new System.EventHandler(this.btnThemeListClose_Click);
            // 
            // cmdZoomRight
            // 
            this.cmdZoomRight.BmpChecked = null;
            this.cmdZoomRight.BmpDisable = null;
            this.cmdZoomRight.BmpHover = null;
            this.cmdZoomRight.BmpNormal = null;
            this.cmdZoomRight.BmpPress = null;
            this.cmdZoomRight.Checked = false;
            this.cmdZoomRight.ClickImageOffset = false;
            this.cmdZoomRight.ImageChecked = null;
            this.cmdZoomRight.ImageDisable = null;
            this.cmdZoomRight.ImageHover = null;
            this.cmdZoomRight.ImagePress = null;
            this.cmdZoomRight.Location = new System.Drawing.Point(392, 427);
            this.cmdZoomRight.Name = "cmdZoomRight";
            this.cmdZoomRight.Size = new System.Drawing.Size(16, 16);
            this.cmdZoomRight.TabIndex = 15;
            this.cmdZoomRight.Toggled = false;
            this.cmdZoomRight.UseVisualStyleBackColor = true;
            this.cmdZoomRight.Visible = false;
            this.cmdZoomRight.Click += new System.EventHandler(this.cmdZoomRight_Click);
            // 
            // cmdZoomLeft
            // 
            this.cmdZoomLeft.BmpChecked = null;
            this.cmdZoomLeft.BmpDisable = null;
            this.cmdZoomLeft.BmpHover = null;
            this.cmdZoomLeft.BmpNormal = null;
            this.cmdZoomLeft.BmpPress = null;
            this.cmdZoomLeft.Checked = false;
            this.cmdZoomLeft.ClickImageOffset = false;
            this.cmdZoomLeft.ImageChecked = null;
            this.cmdZoomLeft.ImageDisable = null;
            this.cmdZoomLeft.ImageHover = null;
            this.cmdZoomLeft.ImagePress = null;
            this.cmdZoomLeft.Location = new System.Drawing.Point(370, 427);
            this.cmdZoomLeft.Name = "cmdZoomLeft";
            this.cmdZoomLeft.Size = new System.Drawing.Size(16, 16);
            this.cmdZoomLeft.TabIndex = 14;
            this.cmdZoomLeft.Toggled = false;
            this.cmdZoomLeft.UseVisualStyleBackColor = true;
            this.cmdZoomLeft.Visible = false;
            this.cmdZoomLeft.Click += new System.EventHandler(this.cmdZoomLeft_Click);
            // 
            // fsPlayer
            // 
            this.fsPlayer.Enabled = true;
            this.fsPlayer.Location = new System.Drawing.Point(504, 119);
            this.fsPlayer.Name = "fsPlayer";
            this.fsPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("fsPlayer.OcxState")));
            this.fsPlayer.Size = new System.Drawing.Size(192, 192);
            this.fsPlayer.TabIndex = 0;
            this.fsPlayer.OnSeekFinish += new System.EventHandler(this.fsPlayer_OnSeekFinish);
            // 
            // m_ListView
            // 
            this.m_ListView.AllowDrop = true;
            this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {            this.colTitle,            this.colLen,            this.colPos,            this.colEnd,            this.colType,            this.colRecDate});
            this.m_ListView.FullRowSelect = true;
            this.m_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_ListView.HideSelection = false;
            this.m_ListView.LabelEdit = true;
            this.m_ListView.Location = new System.Drawing.Point(8, 50);
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.ShowItemToolTips = true;
            this.m_ListView.Size = new System.Drawing.Size(211, 187);
            this.m_ListView.TabIndex = 1;
            this.m_ListView.UseCompatibleStateImageBehavior = false;
            this.m_ListView.View = System.Windows.Forms.View.Details;
            this.m_ListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.m_ListView_AfterLabelEdit);
            this.m_ListView.SelectedIndexChanged += new System.EventHandler(this.m_ListView_SelectedIndexChanged);
            this.m_ListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_ListView_DragDrop);
            this.m_ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_ListView_KeyUp);
            this.m_ListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ListView_MouseUp);
            // 
            // colTitle
            // 
            this.colTitle.Text = "title";
            this.colTitle.Width = 153;
            // 
            // colLen
            // 
            this.colLen.Text = "duration";
            this.colLen.Width = 54;
            // 
            // colPos
            // 
            this.colPos.Text = "Pos";
            this.colPos.Width = 50;
            // 
            // colEnd
            // 
            this.colEnd.Text = "End";
            this.colEnd.Width = 50;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 80;
            // 
            // colRecDate
            // 
            this.colRecDate.Text = "RecDate";
            this.colRecDate.Width = 150;
            // 
            // ApplyThemeListView
            // 
            this.ApplyThemeListView.LargeImageList = this.ApplyThemeImgList;
            this.ApplyThemeListView.Location = new System.Drawing.Point(6, 102);
            this.ApplyThemeListView.m_nDropIndex = 0;
            this.ApplyThemeListView.MultiSelect = false;
            this.ApplyThemeListView.Name = "ApplyThemeListView";
            this.ApplyThemeListView.OwnerDraw = true;
            this.ApplyThemeListView.Size = new System.Drawing.Size(218, 279);
            this.ApplyThemeListView.TabIndex = 3;
            this.ApplyThemeListView.UseCompatibleStateImageBehavior = false;
            this.ApplyThemeListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ApplyThemeListView_MouseUp);
            this.ApplyThemeListView.SelectedIndexChanged += new System.EventHandler(this.ApplyThemeListView_SelectedIndexChanged);
            // 
            // SubTitleListView
            // 
            this.SubTitleListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {            this.SubTitleHeader});
            this.SubTitleListView.FullRowSelect = true;
            this.SubTitleListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.SubTitleListView.HideSelection = false;
            this.SubTitleListView.LabelEdit = true;
            this.SubTitleListView.Location = new System.Drawing.Point(10, 100);
            this.SubTitleListView.m_nDropIndex = 0;
            this.SubTitleListView.MultiSelect = false;
            this.SubTitleListView.Name = "SubTitleListView";
            this.SubTitleListView.Size = new System.Drawing.Size(280, 307);
            this.SubTitleListView.TabIndex = 0;
            this.SubTitleListView.UseCompatibleStateImageBehavior = false;
            this.SubTitleListView.View = System.Windows.Forms.View.Details;
            this.SubTitleListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.SubTitleListView_AfterLabelEdit);
            this.SubTitleListView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.SubTitleListView_BeforeLabelEdit);
            this.SubTitleListView.SelectedIndexChanged += new System.EventHandler(this.SubTitleListView_SelectedIndexChanged);
            this.SubTitleListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SubTitleListView_MouseUp);
            // 
            // SubTitleHeader
            // 
            this.SubTitleHeader.Text = "Text";
            this.SubTitleHeader.Width = 258;
            // 
            // EditNoteWnd
            // 
            this.EditNoteWnd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.EditNoteWnd.ImeMode = System.Windows.Forms.ImeMode.On;
            this.EditNoteWnd.ImgReferencePath = "/images";
            this.EditNoteWnd.Location = new System.Drawing.Point(231, 102);
            this.EditNoteWnd.Name = "EditNoteWnd";
            this.EditNoteWnd.ReferencePath = "/video/fs";
            this.EditNoteWnd.Size = new System.Drawing.Size(150, 150);
            this.EditNoteWnd.SlideDisplayPadding = new System.Windows.Forms.Padding(0);
            this.EditNoteWnd.TabIndex = 17;
            this.EditNoteWnd.ZoomRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // ProgCtrl
            // 
            this.ProgCtrl.EnableMarkInOut = false;
            this.ProgCtrl.EnableNoteBeginEnd = false;
            this.ProgCtrl.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgCtrl.Location = new System.Drawing.Point(209, 395);
            this.ProgCtrl.Margin = new System.Windows.Forms.Padding(4);
            this.ProgCtrl.MarkInPos = int.MinValue;
            this.ProgCtrl.MarkOutPos = int.MinValue;
            this.ProgCtrl.Name = "ProgCtrl";
            this.ProgCtrl.NoteBeginTime = int.MinValue;
            this.ProgCtrl.NoteEndTime = int.MinValue;
            this.ProgCtrl.Size = new System.Drawing.Size(863, 39);
            this.ProgCtrl.TabIndex = 11;
            this.ProgCtrl.value = 0.4F;
            this.ProgCtrl.VisibleBegin = 0;
            this.ProgCtrl.VisibleEnd = 0;
            this.ProgCtrl.ValueChange += new System.EventHandler(this.ProgCtrl_ValueChange);
            this.ProgCtrl.MouseMoveChange += new System.EventHandler<PowerCam.ProgCtrlMouseMoveEventArgs>(this.ProgCtrl_MouseMoveChange);
            this.ProgCtrl.OnSeekZoomPos += new System.EventHandler<PowerCam.SetPosEventArgs>(this.ProgCtrl_OnSeekZoomPos);
            this.ProgCtrl.OnDeleteZoomPos += new System.EventHandler<PowerCam.DeleteZoomPosEventArgs>(this.ProgCtrl_OnDeleteZoomPos);
            this.ProgCtrl.OnStartZoomDurationAdjust += new System.EventHandler<PowerCam.AdjustZoomDurationEventArgs>(this.ProgCtrl_OnStartZoomDurationAdjust);
            this.ProgCtrl.OnModifyMarkInOut += new System.EventHandler<PowerCam.ProgCtrlModifyMarkInOutEventArgs>(ProgCtrl_ModifyMarkInOut);
            this.ProgCtrl.OnMoveMarkInOut += new System.EventHandler<PowerCam.ProgCtrlMoveMarkInOutEventArgs>(this.ProgCtrl_MoveMarkInOut);
            this.ProgCtrl.OnModifyNoteBeginEnd += new System.EventHandler<PowerCam.ProgCtrlModifyNoteBeginEndEventArgs>(ProgCtrl_OnModifyNoteBeginEnd);
            this.ProgCtrl.OnMoveNoteBeginEnd += new System.EventHandler<PowerCam.ProgCtrlMoveNoteBeginEndEventArgs>(this.ProgCtrl_OnMoveNoteBeginEnd);
            this.ProgCtrl.OnBeginModifyNoteTime += new System.EventHandler(ProgCtrl_OnBeginModifyNoteTime);
            this.ProgCtrl.MouseLeave += new System.EventHandler(this.ProgCtrl_MouseLeave);
            // 
            // ApplyThemeMenu
            // 
            this.ApplyThemeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.mnuSetDefaultTheme});
            this.ApplyThemeMenu.Name = "ApplyThemeMenu";
            this.ApplyThemeMenu.Size = new System.Drawing.Size(153, 48);
            // 
            // mnuSetDefaultTheme
            // 
            this.mnuSetDefaultTheme.Name = "設為預設mnuSetDefaultTheme";
            this.mnuSetDefaultTheme.Size = new System.Drawing.Size(152, 22);
            this.mnuSetDefaultTheme.Text = "設成預設版型";
            this.mnuSetDefaultTheme.Click += new System.EventHandler(this.mnuSetDefaultTheme_Click);
            // 
            // lTotalDuration
            // 
            this.lTotalDuration.Location = new System.Drawing.Point(153, 244);
            this.lTotalDuration.Name = "lTotalDuration";
            this.lTotalDuration.Size = new System.Drawing.Size(42, 13);
            this.lTotalDuration.TabIndex = 21;
            this.lTotalDuration.Text = "0:00:00";
            this.lTotalDuration.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // NoteListMenu
            // 
            this.NoteListMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {            this.mnuNLEdit,            this.mnuNLDelete});
            this.NoteListMenu.Name = "NoteListMenu";
            this.NoteListMenu.Size = new System.Drawing.Size(153, 70);
            // 
            // mnuNLEdit
            // 
            this.mnuNLEdit.Name = "mnuNLEdit";
            this.mnuNLEdit.Size = new System.Drawing.Size(152, 22);
            this.mnuNLEdit.Text = "mnuNLEdit";
            this.mnuNLEdit.Click += new System.EventHandler(this.mnuNLEdit_Click);
            // 
            // mnuNLDelete
            // 
            this.mnuNLDelete.Name = "mnuNLDelete";
            this.mnuNLDelete.Size = new System.Drawing.Size(152, 22);
            this.mnuNLDelete.Text = "mnuNLDelete";
            this.mnuNLDelete.Click += new System.EventHandler(this.mnuNLDelete_Click);
            // 
            // frmEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1370, 491);
            this.Controls.Add(this.lTotalDuration);
            this.Controls.Add(this.ThemeRightPanel);
            this.Controls.Add(this.SubTitleRightPanel);
            this.Controls.Add(this.QuizRightPanel);
            this.Controls.Add(this.RightPanel);
            this.Controls.Add(this.cmdZoomRight);
            this.Controls.Add(this.cmdZoomLeft);
            this.Controls.Add(this.EditNoteWnd);
            this.Controls.Add(this.fsPlayer);
            this.Controls.Add(this.picMarkerOut);
            this.Controls.Add(this.picMarkerIn);
            this.Controls.Add(this.ProgCtrl);
            this.Controls.Add(this.lCursorSetting);
            this.Controls.Add(this.chkDefaultCursor);
            this.Controls.Add(this.chkIndexType);
            this.Controls.Add(this.lImportInteIndex);
            this.Controls.Add(this.VideoFrame);
            this.Controls.Add(this.VcrCtrl);
            this.Controls.Add(this.FsFrame);
            this.Controls.Add(this.m_ListView);
            this.Controls.Add(this.ToolBar);
            this.Icon = global::PowerCam.Properties.Resources.e10;
            this.MaximizeBox = false;
            this.Name = "frmEditor";
            this.Text = "Form1";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditor_FormClosing);
            this.Load += new System.EventHandler(this.frmEditor_Load);
            this.LocationChanged += new System.EventHandler(this.frmEditor_LocationChanged);
            this.Resize += new System.EventHandler(this.frmEditor_Resize);
            this.ToolBar.ResumeLayout(false);
            this.ToolBar.PerformLayout();
            this.FsFrame.ResumeLayout(false);
            this.VcrCtrl.ResumeLayout(false);
            this.VcrCtrl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.VideoFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picVideo)).EndInit();
            this.LvMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TmrFrame)).EndInit();
            this.SpeedMenu.ResumeLayout(false);
            this.RightPanel.ResumeLayout(false);
            this.RightPanel.PerformLayout();
            this.NoteToolPanel.ResumeLayout(false);
            this.panelFontColor.ResumeLayout(false);
            this.panelFontAlignment.ResumeLayout(false);
            this.panelFontStyle.ResumeLayout(false);
            this.panelFontSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMarkerOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMarkerIn)).EndInit();
            this.QuizRightPanel.ResumeLayout(false);
            this.QuizListViewMenu.ResumeLayout(false);
            this.SubTitleRightPanel.ResumeLayout(false);
            this.SubTitleRightPanel.PerformLayout();
            this.SubTitleListViewMenu.ResumeLayout(false);
            this.ThemeRightPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fsPlayer)).EndInit();
            this.ApplyThemeMenu.ResumeLayout(false);
            this.NoteListMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
