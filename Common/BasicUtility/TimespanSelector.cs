using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BasicUtility
{
    /// <summary>
    /// Edits a time span in milliseconds, shown as h:mm:ss.f (or as seconds, s.f, after
    /// SetSecondsForm), with up/down arrows that step by ChangeUnit tenths of a second. The value
    /// always stays within Minimum..Maximum: setting either bound moves a value outside it onto
    /// the bound. ValueChange is raised whenever the value changes, whether by the user, by
    /// TimespanInMs or by a bound.
    /// </summary>
    public class TimespanSelector : UserControl
    {
        private const int MS_PER_UNIT = 100;
        private const int ARROW_WIDTH = 14;

        private TextBox m_txtTime;
        private ArrowButton m_btnUp;
        private ArrowButton m_btnDown;
        private int m_nTimespanInMs = 0;
        private int m_nMinimum = 0;
        private int m_nMaximum = 359999900;
        private int m_nChangeUnit = 1;
        private bool m_bSecondsForm = false;

        public event EventHandler ValueChange;

        public TimespanSelector()
        {
            m_txtTime = new TextBox();
            m_txtTime.Dock = DockStyle.Fill;
            m_txtTime.KeyDown += new KeyEventHandler(txtTime_KeyDown);
            m_txtTime.Leave += new EventHandler(txtTime_Leave);

            Panel panelArrows = new Panel();
            panelArrows.Dock = DockStyle.Right;
            panelArrows.Width = ARROW_WIDTH;
            m_btnUp = new ArrowButton(ScrollButton.Up);
            m_btnDown = new ArrowButton(ScrollButton.Down);
            m_btnUp.Click += new EventHandler(btnUp_Click);
            m_btnDown.Click += new EventHandler(btnDown_Click);
            panelArrows.Controls.Add(m_btnUp);
            panelArrows.Controls.Add(m_btnDown);
            panelArrows.Resize += new EventHandler(panelArrows_Resize);

            Controls.Add(m_txtTime);
            Controls.Add(panelArrows);
            UpdateText();
        }

        /// <summary>
        /// The span in milliseconds, kept within Minimum..Maximum.
        /// </summary>
        public int TimespanInMs
        {
            get { return m_nTimespanInMs; }
            set { SetValue(value); }
        }

        public int Minimum
        {
            get { return m_nMinimum; }
            set
            {
                m_nMinimum = value;
                SetValue(m_nTimespanInMs);
            }
        }

        public int Maximum
        {
            get { return m_nMaximum; }
            set
            {
                m_nMaximum = value;
                SetValue(m_nTimespanInMs);
            }
        }

        /// <summary>
        /// The step of the arrows (and the Up/Down keys) in tenths of a second.
        /// </summary>
        public int ChangeUnit
        {
            get { return m_nChangeUnit; }
            set { m_nChangeUnit = Math.Max(1, value); }
        }

        /// <summary>
        /// Shows and reads the span as seconds (e.g. 2.5) instead of h:mm:ss.f.
        /// </summary>
        public void SetSecondsForm()
        {
            m_bSecondsForm = true;
            UpdateText();
        }

        /// <summary>
        /// Shows dashes instead of a time while there is nothing to edit; the next value shown
        /// replaces them.
        /// </summary>
        public void SetDisableText()
        {
            m_txtTime.Text = m_bSecondsForm ? "--.-" : "-:--:--.-";
            m_txtTime.Modified = false;
        }

        private void SetValue(int nValue)
        {
            if (nValue > m_nMaximum)
            {
                nValue = m_nMaximum;
            }
            if (nValue < m_nMinimum)
            {
                nValue = m_nMinimum;
            }
            bool bChanged = (nValue != m_nTimespanInMs);
            m_nTimespanInMs = nValue;
            UpdateText();
            if (bChanged && ValueChange != null)
            {
                ValueChange(this, EventArgs.Empty);
            }
        }

        private void UpdateText()
        {
            m_txtTime.Text = FormatTime(m_nTimespanInMs);
            m_txtTime.Modified = false;
        }

        /// <summary>
        /// The text of nMs to the tenth of a second (rounded down): 83456 is "0:01:23.4", or
        /// "83.4" in seconds form.
        /// </summary>
        private string FormatTime(int nMs)
        {
            string strSign = nMs < 0 ? "-" : "";
            long nTenths = Math.Abs((long)nMs) / MS_PER_UNIT;
            if (m_bSecondsForm)
            {
                return strSign + (nTenths / 10).ToString() + "." + (nTenths % 10).ToString();
            }
            long nSeconds = nTenths / 10;
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2:00}:{3:00}.{4}",
                strSign, nSeconds / 3600, nSeconds / 60 % 60, nSeconds % 60, nTenths % 10);
        }

        /// <summary>
        /// Reads "h:mm:ss.f", "m:ss.f" or "s.f" (any form) into milliseconds; false when the text
        /// is not a time.
        /// </summary>
        private static bool TryParseTime(string strText, out int nMs)
        {
            nMs = 0;
            string[] parts = strText.Trim().Split(':');
            if (parts.Length > 3)
            {
                return false;
            }
            double dSeconds;
            if (!double.TryParse(parts[parts.Length - 1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dSeconds))
            {
                return false;
            }
            int nFactor = 60;
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                int n;
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out n))
                {
                    return false;
                }
                dSeconds += (double)n * nFactor;
                nFactor *= 60;
            }
            double dMs = Math.Round(dSeconds * 1000);
            if (dMs > int.MaxValue)
            {
                return false;
            }
            nMs = (int)dMs;
            return true;
        }

        /// <summary>
        /// Takes the text the user typed as the new value; text that is not a time is replaced by
        /// the current value. Text set by the control itself is left alone.
        /// </summary>
        private void CommitText()
        {
            if (!m_txtTime.Modified)
            {
                return;
            }
            m_txtTime.Modified = false;
            int nMs;
            if (TryParseTime(m_txtTime.Text, out nMs))
            {
                SetValue(nMs);
            }
            else
            {
                UpdateText();
            }
        }

        private void Step(int nDirection)
        {
            CommitText();
            long nValue = (long)m_nTimespanInMs + (long)nDirection * m_nChangeUnit * MS_PER_UNIT;
            SetValue((int)Math.Max(int.MinValue, Math.Min(int.MaxValue, nValue)));
        }

        private void txtTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CommitText();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                Step(e.KeyCode == Keys.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        private void txtTime_Leave(object sender, EventArgs e)
        {
            CommitText();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            Step(1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            Step(-1);
        }

        private void panelArrows_Resize(object sender, EventArgs e)
        {
            Control panel = (Control)sender;
            int nHalf = panel.ClientSize.Height / 2;
            m_btnUp.SetBounds(0, 0, panel.ClientSize.Width, nHalf);
            m_btnDown.SetBounds(0, nHalf, panel.ClientSize.Width, panel.ClientSize.Height - nHalf);
        }

        /// <summary>
        /// One arrow of the selector, drawn as a scroll button.
        /// </summary>
        private class ArrowButton : Button
        {
            private ScrollButton m_Direction;
            private bool m_bPress;

            public ArrowButton(ScrollButton direction)
            {
                m_Direction = direction;
                TabStop = false;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.Selectable, false);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                m_bPress = true;
                Invalidate();
                base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                m_bPress = false;
                Invalidate();
                base.OnMouseUp(e);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                ButtonState state = !Enabled ? ButtonState.Inactive : (m_bPress ? ButtonState.Pushed : ButtonState.Normal);
                ControlPaint.DrawScrollButton(e.Graphics, ClientRectangle, m_Direction, state);
            }
        }
    }
}
