/*
 * Lists every TypeOfNoteAni value under a localized label, preselects the note's current start or
 * end animation, and on OK (the button, Enter or a double-click on the list) stores the selected
 * value into that one field of the note. The dialog result tells the caller whether the note
 * changed: it is OK only when a note was given and an item was selected, and Cancel in every other
 * case.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NoteEditEngine.Notes;

namespace PowerCam
{
    /// <summary>
    /// Picks the animation with which a note appears (bStart) or disappears. OK writes the choice
    /// into the note's m_StartAni or m_EndAni; Cancel leaves the note as it was.
    /// </summary>
    public class FrmAniSetting : Form
    {
        private readonly bool m_bStart;
        private readonly CNoteObject m_note;
        private ListBox m_lbAni;

        public FrmAniSetting(bool bStart, CNoteObject note, string strTitle)
        {
            m_bStart = bStart;
            m_note = note;

            Name = "FrmAniSetting";
            Text = strTitle;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(220, 230);

            m_lbAni = new ListBox();
            m_lbAni.Name = "lbAni";
            m_lbAni.SetBounds(8, 8, 204, 180);
            m_lbAni.DisplayMember = "Text";
            foreach (TypeOfNoteAni ani in Enum.GetValues(typeof(TypeOfNoteAni)))
            {
                // Each entry keeps the enum value beside its display text, so the selection maps
                // back to the value however the label is translated.
                m_lbAni.Items.Add(new AniItem(ani, Lang.GetResource(Name, ani.ToString(), ani.ToString())));
            }
            if (note != null)
            {
                TypeOfNoteAni current = bStart ? note.m_StartAni : note.m_EndAni;
                // The loop does not stop at the first match; if no item matches, SelectedIndex
                // stays -1 and OK then closes as Cancel.
                for (int i = 0; i < m_lbAni.Items.Count; ++i)
                {
                    if (((AniItem)m_lbAni.Items[i]).Ani == current)
                        m_lbAni.SelectedIndex = i;
                }
            }
            // Without a note the list is disabled, so nothing can be picked and OK falls through
            // to Cancel.
            m_lbAni.Enabled = note != null;
            // A double-click on an item acts as OK.
            m_lbAni.DoubleClick += cmdOK_Click;

            Button cmdOK = new Button();
            cmdOK.Name = "cmdOK";
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
            cmdOK.SetBounds(56, 196, 76, 26);
            cmdOK.Click += cmdOK_Click;

            Button cmdCancel = new Button();
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "Cancel");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.SetBounds(136, 196, 76, 26);

            Controls.Add(m_lbAni);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            AniItem item = m_lbAni.SelectedItem as AniItem;
            // A null note or no selection closes as Cancel without touching anything, so OK always
            // means a field was written.
            if (m_note == null || item == null)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            if (m_bStart)
                m_note.m_StartAni = item.Ani;
            else
                m_note.m_EndAni = item.Ani;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Pairs an enum value with the text the list shows through DisplayMember "Text"; Text has
        /// to stay a property, because DisplayMember binds to properties and not to fields.
        /// </summary>
        private class AniItem
        {
            public TypeOfNoteAni Ani;
            public string Text { get; private set; }

            public AniItem(TypeOfNoteAni ani, string strText)
            {
                Ani = ani;
                Text = strText;
            }
        }
    }
}
