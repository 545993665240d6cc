// Stand-in (outside code) for PLAYERLib.MpcPlayStateConstants, the play states of the maker's
// 32-bit player (COM interop). The values are those the player stand-in reports; see the mapping
// at the top of stubs/AxocxPlayer.cs.
namespace PLAYERLib
{
    public enum MpcPlayStateConstants
    {
        mpcpsPlaying = 1,
        mpcpsOpening = 5,
    }
}
