/*
 * Orders list view rows by the start time of the note object stored in each row's Tag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using NoteEditEngine.Notes;

namespace Editor
{
    class CNoteListviewSorter : IComparer
    {
        public int Compare(Object x, Object y)
        {           
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            CNoteObject noteX = (CNoteObject)itemX.Tag;
            CNoteObject noteY = (CNoteObject)itemY.Tag;
            // Ascending order: an earlier start time sorts first, and equal start times compare as
            // zero.
            return noteX.m_nStartTime.CompareTo(noteY.m_nStartTime);
        }
    }
}
