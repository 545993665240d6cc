using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Editor
{
    public class EditorNoteEditWnd : NoteEditEngine.BaseEditWnd
    {
        public void AddImage(Bitmap p0, Rectangle p1, bool p2, bool p3) { throw new NotImplementedException(); }
        public void CopyCurNote() { throw new NotImplementedException(); }
        public static AxPLAYERLib_x64.AxocxPlayer fsPlayer;
        public PointF GetQuizPos() { throw new NotImplementedException(); }
        public NoteEditEngine.Notes.CNoteObject GetSelectedNote() { throw new NotImplementedException(); }
        public string ImgReferencePath;
        public bool IsCopyable() { throw new NotImplementedException(); }
        public bool IsEditingZoom() { throw new NotImplementedException(); }
        public bool IsMultiSel() { throw new NotImplementedException(); }
        public bool IsNoZoom() { throw new NotImplementedException(); }
        public bool IsRemoveable() { throw new NotImplementedException(); }
        public void LockInvalidate(bool p0) { throw new NotImplementedException(); }
        public Color m_clrBorder;
        public Color m_clrFill;
        public NoteEditEngine.IUndoMgr m_curUndoMgr;
        public List<NoteEditEngine.Notes.CNoteObject> m_listNote;
        public List<PowerCam.SubTitleInfo> m_listSubTitle;
        public List<NoteEditEngine.Notes.CNoteObject> m_listThemeBK;
        public List<NoteEditEngine.Notes.CNoteObject> m_listTopMost;
        public int m_nSubTitleFontSize;
        public PowerCam.SubTitleInfo.SubTitleType m_SubTitleType;
        public event EventHandler OnAddZoomDone;
        public event EventHandler<PowerCam.CheckCanEndZoomEventArgs> OnCheckCanEndZoom;
        public event EventHandler OnEditZoomDone;
        public event EventHandler OnEverCamFSChromaKeyItemClick;
        public event EventHandler OnEverCamTeacherChromaKeyItemClick;
        public event EventHandler OnModifyZoomCanceled;
        public event EventHandler OnMoveQuizPosDone;
        public event EventHandler OnNoteAdd;
        public event EventHandler OnNoteAddCancel;
        public event EventHandler OnNoteAdjustFinished;
        public event EventHandler OnNoteAdjusting;
        public event EventHandler OnNoteFsObjEdited;
        public event EventHandler OnNoteRemove;
        public event EventHandler OnNoteSelectChange;
        public event EventHandler OnNoteZOrderChanged;
        public void PasteNote() { throw new NotImplementedException(); }
        public string ReferencePath;
        public void RemoveCurNote(bool p0) { throw new NotImplementedException(); }
        public void ResetIBeamTimer() { throw new NotImplementedException(); }
        public void SelectItem(List<NoteEditEngine.Notes.CNoteObject> p0) { throw new NotImplementedException(); }
        public void SetBold(bool p0) { throw new NotImplementedException(); }
        public void SetCopyBuffList(List<NoteEditEngine.Notes.CNoteObject> p0) { throw new NotImplementedException(); }
        public void SetCurPos(int p0, int p1, int p2) { throw new NotImplementedException(); }
        public void SetEditMode(NoteEditEngine.BaseEditWndEditMode p0) { throw new NotImplementedException(); }
        public void SetEditorNoteWndEditMode(Editor.EditorNoteWndEditMode p0) { throw new NotImplementedException(); }
        public void SetFontFamily(FontFamily p0) { throw new NotImplementedException(); }
        public void SetFontShadow(bool p0) { throw new NotImplementedException(); }
        public void SetFontSize(float p0) { throw new NotImplementedException(); }
        public void SetFsSrcPosition(int p0, int p1, int p2, int p3, int p4, int p5) { throw new NotImplementedException(); }
        public void SetItalic(bool p0) { throw new NotImplementedException(); }
        public void SetQuizDirection(int p0) { throw new NotImplementedException(); }
        public void SetQuizPos(float p0, float p1) { throw new NotImplementedException(); }
        public void SetSizeInfo(int p0, int p1, int p2, int p3, int p4, int p5) { throw new NotImplementedException(); }
        public void SetSubTitleInfo(int p0, PowerCam.SubTitleInfo.SubTitleType p1, Color p2, Color p3) { throw new NotImplementedException(); }
        public void SetTextAlign(StringAlignment p0) { throw new NotImplementedException(); }
        public void SetTextColor(Color p0, bool p1) { throw new NotImplementedException(); }
        public void SetUnderline(bool p0) { throw new NotImplementedException(); }
        public Padding SlideDisplayPadding;
        public void UnSelectAll() { throw new NotImplementedException(); }
        public Rectangle ZoomRectangle;
    }
}
