/*
 * Paints a translucent, labelled rectangle onto a caller-supplied Graphics and turns a press
 * followed by a release inside that rectangle into an OnClick event. Its size is fixed at
 * construction from DPI-scaled values, while Move sets its position, which starts at the origin.
 */
using System;
using System.Drawing;

namespace Editor
{
    public class CEditorNotWndBtn
    {
        public event EventHandler OnClick;

        private Rectangle m_rcArea;
        private string m_strText;
        private Brush m_brush;
        private Pen m_pen;
        private Font m_font;
        private StringFormat m_stFormat;
        /// <summary>
        /// Set by HandleMouseDown and cleared by every HandleMouseUp, so a click needs a press and
        /// then a release, in that order.
        /// </summary>
        private bool m_bMouseDown = false;

        public CEditorNotWndBtn(string strText)
        {
            m_strText = strText;
            m_rcArea.Width = PowerCam.Global.ScaleX_ByDpi(76);
            m_rcArea.Height = PowerCam.Global.ScaleY_ByDpi(38);

            // An alpha of 178 out of 255 lets whatever lies beneath show through the fill.
            m_brush = new SolidBrush(
                      Color.FromArgb(178, 0x5B, 0x9B, 0xD5));
            m_pen = new Pen(Color.FromArgb(65, 113, 156), 1);
            m_font = new Font("Calibri", 14);

            m_stFormat = new StringFormat();
            m_stFormat.Alignment = StringAlignment.Center;
            m_stFormat.LineAlignment = StringAlignment.Center;
        }

        public bool PtInControl(Point pt)
        {
            return m_rcArea.Contains(pt);
        }

        public void Draw(Graphics g)
        {
            g.FillRectangle(m_brush, m_rcArea);
            g.DrawRectangle(m_pen, m_rcArea);
            g.DrawString(m_strText, m_font, Brushes.White, m_rcArea, m_stFormat);
        }

        public void Move(int nX, int nY)
        {
            m_rcArea.X = nX;
            m_rcArea.Y = nY;
        }

        /// <summary>
        /// Records a press wherever it lands, because the point is not tested here.
        /// </summary>
        public bool HandleMouseDown(int nX, int nY)
        {
            m_bMouseDown = true;
            return true;        
        }

        public bool HandleMouseMove(int nX, int nY)
        {
            return true;        
        }

        public bool HandleMouseUp(int nX, int nY)
        {
            // Fires only when a press was recorded and the release point lies inside the area. For
            // example, a press followed by a release outside the rectangle raises no event, and
            // the flag is cleared either way.
            if ((m_bMouseDown) && (m_rcArea.Contains(nX, nY)) && (OnClick != null))
            {
                OnClick(this, new EventArgs());
            }
            m_bMouseDown = false;
            return true;
        }

        public int Width
        {
            get { return m_rcArea.Width; }
        }

        public int Height
        {
            get { return m_rcArea.Height; }
        }

    }
}
