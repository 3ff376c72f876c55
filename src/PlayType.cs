/*
 * Three playback modes: play, paused and rewind.
 */
namespace TerTD
{
    public enum PlayType
    {
        Play,
        Paused,
        Rewind
    }
}
