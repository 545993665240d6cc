/*
 * Drives the editor's cursor settings dialog through an EditorSession and checks where its choices
 * land: first in the player's cursor flags, then, after a toolbar Save, in the packed project
 * file. Packed reads one entry back out of the saved zip, and PackedProjectAttributes turns the
 * project element's three cursor attributes into one string. CursorSetting must be called with the
 * editor open, because it relies on the session's modal timer passing the dialog to OnDialog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Editor;
using PowerCam;
using Xunit;

/// <summary>
/// The cursor settings dialog (its link and the editor's check box stay hidden), on a
/// project recorded with the real cursor.
/// </summary>
public class CursorJobTests
{
    /// <summary>
    /// Searches all nested controls and takes the first match, so a missing name throws an index
    /// error rather than returning null.
    /// </summary>
    private static T Find<T>(Control owner, string strName) where T : Control
    {
        return (T)owner.Controls.Find(strName, true)[0];
    }

    /// <summary>
    /// ZipArchive.GetEntry returns null for an absent entry, so a missing entry fails here with a
    /// null reference.
    /// </summary>
    private static byte[] Packed(EditorSession s, string strEntry)
    {
        using (ZipArchive zip = ZipFile.OpenRead(s.ProjectFile))
        using (Stream st = zip.GetEntry(strEntry).Open())
        using (MemoryStream ms = new MemoryStream())
        {
            st.CopyTo(ms);
            return ms.ToArray();
        }
    }

    private static string PackedProjectAttributes(EditorSession s)
    {
        XmlDocument doc = new XmlDocument();
        using (MemoryStream ms = new MemoryStream(Packed(s, "project.fsp")))
            doc.Load(ms);
        XmlElement project = (XmlElement)doc.SelectSingleNode("powercam/project");
        // Concatenated as realCursor, cursorYellowBG, cursorClickRedBorder; for example "011"
        // means the real cursor is off while the yellow background and red border are on.
        return project.GetAttribute("realCursor") + project.GetAttribute("cursorYellowBG") + project.GetAttribute("cursorClickRedBorder");
    }

    /// <summary>Opens the cursor settings and lets act work in them, then closes them.</summary>
    private static void CursorSetting(EditorSession s, Action<Form> act)
    {
        // The session's timer offers every open modal form to OnDialog each tick, so without this
        // flag act would be queued again while the dialog is still open.
        bool bShown = false;
        s.OnDialog = d =>
        {
            if (d is frmCursorSetting && !bShown)
            {
                bShown = true;
                // Deferred so the timer tick returns first and act then runs on the dialog's own
                // message loop.
                d.BeginInvoke((Action)(() =>
                {
                    act(d);
                    d.Close();
                }));
            }
        };
        s.Call("lCursorSetting_Click", null, EventArgs.Empty);
    }

    [Fact]
    public void CursorSettingsReachThePlayerAndSaveKeepsThem()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            Assert.False(s.Get<CheckBox>("chkDefaultCursor").Visible);
            Assert.False(s.Get<Label>("lCursorSetting").Visible);
            string strGif = Path.Combine(s.Dir, "arrow.gif");
            using (Bitmap bmp = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Red);
                bmp.Save(strGif, ImageFormat.Gif);
            }
            Assert.Equal(1, s.Player.RealCursor);

            // The default cursor, another gif (through the file dialog), yellow background and
            // red click border.
            bool bPickEnabledBefore = true;
            // Both start opposite to the values asserted later, so the asserts fail if act never
            // ran.
            bool bPickEnabledAfter = false;
            CursorSetting(s, d =>
            {
                // In Mono's file dialog: leave its start folder (~/Desktop, missing here) for an
                // empty one (a folder with pictures starts a thumbnail thread that outlives the
                // dialog), type the file's path and Open.
                string strEmpty = Directory.CreateDirectory(Path.Combine(s.Dir, "empty")).FullName;
                bool bPicking = false;
                // Replaces the session's handler inside act, so the file dialog opened below is
                // answered here; the next CursorSetting call installs its own handler.
                s.OnDialog = fd =>
                {
                    if (fd.GetType().Name != "DialogForm" || bPicking)
                        return;
                    bPicking = true;
                    fd.BeginInvoke((Action)(() =>
                    {
                        Control fileView = fd.Controls.Cast<Control>().First(c => c.GetType().Name == "MWFFileView");
                        // The folder change goes through reflection on the file view's
                        // ChangeDirectory method.
                        fileView.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(fileView, new object[] { null, strEmpty });
                        fd.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = strGif;
                        fd.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    }));
                };
                // The picture button is disabled until the default-cursor box is checked, as the
                // asserts below confirm.
                bPickEnabledBefore = Find<Button>(d, "btnChangeCursorPic").Enabled;
                Find<CheckBox>(d, "chkDefaultCursor").Checked = true;
                bPickEnabledAfter = Find<Button>(d, "btnChangeCursorPic").Enabled;
                Find<Button>(d, "btnChangeCursorPic").PerformClick();
                Find<CheckBox>(d, "chkYellowBG").Checked = true;
                Find<CheckBox>(d, "chkClickRedBorder").Checked = true;
            });
            Assert.False(bPickEnabledBefore);
            Assert.True(bPickEnabledAfter);
            // Checking the default cursor turns RealCursor from 1 to 0.
            Assert.Equal(new[] { 0, 1, 1 }, new[] { s.Player.RealCursor, s.Player.CursorYellowBG, s.Player.CursorRedBorder });
            s.Click("ToolbarSave");
            Assert.Equal("011", PackedProjectAttributes(s));
            // The picked gif is stored byte for byte as icons/cursor.gif.
            Assert.Equal(File.ReadAllBytes(strGif), Packed(s, "icons/cursor.gif"));

            // Reset gives back the template's cursor; the real cursor again drops the settings'
            // default cursor.
            CursorSetting(s, d =>
            {
                // Reset restores the template's gif, and unchecking the default cursor sets
                // RealCursor back to 1; the red border stays on, hence "101".
                Find<Button>(d, "btnResetCursorPic").PerformClick();
                Find<CheckBox>(d, "chkDefaultCursor").Checked = false;
                Find<CheckBox>(d, "chkYellowBG").Checked = false;
            });
            Assert.Equal(1, s.Player.RealCursor);
            s.Click("ToolbarSave");
            Assert.Equal("101", PackedProjectAttributes(s));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Global.AppPath, "template/default/icons/cursor.gif")), Packed(s, "icons/cursor.gif"));
        }
    }
}
