using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class CGrid
    {
        public void ActionReset() { throw new NotImplementedException(); }
        public void AdjustZoomPosForSplit() { throw new NotImplementedException(); }
        public void Append(string p0, string p1, string p2, string p3, string p4) { throw new NotImplementedException(); }
        public bool CanRedo() { throw new NotImplementedException(); }
        public bool CanUndo() { throw new NotImplementedException(); }
        public void CheckInNote(int p0, int p1) { throw new NotImplementedException(); }
        public void CheckInQuiz(int p0, int p1) { throw new NotImplementedException(); }
        public void CheckInSubTitle(int p0, int p1) { throw new NotImplementedException(); }
        public void CheckInThemeNoteModified(int p0, int p1) { throw new NotImplementedException(); }
        public void CheckInTitle(int p0) { throw new NotImplementedException(); }
        public void CheckInZoom(int p0) { throw new NotImplementedException(); }
        public void Delete(int p0) { throw new NotImplementedException(); }
        public int FixTimeToVaild_Next(int p0, int p1) { throw new NotImplementedException(); }
        public int FsPosToSlidePos(int p0, int p1) { throw new NotImplementedException(); }
        public int FsPosToSrcPos(int p0, bool p1) { throw new NotImplementedException(); }
        public void GenerateSegInfo(int p0, List<bool> p1, List<int> p2) { throw new NotImplementedException(); }
        public string GetDate(int p0) { throw new NotImplementedException(); }
        public string GetEnd(int p0) { throw new NotImplementedException(); }
        public NoteEditEngine.NoteEditApi.ChromaKeyInfo[] GetFsChromaKey(int p0, ref int p1) { throw new NotImplementedException(); }
        public int GetIndexByFsPos(int p0) { throw new NotImplementedException(); }
        public int GetIndexBySrcPos(int p0, ref bool p1) { throw new NotImplementedException(); }
        public int GetIndexBySrcPos(int p0) { throw new NotImplementedException(); }
        public string GetLen(int p0) { throw new NotImplementedException(); }
        public int GetNextFs(int p0) { throw new NotImplementedException(); }
        public List<NoteEditEngine.Notes.CNoteObject> GetNote(int p0) { throw new NotImplementedException(); }
        public string GetPos(int p0) { throw new NotImplementedException(); }
        public int GetPrevFs(int p0) { throw new NotImplementedException(); }
        public List<PowerCam.QuizInfo> GetQuiz(int p0) { throw new NotImplementedException(); }
        public int GetRemoveSegLen(int p0) { throw new NotImplementedException(); }
        public List<PowerCam.SubTitleInfo> GetSubTitle(int p0) { throw new NotImplementedException(); }
        public NoteEditEngine.NoteEditApi.ChromaKeyInfo[] GetTeacherChromaKey(int p0, ref int p1) { throw new NotImplementedException(); }
        public string GetThemeID(int p0) { throw new NotImplementedException(); }
        public List<NoteEditEngine.Notes.CNoteObject> GetThemeNoteModified(int p0) { throw new NotImplementedException(); }
        public string GetTitle(int p0) { throw new NotImplementedException(); }
        public int GetTotalDuration() { throw new NotImplementedException(); }
        public string GetUrl(int p0) { throw new NotImplementedException(); }
        public void Import(int p0, string p1, string p2, string p3, string p4, string p5, List<NoteEditEngine.Notes.CNoteObject> p6, List<PowerCam.QuizInfo> p7, List<PowerCam.SubTitleInfo> p8, object p9, object p10) { throw new NotImplementedException(); }
        public void Insert(int p0, string p1, string p2, string p3, string p4, string p5, List<NoteEditEngine.Notes.CNoteObject> p6, List<PowerCam.QuizInfo> p7, List<PowerCam.SubTitleInfo> p8, string p9, List<NoteEditEngine.Notes.CNoteObject> p10, bool p11) { throw new NotImplementedException(); }
        public PowerCam.FspIndex item(int p0) { throw new NotImplementedException(); }
        public PowerCam.CustomListView m_ListView;
        public List<PowerCam.ZoomPosInfo> m_listZoomPosInfo;
        public int m_nCurrIndex;
        public int m_nDuration;
        public int m_nFsPos;
        public PowerCam.CRemoveSegList m_RemoveSegment;
        public void Move(int p0, int p1) { throw new NotImplementedException(); }
        public void MoveDown(int p0) { throw new NotImplementedException(); }
        public void MoveUp(int p0) { throw new NotImplementedException(); }
        public byte[] PrepareFrameSegmentInfo() { throw new NotImplementedException(); }
        public void Redo() { throw new NotImplementedException(); }
        public bool Redraw;
        public void Remove(int p0, string p1) { throw new NotImplementedException(); }
        public void RemoveSeg(int p0, int p1) { throw new NotImplementedException(); }
        public int Rows() { throw new NotImplementedException(); }
        public bool Selected(int p0) { throw new NotImplementedException(); }
        public int SelectedRow;
        public void SetFocus() { throw new NotImplementedException(); }
        public void SetFsChromaKey(int p0, NoteEditEngine.NoteEditApi.ChromaKeyInfo[] p1, int p2, bool p3) { throw new NotImplementedException(); }
        public void SetGroup() { throw new NotImplementedException(); }
        public void SetNote(int p0, List<NoteEditEngine.Notes.CNoteObject> p1) { throw new NotImplementedException(); }
        public void SetQuiz(int p0, List<PowerCam.QuizInfo> p1) { throw new NotImplementedException(); }
        public void SetSubTitle(int p0, List<PowerCam.SubTitleInfo> p1) { throw new NotImplementedException(); }
        public void SetTeacherChromaKey(int p0, NoteEditEngine.NoteEditApi.ChromaKeyInfo[] p1, int p2, bool p3) { throw new NotImplementedException(); }
        public void SetThemeID(int p0, string p1, bool p2) { throw new NotImplementedException(); }
        public void SetThemeNoteModified(int p0, List<NoteEditEngine.Notes.CNoteObject> p1) { throw new NotImplementedException(); }
        public void SetTitle(int p0, string p1, bool p2) { throw new NotImplementedException(); }
        public int SliderPosToFsPos(int p0, int p1) { throw new NotImplementedException(); }
        public int SrcPosToFsPos(int p0, bool p1) { throw new NotImplementedException(); }
        public void Undo() { throw new NotImplementedException(); }
        public void Update() { throw new NotImplementedException(); }
        public void UpdatePos() { throw new NotImplementedException(); }
        public void UpdateTotalSegInfo() { throw new NotImplementedException(); }
    }
}
