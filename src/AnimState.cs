/*
 * Names two animation states a sprite can take: standing and walking.
 */
namespace TerTD
{
    public enum AnimState
    {
        Standing,
        Walking
    }
}
