/*
 * Stand-in for the Krypton 2D lighting engine, which no registry serves: it keeps the shadow hulls
 * and lights that blocks and torches hand it, with the members they set, and draws nothing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Krypton
{
    public class KryptonEngine
    {
        public List<ShadowHull> Hulls = new List<ShadowHull>();
        public List<Lights.Light2D> Lights = new List<Lights.Light2D>();
    }

    public class ShadowHull
    {
        public Vector2 Position;
        public bool Visible;

        public static ShadowHull CreateRectangle(Vector2 size)
        {
            return new ShadowHull();
        }
    }
}

namespace Krypton.Lights
{
    public class Light2D
    {
        public Texture2D Texture;
        public float X;
        public float Y;
        public float Range;
        public Color Color;
    }
}
