/*
 * Checks two controls. A timespan selector clamps its value when its bounds change and raises
 * ValueChange only when that clamp actually moves it. A toggled image button flips Checked before
 * its Click handlers run.
 */
using System;
using BasicUtility;
using Xunit;

namespace Tests
{
    public class BasicUtilityTests
    {
        [Fact]
        public void TimespanSelectorMovesItsValueIntoNewBoundsAndReportsIt()
        {
            TimespanSelector spin = new TimespanSelector();
            spin.TimespanInMs = 5000;
            int nChanges = 0;
            spin.ValueChange += delegate { nChanges++; };

            spin.Maximum = 3000;
            Assert.Equal(3000, spin.TimespanInMs);
            spin.Minimum = 4000;
            Assert.Equal(4000, spin.TimespanInMs);
            spin.TimespanInMs = 1;
            Assert.Equal(4000, spin.TimespanInMs);
            // There are two events: 5000 to 3000, then 3000 to 4000. Setting 1 is clamped back to
            // the unchanged 4000 and raises none.
            Assert.Equal(2, nChanges);
        }

        private class ClickableImageButton : ImageButton
        {
            /// <summary>
            /// OnClick is protected, so this subclass exposes it to simulate a press without a
            /// window or mouse.
            /// </summary>
            public void Press() { OnClick(EventArgs.Empty); }
        }

        [Fact]
        public void ToggledImageButtonFlipsCheckedBeforeItsClickHandlers()
        {
            ClickableImageButton btn = new ClickableImageButton();
            btn.Toggled = true;
            bool bSeenInHandler = false;
            btn.Click += delegate { bSeenInHandler = btn.Checked; };

            btn.Press();
            Assert.True(bSeenInHandler);
            btn.Press();
            Assert.False(btn.Checked);
        }
    }
}
