using Microsoft.Xna.Framework;

namespace TerTD
{
    /// <summary>
    /// Converts between pixels and physics units: 100 pixels to a unit.
    /// </summary>
    public static class ConvertUnits
    {
        private const float pixelsPerUnit = 100f;

        public static Vector2 ToSimUnits(Vector2 displayUnits)
        {
            return displayUnits / pixelsPerUnit;
        }

        public static Vector2 ToDisplayUnits(Vector2 simUnits)
        {
            return simUnits * pixelsPerUnit;
        }
    }
}
