/*
 * Draws and edits a slide's note layer over the video player, turning mouse and key input into
 * changes to the caller's note lists. Control points are mapped through GetDisplayRect to canvas
 * pixels, or through GetSrcDisplayRect to source pixels. m_wndMode sends the mouse to note
 * editing, zoom editing or the quiz box, and m_editMode sends a drag to a drawing tool. A drag is
 * chosen in OnMouseDown, carried out in OnMouseMove and finished in OnMouseUp, which raises the
 * closing events. Note edits check in an undo snapshot through m_curUndoMgr before they change
 * anything, and every repaint goes through RequestRedraw so that LockInvalidate can hold it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using NoteEditEngine;
using NoteEditEngine.Notes;
using PowerCam;

namespace Editor
{
    /// <summary>
    /// The editor's note canvas, laid over the player. It shows the current frame, the notes of
    /// the current slide that are on at the current time, the current subtitle, and, by its mode,
    /// the zoom rectangle being edited or the quiz box.
    ///
    /// Coordinates: notes are in slide canvas pixels, shown in the preview rectangle that
    /// SetSizeInfo gives; the zoom rectangle is in source video pixels, shown in the rectangle
    /// that SetFsSrcPosition gives. A drag with a drawing tool adds a note of the tool's kind;
    /// otherwise notes are selected, moved and sized with the mouse.
    /// </summary>
    public class EditorNoteEditWnd : BaseEditWnd
    {
        /// <summary>
        /// What the current mouse drag does. OnMouseDown sets it, OnMouseMove dispatches on it, and
        /// OnMouseUp resets it to None before finishing; the three zoom kinds all reach
        /// ZoomMouseMove through the switch's default branch.
        /// </summary>
        private enum DragType
        {
            None,
            Add,
            Move,
            Resize,
            ZoomNew,
            ZoomMove,
            ZoomResize,
            Quiz,
        }

        /// <summary>
        /// Side of a sizing handle in control pixels. HitHandle accepts a point within HANDLE_SIZE
        /// / 2 + 1 = 4 pixels of a handle's centre on each axis.
        /// </summary>
        private const int HANDLE_SIZE = 7;
        /// <summary>
        /// Hit slack in control pixels; CanvasTolerance turns it into canvas pixels, so the slack
        /// on screen stays the same at any preview size.
        /// </summary>
        private const int HIT_TOLERANCE = 4;
        /// <summary>
        /// A press that moves less than 3 control pixels on both axes counts as a click:
        /// OnMouseMove ignores it, and FinishAdd treats it as cancelling the tool.
        /// </summary>
        private const int MIN_DRAG = 3;
        /// <summary>
        /// Smallest width and height, in canvas pixels, that ResizeNote lets a note shrink to.
        /// </summary>
        private const int MIN_NOTE_SIZE = 4;
        /// <summary>
        /// In ms. Through SetNewNoteTime, a note added at 12,345 ms runs from 12,300 to 17,300,
        /// unless the slide ends first.
        /// </summary>
        private const int DEFAULT_NOTE_DURATION = 5000;
        /// <summary>
        /// Canvas pixels that a pasted copy steps right and down for as long as it would lie
        /// exactly on an existing note.
        /// </summary>
        private const int PASTE_OFFSET = 10;
        /// <summary>
        /// Kinds passed to CheckInUndo, naming the change that is about to follow the snapshot.
        /// </summary>
        private const int UNDO_MODIFY = 0;
        private const int UNDO_REMOVE = 1;
        private const int UNDO_ADD = 2;
        /// <summary>
        /// Quiz box size as fractions of the display rectangle: at 800 x 450 the box is 320 x 135.
        /// </summary>
        private const float QUIZ_WIDTH = 0.4f;
        private const float QUIZ_HEIGHT = 0.3f;
        /// <summary>
        /// Half-period of the caret blink in ms; the caret toggles on each tick.
        /// </summary>
        private const int CARET_BLINK_MS = 500;

        /// <summary>
        /// The player under the canvas; the canvas shows its current frame.
        /// </summary>
        public static AxPLAYERLib_x64.AxocxPlayer fsPlayer;

        /// <summary>
        /// Receives a snapshot before each note change; while it is null no snapshots are taken.
        /// </summary>
        public IUndoMgr m_curUndoMgr;

        /// <summary>
        /// The frame grids of the current theme, drawn under the notes.
        /// </summary>
        public List<CNoteObject> m_listThemeBK = new List<CNoteObject>();

        /// <summary>
        /// Played recordings of the current theme, drawn over the notes.
        /// </summary>
        public List<CNoteObject> m_listTopMost = new List<CNoteObject>();

        /// <summary>
        /// The slide's subtitles. DrawSubTitle draws the first one whose time range holds the
        /// current time, and a null list draws none.
        /// </summary>
        public List<SubTitleInfo> m_listSubTitle = new List<SubTitleInfo>();

        /// <summary>
        /// Subtitle look: font size in canvas pixels, style, text colour and border colour.
        /// </summary>
        public int m_nSubTitleFontSize = 27;
        public SubTitleInfo.SubTitleType m_SubTitleType = SubTitleInfo.SubTitleType.SubTitle_Border;
        public Color m_clrFill = Color.White;
        public Color m_clrBorder = Color.Black;

        /// <summary>
        /// OnNoteAdd, OnNoteRemove and OnNoteSelectChange are raised after the lists and the
        /// selection have changed, so handlers see the new state.
        /// </summary>
        public event EventHandler OnNoteAdd;
        public event EventHandler OnNoteAddCancel;
        public event EventHandler OnNoteRemove;
        public event EventHandler OnNoteSelectChange;
        public event EventHandler OnNoteAdjusting;
        public event EventHandler OnNoteAdjustFinished;
        public event EventHandler OnNoteFsObjEdited;
        public event EventHandler OnNoteZOrderChanged;
        public event EventHandler OnAddZoomDone;
        public event EventHandler OnEditZoomDone;
        public event EventHandler OnModifyZoomCanceled;
        /// <summary>
        /// Raised by ShowMenu each time it opens outside zoom editing; the handler sets bCan to
        /// show the End Zoom Here item.
        /// </summary>
        public event EventHandler<CheckCanEndZoomEventArgs> OnCheckCanEndZoom;
        public event EventHandler OnMoveQuizPosDone;
        public event EventHandler OnEverCamTeacherChromaKeyItemClick;
        public event EventHandler OnEverCamFSChromaKeyItemClick;

        /// <summary>
        /// The slide's own notes in drawing order, with the first drawn at the back; the m_listNote
        /// setter swaps in the caller's list.
        /// </summary>
        private List<CNoteObject> m_listSlideNote = new List<CNoteObject>();
        /// <summary>
        /// Filled by CopyCurNote; SetCopyBuffList can put a list held by the host in its place.
        /// </summary>
        private List<CNoteObject> m_listCopyBuff = new List<CNoteObject>();
        /// <summary>
        /// The chosen drawing tool. Anything but Normal makes a left drag add a note, and FinishAdd
        /// goes back to Normal after one note.
        /// </summary>
        private BaseEditWndEditMode m_editMode = BaseEditWndEditMode.Normal;
        /// <summary>
        /// Which job the mouse does: notes, the zoom rectangle or the quiz box.
        /// </summary>
        private EditorNoteWndEditMode m_wndMode = EditorNoteWndEditMode.Edit_Normal;

        private string m_strImgReferencePath = "";
        private string m_strReferencePath = "";
        private Padding m_paddingSlide = Padding.Empty;
        /// <summary>
        /// Set by SetSizeInfo; while it is empty, GetDisplayRect fits the canvas into the control
        /// instead.
        /// </summary>
        private Rectangle m_rcPreview;
        private int m_nCanvasWidth;
        private int m_nCanvasHeight;
        /// <summary>
        /// Set by SetFsSrcPosition. While the sizes are zero, the source mapping falls back to the
        /// canvas size and the display rectangle.
        /// </summary>
        private Rectangle m_rcFsSrc;
        private int m_nSrcWidth;
        private int m_nSrcHeight;

        /// <summary>
        /// Times in ms from SetCurPos. m_nCurPos decides which notes and which subtitle show and
        /// where new notes start; m_nSlideEnd caps the end of new notes.
        /// </summary>
        private int m_nCurPos;
        private int m_nSlideBegin;
        private int m_nSlideEnd;

        private Rectangle m_rcZoom;
        private PointF m_ptQuizPos;
        /// <summary>
        /// -1 puts the quiz box at a fixed place near the top and lets no one drag it; other values
        /// are the corner numbers that GetQuizDisplayRect uses.
        /// </summary>
        private int m_nQuizDirection = -1;

        /// <summary>
        /// Set by LockInvalidate; while it is set, RequestRedraw only records in m_bRedrawPending
        /// that a repaint is owed.
        /// </summary>
        private bool m_bLockInvalidate;
        private bool m_bRedrawPending;

        private DragType m_drag = DragType.None;
        private Point m_ptDown;
        /// <summary>
        /// m_bDragged turns true once the mouse leaves the MIN_DRAG square. m_ptMoved is the
        /// offset, in whole canvas pixels, that MoveSelection has already applied.
        /// </summary>
        private bool m_bDragged;
        private Point m_ptMoved;
        /// <summary>
        /// Canvas points of a tool drag: every sample for stroke tools, only the start point and
        /// the latest point for other tools.
        /// </summary>
        private List<Point> m_listDragPoint = new List<Point>();
        /// <summary>
        /// Handle number under the press, as HitHandle numbers them. m_rcDragStart and
        /// m_rcZoomStart hold the rectangle at the press, so each move is measured from the start
        /// rather than from the last move.
        /// </summary>
        private int m_nHandle;
        private CNoteObject m_noteDrag;
        private Rectangle m_rcDragStart;
        private Rectangle m_rcZoomStart;
        /// <summary>
        /// Quiz position at the press; QuizMouseMove adds the drag to it.
        /// </summary>
        private PointF m_ptQuizStart;

        private Timer m_tmrIBeam;
        /// <summary>
        /// Whether the caret is drawn in the current blink phase.
        /// </summary>
        private bool m_bCaretOn;

        private ContextMenuStrip m_menu;
        private ToolStripMenuItem m_mnuBringToFront;
        private ToolStripMenuItem m_mnuSendToBack;
        private ToolStripMenuItem m_mnuTeacherChromaKey;
        private ToolStripMenuItem m_mnuFsChromaKey;
        private ToolStripMenuItem m_mnuEndZoom;
        private ToolStripMenuItem m_mnuZoomOK;
        private ToolStripMenuItem m_mnuZoomFull;
        private ToolStripMenuItem m_mnuZoomCancel;

        public EditorNoteEditWnd()
        {
            // Created stopped. ResetIBeamTimer starts it while text is being edited, and
            // EndTextEdit stops it.
            m_tmrIBeam = new Timer();
            m_tmrIBeam.Interval = CARET_BLINK_MS;
            m_tmrIBeam.Tick += new EventHandler(m_tmrIBeam_Tick);
        }

        /// <summary>
        /// The timer and the menu are disposed with the control; the menu stays null until the
        /// first right click creates it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_tmrIBeam.Dispose();
                if (m_menu != null)
                    m_menu.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Properties and lists

        /// <summary>
        /// The notes of the current slide, kept by reference: notes added on the canvas go into
        /// the list given. Theme frame grids and played recordings in it move to m_listThemeBK
        /// and m_listTopMost.
        /// </summary>
        public List<CNoteObject> m_listNote
        {
            get { return m_listSlideNote; }
            set
            {
                // Text editing and any drag end first, since they refer to notes of the list being
                // replaced.
                EndTextEdit();
                m_drag = DragType.None;
                // A null list is replaced by a new one, so the rest of the class never tests
                // m_listSlideNote for null.
                m_listSlideNote = value ?? new List<CNoteObject>();
                // Grids and players are copied out by FindAll into new lists before RemoveAll
                // takes them from the given list. Afterwards the caller's list holds only ordinary
                // notes.
                m_listThemeBK = m_listSlideNote.FindAll(delegate(CNoteObject n) { return n is CNoteFsGrid || n is CNoteTeacherGrid; });
                m_listTopMost = m_listSlideNote.FindAll(delegate(CNoteObject n) { return n is CNoteFsPlayer; });
                m_listSlideNote.RemoveAll(delegate(CNoteObject n) { return n is CNoteFsGrid || n is CNoteTeacherGrid || n is CNoteFsPlayer; });
                RequestRedraw();
            }
        }

        /// <summary>
        /// The folder new pictures are saved in; one beginning with a separator lies under the
        /// project's working folder.
        /// </summary>
        public string ImgReferencePath
        {
            get { return m_strImgReferencePath; }
            // null is stored as an empty string, so later path handling always gets a string.
            set { m_strImgReferencePath = value ?? ""; }
        }

        /// <summary>
        /// The folder of played recordings, read like ImgReferencePath.
        /// </summary>
        public string ReferencePath
        {
            get { return m_strReferencePath; }
            set { m_strReferencePath = value ?? ""; }
        }

        /// <summary>
        /// Space kept free around the slide while no preview rectangle is known.
        /// </summary>
        public Padding SlideDisplayPadding
        {
            get { return m_paddingSlide; }
            set
            {
                m_paddingSlide = value;
                RequestRedraw();
            }
        }

        /// <summary>
        /// The zoom rectangle in source video pixels; empty means no zoom.
        /// </summary>
        public Rectangle ZoomRectangle
        {
            get { return m_rcZoom; }
            set
            {
                m_rcZoom = value;
                // Outside zoom editing the rectangle is not drawn, so no repaint is asked for.
                if (IsEditingZoom())
                    RequestRedraw();
            }
        }

        /// <summary>
        /// Notes in drawing order: theme grids at the back, then slide notes, then played
        /// recordings on top. HitTestNotes walks the same layers in reverse.
        /// </summary>
        private IEnumerable<CNoteObject> AllNotes()
        {
            foreach (CNoteObject note in m_listThemeBK)
                yield return note;
            foreach (CNoteObject note in m_listSlideNote)
                yield return note;
            foreach (CNoteObject note in m_listTopMost)
                yield return note;
        }

        #endregion

        #region Geometry and time

        /// <summary>
        /// The player shows the slide canvas (nCanvasWidth x nCanvasHeight) at the control
        /// rectangle (nLeft, nTop, nWidth, nHeight).
        /// </summary>
        public void SetSizeInfo(int nLeft, int nTop, int nWidth, int nHeight, int nCanvasWidth, int nCanvasHeight)
        {
            // Every note position is mapped through this rectangle from now on, even when its
            // shape differs from the canvas.
            m_rcPreview = new Rectangle(nLeft, nTop, nWidth, nHeight);
            m_nCanvasWidth = nCanvasWidth;
            m_nCanvasHeight = nCanvasHeight;
            RequestRedraw();
        }

        /// <summary>
        /// The player shows the current source frame (nSrcWidth x nSrcHeight source pixels) at the
        /// control rectangle (nLeft, nTop, nWidth, nHeight).
        /// </summary>
        public void SetFsSrcPosition(int nLeft, int nTop, int nWidth, int nHeight, int nSrcWidth, int nSrcHeight)
        {
            m_rcFsSrc = new Rectangle(nLeft, nTop, nWidth, nHeight);
            m_nSrcWidth = nSrcWidth;
            m_nSrcHeight = nSrcHeight;
            RequestRedraw();
        }

        /// <summary>
        /// The current source time and the source range [nSlideBegin, nSlideEnd) of the slide.
        /// </summary>
        public void SetCurPos(int nCurPos, int nSlideBegin, int nSlideEnd)
        {
            m_nCurPos = nCurPos;
            m_nSlideBegin = nSlideBegin;
            m_nSlideEnd = nSlideEnd;
            RequestRedraw();
        }

        /// <summary>
        /// Canvas size comes from SetSizeInfo, else from the shared slide canvas size, else from
        /// the control size. It is never below 1, so the mapping divisions never divide by zero.
        /// </summary>
        private int CanvasWidth
        {
            get
            {
                if (m_nCanvasWidth > 0)
                    return m_nCanvasWidth;
                return NoteEditUtility.nSlideCanvasWidth > 0 ? NoteEditUtility.nSlideCanvasWidth : Math.Max(1, ClientSize.Width);
            }
        }

        private int CanvasHeight
        {
            get
            {
                if (m_nCanvasHeight > 0)
                    return m_nCanvasHeight;
                return NoteEditUtility.nSlideCanvasHeight > 0 ? NoteEditUtility.nSlideCanvasHeight : Math.Max(1, ClientSize.Height);
            }
        }

        /// <summary>
        /// Where the slide canvas is shown: the preview rectangle, or else the canvas fitted into
        /// the control less SlideDisplayPadding.
        /// </summary>
        private RectangleF GetDisplayRect()
        {
            // A preview rectangle wins even when its shape differs from the canvas, and notes are
            // then stretched to fit it.
            if (m_rcPreview.Width > 0 && m_rcPreview.Height > 0)
                return m_rcPreview;
            Rectangle rc = ClientRectangle;
            rc = new Rectangle(rc.X + m_paddingSlide.Left, rc.Y + m_paddingSlide.Top,
                Math.Max(1, rc.Width - m_paddingSlide.Horizontal), Math.Max(1, rc.Height - m_paddingSlide.Vertical));
            // Scale that fits the whole canvas: a 1280 x 720 canvas in a 640 x 480 area scales by
            // min(0.5, 0.667) = 0.5 to 640 x 360, centred with 60 pixels above and below.
            float fScale = Math.Min((float)rc.Width / CanvasWidth, (float)rc.Height / CanvasHeight);
            float w = CanvasWidth * fScale, h = CanvasHeight * fScale;
            return new RectangleF(rc.X + (rc.Width - w) / 2, rc.Y + (rc.Height - h) / 2, w, h);
        }

        private PointF ToCanvas(Point pt)
        {
            RectangleF d = GetDisplayRect();
            // Not clamped. With the display at (100, 50) and a scale of 0.5, control point (300,
            // 150) maps to canvas (400, 200), and points left of the display give negative X.
            return new PointF((pt.X - d.X) * CanvasWidth / d.Width, (pt.Y - d.Y) * CanvasHeight / d.Height);
        }

        /// <summary>
        /// A control point as a canvas point, kept inside the canvas.
        /// </summary>
        private Point ToCanvasClamped(Point pt)
        {
            // Rounded, then clamped to 0..CanvasWidth and 0..CanvasHeight with the far edge
            // included, so a tool drag that leaves the canvas ends on its border.
            PointF f = ToCanvas(pt);
            return new Point(Math.Max(0, Math.Min(CanvasWidth, (int)Math.Round(f.X))),
                             Math.Max(0, Math.Min(CanvasHeight, (int)Math.Round(f.Y))));
        }

        private RectangleF ToDisplay(Rectangle rcCanvas)
        {
            RectangleF d = GetDisplayRect();
            // Inverse of ToCanvas for rectangles; selection frames and handles are drawn in
            // control pixels through it.
            float sx = d.Width / CanvasWidth, sy = d.Height / CanvasHeight;
            return new RectangleF(d.X + rcCanvas.X * sx, d.Y + rcCanvas.Y * sy, rcCanvas.Width * sx, rcCanvas.Height * sy);
        }

        private float CanvasTolerance
        {
            // At a display scale of 0.5, the 4 control pixels become 8 canvas pixels.
            get { return HIT_TOLERANCE * CanvasWidth / GetDisplayRect().Width; }
        }

        /// <summary>
        /// Source frame size from SetFsSrcPosition, or the canvas size until one is given.
        /// </summary>
        private Size SrcSize
        {
            get
            {
                if (m_nSrcWidth > 0 && m_nSrcHeight > 0)
                    return new Size(m_nSrcWidth, m_nSrcHeight);
                return new Size(CanvasWidth, CanvasHeight);
            }
        }

        private RectangleF GetSrcDisplayRect()
        {
            if (m_rcFsSrc.Width > 0 && m_rcFsSrc.Height > 0)
                return m_rcFsSrc;
            return GetDisplayRect();
        }

        private RectangleF SrcToDisplay(Rectangle rcSrc)
        {
            RectangleF d = GetSrcDisplayRect();
            float sx = d.Width / SrcSize.Width, sy = d.Height / SrcSize.Height;
            return new RectangleF(d.X + rcSrc.X * sx, d.Y + rcSrc.Y * sy, rcSrc.Width * sx, rcSrc.Height * sy);
        }

        private PointF DisplayToSrc(Point pt)
        {
            RectangleF d = GetSrcDisplayRect();
            // Inverse of SrcToDisplay and not clamped; the zoom code clamps where it needs to.
            return new PointF((pt.X - d.X) * SrcSize.Width / d.Width, (pt.Y - d.Y) * SrcSize.Height / d.Height);
        }

        /// <summary>
        /// A note is shown while it is on ([start, end), or at its start when it pauses the video)
        /// and while it is selected.
        /// </summary>
        private bool IsShown(CNoteObject note)
        {
            if (!note.m_bVisible)
                return false;
            // A selected visible note is drawn whatever the current time, while a hidden note is
            // never drawn, even when selected.
            if (note.m_bSelected)
                return true;
            if (note.m_nStartTime <= m_nCurPos && m_nCurPos < note.m_nEndTime)
                return true;
            // A pausing note that starts at 5000 also shows when m_nCurPos is exactly 5000, even
            // if its range is empty.
            return note.m_bPauseVideo && note.m_nStartTime == m_nCurPos;
        }

        #endregion

        #region Redraw

        /// <summary>
        /// While locked, the canvas does not repaint; unlocking repaints once if anything changed.
        /// </summary>
        public void LockInvalidate(bool bLock)
        {
            // There is no count of locks: one call with false ends the lock however many calls
            // with true came before.
            m_bLockInvalidate = bLock;
            if (!bLock && m_bRedrawPending)
            {
                m_bRedrawPending = false;
                Invalidate();
            }
        }

        private void RequestRedraw()
        {
            // Invalidate only queues a paint, so several requests between paints still draw only
            // once.
            if (m_bLockInvalidate)
                m_bRedrawPending = true;
            else
                Invalidate();
        }

        #endregion

        #region Selection

        /// <summary>
        /// Slide notes are searched first, so when several notes are selected, a selected slide
        /// note is returned ahead of any theme note.
        /// </summary>
        public CNoteObject GetSelectedNote()
        {
            foreach (CNoteObject note in m_listSlideNote)
            {
                if (note.m_bSelected)
                    return note;
            }
            foreach (CNoteObject note in m_listThemeBK)
            {
                if (note.m_bSelected)
                    return note;
            }
            foreach (CNoteObject note in m_listTopMost)
            {
                if (note.m_bSelected)
                    return note;
            }
            return null;
        }

        public bool IsMultiSel()
        {
            int nCount = 0;
            foreach (CNoteObject note in AllNotes())
            {
                if (note.m_bSelected)
                    nCount++;
            }
            return nCount > 1;
        }

        /// <summary>
        /// Unselects every note, without raising OnNoteSelectChange (the caller updates itself).
        /// </summary>
        public void UnSelectAll()
        {
            EndTextEdit();
            ClearSelection();
            RequestRedraw();
        }

        /// <summary>
        /// Adds the notes (those on this canvas) to the selection, without raising
        /// OnNoteSelectChange.
        /// </summary>
        public void SelectItem(List<CNoteObject> listSel)
        {
            foreach (CNoteObject note in listSel)
            {
                // Notes that are in none of the three lists are skipped, and the existing
                // selection is kept rather than cleared.
                if (m_listSlideNote.Contains(note) || m_listThemeBK.Contains(note) || m_listTopMost.Contains(note))
                    note.m_bSelected = true;
            }
            RequestRedraw();
        }

        /// <summary>
        /// Returns whether any note was selected, so callers raise OnNoteSelectChange only when
        /// something really changed.
        /// </summary>
        private bool ClearSelection()
        {
            bool bChanged = false;
            foreach (CNoteObject note in AllNotes())
            {
                if (note.m_bSelected)
                {
                    note.m_bSelected = false;
                    bChanged = true;
                }
            }
            return bChanged;
        }

        private List<CNoteObject> GetSelectedList(List<CNoteObject> list)
        {
            return list.FindAll(delegate(CNoteObject n) { return n.m_bSelected; });
        }

        /// <summary>
        /// The shown note under a canvas point, topmost first.
        /// </summary>
        private CNoteObject HitTestNotes(PointF pt)
        {
            // The tolerance is read once for all notes. Layers are walked topmost first, each from
            // its end, which reverses the drawing order, so the note drawn on top wins.
            float fTolerance = CanvasTolerance;
            List<CNoteObject>[] layers = { m_listTopMost, m_listSlideNote, m_listThemeBK };
            foreach (List<CNoteObject> layer in layers)
            {
                for (int i = layer.Count - 1; i >= 0; i--)
                {
                    if (IsShown(layer[i]) && layer[i].HitTest(pt, fTolerance))
                        return layer[i];
                }
            }
            return null;
        }

        /// <summary>
        /// In theme editing the video frame is not drawn, and notes cannot be removed, pasted or
        /// reordered.
        /// </summary>
        private bool IsThemeModifiedMode()
        {
            return m_IModeChecker != null && m_IModeChecker.IsEverCamThemeModifiedMode();
        }

        /// <summary>
        /// Called before each change, so undo returns to the state before it.
        /// </summary>
        private void CheckInUndo(int nType)
        {
            if (m_curUndoMgr != null)
                m_curUndoMgr.CheckInUndo(nType, null);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion

        #region Adding notes

        /// <summary>
        /// Picks what a drag on the canvas does. The image tool asks for a picture at once and
        /// adds it.
        /// </summary>
        public void SetEditMode(BaseEditWndEditMode mode)
        {
            // Text editing and any drag end first, so a half-finished drag is not carried over to
            // the new tool.
            EndTextEdit();
            m_drag = DragType.None;
            // The image tool never stays chosen: m_editMode goes back to Normal before the file
            // dialog opens, whether or not a picture is then added.
            if (mode == BaseEditWndEditMode.AddImageTool)
            {
                m_editMode = BaseEditWndEditMode.Normal;
                AddImageFromFile();
                return;
            }
            m_editMode = mode;
            Cursor = mode == BaseEditWndEditMode.Normal ? Cursors.Default : Cursors.Cross;
        }

        /// <summary>
        /// Any mode not listed here gives a Rect note.
        /// </summary>
        private static TypeOfNote GetToolNoteType(BaseEditWndEditMode mode)
        {
            switch (mode)
            {
                case BaseEditWndEditMode.AddTextTool: return TypeOfNote.Text;
                case BaseEditWndEditMode.AddTextVerticalTool: return TypeOfNote.TextVertical;
                case BaseEditWndEditMode.AddLineTool: return TypeOfNote.Line;
                case BaseEditWndEditMode.AddArrowTool: return TypeOfNote.Arrow;
                case BaseEditWndEditMode.AddCircleTool: return TypeOfNote.Circle;
                case BaseEditWndEditMode.AddMosaicTool: return TypeOfNote.Mosaic;
                case BaseEditWndEditMode.AddRoundedRectTool: return TypeOfNote.RoundedRect;
                case BaseEditWndEditMode.AddRectCalloutTool: return TypeOfNote.RectCallout;
                case BaseEditWndEditMode.AddRoundedRectCalloutTool: return TypeOfNote.RoundedRectCallout;
                case BaseEditWndEditMode.AddEllipseCalloutTool: return TypeOfNote.EllipseCallout;
                case BaseEditWndEditMode.AddRightArrowTool: return TypeOfNote.RightArrow;
                case BaseEditWndEditMode.AddDownArrowTool: return TypeOfNote.DownArrow;
                case BaseEditWndEditMode.AddFreeFormTool: return TypeOfNote.FreeForm;
                case BaseEditWndEditMode.AddHighLighterTool: return TypeOfNote.HighLighter;
                case BaseEditWndEditMode.AddPenTool: return TypeOfNote.Pen;
                case BaseEditWndEditMode.AddTriangleTool: return TypeOfNote.Triangle;
                case BaseEditWndEditMode.AddDiamondTool: return TypeOfNote.Diamond;
                case BaseEditWndEditMode.AddPentagonTool: return TypeOfNote.Pentagon;
                case BaseEditWndEditMode.AddHexagonTool: return TypeOfNote.Hexagon;
                case BaseEditWndEditMode.AddBezierTool: return TypeOfNote.Bezier;
                case BaseEditWndEditMode.AddEllipseArcTool: return TypeOfNote.EllipseArc;
                default: return TypeOfNote.Rect;
            }
        }

        /// <summary>
        /// Stroke tools record every mouse sample; the other tools keep only the start point and
        /// the latest point.
        /// </summary>
        private static bool IsStrokeTool(BaseEditWndEditMode mode)
        {
            return mode == BaseEditWndEditMode.AddFreeFormTool || mode == BaseEditWndEditMode.AddPenTool
                || mode == BaseEditWndEditMode.AddHighLighterTool;
        }

        /// <summary>
        /// Ends a tool drag: a drag of a few pixels only cancels the tool, otherwise a note of the
        /// tool's kind is added over the dragged rectangle (or through the dragged points).
        /// </summary>
        private void FinishAdd(Point ptUp)
        {
            // The tool is dropped before anything else, so one drag adds one note and the next
            // drag selects again.
            BaseEditWndEditMode mode = m_editMode;
            m_editMode = BaseEditWndEditMode.Normal;
            Cursor = Cursors.Default;
            // Compares release and press in control pixels: a drag of 2 x 2 pixels cancels, while
            // one of 3 x 0 adds a note.
            if (Math.Abs(ptUp.X - m_ptDown.X) < MIN_DRAG && Math.Abs(ptUp.Y - m_ptDown.Y) < MIN_DRAG)
            {
                RequestRedraw();
                Raise(OnNoteAddCancel);
                return;
            }
            // The snapshot is taken before the note exists, so undo removes it.
            CheckInUndo(UNDO_ADD);
            CNoteObject note = CNoteObject.Create(GetToolNoteType(mode));
            // Applies the stored defaults for this kind of note, which SetTextColor with
            // bAsDefault can change.
            NoteEditUtility.VideoDefaultNote.ApplyDefault(note);
            // Multi-point notes take the whole path in canvas pixels; other notes take the box
            // spanned by the first and last points, whichever corner the drag started from.
            if (note is CNoteMultiPos)
            {
                ((CNoteMultiPos)note).SetPoints(m_listDragPoint);
            }
            else
            {
                // Dragging from (300, 200) to (100, 250) gives left 100, top 200, right 300 and
                // bottom 250.
                Point a = m_listDragPoint[0];
                Point b = m_listDragPoint[m_listDragPoint.Count - 1];
                note.SetRect(Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y)));
            }
            // A new text note goes straight into typing, after AddNewNote has selected it and
            // raised OnNoteAdd.
            AddNewNote(note, true);
            if (note.m_type == TypeOfNote.Text || note.m_type == TypeOfNote.TextVertical)
                BeginTextEdit((CNoteShape)note);
        }

        /// <summary>
        /// A new note starts at the current time (on a 100 ms step) and lasts the default
        /// duration, but not past the end of the slide.
        /// </summary>
        private void SetNewNoteTime(CNoteObject note, int nOffset, int nDuration)
        {
            // Rounds the current time down to 100 ms and adds nOffset: at 12,345 ms with offset 0,
            // the note starts at 12,300.
            note.m_nStartTime = m_nCurPos - (m_nCurPos % 100) + nOffset;
            note.m_nEndTime = note.m_nStartTime + nDuration;
            // A pausing note keeps its full duration, and so does any note whose slide end is not
            // after its start. Otherwise an end of 17,300 with a slide end of 15,000 becomes
            // 15,000.
            if (!note.m_bPauseVideo && m_nSlideEnd > note.m_nStartTime)
                note.m_nEndTime = Math.Min(note.m_nEndTime, m_nSlideEnd);
        }

        private void AddNewNote(CNoteObject note, bool bSelect)
        {
            // Every note added here starts at the current time with the default duration, whatever
            // times it had before.
            SetNewNoteTime(note, 0, DEFAULT_NOTE_DURATION);
            m_listSlideNote.Add(note);
            if (bSelect)
            {
                // With bSelect the new note becomes the only selection; without it, the existing
                // selection stays.
                ClearSelection();
                note.m_bSelected = true;
            }
            RequestRedraw();
            // Raised once the note is in the list and a repaint has been asked for.
            Raise(OnNoteAdd);
        }

        /// <summary>
        /// Adds the picture as a note over rc (canvas pixels; made smaller, keeping its shape, and
        /// moved to fit inside the canvas). The picture is saved as a new file in the images
        /// folder, so the caller may dispose it. bSelect makes it the only selected note;
        /// bCheckInUndo takes the undo snapshot first (false when the caller took it).
        /// </summary>
        public void AddImage(Bitmap bmp, Rectangle rc, bool bSelect, bool bCheckInUndo)
        {
            EndTextEdit();
            if (bCheckInUndo)
                CheckInUndo(UNDO_ADD);
            // The folder is resolved against the project's working folder, or against an empty
            // path when there is no project. Directory.CreateDirectory makes any missing folders
            // and does nothing when the folder exists.
            string strFolder = ResolveRefPath(m_strImgReferencePath, m_IProject != null ? m_IProject.GetWorkingPath() : "");
            Directory.CreateDirectory(strFolder);
            // Twelve hex digits of a new GUID give each added picture a file name of its own.
            string strName = "img_" + Guid.NewGuid().ToString("N").Substring(0, 12) + ".png";
            // Saved before the note is made; the note then stores only the file name and the
            // folder.
            bmp.Save(Path.Combine(strFolder, strName), ImageFormat.Png);

            CNoteImage note = new CNoteImage();
            note.m_strFilePath = strName;
            note.m_strReferencePath = strFolder;
            note.SetRect(FitIntoCanvas(rc));
            AddNewNote(note, bSelect);
        }

        private Rectangle FitIntoCanvas(Rectangle rc)
        {
            // Shrinks but never enlarges. A 2000 x 500 picture on a 1280 x 720 canvas scales by
            // min(1, 0.64, 1.44) = 0.64 to 1280 x 320.
            int w = Math.Max(1, rc.Width), h = Math.Max(1, rc.Height);
            double fScale = Math.Min(1.0, Math.Min((double)CanvasWidth / w, (double)CanvasHeight / h));
            w = Math.Max(1, (int)(w * fScale));
            h = Math.Max(1, (int)(h * fScale));
            // Only the position changes here, so the picture lies fully inside the canvas;
            // negative positions become 0.
            int x = Math.Max(0, Math.Min(rc.X, CanvasWidth - w));
            int y = Math.Max(0, Math.Min(rc.Y, CanvasHeight - h));
            return new Rectangle(x, y, w, h);
        }

        private void AddImageFromFile()
        {
            // When the project refuses another picture, the tool is cancelled just as when the
            // dialog is closed.
            if (m_IProject != null && !m_IProject.CanAddImage())
            {
                Raise(OnNoteAddCancel);
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = PowerCam.Lang.GetResource("NoteEditor", "ImageFileFilter", "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif");
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    Raise(OnNoteAddCancel);
                    return;
                }
                // The file is read into memory, so the Bitmap holds no handle on the chosen file;
                // the stream stays open for as long as the Bitmap lives.
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(dlg.FileName)))
                using (Bitmap bmp = new Bitmap(ms))
                {
                    // Centred at the picture's own pixel size. A 1600 x 900 picture on a 1280 x
                    // 720 canvas starts at (-160, -90), and AddImage then shrinks it to 1280 x 720
                    // at (0, 0).
                    Rectangle rc = new Rectangle((CanvasWidth - bmp.Width) / 2, (CanvasHeight - bmp.Height) / 2, bmp.Width, bmp.Height);
                    AddImage(bmp, rc, true, true);
                }
            }
        }

        #endregion

        #region Remove, copy and paste

        public bool IsRemoveable()
        {
            // Only in normal mode and outside theme editing. Selected theme grids never count, so
            // a selection made only of grids cannot be removed.
            if (m_wndMode != EditorNoteWndEditMode.Edit_Normal || IsThemeModifiedMode())
                return false;
            return GetSelectedList(m_listSlideNote).Count > 0 || GetSelectedList(m_listTopMost).Count > 0;
        }

        /// <summary>
        /// Removes the selected notes (not theme frame grids). bCheckInUndo takes the undo
        /// snapshot first (false when the caller took it).
        /// </summary>
        public void RemoveCurNote(bool bCheckInUndo)
        {
            if (!IsRemoveable())
                return;
            EndTextEdit();
            if (bCheckInUndo)
                CheckInUndo(UNDO_REMOVE);
            // Selected notes go from both lists; theme grids in m_listThemeBK stay even when
            // selected.
            m_listSlideNote.RemoveAll(delegate(CNoteObject n) { return n.m_bSelected; });
            m_listTopMost.RemoveAll(delegate(CNoteObject n) { return n.m_bSelected; });
            RequestRedraw();
            Raise(OnNoteRemove);
        }

        public bool IsCopyable()
        {
            // Refused while typing and outside normal mode. Only slide notes are copied, never
            // grids or played recordings.
            if (m_wndMode != EditorNoteWndEditMode.Edit_Normal || IsTextEditing())
                return false;
            return GetSelectedList(m_listSlideNote).Count > 0;
        }

        /// <summary>
        /// The copy buffer, shared with the host so copies outlive a change of slide.
        /// </summary>
        public void SetCopyBuffList(List<CNoteObject> listCopyBuff)
        {
            m_listCopyBuff = listCopyBuff;
        }

        public void CopyCurNote()
        {
            if (!IsCopyable())
                return;
            // The buffer is cleared first, so each copy replaces the previous one.
            m_listCopyBuff.Clear();
            foreach (CNoteObject note in GetSelectedList(m_listSlideNote))
                m_listCopyBuff.Add(note.Duplicate());
        }

        /// <summary>
        /// Pastes copies of the buffer at the current time, keeping their durations and the time
        /// between them, each a little below-right of any note at the same place. The pasted
        /// notes become the selection and get new aliases.
        /// </summary>
        public void PasteNote()
        {
            // Paste needs something in the buffer, normal mode, and no theme editing; a text edit
            // in progress is ended first.
            if (m_listCopyBuff.Count == 0 || m_wndMode != EditorNoteWndEditMode.Edit_Normal || IsThemeModifiedMode())
                return;
            EndTextEdit();
            // One snapshot for the whole paste, so a single undo removes every copy.
            CheckInUndo(UNDO_ADD);
            ClearSelection();
            // Earliest start in the buffer; each copy keeps its distance from it. Copies that
            // started at 3000 and 4500, pasted at 10,000, start at 10,000 and 11,500.
            int nFirstStart = int.MaxValue;
            foreach (CNoteObject note in m_listCopyBuff)
                nFirstStart = Math.Min(nFirstStart, note.m_nStartTime);
            foreach (CNoteObject note in m_listCopyBuff)
            {
                CNoteObject copy = note.Duplicate();
                // Each copy gets an empty alias; the rest of its data comes from Duplicate.
                copy.m_strAlias = "";
                SetNewNoteTime(copy, note.m_nStartTime - nFirstStart, note.m_nEndTime - note.m_nStartTime);
                // Only exact bounds count. A copy at (50, 50, 200, 100) over a note there moves to
                // (60, 60), and on to (70, 70) if that place is taken too; earlier copies of the
                // same paste are already in the list and push later ones.
                while (m_listSlideNote.Exists(delegate(CNoteObject n) { return n.Bounds == copy.Bounds; }))
                    copy.Offset(PASTE_OFFSET, PASTE_OFFSET);
                copy.m_bSelected = true;
                m_listSlideNote.Add(copy);
            }
            RequestRedraw();
            Raise(OnNoteAdd);
        }

        private void ChangeZOrder(bool bToFront)
        {
            // Z order is the order of m_listSlideNote, so only slide notes move, never the theme
            // layers.
            List<CNoteObject> listSel = GetSelectedList(m_listSlideNote);
            if (listSel.Count == 0)
                return;
            CheckInUndo(UNDO_MODIFY);
            // The selected notes keep their order among themselves. They are removed, then put at
            // the end, drawn last and so on top, or at the start, drawn first and so at the back.
            m_listSlideNote.RemoveAll(delegate(CNoteObject n) { return n.m_bSelected; });
            if (bToFront)
                m_listSlideNote.AddRange(listSel);
            else
                m_listSlideNote.InsertRange(0, listSel);
            RequestRedraw();
            Raise(OnNoteZOrderChanged);
        }

        #endregion

        #region Text and its format

        private bool IsTextEditing()
        {
            // m_TextEditor stays null until BeginTextEdit first creates it.
            return m_TextEditor != null && m_TextEditor.IsEditing();
        }

        private void BeginTextEdit(CNoteShape note)
        {
            if (m_TextEditor == null)
                m_TextEditor = new TextEditor();
            // One snapshot covers the whole typing session and is taken before the first key.
            CheckInUndo(UNDO_MODIFY);
            ClearSelection();
            note.m_bSelected = true;
            m_TextEditor.BeginEdit(note);
            ResetIBeamTimer();
            RequestRedraw();
            Raise(OnNoteSelectChange);
        }

        private void EndTextEdit()
        {
            if (!IsTextEditing())
                return;
            m_TextEditor.EndEdit();
            // The timer stops, so the caret is no longer drawn once editing ends.
            m_tmrIBeam.Stop();
            RequestRedraw();
        }

        /// <summary>
        /// Typing mode ends when the focus leaves the canvas, so that the host's keys go to the
        /// control that has it.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            EndTextEdit();
        }

        /// <summary>
        /// Shows the caret at once and starts its blinking over.
        /// </summary>
        public void ResetIBeamTimer()
        {
            // Each typed character calls this, so the caret stays visible while typing and blinks
            // only when typing pauses.
            m_bCaretOn = true;
            m_tmrIBeam.Stop();
            if (IsTextEditing())
                m_tmrIBeam.Start();
        }

        private void m_tmrIBeam_Tick(object sender, EventArgs e)
        {
            // If editing ended without EndTextEdit, the timer stops itself on its next tick.
            if (!IsTextEditing())
            {
                m_tmrIBeam.Stop();
                return;
            }
            m_bCaretOn = !m_bCaretOn;
            RequestRedraw();
        }

        /// <summary>
        /// The selected shapes that hold text, after an undo snapshot; empty when there are none.
        /// </summary>
        private List<CNoteShape> BeginFormatChange()
        {
            // Gathers notes from all three layers. The snapshot is taken only when at least one
            // note will change, so a format change with no text note selected adds no undo step.
            List<CNoteShape> list = new List<CNoteShape>();
            foreach (CNoteObject note in AllNotes())
            {
                CNoteShape shape = note as CNoteShape;
                if (shape != null && shape.m_bSelected && shape.HasText)
                    list.Add(shape);
            }
            if (list.Count > 0)
                CheckInUndo(UNDO_MODIFY);
            return list;
        }

        public void SetFontFamily(FontFamily family)
        {
            // Each format setter changes every selected note that holds text in the same way, and
            // repaints even when no note changed.
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_fontFamily = family;
            RequestRedraw();
        }

        public void SetFontSize(float fSize)
        {
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_fFontSize = fSize;
            RequestRedraw();
        }

        public void SetBold(bool bBold)
        {
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_bBold = bBold;
            RequestRedraw();
        }

        public void SetItalic(bool bItalic)
        {
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_bItalic = bItalic;
            RequestRedraw();
        }

        public void SetUnderline(bool bUnderline)
        {
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_bUnderline = bUnderline;
            RequestRedraw();
        }

        public void SetFontShadow(bool bShadow)
        {
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_TextShadow.Visible = bShadow;
            RequestRedraw();
        }

        public void SetTextAlign(StringAlignment align)
        {
            foreach (CNoteShape note in BeginFormatChange())
                note.m_ntNoteText.m_Alignment = align;
            RequestRedraw();
        }

        /// <summary>
        /// bAsDefault also makes the look of each changed note the default for new notes of its
        /// kind.
        /// </summary>
        public void SetTextColor(Color clr, bool bAsDefault)
        {
            // With bAsDefault the defaults are read from each note after its colour is set, so for
            // each kind of note the last one changed sets the defaults.
            foreach (CNoteShape note in BeginFormatChange())
            {
                note.m_ntNoteText.m_clrColor = clr;
                if (bAsDefault)
                    NoteEditUtility.VideoDefaultNote.SetDefaultValue(note);
            }
            RequestRedraw();
        }

        #endregion

        #region Zoom, quiz and subtitle modes

        public void SetEditorNoteWndEditMode(EditorNoteWndEditMode mode)
        {
            // Text editing and any drag end first. Leaving normal mode also clears the selection,
            // without raising OnNoteSelectChange.
            EndTextEdit();
            m_drag = DragType.None;
            m_wndMode = mode;
            if (mode != EditorNoteWndEditMode.Edit_Normal)
                ClearSelection();
            RequestRedraw();
        }

        public bool IsEditingZoom()
        {
            return m_wndMode == EditorNoteWndEditMode.Edit_AddZoom || m_wndMode == EditorNoteWndEditMode.Edit_EditZoom;
        }

        /// <summary>
        /// No zoom: the zoom rectangle is empty or the whole source frame.
        /// </summary>
        public bool IsNoZoom()
        {
            // A zoom equal to the whole source frame counts as no zoom; until a source width is
            // known, only an empty rectangle does.
            return m_rcZoom.IsEmpty || (m_nSrcWidth > 0 && m_rcZoom == new Rectangle(0, 0, m_nSrcWidth, m_nSrcHeight));
        }

        /// <summary>
        /// Leaves zoom editing: bOK raises OnAddZoomDone or OnEditZoomDone with ZoomRectangle as
        /// the result, otherwise OnModifyZoomCanceled. The canvas is back in normal mode when they
        /// are raised.
        /// </summary>
        private void FinishZoom(bool bOK)
        {
            // The mode is read before the reset, to choose between the add event and the edit
            // event.
            EditorNoteWndEditMode mode = m_wndMode;
            m_wndMode = EditorNoteWndEditMode.Edit_Normal;
            m_drag = DragType.None;
            RequestRedraw();
            if (!bOK)
                Raise(OnModifyZoomCanceled);
            else if (mode == EditorNoteWndEditMode.Edit_AddZoom)
                Raise(OnAddZoomDone);
            else
                Raise(OnEditZoomDone);
        }

        /// <summary>
        /// The zoom rectangle from a fixed corner to a point, with the source frame's shape, at
        /// least a tenth of the frame wide and inside the frame.
        /// </summary>
        private Rectangle ZoomRectFrom(PointF ptAnchor, PointF pt)
        {
            // Source 1920 x 1080 (aspect 1.778), anchor (100, 100), point (500, 200): the width is
            // max(400, 100 x 1.778 = 178) = 400, which is above the 192 minimum and below the
            // limit min(1820, 980 x 1.778 = 1742). The result is 400 x 225 at (100, 100).
            Size src = SrcSize;
            float fAspect = (float)src.Width / src.Height;
            bool bRight = pt.X >= ptAnchor.X, bDown = pt.Y >= ptAnchor.Y;
            // Room from the anchor to the frame edge in the direction of the drag. Taking the
            // smaller of the width room and the height room times the aspect keeps the rectangle
            // inside the frame.
            float fMaxW = bRight ? src.Width - ptAnchor.X : ptAnchor.X;
            float fMaxH = bDown ? src.Height - ptAnchor.Y : ptAnchor.Y;
            float w = Math.Max(Math.Abs(pt.X - ptAnchor.X), Math.Abs(pt.Y - ptAnchor.Y) * fAspect);
            // Near an edge the minimum of a tenth can exceed the room left; the limit on the next
            // line wins, so the rectangle may then be narrower than a tenth of the frame.
            w = Math.Max(w, src.Width / 10f);
            w = Math.Min(w, Math.Min(fMaxW, fMaxH * fAspect));
            float h = w / fAspect;
            float x = bRight ? ptAnchor.X : ptAnchor.X - w;
            float y = bDown ? ptAnchor.Y : ptAnchor.Y - h;
            // Rounding to whole source pixels can change the shape by a pixel.
            return Rectangle.Round(new RectangleF(x, y, w, h));
        }

        private void ZoomMouseDown(MouseEventArgs e)
        {
            // A right click opens the menu with no note, so only the zoom items can show.
            if (e.Button == MouseButtons.Right)
            {
                ShowMenu(e.Location, null);
                return;
            }
            if (e.Button != MouseButtons.Left)
                return;
            // Kept so that moves and resizes are measured from the rectangle at the press.
            m_rcZoomStart = m_rcZoom;
            RectangleF rcDisp = SrcToDisplay(m_rcZoom);
            // Only corner handles size the zoom rectangle. A press inside it moves it, and a press
            // anywhere else starts a new one from the press point.
            m_nHandle = m_rcZoom.IsEmpty ? -1 : HitHandle(rcDisp, e.Location, true);
            if (m_nHandle >= 0)
                m_drag = DragType.ZoomResize;
            else if (!m_rcZoom.IsEmpty && rcDisp.Contains(e.Location))
                m_drag = DragType.ZoomMove;
            else
                m_drag = DragType.ZoomNew;
        }

        private void ZoomMouseMove(Point pt)
        {
            // Both points are converted on each move, so the drag is measured in source pixels
            // from the press.
            PointF ptSrc = DisplayToSrc(pt);
            PointF ptSrcDown = DisplayToSrc(m_ptDown);
            Size src = SrcSize;
            if (m_drag == DragType.ZoomMove)
            {
                Rectangle rc = m_rcZoomStart;
                rc.Offset((int)Math.Round(ptSrc.X - ptSrcDown.X), (int)Math.Round(ptSrc.Y - ptSrcDown.Y));
                // Clamped so the moved rectangle stays inside the frame: a rectangle 400 wide in a
                // 1920 frame can start anywhere from 0 to 1520.
                rc.X = Math.Max(0, Math.Min(rc.X, src.Width - rc.Width));
                rc.Y = Math.Max(0, Math.Min(rc.Y, src.Height - rc.Height));
                m_rcZoom = rc;
            }
            else if (m_drag == DragType.ZoomResize)
            {
                // The corner across from the dragged one stays put.
                Rectangle rc = m_rcZoomStart;
                // Handle 0 (top-left) is anchored at the bottom-right, 2 at the bottom-left, 4 at
                // the top-left and 6 at the top-right; odd handles are never hit in zoom mode.
                PointF ptAnchor = new PointF(m_nHandle == 0 || m_nHandle == 6 ? rc.Right : rc.Left,
                                             m_nHandle == 0 || m_nHandle == 2 ? rc.Bottom : rc.Top);
                m_rcZoom = ZoomRectFrom(ptAnchor, ptSrc);
            }
            else
            {
                // The press may lie outside the shown frame, so its point is clamped into the
                // frame and the new rectangle starts on the border.
                ptSrcDown = new PointF(Math.Max(0, Math.Min(src.Width, ptSrcDown.X)), Math.Max(0, Math.Min(src.Height, ptSrcDown.Y)));
                m_rcZoom = ZoomRectFrom(ptSrcDown, ptSrc);
            }
            RequestRedraw();
        }

        public void SetQuizDirection(int nDirection)
        {
            m_nQuizDirection = nDirection;
            RequestRedraw();
        }

        /// <summary>
        /// The quiz box's anchor, as fractions of the canvas width and height.
        /// </summary>
        public void SetQuizPos(float fX, float fY)
        {
            m_ptQuizPos = new PointF(fX, fY);
            RequestRedraw();
        }

        public PointF GetQuizPos()
        {
            return m_ptQuizPos;
        }

        /// <summary>
        /// Where the quiz shows: centred near the top for direction -1, otherwise with the corner
        /// named by the direction (0 top-left, 2 top-right, 4 bottom-right, 6 bottom-left) at the
        /// quiz position.
        /// </summary>
        private RectangleF GetQuizDisplayRect(PointF ptPos)
        {
            RectangleF d = GetDisplayRect();
            float w = d.Width * QUIZ_WIDTH, h = d.Height * QUIZ_HEIGHT;
            // For -1, an 800 x 450 display gives a 320 x 135 box at d.X + 240 and d.Y + 22.5.
            if (m_nQuizDirection < 0)
                return new RectangleF(d.X + (d.Width - w) / 2, d.Y + d.Height * 0.05f, w, h);
            // The position is a fraction of the display, so (0.5, 0.5) with direction 4 puts the
            // box's bottom-right corner at the centre.
            float x = d.X + ptPos.X * d.Width, y = d.Y + ptPos.Y * d.Height;
            // Any other non-negative direction places the top-left corner, as 0 does.
            if (m_nQuizDirection == 2 || m_nQuizDirection == 4)
                x -= w;
            if (m_nQuizDirection == 4 || m_nQuizDirection == 6)
                y -= h;
            return new RectangleF(x, y, w, h);
        }

        /// <summary>
        /// Moves the quiz position with the drag, keeping the box on the canvas.
        /// </summary>
        private void QuizMouseMove(Point pt)
        {
            RectangleF d = GetDisplayRect();
            // The drag in control pixels is divided by the display size so it can be added in
            // fractions.
            PointF ptPos = new PointF(m_ptQuizStart.X + (pt.X - m_ptDown.X) / d.Width, m_ptQuizStart.Y + (pt.Y - m_ptDown.Y) / d.Height);
            RectangleF rc = GetQuizDisplayRect(ptPos);
            // dx and dy push the box back inside the display: a box that sticks out 20 pixels past
            // the right edge gets dx = -20.
            float dx = Math.Max(0, d.Left - rc.Left) - Math.Max(0, rc.Right - d.Right);
            float dy = Math.Max(0, d.Top - rc.Top) - Math.Max(0, rc.Bottom - d.Bottom);
            m_ptQuizPos = new PointF(ptPos.X + dx / d.Width, ptPos.Y + dy / d.Height);
            RequestRedraw();
        }

        public void SetSubTitleInfo(int nFontSize, SubTitleInfo.SubTitleType type, Color clrFill, Color clrBorder)
        {
            m_nSubTitleFontSize = nFontSize;
            m_SubTitleType = type;
            m_clrFill = clrFill;
            m_clrBorder = clrBorder;
            RequestRedraw();
        }

        #endregion

        #region Mouse and keys

        /// <summary>
        /// The handle under a control point: 0 top-left, 1 top, 2 top-right, 3 right,
        /// 4 bottom-right, 5 bottom, 6 bottom-left, 7 left; -1 for none.
        /// </summary>
        private static int HitHandle(RectangleF rc, Point pt, bool bCornersOnly)
        {
            // Handles are tried in order from 0 to 7, so where handles overlap on a tiny
            // rectangle, the lowest number wins.
            PointF[] handles = GetHandlePoints(rc);
            for (int i = 0; i < handles.Length; i++)
            {
                // Odd numbers are the middles of the sides.
                if (bCornersOnly && i % 2 == 1)
                    continue;
                if (Math.Abs(pt.X - handles[i].X) <= HANDLE_SIZE / 2 + 1 && Math.Abs(pt.Y - handles[i].Y) <= HANDLE_SIZE / 2 + 1)
                    return i;
            }
            return -1;
        }

        private static PointF[] GetHandlePoints(RectangleF rc)
        {
            float cx = rc.X + rc.Width / 2, cy = rc.Y + rc.Height / 2;
            return new PointF[] {
                new PointF(rc.Left, rc.Top), new PointF(cx, rc.Top), new PointF(rc.Right, rc.Top), new PointF(rc.Right, cy),
                new PointF(rc.Right, rc.Bottom), new PointF(cx, rc.Bottom), new PointF(rc.Left, rc.Bottom), new PointF(rc.Left, cy) };
        }

        private static Cursor GetHandleCursor(int nHandle)
        {
            switch (nHandle)
            {
                case 0:
                case 4:
                    return Cursors.SizeNWSE;
                case 2:
                case 6:
                    return Cursors.SizeNESW;
                case 1:
                case 5:
                    return Cursors.SizeNS;
                default:
                    return Cursors.SizeWE;
            }
        }

        /// <summary>
        /// The single selected note that the mouse may size, or null.
        /// </summary>
        private CNoteObject GetSizableNote()
        {
            // Also null when several notes are selected or the note may not move, so no handles
            // are drawn or hit for them.
            CNoteObject note = GetSelectedNote();
            if (note == null || IsMultiSel() || !note.IsMovable())
                return null;
            return note;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Takes the focus, so that Escape, Enter and typed characters reach this control.
            Focus();
            m_ptDown = e.Location;
            // Reset on every press, so nothing from a previous drag carries over.
            m_ptMoved = Point.Empty;
            m_bDragged = false;
            // The zoom and quiz modes take the whole press and return; only normal mode goes on to
            // tools and notes.
            switch (m_wndMode)
            {
                case EditorNoteWndEditMode.Edit_AddZoom:
                case EditorNoteWndEditMode.Edit_EditZoom:
                    ZoomMouseDown(e);
                    return;
                case EditorNoteWndEditMode.Edit_QuizPos:
                    // Only a left press on the box moves it, and only while a direction is set.
                    if (e.Button == MouseButtons.Left && m_nQuizDirection >= 0 && GetQuizDisplayRect(m_ptQuizPos).Contains(e.Location))
                    {
                        m_drag = DragType.Quiz;
                        m_ptQuizStart = m_ptQuizPos;
                    }
                    return;
                // View mode shows the quiz box and ignores the mouse.
                case EditorNoteWndEditMode.View_QuizPos:
                    return;
            }

            if (m_editMode != BaseEditWndEditMode.Normal)
            {
                if (e.Button == MouseButtons.Left)
                {
                    m_drag = DragType.Add;
                    m_listDragPoint.Clear();
                    m_listDragPoint.Add(ToCanvasClamped(e.Location));
                }
                else
                {
                    // Any other button pressed while a tool is chosen drops the tool.
                    m_editMode = BaseEditWndEditMode.Normal;
                    Cursor = Cursors.Default;
                    Raise(OnNoteAddCancel);
                }
                return;
            }

            PointF pt = ToCanvas(e.Location);
            if (IsTextEditing())
            {
                // A left press on the note being typed in keeps typing; any other press ends the
                // edit and is then handled as usual.
                if (e.Button == MouseButtons.Left && m_TextEditor.Note.HitTest(pt, CanvasTolerance))
                    return;
                EndTextEdit();
            }

            // The handles of the one sizable note are tested before the notes, so a handle lying
            // over another note still sizes.
            CNoteObject noteSizable = GetSizableNote();
            if (e.Button == MouseButtons.Left && noteSizable != null)
            {
                m_nHandle = HitHandle(ToDisplay(noteSizable.Bounds), e.Location, false);
                if (m_nHandle >= 0)
                {
                    m_drag = DragType.Resize;
                    m_noteDrag = noteSizable;
                    m_rcDragStart = noteSizable.Bounds;
                    return;
                }
            }

            CNoteObject hit = HitTestNotes(pt);
            bool bChanged = false;
            if (hit == null)
            {
                bChanged = ClearSelection();
            }
            else if (e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Ctrl with a left press toggles one note and leaves the others. A plain press on
                // an unselected note makes it the only selection, while a press on a selected note
                // keeps a multi-selection so the group can be dragged.
                hit.m_bSelected = !hit.m_bSelected;
                bChanged = true;
            }
            else if (!hit.m_bSelected)
            {
                ClearSelection();
                hit.m_bSelected = true;
                bChanged = true;
            }
            if (bChanged)
            {
                RequestRedraw();
                Raise(OnNoteSelectChange);
            }

            // After a Ctrl toggle turns a note off, no move begins. A right click never moves; it
            // opens the menu with the note under it, or with null over empty canvas.
            if (e.Button == MouseButtons.Left && hit != null && hit.m_bSelected)
                m_drag = DragType.Move;
            else if (e.Button == MouseButtons.Right)
                ShowMenu(e.Location, hit);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Without a drag, moving the mouse only updates the cursor.
            if (m_drag == DragType.None)
            {
                UpdateCursor(e.Location);
                return;
            }
            if (!m_bDragged)
            {
                // Nothing changes until the mouse leaves the MIN_DRAG square. The snapshot for a
                // move or resize is taken then, so a plain click adds no undo step.
                if (Math.Abs(e.X - m_ptDown.X) < MIN_DRAG && Math.Abs(e.Y - m_ptDown.Y) < MIN_DRAG)
                    return;
                m_bDragged = true;
                if (m_drag == DragType.Move || m_drag == DragType.Resize)
                    CheckInUndo(UNDO_MODIFY);
            }
            switch (m_drag)
            {
                case DragType.Add:
                    {
                        Point pt = ToCanvasClamped(e.Location);
                        // Line-like tools keep two points: the first move adds the second point,
                        // and later moves replace it.
                        if (IsStrokeTool(m_editMode) || m_listDragPoint.Count < 2)
                            m_listDragPoint.Add(pt);
                        else
                            m_listDragPoint[m_listDragPoint.Count - 1] = pt;
                        RequestRedraw();
                        break;
                    }
                case DragType.Move:
                    MoveSelection(e.Location);
                    break;
                case DragType.Resize:
                    ResizeNote(e.Location);
                    break;
                case DragType.Quiz:
                    QuizMouseMove(e.Location);
                    break;
                // The three zoom drags.
                default:
                    ZoomMouseMove(e.Location);
                    break;
            }
        }

        /// <summary>
        /// Moves the selected notes that may move by the drag so far, in whole canvas pixels.
        /// </summary>
        private void MoveSelection(Point pt)
        {
            // Measured from the press: the total is rounded and only the part not yet applied is
            // added, so rounding never builds up. Totals of 2.4, 2.6 and 3.4 canvas pixels apply
            // 2, then 1, then 0.
            PointF a = ToCanvas(m_ptDown), b = ToCanvas(pt);
            Point ptTotal = new Point((int)Math.Round(b.X - a.X), (int)Math.Round(b.Y - a.Y));
            int dx = ptTotal.X - m_ptMoved.X, dy = ptTotal.Y - m_ptMoved.Y;
            if (dx == 0 && dy == 0)
                return;
            m_ptMoved = ptTotal;
            foreach (CNoteObject note in AllNotes())
            {
                // All three layers move; notes that may not move stay put even when selected.
                if (note.m_bSelected && note.IsMovable())
                    note.Offset(dx, dy);
            }
            RequestRedraw();
            Raise(OnNoteAdjusting);
        }

        private void ResizeNote(Point pt)
        {
            PointF a = ToCanvas(m_ptDown), b = ToCanvas(pt);
            int dx = (int)Math.Round(b.X - a.X), dy = (int)Math.Round(b.Y - a.Y);
            // Each edge moves only for the handles that touch it, and stops MIN_NOTE_SIZE short of
            // the opposite edge. Dragging the left edge of a note spanning 100 to 200 right by 150
            // stops it at 196.
            int l = m_rcDragStart.Left, t = m_rcDragStart.Top, r = m_rcDragStart.Right, btm = m_rcDragStart.Bottom;
            if (m_nHandle == 0 || m_nHandle == 6 || m_nHandle == 7)
                l = Math.Min(l + dx, r - MIN_NOTE_SIZE);
            if (m_nHandle == 2 || m_nHandle == 3 || m_nHandle == 4)
                r = Math.Max(r + dx, l + MIN_NOTE_SIZE);
            if (m_nHandle == 0 || m_nHandle == 1 || m_nHandle == 2)
                t = Math.Min(t + dy, btm - MIN_NOTE_SIZE);
            if (m_nHandle == 4 || m_nHandle == 5 || m_nHandle == 6)
                btm = Math.Max(btm + dy, t + MIN_NOTE_SIZE);
            m_noteDrag.SetRect(Rectangle.FromLTRB(l, t, r, btm));
            RequestRedraw();
            Raise(OnNoteAdjusting);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // m_drag is cleared before the finishing work, so handlers see no drag in progress.
            DragType drag = m_drag;
            m_drag = DragType.None;
            switch (drag)
            {
                case DragType.Add:
                    // A tool drag ended by another button adds nothing and leaves the tool chosen.
                    if (e.Button == MouseButtons.Left)
                        FinishAdd(e.Location);
                    break;
                case DragType.Move:
                case DragType.Resize:
                    // A press and release without a real drag raises no finishing events.
                    if (m_bDragged)
                    {
                        Raise(OnNoteAdjustFinished);
                        // OnNoteFsObjEdited is raised once if any selected note is a played
                        // recording.
                        foreach (CNoteObject note in AllNotes())
                        {
                            if (note.m_bSelected && note is CNoteFsPlayer)
                            {
                                Raise(OnNoteFsObjEdited);
                                break;
                            }
                        }
                    }
                    break;
                case DragType.Quiz:
                    if (m_bDragged)
                        Raise(OnMoveQuizPosDone);
                    break;
            }
            RequestRedraw();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            // In zoom editing, a double click inside the rectangle accepts it; anywhere else it
            // does nothing.
            if (IsEditingZoom())
            {
                if (!m_rcZoom.IsEmpty && SrcToDisplay(m_rcZoom).Contains(e.Location))
                    FinishZoom(true);
                return;
            }
            if (m_wndMode != EditorNoteWndEditMode.Edit_Normal || m_editMode != BaseEditWndEditMode.Normal || IsTextEditing())
                return;
            // A double click on a shape that holds text starts typing in it.
            CNoteShape shape = HitTestNotes(ToCanvas(e.Location)) as CNoteShape;
            if (shape != null && shape.HasText)
                BeginTextEdit(shape);
        }

        private void UpdateCursor(Point pt)
        {
            Cursor cursor = Cursors.Default;
            if (IsEditingZoom())
            {
                RectangleF rc = SrcToDisplay(m_rcZoom);
                int nHandle = m_rcZoom.IsEmpty ? -1 : HitHandle(rc, pt, true);
                if (nHandle >= 0)
                    cursor = GetHandleCursor(nHandle);
                else if (!m_rcZoom.IsEmpty && rc.Contains(pt))
                    cursor = Cursors.SizeAll;
            }
            else if (m_wndMode == EditorNoteWndEditMode.Edit_QuizPos)
            {
                if (m_nQuizDirection >= 0 && GetQuizDisplayRect(m_ptQuizPos).Contains(pt))
                    cursor = Cursors.SizeAll;
            }
            else if (m_wndMode == EditorNoteWndEditMode.Edit_Normal)
            {
                if (m_editMode != BaseEditWndEditMode.Normal)
                {
                    cursor = Cursors.Cross;
                }
                else
                {
                    PointF ptCanvas = ToCanvas(pt);
                    CNoteObject noteSizable = GetSizableNote();
                    int nHandle = noteSizable == null ? -1 : HitHandle(ToDisplay(noteSizable.Bounds), pt, false);
                    CNoteObject hit = HitTestNotes(ptCanvas);
                    // Over the note being typed in, the I-beam wins over handles and the move
                    // cursor.
                    if (IsTextEditing() && m_TextEditor.Note.HitTest(ptCanvas, CanvasTolerance))
                        cursor = Cursors.IBeam;
                    else if (nHandle >= 0)
                        cursor = GetHandleCursor(nHandle);
                    else if (hit != null && hit.IsMovable())
                        cursor = Cursors.SizeAll;
                }
            }
            if (Cursor != cursor)
                Cursor = cursor;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Without this, these keys would go to focus movement or to the form's accept and
            // cancel buttons; marking them as input keys delivers them to OnKeyDown.
            switch (keyData)
            {
                case Keys.Escape:
                case Keys.Enter:
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Escape ends text editing, drops the drawing tool or cancels zoom editing; Enter
        /// finishes zoom editing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                if (IsTextEditing())
                {
                    EndTextEdit();
                }
                else if (IsEditingZoom())
                {
                    FinishZoom(false);
                }
                else if (m_editMode != BaseEditWndEditMode.Normal)
                {
                    m_editMode = BaseEditWndEditMode.Normal;
                    m_drag = DragType.None;
                    Cursor = Cursors.Default;
                    RequestRedraw();
                    Raise(OnNoteAddCancel);
                }
                // Escape is consumed even when nothing was in progress.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter && IsEditingZoom())
            {
                FinishZoom(true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typed characters go into the text being edited.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Control characters such as Backspace are not inserted here.
            if (!IsTextEditing() || char.IsControl(e.KeyChar))
                return;
            m_TextEditor.InsertText(e.KeyChar.ToString());
            ResetIBeamTimer();
            RequestRedraw();
            Raise(OnNoteAdjusting);
            e.Handled = true;
        }

        #endregion

        #region Context menu

        private ToolStripMenuItem AddMenuItem(string strKey, string strDefault, EventHandler onClick)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(PowerCam.Lang.GetResource("NoteEditor", strKey, strDefault));
            item.Click += onClick;
            m_menu.Items.Add(item);
            return item;
        }

        private void CreateMenu()
        {
            // Created on the first right click; the items are kept, and ShowMenu sets which ones
            // show each time.
            m_menu = new ContextMenuStrip();
            m_mnuBringToFront = AddMenuItem("mnuBringToFront", "Bring to Front", delegate { ChangeZOrder(true); });
            m_mnuSendToBack = AddMenuItem("mnuSendToBack", "Send to Back", delegate { ChangeZOrder(false); });
            m_mnuTeacherChromaKey = AddMenuItem("mnuTeacherChromaKey", "Camera Chroma Key...", delegate { Raise(OnEverCamTeacherChromaKeyItemClick); });
            m_mnuFsChromaKey = AddMenuItem("mnuFsChromaKey", "Screen Chroma Key...", delegate { Raise(OnEverCamFSChromaKeyItemClick); });
            m_mnuEndZoom = AddMenuItem("mnuEndZoom", "End Zoom Here", delegate
            {
                // Reports an empty zoom through OnAddZoomDone without entering or leaving zoom
                // editing.
                m_rcZoom = Rectangle.Empty;
                Raise(OnAddZoomDone);
            });
            m_mnuZoomOK = AddMenuItem("mnuZoomOK", "OK", delegate { FinishZoom(true); });
            m_mnuZoomFull = AddMenuItem("mnuZoomFull", "No Zoom", delegate
            {
                // Accepts an empty rectangle, which IsNoZoom reads as no zoom.
                m_rcZoom = Rectangle.Empty;
                FinishZoom(true);
            });
            m_mnuZoomCancel = AddMenuItem("mnuZoomCancel", "Cancel", delegate { FinishZoom(false); });
        }

        /// <summary>
        /// The items that apply where the right click was: z-order for notes, chroma key for a
        /// theme grid, ending the zoom where the host allows it, and finishing zoom editing.
        /// </summary>
        private void ShowMenu(Point pt, CNoteObject hit)
        {
            if (m_menu == null)
                CreateMenu();
            bool bZoomEdit = IsEditingZoom();
            // The z-order items show only for slide notes outside theme editing; each chroma-key
            // item shows for a grid of the matching kind.
            bool bNote = !bZoomEdit && hit != null && m_listSlideNote.Contains(hit) && !IsThemeModifiedMode();
            m_mnuBringToFront.Visible = bNote;
            m_mnuSendToBack.Visible = bNote;
            m_mnuTeacherChromaKey.Visible = !bZoomEdit && hit is CNoteTeacherGrid;
            m_mnuFsChromaKey.Visible = !bZoomEdit && hit is CNoteFsGrid;
            bool bCanEndZoom = false;
            // The host is asked each time the menu opens, but only outside zoom editing.
            if (!bZoomEdit && OnCheckCanEndZoom != null)
            {
                CheckCanEndZoomEventArgs args = new CheckCanEndZoomEventArgs();
                OnCheckCanEndZoom(this, args);
                bCanEndZoom = args.bCan;
            }
            m_mnuEndZoom.Visible = bCanEndZoom;
            m_mnuZoomOK.Visible = bZoomEdit;
            m_mnuZoomFull.Visible = bZoomEdit;
            m_mnuZoomCancel.Visible = bZoomEdit;
            foreach (ToolStripItem item in m_menu.Items)
            {
                // Available is the value set above; Visible stays false while the menu is not shown.
                if (item.Available)
                {
                    m_menu.Show(this, pt);
                    return;
                }
            }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // In theme editing the video frame is not drawn here.
            if (!IsThemeModifiedMode())
                DrawVideoFrame(g);

            RectangleF rcDisp = GetDisplayRect();
            // Notes are drawn in canvas pixels: the clip and transforms map the canvas onto the
            // display rectangle. Restore removes them before the frames, handles and overlays,
            // which are drawn in control pixels and so keep their size at any scale.
            GraphicsState state = g.Save();
            g.SetClip(rcDisp);
            g.TranslateTransform(rcDisp.X, rcDisp.Y);
            g.ScaleTransform(rcDisp.Width / CanvasWidth, rcDisp.Height / CanvasHeight);
            foreach (CNoteObject note in AllNotes())
            {
                if (IsShown(note))
                    note.Draw(g);
            }
            // The tool preview appears only once the drag has left the MIN_DRAG square.
            if (m_drag == DragType.Add && m_bDragged)
                DrawAddPreview(g);
            if (IsTextEditing())
                DrawTextEditing(g);
            g.Restore(state);

            // Drawn after the notes in this order, each over the one before: selection frames,
            // subtitle, quiz box, zoom overlay.
            DrawSelection(g);
            DrawSubTitle(g, rcDisp);
            if (m_wndMode == EditorNoteWndEditMode.Edit_QuizPos || m_wndMode == EditorNoteWndEditMode.View_QuizPos)
                DrawQuiz(g);
            if (IsEditingZoom())
                DrawZoom(g);
        }

        /// <summary>
        /// The player's current frame of the screen video, at its source size, where the player
        /// shows it (the camera video has its own window).
        /// </summary>
        private void DrawVideoFrame(Graphics g)
        {
            if (fsPlayer == null || m_nSrcWidth <= 0 || m_nSrcHeight <= 0)
                return;
            // The player draws the current screen frame into the device context of a bitmap of
            // source size, which is then stretched onto the source display rectangle. The HDC is
            // released in finally, since the Graphics cannot be used while the HDC is held.
            using (Bitmap bmp = new Bitmap(m_nSrcWidth, m_nSrcHeight, PixelFormat.Format24bppRgb))
            {
                using (Graphics gBmp = Graphics.FromImage(bmp))
                {
                    IntPtr hdc = gBmp.GetHdc();
                    try
                    {
                        fsPlayer.DrawCurFsForThemeEdit(hdc);
                    }
                    finally
                    {
                        gBmp.ReleaseHdc(hdc);
                    }
                }
                g.DrawImage(bmp, GetSrcDisplayRect());
            }
        }

        private void DrawAddPreview(Graphics g)
        {
            using (Pen pen = new Pen(Color.Black, 1))
            {
                pen.DashStyle = DashStyle.Dash;
                // Line-like tools preview their points as a polyline; the other tools preview the
                // box between the first and last points.
                if (IsStrokeTool(m_editMode) || m_editMode == BaseEditWndEditMode.AddLineTool
                    || m_editMode == BaseEditWndEditMode.AddArrowTool || m_editMode == BaseEditWndEditMode.AddBezierTool)
                {
                    if (m_listDragPoint.Count > 1)
                        g.DrawLines(pen, m_listDragPoint.ToArray());
                    return;
                }
                Point a = m_listDragPoint[0], b = m_listDragPoint[m_listDragPoint.Count - 1];
                g.DrawRectangle(pen, Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y)));
            }
        }

        /// <summary>
        /// The whole-text selection and the caret of the text being edited, in canvas coordinates.
        /// </summary>
        private void DrawTextEditing(Graphics g)
        {
            CNoteShape note = m_TextEditor.Note;
            RectangleF rc = note.GetTextRect();
            // AllSelected shades the whole text rectangle; no partial selection is drawn.
            if (m_TextEditor.AllSelected)
            {
                using (Brush br = new SolidBrush(Color.FromArgb(64, 0, 120, 215)))
                {
                    g.FillRectangle(br, rc);
                }
            }
            // No caret is drawn for vertical text or in the off half of a blink.
            if (!m_bCaretOn || note.IsVerticalText)
                return;
            string strText = note.m_ntNoteText.m_strText ?? "";
            // Caret is an index into the text, capped at its length. Splitting the text before it
            // on newlines gives the caret's line and the text before it on that line: for "ab\ncd"
            // with caret 4, the line is 1 and that text is "c".
            string strBefore = strText.Substring(0, Math.Min(m_TextEditor.Caret, strText.Length));
            string[] lines = strText.Split('\n');
            int nLine = strBefore.Split('\n').Length - 1;
            string strLineBefore = strBefore.Substring(strBefore.LastIndexOf('\n') + 1);
            using (Font font = note.m_ntNoteText.CreateFont())
            using (StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone())
            using (Pen pen = new Pen(Color.Black, 1))
            {
                // Trailing spaces are measured too, so a caret after spaces moves past them.
                sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                float fLineHeight = font.GetHeight(g);
                // Lines are taken as centred vertically in the text rectangle, one font height
                // each. The caret's x starts where the line's alignment puts the line and adds the
                // width of the text before the caret.
                float y = rc.Y + (rc.Height - fLineHeight * lines.Length) / 2 + fLineHeight * nLine;
                float fLineWidth = g.MeasureString(lines[nLine], font, PointF.Empty, sf).Width;
                float x = rc.X;
                if (note.m_ntNoteText.m_Alignment == StringAlignment.Center)
                    x += (rc.Width - fLineWidth) / 2;
                else if (note.m_ntNoteText.m_Alignment == StringAlignment.Far)
                    x += rc.Width - fLineWidth;
                x += g.MeasureString(strLineBefore, font, PointF.Empty, sf).Width;
                g.DrawLine(pen, x, y, x, y + fLineHeight);
            }
        }

        /// <summary>
        /// A dashed frame around each selected note, with sizing handles when one note is
        /// selected and may be sized.
        /// </summary>
        private void DrawSelection(Graphics g)
        {
            CNoteObject noteSizable = GetSizableNote();
            using (Pen pen = new Pen(Color.FromArgb(0, 120, 215), 1))
            {
                pen.DashStyle = DashStyle.Dash;
                foreach (CNoteObject note in AllNotes())
                {
                    // Hidden notes get no frame, even when selected.
                    if (!note.m_bSelected || !note.m_bVisible)
                        continue;
                    RectangleF rc = ToDisplay(note.Bounds);
                    g.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
                }
            }
            // No handles are drawn while typing.
            if (noteSizable != null && noteSizable.m_bVisible && !IsTextEditing())
                DrawHandles(g, ToDisplay(noteSizable.Bounds), false);
        }

        private static void DrawHandles(Graphics g, RectangleF rc, bool bCornersOnly)
        {
            PointF[] handles = GetHandlePoints(rc);
            for (int i = 0; i < handles.Length; i++)
            {
                if (bCornersOnly && i % 2 == 1)
                    continue;
                // HANDLE_SIZE / 2 is the integer 3, so each 7-pixel handle starts 3 pixels left of
                // and above its point and reaches 4 pixels past it.
                RectangleF rcHandle = new RectangleF(handles[i].X - HANDLE_SIZE / 2, handles[i].Y - HANDLE_SIZE / 2, HANDLE_SIZE, HANDLE_SIZE);
                g.FillRectangle(Brushes.White, rcHandle);
                g.DrawRectangle(Pens.Black, rcHandle.X, rcHandle.Y, rcHandle.Width, rcHandle.Height);
            }
        }

        /// <summary>
        /// The subtitle on at the current time, centred at the bottom: outlined text for the
        /// transparent style, text on a box of the border colour otherwise.
        /// </summary>
        private void DrawSubTitle(Graphics g, RectangleF rcDisp)
        {
            if (m_listSubTitle == null)
                return;
            foreach (SubTitleInfo subtitle in m_listSubTitle)
            {
                // m_nDrawEndTime is the end only when it lies after the start; otherwise
                // m_nEndTime is.
                int nEnd = subtitle.m_nDrawEndTime > subtitle.m_nBeginTime ? subtitle.m_nDrawEndTime : subtitle.m_nEndTime;
                if (subtitle.m_nBeginTime > m_nCurPos || m_nCurPos >= nEnd || string.IsNullOrEmpty(subtitle.m_strText))
                    continue;
                // The font scales with the display: 27 canvas pixels on a 720-high canvas shown
                // 360 high draws at 13.5 pixels, and never below 1.
                float fEm = Math.Max(1f, m_nSubTitleFontSize * rcDisp.Height / CanvasHeight);
                using (Font font = new Font(FontFamily.GenericSansSerif, fEm, FontStyle.Bold, GraphicsUnit.Pixel))
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    // Wrapped to the display width and centred, with its bottom 5 percent of the
                    // display height above the display's bottom.
                    SizeF size = g.MeasureString(subtitle.m_strText, font, (int)rcDisp.Width, sf);
                    RectangleF rc = new RectangleF(rcDisp.X + (rcDisp.Width - size.Width) / 2,
                        rcDisp.Bottom - size.Height - rcDisp.Height * 0.05f, size.Width, size.Height);
                    // Transparent style draws the outline first and then fills over it, so only
                    // the outer half of the outline, at least 2 pixels wide, shows around the
                    // letters.
                    if (m_SubTitleType == SubTitleInfo.SubTitleType.SubTitle_Transparent)
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        using (Pen pen = new Pen(m_clrBorder, Math.Max(2f, fEm / 10)))
                        using (Brush br = new SolidBrush(m_clrFill))
                        {
                            path.AddString(subtitle.m_strText, font.FontFamily, (int)font.Style, fEm, rc, sf);
                            pen.LineJoin = LineJoin.Round;
                            g.DrawPath(pen, path);
                            g.FillPath(br, path);
                        }
                    }
                    else
                    {
                        using (Brush brBox = new SolidBrush(m_clrBorder))
                        using (Brush br = new SolidBrush(m_clrFill))
                        {
                            RectangleF rcBox = rc;
                            // The box reaches a quarter em past the text at the sides and an
                            // eighth of an em above and below.
                            rcBox.Inflate(fEm / 4, fEm / 8);
                            g.FillRectangle(brBox, rcBox);
                            g.DrawString(subtitle.m_strText, font, br, rc, sf);
                        }
                    }
                }
                // Only the first subtitle on at the current time is drawn.
                break;
            }
        }

        private void DrawQuiz(Graphics g)
        {
            RectangleF rc = GetQuizDisplayRect(m_ptQuizPos);
            using (Brush br = new SolidBrush(Color.FromArgb(200, 255, 255, 255)))
            using (Pen pen = new Pen(Color.FromArgb(0, 120, 215), 2))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8f, rc.Height / 3), FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat sf = new StringFormat())
            {
                g.FillRectangle(br, rc);
                // A dashed frame shows the box can be moved. The font is a third of the box
                // height, and at least 8 pixels.
                if (m_wndMode == EditorNoteWndEditMode.Edit_QuizPos && m_nQuizDirection >= 0)
                    pen.DashStyle = DashStyle.Dash;
                g.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString("?", font, Brushes.SteelBlue, rc, sf);
            }
        }

        /// <summary>
        /// Zoom editing: the frame outside the zoom rectangle is dimmed, the rectangle framed with
        /// corner handles.
        /// </summary>
        private void DrawZoom(Graphics g)
        {
            RectangleF rcSrc = GetSrcDisplayRect();
            // Nothing is dimmed until a zoom rectangle exists.
            if (m_rcZoom.IsEmpty)
                return;
            RectangleF rc = SrcToDisplay(m_rcZoom);
            using (Region region = new Region(rcSrc))
            using (Brush br = new SolidBrush(Color.FromArgb(128, 0, 0, 0)))
            using (Pen pen = new Pen(Color.Yellow, 2))
            {
                // The source frame minus the zoom rectangle is darkened at half opacity.
                region.Exclude(rc);
                g.FillRegion(br, region);
                g.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
            }
            DrawHandles(g, rc, true);
        }

        #endregion
    }
}
