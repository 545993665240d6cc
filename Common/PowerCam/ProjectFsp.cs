using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class ProjectFsp
    {
        public void AddFile(string p0, int p1, int p2, int p3, string p4, int p5, int p6, string p7) { throw new NotImplementedException(); }
        public void AddIndex(string p0, string p1, string p2, string p3, string p4, string p5, bool p6, int p7) { throw new NotImplementedException(); }
        public void AdjustPosForSplit(List<PowerCam.FS_FrameSegment> p0) { throw new NotImplementedException(); }
        public string CursorClickRedBorder;
        public string CursorYellowBG;
        public int Duration;
        public List<PowerCam.ProjectFileInfo> FileList;
        public int FindNextResChangeIndexPos(int p0) { throw new NotImplementedException(); }
        public bool fsVideoExists() { throw new NotImplementedException(); }
        public int GetAudioBitrate() { throw new NotImplementedException(); }
        public void GetFileHeaderDim(ref int p0, ref int p1) { throw new NotImplementedException(); }
        public bool GetFreeTag() { throw new NotImplementedException(); }
        public void GetKeyframeDim(int p0, ref int p1, ref int p2) { throw new NotImplementedException(); }
        public int GetMediaSrcPos(int p0, bool p1) { throw new NotImplementedException(); }
        public List<PowerCam.FspIndex> IndexList;
        public string IndexType;
        public bool Load(string p0, bool p1, string p2) { throw new NotImplementedException(); }
        public string PhotoFile;
        public string RealCursor;
        public void RemoveIndex(int p0) { throw new NotImplementedException(); }
        public void Save() { throw new NotImplementedException(); }
        public bool Save(string p0) { throw new NotImplementedException(); }
        public void SetFreeTag() { throw new NotImplementedException(); }
        public string SoundBitrate;
        public string SoundFile;
        public string SoundRepeat;
        public string SoundVolume;
        public string Template;
        public void UpdateMaxScreenSize() { throw new NotImplementedException(); }
        public XmlDocument XmlDoc;
        public List<PowerCam.ZoomPosInfo> ZoomList;
    }
}
