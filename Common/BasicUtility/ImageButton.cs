using System;
using System.Drawing;
using System.Windows.Forms;

namespace BasicUtility
{
    /// <summary>
    /// A button drawn from images: a background (Bmp*) and a glyph on it (Image, Image*), one of
    /// each for the states normal, hover, press, disable and checked. A state without its own
    /// image uses the normal one. With SetNineGridStretch the background is stretched over the
    /// whole button keeping its borders; without it, it is drawn centred at its size. A toggled
    /// button flips Checked on each click, before the Click handlers run.
    /// </summary>
    public class ImageButton : Button
    {
        private Bitmap m_bmpNormal;
        private Bitmap m_bmpHover;
        private Bitmap m_bmpPress;
        private Bitmap m_bmpDisable;
        private Bitmap m_bmpChecked;
        private Bitmap m_imgHover;
        private Bitmap m_imgPress;
        private Bitmap m_imgDisable;
        private Bitmap m_imgChecked;
        private bool m_bChecked;
        private bool m_bClickImageOffset;
        private bool m_bNineGrid;
        private Padding m_NineGridBorder;
        private bool m_bHover;
        private bool m_bPress;

        public ImageButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Bitmap BmpNormal
        {
            get { return m_bmpNormal; }
            set { m_bmpNormal = value; Invalidate(); }
        }

        public Bitmap BmpHover
        {
            get { return m_bmpHover; }
            set { m_bmpHover = value; Invalidate(); }
        }

        public Bitmap BmpPress
        {
            get { return m_bmpPress; }
            set { m_bmpPress = value; Invalidate(); }
        }

        public Bitmap BmpDisable
        {
            get { return m_bmpDisable; }
            set { m_bmpDisable = value; Invalidate(); }
        }

        public Bitmap BmpChecked
        {
            get { return m_bmpChecked; }
            set { m_bmpChecked = value; Invalidate(); }
        }

        public Bitmap ImageHover
        {
            get { return m_imgHover; }
            set { m_imgHover = value; Invalidate(); }
        }

        public Bitmap ImagePress
        {
            get { return m_imgPress; }
            set { m_imgPress = value; Invalidate(); }
        }

        public Bitmap ImageDisable
        {
            get { return m_imgDisable; }
            set { m_imgDisable = value; Invalidate(); }
        }

        public Bitmap ImageChecked
        {
            get { return m_imgChecked; }
            set { m_imgChecked = value; Invalidate(); }
        }

        public bool Checked
        {
            get { return m_bChecked; }
            set
            {
                if (m_bChecked != value)
                {
                    m_bChecked = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A click flips Checked (tool and font-style buttons).
        /// </summary>
        public bool Toggled { get; set; }

        /// <summary>
        /// The glyph moves one pixel right and down while the button is held down.
        /// </summary>
        public bool ClickImageOffset
        {
            get { return m_bClickImageOffset; }
            set { m_bClickImageOffset = value; Invalidate(); }
        }

        /// <summary>
        /// Stretches the backgrounds over the whole button, keeping nLeft/nTop/nRight/nBottom
        /// pixels at their edges unscaled (0 stretches the image as a whole).
        /// </summary>
        public void SetNineGridStretch(int nLeft, int nTop, int nRight, int nBottom)
        {
            m_bNineGrid = true;
            m_NineGridBorder = new Padding(nLeft, nTop, nRight, nBottom);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            if (Toggled)
            {
                Checked = !Checked;
            }
            base.OnClick(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            m_bHover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_bHover = false;
            m_bPress = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_bPress = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_bPress = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            m_bHover = false;
            m_bPress = false;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color clrBack = (BackColor == Color.Transparent && Parent != null) ? Parent.BackColor : BackColor;
            using (SolidBrush brush = new SolidBrush(clrBack))
            {
                g.FillRectangle(brush, ClientRectangle);
            }

            Bitmap bmpBack;
            Image imgGlyph;
            if (!Enabled)
            {
                bmpBack = m_bmpDisable ?? m_bmpNormal;
                imgGlyph = m_imgDisable ?? Image;
            }
            else if (m_bPress)
            {
                bmpBack = m_bmpPress ?? m_bmpHover ?? m_bmpNormal;
                imgGlyph = m_imgPress ?? m_imgHover ?? Image;
            }
            else if (m_bChecked)
            {
                bmpBack = m_bmpChecked ?? m_bmpPress ?? m_bmpNormal;
                imgGlyph = m_imgChecked ?? Image;
            }
            else if (m_bHover)
            {
                bmpBack = m_bmpHover ?? m_bmpNormal;
                imgGlyph = m_imgHover ?? Image;
            }
            else
            {
                bmpBack = m_bmpNormal;
                imgGlyph = Image;
            }

            // A state without an image of its own (hover, press, checked) is marked by a frame, so
            // that a tool button drawn from one image still shows that it is on.
            bool bFrame = Enabled
                && ((m_bChecked && m_bmpChecked == null && m_imgChecked == null && m_bmpPress == null)
                || (m_bPress && m_bmpPress == null && m_imgPress == null)
                || (m_bHover && m_bmpHover == null && m_imgHover == null));
            if (bFrame)
            {
                Rectangle rcFrame = new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(m_bChecked || m_bPress ? 80 : 40, SystemColors.Highlight)))
                {
                    g.FillRectangle(brush, rcFrame);
                }
                using (Pen pen = new Pen(SystemColors.Highlight))
                {
                    g.DrawRectangle(pen, rcFrame);
                }
            }

            if (bmpBack != null)
            {
                if (m_bNineGrid)
                {
                    FSUtility.DrawNineGrid(g, ClientRectangle, bmpBack, m_NineGridBorder.Left, m_NineGridBorder.Top,
                        m_NineGridBorder.Right, m_NineGridBorder.Bottom);
                }
                else
                {
                    g.DrawImage(bmpBack, GetCentredRect(bmpBack.Size, Point.Empty));
                }
            }

            Point ptOffset = (m_bPress && m_bClickImageOffset) ? new Point(1, 1) : Point.Empty;
            if (imgGlyph != null)
            {
                g.DrawImage(imgGlyph, GetCentredRect(imgGlyph.Size, ptOffset));
            }

            if (!string.IsNullOrEmpty(Text))
            {
                Rectangle rcText = ClientRectangle;
                rcText.Offset(ptOffset);
                TextRenderer.DrawText(g, Text, Font, rcText, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
                    | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }

            if (Focused && ShowFocusCues)
            {
                Rectangle rcFocus = ClientRectangle;
                rcFocus.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, rcFocus);
            }
        }

        /// <summary>
        /// An image of size centred in the button, scaled down to fit when it is larger.
        /// </summary>
        private Rectangle GetCentredRect(Size size, Point ptOffset)
        {
            Rectangle rc;
            if (size.Width <= ClientSize.Width && size.Height <= ClientSize.Height)
            {
                rc = new Rectangle((ClientSize.Width - size.Width) / 2, (ClientSize.Height - size.Height) / 2,
                    size.Width, size.Height);
            }
            else
            {
                rc = FSUtility.ComputeFitRect(ClientRectangle, size.Width, size.Height);
            }
            rc.Offset(ptOffset);
            return rc;
        }
    }
}
