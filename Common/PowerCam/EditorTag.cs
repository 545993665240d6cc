using System;
using System.Collections.Generic;
using NoteEditEngine;
using NoteEditEngine.Notes;

namespace PowerCam
{
    /// <summary>
    /// What one row (slide) of the editor's index list carries, as the Tag of its ListViewItem:
    /// the notes, quizzes and subtitles on the slide and the theme notes changed on it (the
    /// editor edits these lists in place), plus the row data that CGrid keeps for it. The row's
    /// title is the item's text, so a label edit changes it directly.
    /// </summary>
    public class EditorTag
    {
        public List<CNoteObject> listNote = new List<CNoteObject>();
        public List<QuizInfo> listQuiz = new List<QuizInfo>();
        public List<SubTitleInfo> listSubTitle = new List<SubTitleInfo>();
        public List<CNoteObject> listThemeNoteModified = new List<CNoteObject>();

        // Source span of the slide in ms; -1 for a row without recording (a web page).
        internal int m_nPos;
        internal int m_nEnd;
        // The end is computed by CGrid.Update when the row was appended without one.
        internal bool m_bEndPending;
        internal string m_strUrl = "";
        internal string m_strDate = "";
        // null: the slide follows the project's default theme.
        internal string m_strThemeID;
        internal NoteEditApi.ChromaKeyInfo[] m_arrayTeacherChromaKey = new NoteEditApi.ChromaKeyInfo[0];
        internal int m_nTeacherChromaKeyType;
        internal NoteEditApi.ChromaKeyInfo[] m_arrayFsChromaKey = new NoteEditApi.ChromaKeyInfo[0];
        internal int m_nFsChromaKeyType;
    }
}
