using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class FsApi
    {
        public static IntPtr CreateFsFrame(string p0, int p1, int p2, string p3) { throw new NotImplementedException(); }
        public static void DecryptFsFile(string p0) { throw new NotImplementedException(); }
        public static void EncryptFsFile(string p0) { throw new NotImplementedException(); }
        public static void fsAudioAdvSaveEx(int p0, int p1, string p2, string p3, ref byte p4, int p5, int p6) { throw new NotImplementedException(); }
        public static void fsAudioAnalysis(string p0, int p1, int p2, int p3, int p4) { throw new NotImplementedException(); }
        public static void FsFrameCancel(IntPtr p0) { throw new NotImplementedException(); }
        public static void FsFrameGetFrame(IntPtr p0, IntPtr p1, int p2) { throw new NotImplementedException(); }
        public static void FsFrameSetTime(IntPtr p0, int[] p1, int p2) { throw new NotImplementedException(); }
        public static void FsFrameWaitFrameReady(IntPtr p0) { throw new NotImplementedException(); }
        public static void fsGetAudioDevice(char[] p0) { throw new NotImplementedException(); }
        public static void fsImportVideo(string p0, string p1, string p2, int p3, int p4, int p5) { throw new NotImplementedException(); }
        public static void fsImportWave(string p0, string p1, int p2) { throw new NotImplementedException(); }
        public static void fsMergeAVFile(string p0, string p1, string p2, int p3) { throw new NotImplementedException(); }
        public static void fsSetAudioBitrate(int p0) { throw new NotImplementedException(); }
        public static void fsSetAudioSuppressionLevel(int p0) { throw new NotImplementedException(); }
        public static void GetExtendDataFromProject(string p0, string p1, string p2, string p3, string p4, string p5, string p6) { throw new NotImplementedException(); }
        public static int GetfsAudioAdvSaveExProcessedSrcTime() { throw new NotImplementedException(); }
        public static int GetfsAudioAnalysisProgress() { throw new NotImplementedException(); }
        public static void GetfsAudioAnalysisResult(ref int p0, ref int p1) { throw new NotImplementedException(); }
        public static int GetImportProgress() { throw new NotImplementedException(); }
        public static int GetImportVideoProgress() { throw new NotImplementedException(); }
        public static int GetLength(string p0) { throw new NotImplementedException(); }
        public static int GetMediaDuration(string p0) { throw new NotImplementedException(); }
        public static int GetMergeAVProgress() { throw new NotImplementedException(); }
        public static int IsSplitCursorFinish() { throw new NotImplementedException(); }
        public static int IsSupportedPath(string p0) { throw new NotImplementedException(); }
        public static void ListIndex(string p0, string p1) { throw new NotImplementedException(); }
        public static void ReleaseFsFrame(IntPtr p0) { throw new NotImplementedException(); }
        public static void SplitCursor(string p0, string p1, int p2, int p3) { throw new NotImplementedException(); }
        public static void StopfsAudioAnalysis() { throw new NotImplementedException(); }
    }
}
