/*
 * A WinForms timeline control that draws a playback progress bar, an optional waveform, a time
 * ruler, zoom-position markers, a mark in/out range and a note begin/end range, and turns mouse
 * gestures on them into events. Paint builds everything from fields set through the public
 * properties and setters. A visible window that is empty or inverted falls back to 0..duration,
 * and MsToPos/PosToMs convert times to pixels within that window. Mouse handling runs through
 * HitTest: MouseDown records the grabbed handle and snapshots old positions, MouseMove previews
 * the drag and raises MouseMoveChange, and MouseUp repeats the same arithmetic, raises the
 * modify/move events and ends the drag.
 */
namespace Editor {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using BasicUtility;
    using PowerCam;

    public class FsProgCtrl : UserControl {
        /// <summary>
        /// Raised on left-button release when the playback fraction actually changes, either from a
        /// plain click or after a mark handle drag.
        /// </summary>
        public event EventHandler ValueChange;
        /// <summary>
        /// Carries a 0..1 fraction from PosToValue; raised on every hover move and while dragging a
        /// single mark or note edge, but not while moving a whole range.
        /// </summary>
        public event EventHandler<ProgCtrlMouseMoveEventArgs> MouseMoveChange;
        /// <summary>
        /// Carries a zoom position time; raised by a left click on a zoom marker and also by a
        /// right press on one, just before the context menu opens.
        /// </summary>
        public event EventHandler<SetPosEventArgs> OnSeekZoomPos;
        /// <summary>
        /// Both menu events report the zoom position saved at the last right press, not the current
        /// mouse position.
        /// </summary>
        public event EventHandler<DeleteZoomPosEventArgs> OnDeleteZoomPos;
        public event EventHandler<AdjustZoomDurationEventArgs> OnStartZoomDurationAdjust;
        /// <summary>
        /// Mark events carry 0..1 fractions, while the note events below carry millisecond times.
        /// </summary>
        public event EventHandler<ProgCtrlModifyMarkInOutEventArgs> OnModifyMarkInOut;
        public event EventHandler<ProgCtrlMoveMarkInOutEventArgs> OnMoveMarkInOut;
        public event EventHandler<ProgCtrlModifyNoteBeginEndEventArgs> OnModifyNoteBeginEnd;
        public event EventHandler<ProgCtrlMoveNoteBeginEndEventArgs> OnMoveNoteBeginEnd;
        /// <summary>
        /// Raised as soon as the left button grabs a note handle, before any drag movement happens.
        /// </summary>
        public event EventHandler OnBeginModifyNoteTime;
        /// <summary>
        /// Playback fraction drawn as the filled bar and the black playhead line; the setter caps
        /// it at 1 but does not raise it to 0.
        /// </summary>
        private float m_fValue = 0.4f;

        private Color m_clrForeColor = Color.FromArgb(0x80, 0xff, 0x80);
        private Color m_clrBorderColor = Color.FromArgb(0xff, 0x80, 0x80);
        /// <summary>
        /// Fill and outline for the zoom marker rectangles, created once and reused on every paint.
        /// </summary>
        private Brush m_brushZoomPos = new SolidBrush(Color.FromArgb(237, 125, 49));
        private Pen m_penZoomPos = new Pen(Color.FromArgb(0xff, 0, 0));

        /// <summary>
        /// Visible window in milliseconds; whenever begin &gt;= end, painting, hit testing and
        /// conversions use the whole range 0..m_nDuration instead.
        /// </summary>
        private int m_nVisibleBegin = 0;
        private int m_nVisibleEnd = 0;
        /// <summary>
        /// Total length in milliseconds, set by SetTotalDuration; it is the right end of the
        /// fallback window and the cap for a paused note's begin.
        /// </summary>
        private int m_nDuration = 0;
        /// <summary>
        /// Optional waveform renderer; while null, no waveform is drawn.
        /// </summary>
        private CFsWaveDraw m_pWaveDraw = null;
        /// <summary>
        /// Zoom position remembered from the last right press on a marker, so the context menu
        /// handlers can report it after the menu closes.
        /// </summary>
        private int m_nCurRightClickZoomPos = 0;
        /// <summary>
        /// Zoom positions in milliseconds; only those inside the resolved visible window are drawn
        /// or hit.
        /// </summary>
        private List<int> m_listZoomPos = new List<int>();

        /// <summary>
        /// Mark in/out are client x pixel coordinates, not times, and are used directly as
        /// rectangle edges; int.MinValue means unset and stops the range from being drawn.
        /// </summary>
        private int m_nMarkInPos = int.MinValue;
        private int m_nMarkOutPos = int.MinValue;
        /// <summary>
        /// Note begin/end are times in milliseconds, converted to pixels through MsToPos for
        /// drawing and hit testing; int.MinValue means unset.
        /// </summary>
        private int m_nNoteBeginTime = int.MinValue;
        private int m_nNoteEndTime = int.MinValue;
        private bool m_bEnableMarkInOut = false;
        private bool m_bEnableNoteBeginEnd = false;
        /// <summary>
        /// When true, the note is drawn as a 3-pixel grey bar at its begin only, only the begin
        /// handle can be grabbed, and its begin is capped at duration minus 128 ms.
        /// </summary>
        private bool m_bNotePauseVideo = false;

        /// <summary>
        /// Layout sizes in pixels; the constructor scales all but HANDLE_WIDTH for DPI, so the mark
        /// handles keep a fixed 5-pixel size.
        /// </summary>
        private int TEXT_HEIGHT = 10;
        private int RULER_HEIGHT = 14;
        private int HANDLE_WIDTH = 5;
        private int DRAW_NOTE_HEIGHT = 4;
        /// <summary>
        /// Height of the note strip along the bottom edge, set in the constructor to twice the
        /// scaled note height; it is excluded from the draw rectangle.
        /// </summary>
        private int NOTE_AREA_HEIGHT;

        /// <summary>
        /// Drag mode chosen at left press; None means no drag is in progress, and both MouseMove
        /// and MouseUp branch on it.
        /// </summary>
        private HIT_TEST_RESULT m_htCurHandle = HIT_TEST_RESULT.None;
        /// <summary>
        /// X at left press; the drag offset is always the current x minus this, not a per-event
        /// delta.
        /// </summary>
        private int m_nMouseDownPos = 0;
        /// <summary>
        /// Values captured at left press; every move and the release recompute from these, so
        /// offsets never pile up and a mid-drag swap is undone on the next event.
        /// </summary>
        private int m_nOldMarkInPos = 0;
        private int m_nOldMarkOutPos = 0;
        private int m_nOldNoteBeginTime = 0;
        private int m_nOldNoteEndTime = 0;
        /// <summary>
        /// Set by every mouse move and cleared on leave; while set, a red dot follows the cursor x
        /// along the top edge of the draw rectangle.
        /// </summary>
        private bool m_bDrawCursorPoint = false;

        /// <summary>
        /// Candidate ruler tick spacings in milliseconds, ascending from 5 s to 1 h;
        /// FindSuitableScale depends on this order.
        /// </summary>
        private int[] m_arrayScale = new int[] { 5000, 10000, 20000, 30000, 60000, 120000, 300000, 600000, 1200000, 1800000, 3600000 };

