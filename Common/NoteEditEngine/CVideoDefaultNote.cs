using System.Collections.Generic;
using NoteEditEngine.Notes;

namespace NoteEditEngine
{
    /// <summary>
    /// The look that new notes start with: one sample note per kind (saved in the project as
    /// CNoteObjectDefault).
    /// </summary>
    public class CVideoDefaultNote
    {
        public List<CNoteObject> m_listDefaultNote = new List<CNoteObject>();

        /// <summary>
        /// The note's look becomes the default of its kind.
        /// </summary>
        public void SetDefaultValue(CNoteObject note)
        {
            m_listDefaultNote.RemoveAll(delegate(CNoteObject n) { return n.m_type == note.m_type; });
            CNoteObject sample = note.Duplicate();
            sample.m_bSelected = false;
            m_listDefaultNote.Add(sample);
        }

        /// <summary>
        /// Gives a new note the default look of its kind, if there is one.
        /// </summary>
        internal void ApplyDefault(CNoteObject note)
        {
            CNoteObject sample = m_listDefaultNote.Find(delegate(CNoteObject n) { return n.m_type == note.m_type; });
            if (sample is CNoteShape && note is CNoteShape)
                ((CNoteShape)note).CopyStyleFrom((CNoteShape)sample);
            else if (sample is CNoteMultiPos && note is CNoteMultiPos)
                ((CNoteMultiPos)note).CopyStyleFrom((CNoteMultiPos)sample);
        }
    }
}
