using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AdvEditor;

namespace PowerCam
{
    /// <summary>
    /// The window shown while narration records. The editor has already started the recorder at
    /// m_nStartRecAudioPos; this window plays the timeline from there so the narrator can follow
    /// it, shows the recorded time and moves the editor's position with it. Stop (or Escape)
    /// closes it, and the editor then stops the recorder and places the recording.
    /// </summary>
    public class frmRecAudio : Form
    {
        private readonly AdvEditor.frmAdvEditor m_frmAdvEditor;
        private readonly Stopwatch m_swRecord = new Stopwatch();
        private Timer m_tmrTime;
        private Label m_lTime;

        public frmRecAudio(AdvEditor.frmAdvEditor frmEditor)
        {
            m_frmAdvEditor = frmEditor;

            Name = "frmRecAudio";
            Text = Lang.GetResource(Name, "$this", "Record Narration");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 96);

            Label lRecording = new Label();
            lRecording.Name = "lRecording";
            lRecording.Text = Lang.GetResource(Name, "lRecording", "Recording...");
            lRecording.ForeColor = Color.Red;
            lRecording.AutoSize = false;
            lRecording.SetBounds(12, 10, 216, 20);

            m_lTime = new Label();
            m_lTime.Name = "lTime";
            m_lTime.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            m_lTime.AutoSize = false;
            m_lTime.TextAlign = ContentAlignment.MiddleCenter;
            m_lTime.SetBounds(12, 30, 216, 28);
            m_lTime.Text = FsTime.GetTime2(0f);

            Button cmdStop = new Button();
            cmdStop.Name = "cmdStop";
            cmdStop.Text = Lang.GetResource(Name, "cmdStop", "Stop");
            cmdStop.SetBounds(82, 62, 76, 26);
            cmdStop.Click += delegate { Close(); };

            Controls.Add(lRecording);
            Controls.Add(m_lTime);
            Controls.Add(cmdStop);
            AcceptButton = cmdStop;
            CancelButton = cmdStop;

            m_tmrTime = new Timer();
            m_tmrTime.Interval = 100;
            m_tmrTime.Tick += tmrTime_Tick;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_swRecord.Start();
            m_tmrTime.Start();
            // The editor is stopped when recording starts, so this starts playback.
            m_frmAdvEditor.ExecPlay();
        }

        private void tmrTime_Tick(object sender, EventArgs e)
        {
            int nElapsed = (int)m_swRecord.ElapsedMilliseconds;
            m_lTime.Text = FsTime.GetTime2(nElapsed / 1000.0f);
            // While recording the editor leaves its position display to this window.
            m_frmAdvEditor.SetPosInfo(m_frmAdvEditor.m_nStartRecAudioPos + nElapsed);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            m_tmrTime.Stop();
            m_swRecord.Stop();
            DialogResult = DialogResult.OK;
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_tmrTime.Dispose();
            base.Dispose(disposing);
        }
    }
}