        private IContainer components;
        /// <summary>
        /// Context menu shown only when the right button is pressed over a zoom marker.
        /// </summary>
        private ContextMenuStrip ZoomMenu;
        private ToolStripMenuItem DeleteZoomPosItem;
        private ToolStripMenuItem StartZoomDurationItem;

        /// <summary>
        /// Result of a hit test, also kept in m_htCurHandle as the current drag mode.
        /// </summary>
        private enum HIT_TEST_RESULT {
            None,
            MarkIn,
            MarkOut,
            MoveMarkInOut,
            NoteBegin,
            NoteEnd,
            MoveNoteBeginEnd,
            Zoom
        }

        public FsProgCtrl() {
            // Must run first, because the menu items given text below are created there.
            InitializeComponent();

            // GPADEVICE-39  2015.06.07  dpi에 영향을 받는 상수는 정규화
            TEXT_HEIGHT = FSUtility.ScaleY_ByDpi(TEXT_HEIGHT);
            RULER_HEIGHT = FSUtility.ScaleY_ByDpi(RULER_HEIGHT);
            DRAW_NOTE_HEIGHT = FSUtility.ScaleY_ByDpi(DRAW_NOTE_HEIGHT);
            // Derived after DRAW_NOTE_HEIGHT has been scaled, so the note strip follows the DPI as
            // well.
            NOTE_AREA_HEIGHT = DRAW_NOTE_HEIGHT * 2;

            // Replaces the designer's default menu captions with localized resources from the
            // frmEditor section.
            DeleteZoomPosItem.Text = PowerCam.Lang.GetResource("frmEditor", "DeleteZoomPosItem", "");
            StartZoomDurationItem.Text = PowerCam.Lang.GetResource("frmEditor", "StartZoomDurationItem", "");
        }

        // Content area except note area
        public Rectangle GetDrawRect() {
            // The ruler band of RULER_HEIGHT at the top is also excluded; at 677x67 with unscaled
            // sizes (ruler 14, note strip 8) this gives (0, 14, 677, 45).
            return new Rectangle(
                0,
                RULER_HEIGHT,
                this.Width,
                this.Height - RULER_HEIGHT - NOTE_AREA_HEIGHT);
        }

        /// <summary>
        /// Setting forces an immediate repaint through Refresh, unlike the other properties, which
        /// only invalidate.
        /// </summary>
        public float value {
            get { return m_fValue; }
            set {
                m_fValue = Math.Min(1f, value);
                this.Refresh();
            }
        }
        /// <summary>
        /// Neither window setter checks order; a window with begin &gt;= end makes the control show
        /// the whole duration.
        /// </summary>
        public int VisibleBegin {
            get { return m_nVisibleBegin; }
            set {
                m_nVisibleBegin = value;
                this.Invalidate();
            }
        }

