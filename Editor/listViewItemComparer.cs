/*
 * Orders ListView items by their current Index in ascending order, for example Index 2 against 5
 * gives -1.
 */
using System;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using NoteEditEngine.Notes;
using EverCam;
using System.Collections.Generic;
using NoteEditEngine.FileFormat;
using BasicUtility;
using NoteEditEngine;
using SizeM = BasicUtility.SizeM;
using System.Windows.Forms;
using PowerCam;
using System.Security.Policy;

namespace Editor
{
    public class listViewItemComparer : System.Collections.IComparer
    {
        public int Compare(Object x, Object y)
        {
            ListViewItem itemX = x as ListViewItem;
            ListViewItem itemY = y as ListViewItem;

            // A non-ListViewItem argument becomes null through as, and reading its Index then
            // throws NullReferenceException.
            if (itemX.Index < itemY.Index)
                return -1;
            else if (itemX.Index > itemY.Index)
                return 1;
            else
                return 0;
        }
    }
}
