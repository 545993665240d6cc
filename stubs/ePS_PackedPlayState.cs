// Stand-in (outside code) for PowerCam.ePS_PackedPlayState, player-state constants of the maker's
// library. The values are those the player stand-in reports; see the mapping at the top of
// stubs/AxocxPlayer.cs.
namespace PowerCam
{
    public static class ePS_PackedPlayState
    {
        public const int ePS_Playing = 1;
        public const int ePS_Loading = 5;
    }
}
