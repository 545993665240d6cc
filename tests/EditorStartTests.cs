/*
 * Opens a 6 s project split at 2.5 s and checks that the editor shows both indexes, the video's
 * duration and its initial position labels.
 */
using PowerCam;
using Xunit;

public class EditorStartTests
{
    [Fact]
    public void OpenedProject_ShowsItsIndexesAndTheVideoDuration()
    {
        using (EditorSession s = new EditorSession(6, 2500).Open())
        {
            Assert.Equal(2, s.Grid.Rows());
            Assert.Equal(2, s.Get<System.Windows.Forms.ListView>("m_ListView").Items.Count);
            Assert.Equal("Part 2", s.Grid.GetTitle(1));
            Assert.Equal(6000, s.Player.GetDuration());
            Assert.Equal("0:00:06", s.Get<System.Windows.Forms.Label>("lTotalDuration").Text);
            Assert.Equal("0:00:00.0 / 0:00:02.5", s.Get<System.Windows.Forms.Label>("lPlayInfo").Text);
        }
    }
}
