// Stand-in (outside code) for PLAYERLib_x64.PlayState, the play states of the maker's x64 player
// (COM interop). The values are those the player stand-in reports; see the mapping at the top of
// stubs/AxocxPlayer.cs.
namespace PLAYERLib_x64
{
    public enum PlayState
    {
        psStopped = 0,
        psPlaying = 1,
        psUnInit = 5,
    }
}
