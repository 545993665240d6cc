using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace AxPLAYERLib_x64
{
    public class AxocxPlayer : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize
    {
        public AxHost.State OcxState;
        public void BeginInit() { }
        public void EndInit() { }
        public int CursorRedBorder;
        public int CursorYellowBG;
        public void DrawCurFsForThemeEdit(IntPtr p0) { throw new NotImplementedException(); }
        public void DrawCurSrcVideo(IntPtr p0) { throw new NotImplementedException(); }
        public void GetCurVideoSize(out int p0, out int p1) { throw new NotImplementedException(); }
        public int GetDuration() { throw new NotImplementedException(); }
        public void GetFsSrcPosition(int p0, out int p1, out int p2, out int p3, out int p4, out int p5, out int p6) { throw new NotImplementedException(); }
        public int GetPos() { throw new NotImplementedException(); }
        public void GetPreviewPosition(out int p0, out int p1, out int p2, out int p3) { throw new NotImplementedException(); }
        public void LoadCursorFile(string p0) { throw new NotImplementedException(); }
        public event EventHandler OnSeekFinish;
        public void Pause() { throw new NotImplementedException(); }
        public void Play() { throw new NotImplementedException(); }
        public int PlayState;
        public int RealCursor;
        public void ResizeTo(int p0, int p1) { throw new NotImplementedException(); }
        public void SetAudioNoiseSuppressionLevel(int p0) { throw new NotImplementedException(); }
        public void SetAutoVideoWindow(int p0) { throw new NotImplementedException(); }
        public void SetBGMFile(string p0, int p1, int p2, int p3) { throw new NotImplementedException(); }
        public void SetFile(string p0) { throw new NotImplementedException(); }
        public void SetLanguage(string p0) { throw new NotImplementedException(); }
        public void SetNoteBuffer(string p0) { throw new NotImplementedException(); }
        public void SetPlayList(string p0, int p1, ref byte p2, int p3, ref byte p4, int p5) { throw new NotImplementedException(); }
        public void SetPos(int p0) { throw new NotImplementedException(); }
        public void SetVideoWindowOffset(int p0, int p1, int p2, int p3) { throw new NotImplementedException(); }
        public void SetZoomBuffer(string p0) { throw new NotImplementedException(); }
        public int ShowMenu;
        public int Speed;
        public void Stop() { throw new NotImplementedException(); }
        public int uiMode;
    }
}
