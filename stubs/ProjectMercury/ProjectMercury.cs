/*
 * Stand-in for the ProjectMercury particle engine, which no registry serves: an effect that can be
 * triggered at a position and draws nothing.
 */
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        public void Trigger(Vector2 position)
        {
        }
    }
}
