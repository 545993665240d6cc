/*
 * Loads another project and shows its indexes as a checked list so the user can choose which to
 * import. The constructor calls LoadProject first, which reads project.fsp from a folder, a plain
 * file or a zip. It then fills one row per index with its title and length; every row starts
 * checked and carries its FspIndex in Tag. On OK, cmdOK_Click copies the checked rows' indexes
 * into ListItemIndex and refuses to close if none are checked. Cancel closes through the button's
 * DialogResult and leaves the list as it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// Lets the user pick the indexes to import from another project. ProjectFsp holds that
    /// project's project.fsp; ListItemIndex gets the checked indexes, in project order, when the
    /// dialog closes with OK (a caller may also fill it without showing the dialog).
    /// </summary>
    public class frmImport : Form
    {
        private const string FSP_FILE_NAME = "project.fsp";

        private ListView m_lvIndex;

        public List<PowerCam.FspIndex> ListItemIndex = new List<PowerCam.FspIndex>();
        public PowerCam.ProjectFsp ProjectFsp = new PowerCam.ProjectFsp();

        /// <summary>
        /// strProject is the packed project (a zip holding project.fsp), the unpacked project
        /// folder, or its project.fsp.
        /// </summary>
        public frmImport(string strProject)
        {
            // Loading comes first because the rows below are built from ProjectFsp.IndexList.
            LoadProject(strProject);

            Name = "frmImport";
            Text = Lang.GetResource(Name, "dlgTitle", "Import Project");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 320);

            m_lvIndex = new ListView();
            m_lvIndex.Name = "lvIndex";
            m_lvIndex.View = View.Details;
            m_lvIndex.CheckBoxes = true;
            m_lvIndex.FullRowSelect = true;
            m_lvIndex.HideSelection = false;
            m_lvIndex.SetBounds(12, 12, 396, 260);
            m_lvIndex.Columns.Add(Lang.GetResource("frmCommon", "title", "Title"), 290);
            m_lvIndex.Columns.Add(Lang.GetResource("frmCommon", "length", "Length"), 90);
            // Guards against a null IndexList. A zip with no project.fsp returns before Load, so
            // ProjectFsp stays as newly constructed.
            if (ProjectFsp.IndexList != null)
            {
                foreach (FspIndex index in ProjectFsp.IndexList)
                {
                    ListViewItem item = new ListViewItem(index.Title);
                    // The length in ms is PosEnd minus Pos. For example, Pos 1500 and PosEnd 65300
                    // give 63800 ms, which FormatLength shows as "01:03.8".
                    item.SubItems.Add(FormatLength(Convert.ToInt32(index.PosEnd) - index.Pos));
                    item.Checked = true;
                    // The Tag holds the FspIndex itself, so cmdOK_Click returns the very objects
                    // from ProjectFsp.IndexList.
                    item.Tag = index;
                    m_lvIndex.Items.Add(item);
                }
            }

            Button cmdOK = new Button();
            cmdOK.Name = "cmdOK";
            cmdOK.Text = Lang.GetResource("frmCommon", "btnOK", "OK");
            cmdOK.SetBounds(252, 284, 76, 26);
            // OK has no DialogResult of its own, so the dialog stays open until cmdOK_Click has
            // checked the selection.
            cmdOK.Click += cmdOK_Click;

            Button cmdCancel = new Button();
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Text = Lang.GetResource("frmCommon", "btnCancel", "Cancel");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.SetBounds(332, 284, 76, 26);

            Controls.Add(m_lvIndex);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
        }

        private void LoadProject(string strProject)
        {
            // A folder is read through its project.fsp. Any other path that is not a zip is loaded
            // as the project file itself.
            if (Directory.Exists(strProject))
            {
                ProjectFsp.Load(Path.Combine(strProject, FSP_FILE_NAME), false, "project/");
                return;
            }
            if (!Global.IsZipFile(strProject))
            {
                ProjectFsp.Load(strProject, false, "project/");
                return;
            }

            // The packed project's project.fsp is read from the zip into a temporary file.
            string strTmpFile = Path.GetTempFileName();
            // GetTempFileName has already created the file, so the finally deletes it on every
            // path, including the early return when the zip has no project.fsp.
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(strProject))
                {
                    ZipArchiveEntry fspEntry = null;
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (!string.Equals(entry.Name, FSP_FILE_NAME, StringComparison.OrdinalIgnoreCase))
                            continue;
                        // Names match without regard to case, in any folder of the zip. When
                        // several match, the shortest full path wins, so "project.fsp" beats
                        // "backup/project.fsp".
                        if (fspEntry == null || entry.FullName.Length < fspEntry.FullName.Length)
                            fspEntry = entry;
                    }
                    if (fspEntry == null)
                        return;
                    // Overwrite must be true because the temporary file already exists.
                    fspEntry.ExtractToFile(strTmpFile, true);
                }
                ProjectFsp.Load(strTmpFile, false, "project/");
            }
            finally
            {
                File.Delete(strTmpFile);
            }
        }

        private static string FormatLength(int nMs)
        {
            // Negative lengths show as 00:00.0. Minutes are not capped at 59, so two hours read
            // "120:00.0". Tenths are truncated, not rounded.
            TimeSpan span = TimeSpan.FromMilliseconds(Math.Max(0, nMs));
            return ((int)span.TotalMinutes).ToString("00") + ":" + span.Seconds.ToString("00") + "." + (span.Milliseconds / 100).ToString();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Clearing first keeps a caller's prefilled entries or an earlier OK attempt from
            // mixing into the result.
            ListItemIndex.Clear();
            foreach (ListViewItem item in m_lvIndex.Items)
            {
                if (item.Checked)
                    ListItemIndex.Add((FspIndex)item.Tag);
            }
            // With nothing checked, the message shows and the dialog stays open with no
            // DialogResult set.
            if (ListItemIndex.Count == 0)
            {
                MessageBox.Show(Lang.GetResource(Name, "msgSelectIndex", "Please select at least one index to import."), Global.MsgTitle);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
