/*
 * Checks two dialogs by driving them as a user would. frmSetPos raises TimespanChanged with the
 * seek time entered in seconds, converted to milliseconds and capped at the slide length.
 * FrmPicPick turns a mouse drag into a rectangle that is normalized, clipped to the image and,
 * when asked, limited to a maximum size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PowerCam;
using Xunit;

public class DialogTests
{
    [Fact]
    public void SetPosRaisesTheChosenTimeWithinTheSlide()
    {
        using (frmSetPos frm = new frmSetPos())
        {
            // frmAdvEditor sets the time before the length.
            frm.Timespan = 1500;
            frm.MaxTimespan = 5000;
            int nSeekPos = -1;
            frm.TimespanChanged += (s, e) => nSeekPos = e.SeekPos;
            frm.Show();
            Application.DoEvents();

            NumericUpDown nudSeconds = (NumericUpDown)frm.Controls.Find("nudSeconds", true)[0];
            Button cmdGo = (Button)frm.Controls.Find("cmdGo", true)[0];
            // The 1500 ms set before showing appears as 1.5 s, and 3.2 s comes back as 3200 ms.
            Assert.Equal(1.5m, nudSeconds.Value);
            nudSeconds.Value = 3.2m;
            cmdGo.PerformClick();
            Assert.Equal(3200, nSeekPos);

            // A time past the slide end cannot be typed in.
            nudSeconds.Text = "9";
            // The 9 s typed in exceeds the 5000 ms maximum, so 5000 is raised.
            cmdGo.PerformClick();
            Assert.Equal(5000, nSeekPos);
        }
    }

    private class PicPick : FrmPicPick
    {
        public PicPick(Bitmap bmp, int nMaxWidth, int nMaxHeight, bool bLimitSize) : base(bmp, nMaxWidth, nMaxHeight, bLimitSize) { }

        /// <summary>
        /// Replays down, move and up through the protected handlers, so the dialog sees one
        /// complete left-button drag.
        /// </summary>
        public void Drag(int x0, int y0, int x1, int y1)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x0, y0, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x1, y1, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
        }
    }

    [Fact]
    public void PicPickGivesTheDraggedRectangleWithinTheCanvasSize()
    {
        using (Bitmap bmp = new Bitmap(400, 300))
        using (PicPick free = new PicPick(bmp, 120, 100, false))
        using (PicPick limited = new PicPick(bmp, 120, 100, true))
        {
            // Dragged up and to the left, and past the image edge.
            free.Drag(300, 200, 100, -20);
            // The drag is normalized to its top-left corner and clipped at y = 0, giving (100, 0)
            // to (300, 200).
            Assert.Equal(new Rectangle(100, 0, 200, 200), free.GetResultRect());
            // Releasing the mouse also sets DialogResult to OK.
            Assert.Equal(DialogResult.OK, free.DialogResult);

            limited.Drag(300, 200, 100, 50);
            // With the size limit, the 200 by 150 drag shrinks to 120 by 100, anchored at the
            // start corner (300, 200). It therefore begins at (300 - 120, 200 - 100) = (180, 100).
            Assert.Equal(new Rectangle(180, 100, 120, 100), limited.GetResultRect());
        }
    }
}