        public int VisibleEnd {
            get { return m_nVisibleEnd; }
            set {
                m_nVisibleEnd = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Pixel positions, so a caller must convert times to x itself and recompute them when the
        /// control is resized.
        /// </summary>
        public int MarkInPos {
            get { return m_nMarkInPos; }
            set {
                m_nMarkInPos = value;
                this.Invalidate();
            }
        }

        public int MarkOutPos {
            get { return m_nMarkOutPos; }
            set {
                m_nMarkOutPos = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Disabling also clears both marks to int.MinValue, so re-enabling shows no range until
        /// both positions are set again.
        /// </summary>
        public bool EnableMarkInOut {
            get { return m_bEnableMarkInOut; }
            set {
                m_bEnableMarkInOut = value;

                if (!m_bEnableMarkInOut) {
                    m_nMarkInPos = int.MinValue;
                    m_nMarkOutPos = int.MinValue;
                }

                this.Invalidate();
            }
        }

        public int NoteBeginTime {
            get { return m_nNoteBeginTime; }
            set {
                m_nNoteBeginTime = value;
                this.Invalidate();
            }
        }

        public int NoteEndTime {
            get { return m_nNoteEndTime; }
            set {
                m_nNoteEndTime = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Disabling clears both note times to int.MinValue, as EnableMarkInOut does for the marks.
        /// </summary>
        public bool EnableNoteBeginEnd {
            get { return m_bEnableNoteBeginEnd; }
            set {
                m_bEnableNoteBeginEnd = value;

                if (!m_bEnableNoteBeginEnd) {
                    m_nNoteBeginTime = int.MinValue;
                    m_nNoteEndTime = int.MinValue;
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Write-only; changes the note's drawing style and which note handles the hit test offers.
        /// </summary>
        public bool EnableNotePauseVideo {
            set {
                m_bNotePauseVideo = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Keeps the given list itself, so later changes the caller makes to that list appear at
        /// the next paint.
        /// </summary>
        public List<int> ListZoomPos {
            set {
                m_listZoomPos = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Maps a time onto the usable width Width-3 starting at pixel 1; with window 0..10000 and
        /// Width 203, 5000 ms gives 5000*200/10000+1 = 101. The long cast keeps time times width
        /// from overflowing int.
        /// </summary>
        private int MsToPos(int nTimeMS, int nVisibleBegin, int nVisibleEnd) {
            if (nVisibleBegin >= nVisibleEnd) {
                nVisibleBegin = 0;
                nVisibleEnd = m_nDuration;
            }

            return (int)(((long)nTimeMS - nVisibleBegin) * (this.Width - 3) / (nVisibleEnd - nVisibleBegin) + 1);
        }

        /// <summary>
        /// Inverse of MsToPos; with window 0..10000 and Width 203, pixel 101 gives 10000*100/200 =
        /// 5000 ms. Integer division truncates, so converting a time to a pixel and back can lose
        /// up to one pixel's worth of milliseconds.
        /// </summary>
        private int PosToMs(int nPos, int nVisibleBegin, int nVisibleEnd) {
            if (nVisibleBegin >= nVisibleEnd) {
                nVisibleBegin = 0;
                nVisibleEnd = m_nDuration;
            }

            return (int)(((long)nVisibleEnd - nVisibleBegin) * (nPos - 1) / (this.Width - 3) + nVisibleBegin);
        }

        /// <summary>
        /// A 7-pixel-wide box centred on the marker x (x-3 to x+3), one pixel inside the top and
        /// bottom of the draw rectangle, shared by drawing and hit testing.
        /// </summary>
        private Rectangle GetZoomPosRect(int nZoomPos, int nVisibleBegin, int nVisibleEnd, Rectangle rcDrawRect) {
            int nPos = MsToPos(nZoomPos, nVisibleBegin, nVisibleEnd);
            Rectangle rcZoomPos = new Rectangle(nPos - 3, rcDrawRect.Top + 1, 7, rcDrawRect.Height - 2);
            return rcZoomPos;
        }

        /// <summary>
        /// Drawing order matters because later items cover earlier ones: progress fill, waveform,
        /// zoom markers, playhead, border, ruler, note strip, mark range, then cursor dot.
        /// </summary>
        private void FsProgCtrl_Paint(object sender, PaintEventArgs e) {
            Rectangle rcDrawRect = GetDrawRect();

            // Fill width is floor((width-3) * value); at width 203 and value 0.4 that is 80
            // pixels. At value 0 nothing is filled, but the playhead line is still drawn at
            // left+1.
            int nVisibleUpdatePos = (int)Math.Floor((rcDrawRect.Width - 3) * m_fValue);
            if (nVisibleUpdatePos > 0) {
                Brush br = new SolidBrush(m_clrForeColor);

                e.Graphics.FillRectangle(br, rcDrawRect.Left + 1, rcDrawRect.Top + 1, nVisibleUpdatePos, rcDrawRect.Height - 2);

                br.Dispose();
            }

            if (m_pWaveDraw != null) {
                // The Graphics object cannot be used between GetHdc and ReleaseHdc, so the native
                // waveform drawing is enclosed between them.
                IntPtr hDC = e.Graphics.GetHdc();

                // A valid window draws only the visible part of the wave, otherwise the whole
                // wave.
                if (m_nVisibleBegin < m_nVisibleEnd) {
                    m_pWaveDraw.DrawVisibleWave(hDC, rcDrawRect.Left + 1, rcDrawRect.Top + 1, rcDrawRect.Width - 2, rcDrawRect.Bottom - 1);
                } else {
                    m_pWaveDraw.DrawWave(hDC, rcDrawRect.Left + 1, rcDrawRect.Top + 1, rcDrawRect.Width - 2, rcDrawRect.Bottom - 1);
                }

                e.Graphics.ReleaseHdc(hDC);
            }

            // Same fallback as in MsToPos; the window is half-open, so a marker exactly at its end
            // is not drawn.
            int nVisibleBegin = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleBegin : 0;
            int nVisibleEnd = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleEnd : m_nDuration;
            foreach (int nZoomPos in m_listZoomPos) {
                if (nVisibleBegin <= nZoomPos && nZoomPos < nVisibleEnd) {
                    Rectangle rcZoomPos = GetZoomPosRect(nZoomPos, nVisibleBegin, nVisibleEnd, rcDrawRect);
                    e.Graphics.FillRectangle(m_brushZoomPos, rcZoomPos);
                    e.Graphics.DrawRectangle(m_penZoomPos, rcZoomPos.X, rcZoomPos.Y, rcZoomPos.Width - 1, rcZoomPos.Height - 1);
                }
            }

            // Playhead at the right edge of the progress fill.
            e.Graphics.DrawLine(Pens.Black, rcDrawRect.Left + 1 + nVisibleUpdatePos, rcDrawRect.Top + 1, rcDrawRect.Left + 1 + nVisibleUpdatePos, rcDrawRect.Bottom - 2);

            {
                Pen pnBorder = new Pen(m_clrBorderColor);
                e.Graphics.DrawRectangle(pnBorder, new Rectangle(rcDrawRect.Left, rcDrawRect.Top, rcDrawRect.Width - 1, rcDrawRect.Height - 1));
                pnBorder.Dispose();
            }

            // A zoomed window uses a fixed 5 s tick spacing and a font one point larger in black;
            // the full view picks its spacing with FindSuitableScale and draws in grey.
            if (m_nVisibleBegin < m_nVisibleEnd) {
                using (Font font = new Font(this.Font.FontFamily, this.Font.Size + 1f))
                    DrawTimeCode(e.Graphics, m_nVisibleBegin, m_nVisibleEnd, 5000, font, Color.Black);
            } else {
                DrawTimeCode(e.Graphics, 0, m_nDuration, FindSuitableScale(0, m_nDuration), this.Font, Color.FromArgb(96, 96, 96));
            }

            DrawNoteBeginEndRect(e.Graphics);
            DrawMarkInOutRect(e.Graphics, rcDrawRect);
            DrawCursorPoint(e.Graphics, rcDrawRect);
        }

        /// <summary>
        /// Tick gap in pixels is Width*scale/span; returns the first scale whose gap reaches 100
        /// DPI-scaled pixels. At Width 677 and a 600000 ms span the gaps run 5, 11, 22, 33, 67,
        /// 135, so 120000 is chosen. An empty span returns 5 s.
        /// </summary>
        private int FindSuitableScale(int nBegin, int nEnd) {
            if (nEnd == nBegin) {
                return m_arrayScale[0];
            }

            int nMinTickGap = FSUtility.ScaleX_ByDpi(100);
            int nTickGap;
            foreach (int nScale in m_arrayScale) {
                nTickGap = (int)((long)this.Width * nScale / (nEnd - nBegin));
                if (nMinTickGap <= nTickGap) {
                    return nScale;
                } else if (nScale == m_arrayScale[m_arrayScale.Length - 1] && nTickGap < nMinTickGap) {
                    return nScale;
                }
            }

            return m_arrayScale[0];
        }

        private void DrawTimeCode(Graphics g, int nBegin, int nEnd, int nEachDuration, Font font, Color clrGrid) {
            if (nEnd == nBegin) {
                return;
            }

            // Ticks are placed every nEachDuration from nBegin; span 600000 with step 120000 gives
            // 6 ticks, at 0, 2, 4, 6, 8 and 10 minutes.
            int nCount = (nEnd - nBegin) / nEachDuration + 1;
            for (int idx = 0; idx < nCount; ++idx) {

                int nCurPosMs = nBegin + idx * nEachDuration;
                // If the visible begin is not a multiple of 5000, each tick time is floored to a 5
                // s boundary; with begin 12300 the first tick becomes 10000, whose x is then
                // negative, left of the control.
                if (m_nVisibleBegin % 5000 != 0) {
                    nCurPosMs = nCurPosMs / 5000 * 5000;
                }

                string strTxt = PowerCam.FsTime.FormatTimeMs(nCurPosMs / 100);
                SizeF szText = g.MeasureString(strTxt, font);

                // Scales over Width-1 from x 0, not the Width-3 from x 1 used by MsToPos, so a
                // tick can sit a pixel or two away from content drawn at the same time.
                Point ptLeft = new Point((int)((this.Width - 1L) * (nCurPosMs - nBegin) / (nEnd - nBegin)), 0);

                // Short tick mark just below the label row.
                using (Pen pen = new Pen(clrGrid))
                    g.DrawLine(pen, ptLeft.X, TEXT_HEIGHT + 1, ptLeft.X, TEXT_HEIGHT + FSUtility.ScaleY_ByDpi(3));

                // The first label starts at its tick, middle labels are centred on theirs, and the
                // last is centred unless that would pass the right edge, in which case it is
                // pushed left to fit.
                if (idx != 0) {
                    if (idx == nCount - 1) {
                        if (ptLeft.X + Math.Ceiling(szText.Width / 2) > this.Width) {
                            ptLeft.X = this.Width - (int)Math.Ceiling(szText.Width - 1);
                        } else {
                            ptLeft.X -= (int)Math.Ceiling(szText.Width / 2);
                        }
                    } else {
                        ptLeft.X -= (int)Math.Ceiling(szText.Width / 2);
                    }
                }
                // Labels start slightly above the top edge of the control.
                ptLeft.Y -= FSUtility.ScaleY_ByDpi(2);

                using (Brush brush = new SolidBrush(clrGrid))
                    g.DrawString(strTxt, font, brush, ptLeft);
            }
        }

        /// <summary>
        /// Draws the range only when enabled and both marks are set; the positions are used as
        /// pixel edges without conversion.
        /// </summary>
        private void DrawMarkInOutRect(Graphics g, Rectangle rcDrawRect) {
            if (!m_bEnableMarkInOut || m_nMarkInPos == int.MinValue || m_nMarkOutPos == int.MinValue) {
                return;
            }

            Rectangle rcMarkInOut = rcDrawRect;
            // Grows the draw rectangle vertically by the note strip height on both sides, so the
            // range runs from that height above the draw area down to the control's bottom; with
            // ruler 14, strip 8 and height 67 it spans y 6 to 66.
            int nInflate = this.Height - rcMarkInOut.Bottom;
            rcMarkInOut.Inflate(0, nInflate);
            rcMarkInOut.X = m_nMarkInPos;
            // Assumes in <= out; the drag code swaps the two whenever they cross, so the width
            // stays non-negative.
            rcMarkInOut.Width = m_nMarkOutPos - m_nMarkInPos;
            rcMarkInOut.Height -= 1;

            g.DrawRectangle(Pens.Red, rcMarkInOut);

            // Alpha 63 keeps the waveform visible under the red tint.
            Brush br = new SolidBrush(Color.FromArgb(63, Color.Red));
            g.FillRectangle(br, rcMarkInOut);
            br.Dispose();

            // Handles are HANDLE_WIDTH squares centred on each mark x at the range's vertical
            // middle, filled white, then outlined in red one pixel larger.
            Rectangle rcHandle = new Rectangle(0, 0, HANDLE_WIDTH, HANDLE_WIDTH);
            rcHandle.X = m_nMarkInPos - HANDLE_WIDTH / 2;
            rcHandle.Y = rcMarkInOut.Top + rcMarkInOut.Height / 2 - HANDLE_WIDTH / 2;

            g.FillRectangle(Brushes.White, rcHandle);
            rcHandle.Inflate(1, 1);
            rcHandle.Width -= 1;
            rcHandle.Height -= 1;
            g.DrawRectangle(Pens.Red, rcHandle);

            rcHandle = new Rectangle(0, 0, HANDLE_WIDTH, HANDLE_WIDTH);
            rcHandle.X = m_nMarkOutPos - HANDLE_WIDTH / 2;
            rcHandle.Y = rcMarkInOut.Top + rcMarkInOut.Height / 2 - HANDLE_WIDTH / 2;

            g.FillRectangle(Brushes.White, rcHandle);
            rcHandle.Inflate(1, 1);
            rcHandle.Width -= 1;
            rcHandle.Height -= 1;
            g.DrawRectangle(Pens.Red, rcHandle);
        }

        /// <summary>
        /// Draws in the bottom strip only, with each end converted by MsToPos against the raw
        /// window, which falls back to the full duration itself.
        /// </summary>
        private void DrawNoteBeginEndRect(Graphics g) {
            if (!m_bEnableNoteBeginEnd) {
                return;
            }

            Rectangle rcNoteArea = new Rectangle(0, this.Height - NOTE_AREA_HEIGHT, this.Size.Width, NOTE_AREA_HEIGHT);
            // Normal mode draws bracket lines at both ends, a centre line between them and a
            // filled arrowhead at the end, as wide as the strip is tall.
            if (!m_bNotePauseVideo) {
                rcNoteArea.X = MsToPos(m_nNoteBeginTime, m_nVisibleBegin, m_nVisibleEnd);
                rcNoteArea.Width = MsToPos(m_nNoteEndTime, m_nVisibleBegin, m_nVisibleEnd) - rcNoteArea.X;

                int nVcenter = (rcNoteArea.Top + rcNoteArea.Bottom) / 2;
                g.DrawLine(Pens.Black, rcNoteArea.Left, rcNoteArea.Top, rcNoteArea.Left, rcNoteArea.Bottom);
                g.DrawLine(Pens.Black, rcNoteArea.Right, rcNoteArea.Top, rcNoteArea.Right, rcNoteArea.Bottom);
                g.DrawLine(Pens.Black, new Point(rcNoteArea.Left, nVcenter), new Point(rcNoteArea.Right, nVcenter));

                // Triangle from the top and bottom at Right-Height to the centre point on Right.
                using (GraphicsPath gp = new GraphicsPath()) {
                    gp.AddLine(rcNoteArea.Right - rcNoteArea.Height, rcNoteArea.Top, rcNoteArea.Right, nVcenter);
                    gp.AddLine(rcNoteArea.Right, nVcenter, rcNoteArea.Right - rcNoteArea.Height, rcNoteArea.Bottom);
                    gp.AddLine(rcNoteArea.Right - rcNoteArea.Height, rcNoteArea.Bottom, rcNoteArea.Right - rcNoteArea.Height, rcNoteArea.Top);

                    g.FillPath(Brushes.Black, gp);
                }
            } else {
                // Pause mode draws a 3-pixel bar covering begin-1 to begin+1, with no end marker.
                rcNoteArea.X = MsToPos(m_nNoteBeginTime, m_nVisibleBegin, m_nVisibleEnd) - 1;
                rcNoteArea.Width = 3;

                SolidBrush brNotePauseArea = new SolidBrush(Color.FromArgb(128, 128, 128));
                g.FillRectangle(brNotePauseArea, rcNoteArea);
                brNotePauseArea.Dispose();
            }
        }

        /// <summary>
        /// Reads the cursor position at paint time instead of from an event, converting screen to
        /// client coordinates; the dot is 6x6, centred on the draw rectangle's top edge.
        /// </summary>
        private void DrawCursorPoint(Graphics g, Rectangle rcDrawRect) {
            if (!m_bDrawCursorPoint) {
                return;
            }

            // Anti-aliasing is set only here, after everything else has been drawn, so only the
            // dot is smoothed.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Point ptMousePos = this.PointToClient(Cursor.Position);

            Rectangle rcPoint = new Rectangle(ptMousePos.X - 3, rcDrawRect.Top - 3, 6, 6);
            g.FillEllipse(Brushes.Red, rcPoint);
        }

        /// <summary>
        /// Pixel-to-fraction counterpart of MsToPos: x below 2 gives 0, x at or past Width-2 gives
        /// 1, anything else (x-1)/(Width-3); at Width 203, x 101 gives 0.5.
        /// </summary>
        private float PosToValue(int nX) {
            float fRetVal = 0;
            if (nX < 2) {
                fRetVal = 0;
            } else if (nX >= this.Width - 2) {
                fRetVal = 1;
            } else {
                fRetVal = (float)(nX - 1) / (this.Width - 3);
            }

            return fRetVal;
        }

        /// <summary>
        /// Returns the first visible zoom marker whose 7-pixel box spans x, or -1. Only x is
        /// tested, using the box's own top as y, so any height in the control matches.
        /// </summary>
        private int PtInZoomPos(int nX) {
            Rectangle rcDrawRect = GetDrawRect();

            int nVisibleBegin = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleBegin : 0;
            int nVisibleEnd = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleEnd : m_nDuration;
            foreach (int nZoomPos in m_listZoomPos) {
                if (nVisibleBegin <= nZoomPos && nZoomPos < nVisibleEnd) {
                    Rectangle rcZoomPos = GetZoomPosRect(nZoomPos, nVisibleBegin, nVisibleEnd, rcDrawRect);
                    if (rcZoomPos.Contains(nX, rcZoomPos.Top)) {
                        return nZoomPos;
                    }
                }
            }

            return -1;
        }

        // GTACS593-229 2016-10-13 Marker In/Out 드래그시, 제대로 드래그 되지 않는 이슈
        private HIT_TEST_RESULT HitTest(int nX, int nY, out int nZoomPos) {
            nZoomPos = -1;

            if (m_bEnableMarkInOut) {
                if (Math.Abs(nX - m_nMarkInPos) < HANDLE_WIDTH / 2 + 1) {
                    return HIT_TEST_RESULT.MarkIn;
                } else if (Math.Abs(nX - m_nMarkOutPos) < HANDLE_WIDTH / 2 + 1) {
                    return HIT_TEST_RESULT.MarkOut;
                } else if (m_nMarkInPos < nX && nX < m_nMarkOutPos) {
                    return HIT_TEST_RESULT.MoveMarkInOut;
                }
            }

            // The note tolerance is a fixed 5 pixels, independent of DPI.
            if (m_bEnableNoteBeginEnd && nY >= this.Height - NOTE_AREA_HEIGHT) {
                int nBeginPos = MsToPos(m_nNoteBeginTime, m_nVisibleBegin, m_nVisibleEnd);
                int nEndPos = MsToPos(m_nNoteEndTime, m_nVisibleBegin, m_nVisibleEnd);

                if (!m_bNotePauseVideo) {
                    // GTACS593-229 2016-10-13 Note Start/End 드래그하는 영역을 너무 큰 이슈, 기존의 10에서 5 정도로 줄임
                    if (Math.Abs(nX - nBeginPos) < 5) {
                        return HIT_TEST_RESULT.NoteBegin;
                    } else if (Math.Abs(nX - nEndPos) < 5) {
                        return HIT_TEST_RESULT.NoteEnd;
                    } else if (nBeginPos < nX && nX < nEndPos) {
                        return HIT_TEST_RESULT.MoveNoteBeginEnd;
                    }
                } else {
                    // In pause mode only the begin position can be grabbed, and there is no
                    // move-range area.
                    if (Math.Abs(nX - nBeginPos) < 5) {
                        return HIT_TEST_RESULT.NoteBegin;
                    }
                }
            }

            // nZoomPos stays -1 unless a zoom marker is hit, which MouseUp uses to tell marker
            // clicks apart.
            nZoomPos = PtInZoomPos(nX);
            if (nZoomPos != -1) {
                return HIT_TEST_RESULT.Zoom;
            }

            return HIT_TEST_RESULT.None;
        }

        /// <summary>
        /// A left click on a zoom marker seeks to it; MouseUp skips changing value for the same
        /// click.
        /// </summary>
        private void FsProgCtrl_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            int nZoomPos = PtInZoomPos(e.X);
            if (nZoomPos != -1 && OnSeekZoomPos != null) {
                OnSeekZoomPos(this, new SetPosEventArgs(nZoomPos));
            }
        }

        private void FsProgCtrl_MouseDown(object sender, MouseEventArgs e) {
            // A right press does nothing unless it is on a zoom marker, which it seeks to,
            // remembers for the menu, and then opens the menu at the press point.
            if (e.Button == MouseButtons.Right) {
                int nZoomPos = -1;
                HIT_TEST_RESULT htMouse = HitTest(e.X, e.Y, out nZoomPos);
                if (htMouse == HIT_TEST_RESULT.Zoom && nZoomPos != -1) {
                    if (OnSeekZoomPos != null) {
                        OnSeekZoomPos(this, new SetPosEventArgs(nZoomPos));
                    }

                    m_nCurRightClickZoomPos = nZoomPos;
                    ZoomMenu.Show(this, e.X, e.Y);
                }
            } else if (e.Button == MouseButtons.Left) {
                // A left press on a handle starts a drag and snapshots both values of that pair;
                // anything else resets the mode to None, so the release is treated as a click.
                int nZoomPos = -1;
                HIT_TEST_RESULT htMouse = HitTest(e.X, e.Y, out nZoomPos);
                switch (htMouse) {
                    case HIT_TEST_RESULT.MarkIn:
                    case HIT_TEST_RESULT.MarkOut:
                    case HIT_TEST_RESULT.MoveMarkInOut:
                        m_htCurHandle = htMouse;
                        m_nOldMarkInPos = m_nMarkInPos;
                        m_nOldMarkOutPos = m_nMarkOutPos;
                        m_nMouseDownPos = e.X;
                        break;
                    case HIT_TEST_RESULT.NoteBegin:
                    case HIT_TEST_RESULT.NoteEnd:
                    case HIT_TEST_RESULT.MoveNoteBeginEnd:
                        m_htCurHandle = htMouse;
                        m_nOldNoteBeginTime = m_nNoteBeginTime;
                        m_nOldNoteEndTime = m_nNoteEndTime;
                        m_nMouseDownPos = e.X;
                        if (OnBeginModifyNoteTime != null) {
                            OnBeginModifyNoteTime(this, new EventArgs());
                        }
                        break;
                    default:
                        m_htCurHandle = HIT_TEST_RESULT.None;
                        break;
                }
            }
        }

        /// <summary>
        /// With no drag it updates the cursor shape from the hit test and reports the hover
        /// fraction; during a drag it previews the new positions. Both paths then repaint at once.
        /// </summary>
        private void FsProgCtrl_MouseMove(object sender, MouseEventArgs e) {
            if (m_htCurHandle == HIT_TEST_RESULT.None) {
                int nZoomPos = -1;
                HIT_TEST_RESULT htMouse = HitTest(e.X, e.Y, out nZoomPos);
                switch (htMouse) {
                    case HIT_TEST_RESULT.MarkIn:
                    case HIT_TEST_RESULT.MarkOut:
                    case HIT_TEST_RESULT.NoteEnd:
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case HIT_TEST_RESULT.NoteBegin:
                        if (!m_bNotePauseVideo) {
                            this.Cursor = Cursors.SizeWE;
                        } else {
                            // A paused note has only its begin point, so it shows a move cursor
                            // instead of a resize cursor.
                            this.Cursor = Cursors.SizeAll;
                        }
                        break;
                    case HIT_TEST_RESULT.MoveMarkInOut:
                    case HIT_TEST_RESULT.MoveNoteBeginEnd:
                        this.Cursor = Cursors.SizeAll;
                        break;
                    case HIT_TEST_RESULT.Zoom:
                        this.Cursor = Cursors.Hand;
                        break;
                    default:
                        this.Cursor = Cursors.Default;
                        break;
                }

                float fPos = PosToValue(e.X);
                if (MouseMoveChange != null) {
                    MouseMoveChange(this, new ProgCtrlMouseMoveEventArgs(fPos));
                }
            } else {
                // Restoring the snapshot first undoes a swap or shift from the previous move
                // event, so each event is computed as a single offset from the press.
                int nXOffset = e.X - m_nMouseDownPos;

                if (m_htCurHandle == HIT_TEST_RESULT.MarkIn || m_htCurHandle == HIT_TEST_RESULT.MarkOut || m_htCurHandle == HIT_TEST_RESULT.MoveMarkInOut) {
                    m_nMarkInPos = m_nOldMarkInPos;
                    m_nMarkOutPos = m_nOldMarkOutPos;
                } else if (m_htCurHandle == HIT_TEST_RESULT.NoteBegin || m_htCurHandle == HIT_TEST_RESULT.NoteEnd || m_htCurHandle == HIT_TEST_RESULT.MoveNoteBeginEnd) {
                    m_nNoteBeginTime = m_nOldNoteBeginTime;
                    m_nNoteEndTime = m_nOldNoteEndTime;
                }

                int nNoteBeginPos = 0;
                int nNoteEndPos = 0;
                switch (m_htCurHandle) {
                    case HIT_TEST_RESULT.MarkIn:
                        // Clamped to [1, Width-2]. The fraction is reported before any swap, so it
                        // follows the dragged handle even after it crosses the other one.
                        m_nMarkInPos = m_nOldMarkInPos + nXOffset;
                        m_nMarkInPos = Math.Min(m_nMarkInPos, this.Width - 2);
                        m_nMarkInPos = Math.Max(m_nMarkInPos, 1);

                        float fMarkInValue = PosToValue(m_nMarkInPos);
                        if (MouseMoveChange != null) {
                            MouseMoveChange(this, new ProgCtrlMouseMoveEventArgs(fMarkInValue));
                        }

                        // If the handle crosses the other one, the values are swapped so in stays
                        // <= out; the next move restores the snapshot, so the drag keeps following
                        // the same handle.
                        if (m_nMarkInPos > m_nMarkOutPos) {
                            int nTemp = m_nMarkInPos;
                            m_nMarkInPos = m_nMarkOutPos;
                            m_nMarkOutPos = nTemp;
                        }
                        break;
                    case HIT_TEST_RESULT.MarkOut:
                        m_nMarkOutPos = m_nOldMarkOutPos + nXOffset;
                        m_nMarkOutPos = Math.Min(m_nMarkOutPos, this.Width - 2);
                        m_nMarkOutPos = Math.Max(m_nMarkOutPos, 1);

                        float fMarkOutValue = PosToValue(m_nMarkOutPos);
                        if (MouseMoveChange != null) {
                            MouseMoveChange(this, new ProgCtrlMouseMoveEventArgs(fMarkOutValue));
                        }

                        if (m_nMarkInPos > m_nMarkOutPos) {
                            int nTemp = m_nMarkInPos;
                            m_nMarkInPos = m_nMarkOutPos;
                            m_nMarkOutPos = nTemp;
                        }
                        break;
                    // Moves the whole range: the leading edge is clamped, then the other edge
                    // moves by the offset actually applied, so the width stays the same at the
                    // edges. With Width 203, in 50, out 190 and +20, out clamps to 201, the offset
                    // becomes 11 and in becomes 61.
                    case HIT_TEST_RESULT.MoveMarkInOut:
                        if (nXOffset > 0) {
                            m_nMarkOutPos = m_nOldMarkOutPos + nXOffset;
                            m_nMarkOutPos = Math.Min(m_nMarkOutPos, this.Width - 2);
                            m_nMarkOutPos = Math.Max(m_nMarkOutPos, 1);

                            nXOffset = m_nMarkOutPos - m_nOldMarkOutPos;
                            m_nMarkInPos = m_nOldMarkInPos + nXOffset;
                        } else {
                            m_nMarkInPos = m_nOldMarkInPos + nXOffset;
                            m_nMarkInPos = Math.Min(m_nMarkInPos, this.Width - 2);
                            m_nMarkInPos = Math.Max(m_nMarkInPos, 1);

                            nXOffset = m_nMarkInPos - m_nOldMarkInPos;
                            m_nMarkOutPos = m_nOldMarkOutPos + nXOffset;
                        }
                        break;
                    // Converts the old begin to pixels, adds the offset, clamps it to [1, Width-2]
                    // and converts back to time; the raw window is passed because MsToPos and
                    // PosToMs resolve an empty one themselves.
                    case HIT_TEST_RESULT.NoteBegin:
                        nNoteBeginPos = MsToPos(m_nOldNoteBeginTime, m_nVisibleBegin, m_nVisibleEnd) + nXOffset;
                        nNoteBeginPos = Math.Min(nNoteBeginPos, this.Width - 2);
                        nNoteBeginPos = Math.Max(nNoteBeginPos, 1);
                        m_nNoteBeginTime = PosToMs(nNoteBeginPos, m_nVisibleBegin, m_nVisibleEnd);
                        // Normal mode keeps begin at least 128 ms before the end but no more than
                        // 9999936 ms before it; pause mode only caps it at duration minus 128 ms.
                        if (!m_bNotePauseVideo) {
                            m_nNoteBeginTime = Math.Min(m_nNoteBeginTime, m_nNoteEndTime - 128);
                            m_nNoteBeginTime = Math.Max(m_nNoteBeginTime, m_nNoteEndTime - 9999936);
                        } else {
                            m_nNoteBeginTime = Math.Min(m_nNoteBeginTime, m_nDuration - 128);
                        }
                        // Rounds down to a 100 ms step, for example 12345 to 12300; C# remainder
                        // truncates toward zero, so a negative time moves up instead.
                        m_nNoteBeginTime -= m_nNoteBeginTime % 100;

                        // The preview fraction is recomputed from the rounded time, so the
                        // reported point matches the stored note time.
                        nNoteBeginPos = MsToPos(m_nNoteBeginTime, m_nVisibleBegin, m_nVisibleEnd);
                        float fNoteBeginValue = PosToValue(nNoteBeginPos);
                        if (MouseMoveChange != null) {
                            MouseMoveChange(this, new ProgCtrlMouseMoveEventArgs(fNoteBeginValue));
                        }
                        break;
                    case HIT_TEST_RESULT.NoteEnd:
                        nNoteEndPos = MsToPos(m_nOldNoteEndTime, m_nVisibleBegin, m_nVisibleEnd) + nXOffset;
                        nNoteEndPos = Math.Min(nNoteEndPos, this.Width - 2);
                        nNoteEndPos = Math.Max(nNoteEndPos, 1);
                        m_nNoteEndTime = PosToMs(nNoteEndPos, m_nVisibleBegin, m_nVisibleEnd);
                        // End is kept between begin+128 ms and begin+9999936 ms, then rounded down
                        // to 100 ms like the begin.
                        m_nNoteEndTime = Math.Max(m_nNoteEndTime, m_nNoteBeginTime + 128);
                        m_nNoteEndTime = Math.Min(m_nNoteEndTime, m_nNoteBeginTime + 9999936);
                        m_nNoteEndTime -= m_nNoteEndTime % 100;

                        nNoteEndPos = MsToPos(m_nNoteEndTime, m_nVisibleBegin, m_nVisibleEnd);
                        float fNoteEndValue = PosToValue(nNoteEndPos);
                        if (MouseMoveChange != null) {
                            MouseMoveChange(this, new ProgCtrlMouseMoveEventArgs(fNoteEndValue));
                        }
                        break;
                    // Moves the whole note using the resolved window: the leading edge moves by
                    // the pixel offset and is clamped to the window in time, then the other edge
                    // shifts by the same time delta, so the note's length is kept. Unlike single
                    // edges, it is not rounded to 100 ms and raises no MouseMoveChange.
                    case HIT_TEST_RESULT.MoveNoteBeginEnd:
                        int nVisibleBegin = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleBegin : 0;
                        int nVisibleEnd = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleEnd : m_nDuration;
                        if (nXOffset > 0) {
                            nNoteEndPos = MsToPos(m_nOldNoteEndTime, nVisibleBegin, nVisibleEnd) + nXOffset;
                            m_nNoteEndTime = PosToMs(nNoteEndPos, nVisibleBegin, nVisibleEnd);
                            m_nNoteEndTime = Math.Min(m_nNoteEndTime, nVisibleEnd);
                            m_nNoteEndTime = Math.Max(m_nNoteEndTime, nVisibleBegin);

                            int nTimeOffset = m_nNoteEndTime - m_nOldNoteEndTime;
                            m_nNoteBeginTime = m_nOldNoteBeginTime + nTimeOffset;
                        } else {
                            nNoteBeginPos = MsToPos(m_nOldNoteBeginTime, nVisibleBegin, nVisibleEnd) + nXOffset;
                            m_nNoteBeginTime = PosToMs(nNoteBeginPos, nVisibleBegin, nVisibleEnd);
                            m_nNoteBeginTime = Math.Max(m_nNoteBeginTime, nVisibleBegin);
                            m_nNoteBeginTime = Math.Min(m_nNoteBeginTime, nVisibleEnd);

                            int nTimeOffset = m_nNoteBeginTime - m_nOldNoteBeginTime;
                            m_nNoteEndTime = m_nOldNoteEndTime + nTimeOffset;
                        }
                        break;
                }

                this.Invalidate();
            }

            // Update paints right away instead of waiting for idle, so the cursor dot and drag
            // preview keep up with the pointer.
            m_bDrawCursorPoint = true;
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// Hides the cursor dot once the pointer leaves the control.
        /// </summary>
        private void FsProgCtrl_MouseLeave(object sender, EventArgs e) {
            m_bDrawCursorPoint = false;
            this.Invalidate();
        }

        /// <summary>
        /// Only the left button matters. Without a drag, releasing over a zoom marker leaves value
        /// alone (MouseClick seeks there instead); elsewhere the clicked fraction becomes the new
        /// value, and ValueChange fires only if it differs.
        /// </summary>
        private void FsProgCtrl_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            if (m_htCurHandle == HIT_TEST_RESULT.None) {
                int nZoomPos = -1;
                HitTest(e.X, e.Y, out nZoomPos);
                if (nZoomPos != -1) {
                    return;
                }

                float fValue = PosToValue(e.X);
                if (fValue != value) {
                    value = fValue;
                    if (ValueChange != null) {
                        ValueChange(this, new EventArgs());
                    }
                }
            } else {
                // Ends a drag by recomputing the final state from the snapshot with the same rules
                // as MouseMove, so the result does not depend on how many move events arrived.
                int nXOffset = e.X - m_nMouseDownPos;

                float fPos = 0f;
                if (m_htCurHandle == HIT_TEST_RESULT.MarkIn || m_htCurHandle == HIT_TEST_RESULT.MarkOut || m_htCurHandle == HIT_TEST_RESULT.MoveMarkInOut) {
                    m_nMarkInPos = m_nOldMarkInPos;
                    m_nMarkOutPos = m_nOldMarkOutPos;
                } else if (m_htCurHandle == HIT_TEST_RESULT.NoteBegin || m_htCurHandle == HIT_TEST_RESULT.NoteEnd || m_htCurHandle == HIT_TEST_RESULT.MoveNoteBeginEnd) {
                    m_nNoteBeginTime = m_nOldNoteBeginTime;
                    m_nNoteEndTime = m_nOldNoteEndTime;
                }

                int nNoteBeginPos = 0;
                int nNoteEndPos = 0;
                switch (m_htCurHandle) {
                    case HIT_TEST_RESULT.MarkIn:
                        m_nMarkInPos = m_nOldMarkInPos + nXOffset;
                        m_nMarkInPos = Math.Min(m_nMarkInPos, this.Width - 2);
                        m_nMarkInPos = Math.Max(m_nMarkInPos, 1);

                        // Raised with the dragged handle's fraction and true for the in handle
                        // (false for out), before any swap; afterwards the playhead also jumps to
                        // that fraction.
                        fPos = PosToValue(m_nMarkInPos);
                        if (OnModifyMarkInOut != null) {
                            OnModifyMarkInOut(this, new ProgCtrlModifyMarkInOutEventArgs(fPos, true));
                        }

                        // Swap if m_nMarkInPos is greater than m_nMarkOutPos
                        if (m_nMarkInPos > m_nMarkOutPos) {
                            int nTemp = m_nMarkInPos;
                            m_nMarkInPos = m_nMarkOutPos;
                            m_nMarkOutPos = nTemp;
                        }

                        if (fPos != value) {
                            value = fPos;

                            if (ValueChange != null) {
                                ValueChange(this, new EventArgs());
                            }
                        }
                        break;
                    case HIT_TEST_RESULT.MarkOut:
                        m_nMarkOutPos = m_nOldMarkOutPos + nXOffset;
                        m_nMarkOutPos = Math.Min(m_nMarkOutPos, this.Width - 2);
                        m_nMarkOutPos = Math.Max(m_nMarkOutPos, 1);

                        fPos = PosToValue(m_nMarkOutPos);
                        if (OnModifyMarkInOut != null) {
                            OnModifyMarkInOut(this, new ProgCtrlModifyMarkInOutEventArgs(fPos, false));
                        }

                        // Swap if m_nMarkInPos is greater than m_nMarkOutPos
                        if (m_nMarkInPos > m_nMarkOutPos) {
                            int nTemp = m_nMarkInPos;
                            m_nMarkInPos = m_nMarkOutPos;
                            m_nMarkOutPos = nTemp;
                        }

                        if (fPos != value) {
                            value = fPos;

                            if (ValueChange != null) {
                                ValueChange(this, new EventArgs());
                            }
                        }
                        break;
                    case HIT_TEST_RESULT.MoveMarkInOut:
                        if (nXOffset > 0) {
                            m_nMarkOutPos = m_nOldMarkOutPos + nXOffset;
                            m_nMarkOutPos = Math.Min(m_nMarkOutPos, this.Width - 2);
                            m_nMarkOutPos = Math.Max(m_nMarkOutPos, 1);

                            nXOffset = m_nMarkOutPos - m_nOldMarkOutPos;
                            m_nMarkInPos = m_nOldMarkInPos + nXOffset;
                        } else {
                            m_nMarkInPos = m_nOldMarkInPos + nXOffset;
                            m_nMarkInPos = Math.Min(m_nMarkInPos, this.Width - 2);
                            m_nMarkInPos = Math.Max(m_nMarkInPos, 1);

                            nXOffset = m_nMarkInPos - m_nOldMarkInPos;
                            m_nMarkOutPos = m_nOldMarkOutPos + nXOffset;
                        }

                        // Reports both new fractions, then moves the playhead to the new in
                        // position.
                        fPos = PosToValue(m_nMarkInPos);
                        float fMarkInPos = fPos;
                        float fMarkOutPos = PosToValue(m_nMarkOutPos);
                        if (OnMoveMarkInOut != null) {
                            OnMoveMarkInOut(this, new ProgCtrlMoveMarkInOutEventArgs(fMarkInPos, fMarkOutPos));
                        }

                        if (fPos != value) {
                            value = fPos;

                            if (ValueChange != null) {
                                ValueChange(this, new EventArgs());
                            }
                        }
                        break;
                    case HIT_TEST_RESULT.NoteBegin:
                        // Note drags report the rounded time in milliseconds and, unlike mark
                        // drags, never change value or raise ValueChange.
                        nNoteBeginPos = MsToPos(m_nOldNoteBeginTime, m_nVisibleBegin, m_nVisibleEnd) + nXOffset;
                        nNoteBeginPos = Math.Min(nNoteBeginPos, this.Width - 2);
                        nNoteBeginPos = Math.Max(nNoteBeginPos, 1);
                        m_nNoteBeginTime = PosToMs(nNoteBeginPos, m_nVisibleBegin, m_nVisibleEnd);
                        if (!m_bNotePauseVideo) {
                            m_nNoteBeginTime = Math.Min(m_nNoteBeginTime, m_nNoteEndTime - 128);
                            m_nNoteBeginTime = Math.Max(m_nNoteBeginTime, m_nNoteEndTime - 9999936);
                        } else {
                            m_nNoteBeginTime = Math.Min(m_nNoteBeginTime, m_nDuration - 128);
                        }
                        m_nNoteBeginTime -= m_nNoteBeginTime % 100;

                        if (OnModifyNoteBeginEnd != null) {
                            OnModifyNoteBeginEnd(this, new ProgCtrlModifyNoteBeginEndEventArgs(m_nNoteBeginTime, true));
                        }
                        break;
                    case HIT_TEST_RESULT.NoteEnd:
                        nNoteEndPos = MsToPos(m_nOldNoteEndTime, m_nVisibleBegin, m_nVisibleEnd) + nXOffset;
                        nNoteEndPos = Math.Min(nNoteEndPos, this.Width - 2);
                        nNoteEndPos = Math.Max(nNoteEndPos, 1);
                        m_nNoteEndTime = PosToMs(nNoteEndPos, m_nVisibleBegin, m_nVisibleEnd);
                        m_nNoteEndTime = Math.Max(m_nNoteEndTime, m_nNoteBeginTime + 128);
                        m_nNoteEndTime = Math.Min(m_nNoteEndTime, m_nNoteBeginTime + 9999936);
                        m_nNoteEndTime -= m_nNoteEndTime % 100;

                        if (OnModifyNoteBeginEnd != null) {
                            OnModifyNoteBeginEnd(this, new ProgCtrlModifyNoteBeginEndEventArgs(m_nNoteEndTime, false));
                        }
                        break;
                    case HIT_TEST_RESULT.MoveNoteBeginEnd:
                        {
                            int nVisibleBegin = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleBegin : 0;
                            int nVisibleEnd = (m_nVisibleBegin < m_nVisibleEnd) ? m_nVisibleEnd : m_nDuration;
                            if (nXOffset > 0) {
                                nNoteEndPos = MsToPos(m_nOldNoteEndTime, nVisibleBegin, nVisibleEnd) + nXOffset;
                                m_nNoteEndTime = PosToMs(nNoteEndPos, nVisibleBegin, nVisibleEnd);
                                m_nNoteEndTime = Math.Min(m_nNoteEndTime, nVisibleEnd);
                                m_nNoteEndTime = Math.Max(m_nNoteEndTime, nVisibleBegin);

                                int nTimeOffset = m_nNoteEndTime - m_nOldNoteEndTime;
                                m_nNoteBeginTime = m_nOldNoteBeginTime + nTimeOffset;
                            } else {
                                nNoteBeginPos = MsToPos(m_nOldNoteBeginTime, nVisibleBegin, nVisibleEnd) + nXOffset;
                                m_nNoteBeginTime = PosToMs(nNoteBeginPos, nVisibleBegin, nVisibleEnd);
                                m_nNoteBeginTime = Math.Max(m_nNoteBeginTime, nVisibleBegin);
                                m_nNoteBeginTime = Math.Min(m_nNoteBeginTime, nVisibleEnd);

                                int nTimeOffset = m_nNoteBeginTime - m_nOldNoteBeginTime;
                                m_nNoteEndTime = m_nOldNoteEndTime + nTimeOffset;
                            }

                            // Reports both shifted times after the note has been moved as a whole.
                            if (OnMoveNoteBeginEnd != null) {
                                OnMoveNoteBeginEnd(this, new ProgCtrlMoveNoteBeginEndEventArgs(m_nNoteBeginTime, m_nNoteEndTime));
                            }
                            break;
                        }
                }

                // Clearing the mode returns MouseMove to hover handling.
                m_htCurHandle = HIT_TEST_RESULT.None;
            }
        }

        /// <summary>
        /// All geometry depends on Width and Height, so a resize forces a full repaint at once.
        /// </summary>
        private void FsProgCtrl_Resize(object sender, EventArgs e) {
            this.Refresh();
        }

        /// <summary>
        /// Only stores the renderer; it takes effect at the next paint.
        /// </summary>
        public void SetWaveDraw(CFsWaveDraw pWaveDraw) {
            m_pWaveDraw = pWaveDraw;
        }

        /// <summary>
        /// Does not repaint; the new duration is used at the next paint or conversion.
        /// </summary>
        public void SetTotalDuration(int nDuration) {
            m_nDuration = nDuration;
        }

        /// <summary>
        /// Only reports the remembered position; removing it is left to the handler, which can pass
        /// a new list through ListZoomPos.
        /// </summary>
        private void DeleteZoomPosItem_Click(object sender, EventArgs e) {
            if (OnDeleteZoomPos != null) {
                OnDeleteZoomPos(this, new DeleteZoomPosEventArgs(m_nCurRightClickZoomPos));
            }
        }

        private void StartZoomDurationItem_Click(object sender, EventArgs e) {
            if (OnStartZoomDurationAdjust != null) {
                OnStartZoomDurationAdjust(this, new AdjustZoomDurationEventArgs(m_nCurRightClickZoomPos));
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the paint and mouse handlers. Double buffering keeps the frequent Invalidate and
        /// Update calls from flickering, and AutoScaleMode None leaves DPI handling to the
        /// constructor's manual scaling.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ZoomMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DeleteZoomPosItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StartZoomDurationItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ZoomMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ZoomMenu
            // 
            this.ZoomMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeleteZoomPosItem,
            this.StartZoomDurationItem});
            this.ZoomMenu.Name = "ZoomMenu";
            this.ZoomMenu.Size = new System.Drawing.Size(230, 70);
            // 
            // DeleteZoomPosItem
            // 
            this.DeleteZoomPosItem.Name = "DeleteZoomPosItem";
            this.DeleteZoomPosItem.Size = new System.Drawing.Size(229, 22);
            this.DeleteZoomPosItem.Text = "Delete Zoom Pos";
            this.DeleteZoomPosItem.Click += new System.EventHandler(this.DeleteZoomPosItem_Click);
            // 
            // StartZoomDurationItem
            // 
            this.StartZoomDurationItem.Name = "StartZoomDurationItem";
            this.StartZoomDurationItem.Size = new System.Drawing.Size(229, 22);
            this.StartZoomDurationItem.Text = "Adjust Start Zoom Duration";
            this.StartZoomDurationItem.Click += new System.EventHandler(this.StartZoomDurationItem_Click);
            // 
            // FsProgCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.Name = "FsProgCtrl";
            this.Size = new System.Drawing.Size(677, 67);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FsProgCtrl_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FsProgCtrl_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FsProgCtrl_MouseDown);
            this.MouseLeave += new System.EventHandler(this.FsProgCtrl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FsProgCtrl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FsProgCtrl_MouseUp);
            this.Resize += new System.EventHandler(this.FsProgCtrl_Resize);
            this.ZoomMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
