using System;
using System.Windows.Forms;
using NoteEditEngine.Notes;

namespace NoteEditEngine
{
    /// <summary>
    /// Edits the text of one shape note in place: a caret, and a selection that is either
    /// nothing or the whole text. The canvas starts and ends the editing and passes typed
    /// characters; the host form passes command keys through HandleKeyDown first.
    /// </summary>
    public class TextEditor
    {
        private CNoteShape m_note;
        private int m_nCaret;
        private bool m_bAllSelected;

        public bool IsEditing()
        {
            return m_note != null;
        }

        internal CNoteShape Note
        {
            get { return m_note; }
        }

        internal int Caret
        {
            get { return m_nCaret; }
        }

        internal bool AllSelected
        {
            get { return m_bAllSelected; }
        }

        /// <summary>
        /// Starts with the whole text selected, so typing replaces it.
        /// </summary>
        internal void BeginEdit(CNoteShape note)
        {
            m_note = note;
            m_nCaret = Text.Length;
            m_bAllSelected = Text.Length > 0;
        }

        internal void EndEdit()
        {
            m_note = null;
            m_bAllSelected = false;
        }

        private string Text
        {
            get { return m_note.m_ntNoteText.m_strText ?? ""; }
            set { m_note.m_ntNoteText.m_strText = value; }
        }

        /// <summary>
        /// Puts text at the caret, in place of the selection.
        /// </summary>
        internal void InsertText(string str)
        {
            if (m_bAllSelected)
                DeleteSelection();
            Text = Text.Insert(m_nCaret, str);
            m_nCaret += str.Length;
        }

        private void DeleteSelection()
        {
            Text = "";
            m_nCaret = 0;
            m_bAllSelected = false;
        }

        /// <summary>
        /// Handles the editing and caret keys; answers false for keys it leaves alone (typed
        /// characters arrive as key presses on the canvas).
        /// </summary>
        public bool HandleKeyDown(Keys keyData)
        {
            if (!IsEditing())
                return false;
            string str = Text;
            switch (keyData)
            {
                case Keys.Left:
                    m_nCaret = Math.Max(0, m_nCaret - 1);
                    break;
                case Keys.Right:
                    m_nCaret = Math.Min(str.Length, m_nCaret + 1);
                    break;
                case Keys.Home:
                    m_nCaret = m_nCaret == 0 ? 0 : str.LastIndexOf('\n', m_nCaret - 1) + 1;
                    break;
                case Keys.End:
                    {
                        int nLineEnd = str.IndexOf('\n', m_nCaret);
                        m_nCaret = nLineEnd < 0 ? str.Length : nLineEnd;
                        break;
                    }
                case Keys.Back:
                    if (m_bAllSelected)
                        DeleteSelection();
                    else if (m_nCaret > 0)
                    {
                        Text = str.Remove(m_nCaret - 1, 1);
                        m_nCaret--;
                    }
                    break;
                case Keys.Delete:
                    if (m_bAllSelected)
                        DeleteSelection();
                    else if (m_nCaret < str.Length)
                        Text = str.Remove(m_nCaret, 1);
                    break;
                case Keys.Enter:
                    InsertText("\n");
                    break;
                case Keys.A | Keys.Control:
                    m_bAllSelected = str.Length > 0;
                    m_nCaret = str.Length;
                    return true;
                case Keys.C | Keys.Control:
                    if (m_bAllSelected)
                        Clipboard.SetText(str);
                    return true;
                case Keys.X | Keys.Control:
                    if (m_bAllSelected)
                    {
                        Clipboard.SetText(str);
                        DeleteSelection();
                    }
                    return true;
                case Keys.V | Keys.Control:
                    if (Clipboard.ContainsText())
                        InsertText(Clipboard.GetText().Replace("\r\n", "\n"));
                    return true;
                default:
                    return false;
            }
            if (keyData != Keys.Back && keyData != Keys.Delete)
                m_bAllSelected = false;
            return true;
        }
    }
}
