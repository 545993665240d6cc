/*
 * Drives two editor dialogs through their private controls, reached by reflection, and checks what
 * they hand back. frmSetVol2 returns the chosen scope and volume. frmZoomDur clamps an
 * out-of-range duration on OK but keeps the given value on Cancel.
 */
using System.Reflection;
using System.Windows.Forms;
using Editor;
using Xunit;

namespace Tests
{
    public class DialogRulesTests
    {
        /// <summary>
        /// Reads a private instance field by name; an unknown name makes GetField return null, and
        /// the chained GetValue then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static frmSetVol2 SetVolume(string option, int comboIndex)
        {
            frmSetVol2 dlg = new frmSetVol2();
            // Showing the form and pumping messages lets Load run before the test sets controls
            // and clicks.
            dlg.Show();
            Application.DoEvents();
            Field<RadioButton>(dlg, option).Checked = true;
            Field<ComboBox>(dlg, "cmbVol").SelectedIndex = comboIndex;
            Field<Button>(dlg, "cmdSet").PerformClick();
            Application.DoEvents();
            return dlg;
        }

        [Fact]
        public void SetVol2HandsBackScopeAndVolume()
        {
            frmSetVol2 thisSlide = SetVolume("optApplyCurSlide", 2);
            Assert.Equal(DialogResult.OK, thisSlide.DialogResult);
            Assert.False(thisSlide.m_bApplyAll);
            // Combo index 2 gives volume 50 for the current slide only; for all slides, index 0
            // gives -1.
            Assert.Equal(50, thisSlide.m_nApplyVol);

            frmSetVol2 allSlides = SetVolume("optApplyAllSlide", 0);
            Assert.True(allSlides.m_bApplyAll);
            Assert.Equal(-1, allSlides.m_nApplyVol);
        }

        [Fact]
        public void ZoomDurKeepsItsBoundsOnOkAndTheGivenValueOnCancel()
        {
            frmZoomDur tooLong = new frmZoomDur(400000000);
            tooLong.Show();
            Application.DoEvents();
            Field<Button>(tooLong, "cmdOK").PerformClick();
            // 400000000 ms lies above the dialog's upper bound, so OK returns the bound instead.
            Assert.Equal(359999900, tooLong.GetZoomDuration());

            frmZoomDur cancelled = new frmZoomDur(-500);
            cancelled.Show();
            Application.DoEvents();
            Field<Button>(cancelled, "cmdCancel").PerformClick();
            Assert.Equal(DialogResult.Cancel, cancelled.DialogResult);
            // Cancel returns the constructor's -500 without clamping it.
            Assert.Equal(-500, cancelled.GetZoomDuration());
        }
    }
}
