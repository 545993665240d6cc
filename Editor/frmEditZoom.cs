/*
 * Draws a small map of a zoom area and passes it to the base layer window through SetBitmap. The
 * map is a 100-pixel-wide box shaped like the source, with the zoom rectangle scaled into it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Editor
{
    class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            // Double buffering paints off screen first, which avoids flicker on repaint.
            this.DoubleBuffered = true;
        }
    }

    class frmEditZoom : frmBaseLayerWnd
    {
        public const int CTRL_BASE_WIDTH = 100;
        public frmEditZoom()
        {
        }

        public void SetZoomRect(Rectangle rcZoom, Rectangle rcSource)
        {
            // The height keeps the source aspect ratio, e.g. a 1920x1080 source gives 100 x 56
            // after integer division, and the zoom rectangle is scaled by the same ratios.
            Rectangle rc = new Rectangle(0, 0, CTRL_BASE_WIDTH, CTRL_BASE_WIDTH * rcSource.Height / rcSource.Width);
            Rectangle rc_Sel = new Rectangle(rcZoom.X * rc.Width / rcSource.Width, rcZoom.Y * rc.Height / rcSource.Height, rcZoom.Width * rc.Width / rcSource.Width, rcZoom.Height * rc.Height / rcSource.Height);
            Bitmap bmp = new Bitmap(rc.Width, rc.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                Brush brBack = new SolidBrush(Color.FromArgb(178, 91, 155, 213));
                Pen penBorder = new Pen(Color.FromArgb(255, 65, 113, 156));
                Brush brZoom = new SolidBrush(Color.FromArgb(229, 255, 255, 255));
                g.FillRectangle(brBack, rc);
                // Shrinking by one pixel keeps the outline inside the bitmap, because
                // DrawRectangle covers Width+1 by Height+1 pixels.
                rc.Width -= 1; rc.Height -= 1;
                g.DrawRectangle(penBorder, rc);
                g.FillRectangle(brZoom, rc_Sel);
                rc_Sel.Width -= 1; rc_Sel.Height -= 1;
                g.DrawRectangle(penBorder, rc_Sel);
                brBack.Dispose();
                penBorder.Dispose();
                brZoom.Dispose();
            }
            SetBitmap(bmp);
        }
    }
}
