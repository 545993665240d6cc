using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PowerCam
{
    public class EditorTag
    {
        public List<NoteEditEngine.Notes.CNoteObject> listNote;
        public List<PowerCam.QuizInfo> listQuiz;
        public List<PowerCam.SubTitleInfo> listSubTitle;
        public List<NoteEditEngine.Notes.CNoteObject> listThemeNoteModified;
    }
}
