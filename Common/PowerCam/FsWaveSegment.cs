using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// One piece of audio on a track of the advanced editor, drawn as its wave. It plays its
    /// source m_strSrcFile from m_nSrcPos to m_nSrcPosEnd at [m_nPos, m_nPosEnd) of the timeline
    /// (ms), at m_nVolPercent. m_Samples holds one peak value per 100 ms of the source, and the
    /// control spreads them over its width. CWaveTrack.Add fills the fields; the m_nPre* and
    /// m_bDrag fields are kept by the editor while the segment is dragged.
    /// </summary>
    public class FsWaveSegment : Control
    {
        private static readonly Color COLOR_BACK = Color.FromArgb(255, 255, 255);
        private static readonly Color COLOR_BACK_SELECTED = Color.FromArgb(200, 220, 255);
        private static readonly Color COLOR_WAVE = Color.FromArgb(0, 128, 0);
        private static readonly Color COLOR_WAVE_SELECTED = Color.FromArgb(0, 64, 160);
        private static readonly Color COLOR_BORDER = Color.FromArgb(128, 128, 128);

        public int m_nSegIndex;
        public int m_nSlideIndex;
        public int m_nTrackIndex;
        public int m_nPos;
        public int m_nPosEnd;
        public int m_nSrcPos;
        public int m_nSrcPosEnd;
        public int m_nVolPercent = 100;
        public short[] m_Samples = new short[0];
        public string m_strSrcFile = "";

        public bool m_bDrag;
        public int m_nPreX;
        public int m_nPrePos;
        public int m_nPreLeft;

        private bool m_bSelected;
        private Bitmap m_bmpWave;

        public FsWaveSegment()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Start on the timeline, in ms (the same as m_nPos).
        /// </summary>
        public int pos
        {
            get { return m_nPos; }
        }

        /// <summary>
        /// End on the timeline, in ms (the same as m_nPosEnd).
        /// </summary>
        public int posEnd
        {
            get { return m_nPosEnd; }
        }

        /// <summary>
        /// Length on the timeline, in ms.
        /// </summary>
        public int Duration
        {
            get { return m_nPosEnd - m_nPos; }
        }

        public bool Selected
        {
            get { return m_bSelected; }
            set
            {
                if (m_bSelected == value)
                    return;
                m_bSelected = value;
                DrawWave();
            }
        }

        /// <summary>
        /// Moves the segment to start at nPos, keeping its length.
        /// </summary>
        public void SetPosBoth(int nPos)
        {
            int nDuration = Duration;
            m_nPos = nPos;
            m_nPosEnd = nPos + nDuration;
        }

        /// <summary>
        /// Redraws the wave for the current size, selection and volume. Each column shows the
        /// highest peak among the samples it covers, scaled by the volume and clipped to the
        /// height.
        /// </summary>
        public void DrawWave()
        {
            int nWidth = Math.Max(1, Width);
            int nHeight = Math.Max(1, Height);
            if (m_bmpWave == null || m_bmpWave.Width != nWidth || m_bmpWave.Height != nHeight)
            {
                if (m_bmpWave != null)
                    m_bmpWave.Dispose();
                m_bmpWave = new Bitmap(nWidth, nHeight);
            }

            using (Graphics g = Graphics.FromImage(m_bmpWave))
            using (Pen penWave = new Pen(m_bSelected ? COLOR_WAVE_SELECTED : COLOR_WAVE))
            using (Pen penBorder = new Pen(COLOR_BORDER))
            {
                g.Clear(m_bSelected ? COLOR_BACK_SELECTED : COLOR_BACK);

                int nMid = nHeight / 2;
                int nSampleNum = m_Samples == null ? 0 : m_Samples.Length;
                if (nSampleNum > 0)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        int nFrom = (int)((long)x * nSampleNum / nWidth);
                        int nTo = Math.Max(nFrom + 1, (int)((long)(x + 1) * nSampleNum / nWidth));
                        int nPeak = 0;
                        for (int i = nFrom; i < nTo && i < nSampleNum; ++i)
                            nPeak = Math.Max(nPeak, Math.Abs((int)m_Samples[i]));

                        long nScaled = (long)nPeak * m_nVolPercent / 100;
                        int nHalf = (int)Math.Min(nMid, nScaled * nMid / short.MaxValue);
                        if (nHalf > 0)
                            g.DrawLine(penWave, x, nMid - nHalf, x, nMid + nHalf);
                    }
                }
                g.DrawLine(penWave, 0, nMid, nWidth - 1, nMid);
                g.DrawRectangle(penBorder, 0, 0, nWidth - 1, nHeight - 1);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_bmpWave == null || m_bmpWave.Width != Math.Max(1, Width) || m_bmpWave.Height != Math.Max(1, Height))
                DrawWave();
            e.Graphics.DrawImage(m_bmpWave, 0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_bmpWave != null)
            {
                m_bmpWave.Dispose();
                m_bmpWave = null;
            }
            base.Dispose(disposing);
        }
    }
}
