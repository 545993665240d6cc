// Stand-in (outside code) for PowerCam.FsPlayState, player-state constants of the maker's
// library. The values are those the player stand-in reports; see the mapping at the top of
// stubs/AxocxPlayer.cs.
namespace PowerCam
{
    public static class FsPlayState
    {
        public const int Play = 1;
        public const int Exit = 5;
    }
}
