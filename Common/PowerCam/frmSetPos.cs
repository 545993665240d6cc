using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// A small tool window to go to a time within the current slide. The caller sets Timespan
    /// (the current time) and MaxTimespan (the slide length), both in ms, in either order, and
    /// shows it; each Go raises TimespanChanged with the chosen time in ms. The window stays open
    /// until the user or the caller closes it.
    /// </summary>
    public class frmSetPos : Form
    {
        private NumericUpDown m_nudSeconds;
        private Label m_lMax;
        private int m_nTimespan;
        private int m_nMaxTimespan;

        public event EventHandler<PowerCam.SetPosEventArgs> TimespanChanged;

        public frmSetPos()
        {
            Name = "frmSetPos";
            Text = Lang.GetResource(Name, "$this", "Go to time");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 76);

            Label lTime = new Label();
            lTime.Name = "lTime";
            lTime.Text = Lang.GetResource(Name, "lTime", "Time (s):");
            lTime.AutoSize = false;
            lTime.SetBounds(12, 14, 70, 20);

            m_nudSeconds = new NumericUpDown();
            m_nudSeconds.Name = "nudSeconds";
            m_nudSeconds.DecimalPlaces = 1;
            m_nudSeconds.Increment = 0.1m;
            m_nudSeconds.Minimum = 0;
            m_nudSeconds.SetBounds(86, 12, 90, 22);

            m_lMax = new Label();
            m_lMax.Name = "lMax";
            m_lMax.AutoSize = false;
            m_lMax.SetBounds(182, 14, 110, 20);

            Button cmdGo = new Button();
            cmdGo.Name = "cmdGo";
            cmdGo.Text = Lang.GetResource(Name, "cmdGo", "Go");
            cmdGo.SetBounds(136, 42, 76, 26);
            cmdGo.Click += cmdGo_Click;

            Button cmdClose = new Button();
            cmdClose.Name = "cmdClose";
            cmdClose.Text = Lang.GetResource(Name, "cmdClose", "Close");
            cmdClose.SetBounds(216, 42, 76, 26);
            cmdClose.Click += delegate { Close(); };

            Controls.Add(lTime);
            Controls.Add(m_nudSeconds);
            Controls.Add(m_lMax);
            Controls.Add(cmdGo);
            Controls.Add(cmdClose);
            AcceptButton = cmdGo;
            CancelButton = cmdClose;
            UpdateTimeControls();
        }

        /// <summary>
        /// The time shown, in ms from the slide start.
        /// </summary>
        public int Timespan
        {
            get { return m_nTimespan; }
            set
            {
                m_nTimespan = Math.Max(0, value);
                UpdateTimeControls();
            }
        }

        /// <summary>
        /// The latest time that can be chosen, in ms.
        /// </summary>
        public int MaxTimespan
        {
            get { return m_nMaxTimespan; }
            set
            {
                m_nMaxTimespan = Math.Max(0, value);
                UpdateTimeControls();
            }
        }

        private void UpdateTimeControls()
        {
            // Until MaxTimespan is given the current time is its own limit.
            int nMax = Math.Max(m_nMaxTimespan, m_nTimespan);
            m_nudSeconds.Maximum = nMax / 1000m;
            m_nudSeconds.Value = Math.Min(m_nTimespan, nMax) / 1000m;
            m_lMax.Text = "/ " + (m_nMaxTimespan / 1000m).ToString("0.0");
        }

        private void cmdGo_Click(object sender, EventArgs e)
        {
            // Under Mono, Value does not always hold the text still being typed: it is taken in
            // first, within the box's limits. The limit is the slide length.
            decimal dTyped;
            if (decimal.TryParse(m_nudSeconds.Text, out dTyped))
                m_nudSeconds.Value = Math.Max(m_nudSeconds.Minimum, Math.Min(m_nudSeconds.Maximum, dTyped));
            int nMs = (int)Math.Round(m_nudSeconds.Value * 1000m);
            m_nTimespan = Math.Min(nMs, m_nMaxTimespan);

            if (TimespanChanged != null)
                TimespanChanged(this, new SetPosEventArgs(m_nTimespan));
        }
    }
}
