using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Shows a captured screen image over the whole screen and lets the user drag a rectangle on
    /// it. Releasing the left button closes with OK; Escape or the right button cancels.
    /// GetResultRect gives the rectangle in image pixels. With bLimitSize the rectangle is at most
    /// nMaxWidth x nMaxHeight (the slide canvas), measured from where the drag began.
    /// </summary>
    public class FrmPicPick : Form
    {
        private readonly Bitmap m_bmpImage;
        private readonly int m_nMaxWidth;
        private readonly int m_nMaxHeight;
        private readonly bool m_bLimitSize;
        private bool m_bDragging;
        private Point m_ptStart;
        private Rectangle m_rcResult = Rectangle.Empty;

        public FrmPicPick(Bitmap bmpImage, int nMaxWidth, int nMaxHeight, bool bLimitSize)
        {
            m_bmpImage = bmpImage;
            m_nMaxWidth = nMaxWidth;
            m_nMaxHeight = nMaxHeight;
            m_bLimitSize = bLimitSize;

            Name = "FrmPicPick";
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Bounds = new Rectangle(0, 0, bmpImage.Width, bmpImage.Height);
            TopMost = true;
            KeyPreview = true;
            Cursor = Cursors.Cross;
            DoubleBuffered = true;
        }

        /// <summary>
        /// The picked rectangle in image pixels; empty until a rectangle has been dragged.
        /// </summary>
        public Rectangle GetResultRect()
        {
            return m_rcResult;
        }

        /// <summary>
        /// The rectangle from the drag start to pt, inside the image and, with bLimitSize, no
        /// larger than the canvas.
        /// </summary>
        private Rectangle GetDragRect(Point pt)
        {
            int nX = Math.Max(0, Math.Min(m_bmpImage.Width, pt.X));
            int nY = Math.Max(0, Math.Min(m_bmpImage.Height, pt.Y));
            int nWidth = Math.Abs(nX - m_ptStart.X);
            int nHeight = Math.Abs(nY - m_ptStart.Y);
            if (m_bLimitSize)
            {
                nWidth = Math.Min(nWidth, m_nMaxWidth);
                nHeight = Math.Min(nHeight, m_nMaxHeight);
            }
            int nLeft = nX < m_ptStart.X ? m_ptStart.X - nWidth : m_ptStart.X;
            int nTop = nY < m_ptStart.Y ? m_ptStart.Y - nHeight : m_ptStart.Y;
            return new Rectangle(nLeft, nTop, nWidth, nHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(m_bmpImage, 0, 0, m_bmpImage.Width, m_bmpImage.Height);
            if (m_rcResult.Width > 0 && m_rcResult.Height > 0)
            {
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    pen.DashStyle = DashStyle.Dash;
                    e.Graphics.DrawRectangle(pen, m_rcResult);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // OnPaint covers the whole form with the image.
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;

            m_bDragging = true;
            m_ptStart = new Point(Math.Max(0, Math.Min(m_bmpImage.Width, e.X)), Math.Max(0, Math.Min(m_bmpImage.Height, e.Y)));
            m_rcResult = new Rectangle(m_ptStart, Size.Empty);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_bDragging)
                return;

            m_rcResult = GetDragRect(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The right button cancels on its release: closed on the press, the picker would not
            // see the release, and Mono would go on reporting the button as held.
            if (e.Button == MouseButtons.Right)
            {
                m_rcResult = Rectangle.Empty;
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
            if (!m_bDragging || e.Button != MouseButtons.Left)
                return;

            m_bDragging = false;
            m_rcResult = GetDragRect(e.Location);
            // A click without a drag picks nothing; the user may drag again.
            if (m_rcResult.Width <= 0 || m_rcResult.Height <= 0)
            {
                m_rcResult = Rectangle.Empty;
                Invalidate();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                m_rcResult = Rectangle.Empty;
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
    }
}
