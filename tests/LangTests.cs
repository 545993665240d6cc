/*
 * Checks the Lang lookups. Strings are read by form and key from the resources beside the program,
 * and a missing key or form gives the caller's fallback. A form's constructor already shows the
 * language's caption and control texts.
 */
using System.Reflection;
using System.Windows.Forms;
using Editor;
using PowerCam;
using Xunit;

namespace Tests
{
    public class LangTests
    {
        [Fact]
        public void ReadsResXmlBesideTheProgramAndFallsBackToTheDefault()
        {
            Assert.Equal("en", Lang.GetResource("frmCommon", "lang", ""));
            // A list value comes back as one string with a newline between the items.
            Assert.Equal("None\nLow\nMedium\nHigh\nVery High", Lang.GetResource("frmSetNSLevel", "audioNoiseSuppressionList", "x"));
            Assert.Equal("Audio analysis failed for index %s.", Lang.GetResource("frmEditor", "msgAnalysisAudioFail", ""));
            Assert.Equal("fallback", Lang.GetResource("frmEditor", "noSuchKey", "fallback"));
            Assert.Equal("fallback", Lang.GetResource("noSuchForm", "lang", "fallback"));
        }

        [Fact]
        public void FormCultureLanguageSetsCaptionAndControlTexts()
        {
            frmZoomDur dlg = new frmZoomDur(0);
            Label lbl = (Label)typeof(frmZoomDur).GetField("LblSecond", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
            Assert.Equal("Zoom Duration", dlg.Text);
            Assert.Equal("seconds", lbl.Text);
        }
    }
}
