using System;
using System.Drawing;
using System.Windows.Forms;

namespace NoteEditEngine
{
    /// <summary>
    /// A drop-down palette of colours. Clicking a swatch makes it SelectedColor and closes the
    /// palette; leaving it or pressing Escape closes it with SelectedColor unchanged.
    /// </summary>
    public class PowerPointColorPickerDropDown : Form
    {
        private const int CELL = 18;
        private const int GAP = 4;
        private const int COLUMNS = 10;

        private static readonly Color[] COLORS =
        {
            Color.White, Color.Black, Color.FromArgb(238, 236, 225), Color.FromArgb(31, 73, 125), Color.FromArgb(79, 129, 189),
            Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89), Color.FromArgb(128, 100, 162), Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70),
            Color.FromArgb(192, 0, 0), Color.Red, Color.FromArgb(255, 192, 0), Color.Yellow, Color.FromArgb(146, 208, 80),
            Color.FromArgb(0, 176, 80), Color.FromArgb(0, 176, 240), Color.FromArgb(0, 112, 192), Color.FromArgb(0, 32, 96), Color.FromArgb(112, 48, 160),
            Color.FromArgb(242, 242, 242), Color.FromArgb(217, 217, 217), Color.FromArgb(191, 191, 191), Color.FromArgb(166, 166, 166), Color.FromArgb(128, 128, 128),
            Color.FromArgb(89, 89, 89), Color.FromArgb(64, 64, 64), Color.FromArgb(38, 38, 38), Color.FromArgb(13, 13, 13), Color.FromArgb(127, 127, 127),
        };

        private Color m_clrSelected = Color.Black;
        private bool m_bClosing;

        public PowerPointColorPickerDropDown()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            KeyPreview = true;
            BackColor = Color.White;
            DoubleBuffered = true;
            int nRows = (COLORS.Length + COLUMNS - 1) / COLUMNS;
            ClientSize = new Size(GAP + COLUMNS * (CELL + GAP), GAP + nRows * (CELL + GAP));
        }

        public Color SelectedColor
        {
            get { return m_clrSelected; }
            set
            {
                m_clrSelected = value;
                Invalidate();
            }
        }

        private Rectangle GetCellRect(int nIndex)
        {
            return new Rectangle(GAP + (nIndex % COLUMNS) * (CELL + GAP), GAP + (nIndex / COLUMNS) * (CELL + GAP), CELL, CELL);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < COLORS.Length; i++)
            {
                Rectangle rc = GetCellRect(i);
                using (Brush br = new SolidBrush(COLORS[i]))
                {
                    e.Graphics.FillRectangle(br, rc);
                }
                e.Graphics.DrawRectangle(Pens.Gray, rc);
                if (COLORS[i].ToArgb() == m_clrSelected.ToArgb())
                {
                    rc.Inflate(2, 2);
                    e.Graphics.DrawRectangle(Pens.OrangeRed, rc);
                }
            }
            e.Graphics.DrawRectangle(Pens.DarkGray, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < COLORS.Length; i++)
            {
                if (GetCellRect(i).Contains(e.Location))
                {
                    m_clrSelected = COLORS[i];
                    Close();
                    return;
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            m_bClosing = true;
            base.OnFormClosing(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!m_bClosing)
                Close();
        }
    }
}
