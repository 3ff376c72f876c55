/*
 * A light-ray sprite that fades in to 0.95 alpha, fades back out, then restarts at a new random
 * spot with a new sprite and speed. In game it runs only while Level.speed is non-zero, and its
 * fade rate is multiplied by Level.speed. On the level-select screen it runs at its own speed. In
 * any other state it stays still.
 */
namespace TerTD.Objects
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using TerTD;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public class LightRay
    {
        public Texture2D sprite;
        public Vector2 pos;
        public float alpha;
        public bool down;
        public float a;
        public float speed = 1;

        public LightRay()
        {
            Build();
        }

        /// <summary>
        /// Build resets alpha to 0, so the given alpha has to be set after the call.
        /// </summary>
        public LightRay(float alpha)
        {
            Build();
            this.alpha = alpha;
        }
        public void Build()
        {
            speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
            pos = new Vector2((float)Level.r.NextDouble() * 1980 - 400, 0);
            sprite = Game.content.Load<Texture2D>("sprites/level/ray" + (Level.r.Next(4) + 1));
            alpha = 0;
            down = false;
        }

        public void Update()
        {

            if (Level.speed != 0 && Game.gamestate == GameState.Ingame)
            {
                if (!down)
                    alpha += (float)Game.gameTime.ElapsedGameTime.TotalSeconds / 2 * speed * Level.speed;
                else
                    alpha -= (float)Game.gameTime.ElapsedGameTime.TotalSeconds / 2 * speed * Level.speed;

                if (alpha >= 0.95f)
                {
                    down = true;
                }
                // When alpha leaves the 0 to 1 range, which mostly happens by falling below 0 on
                // the way down, the ray restarts through Build.
                if (alpha < 0 || alpha > 1)
                {
                    Build();
                    return;
                }
            }
            else if (Game.gamestate == GameState.LevelSelect)
            {
                if (!down)
                    alpha += (float)Game.gameTime.ElapsedGameTime.TotalSeconds / 2 * speed;
                else
                    alpha -= (float)Game.gameTime.ElapsedGameTime.TotalSeconds / 2 * speed;

                if (alpha >= 0.95f)
                {
                    down = true;
                }
                if (alpha < 0 || alpha > 1)
                {
                    Build();
                }
            }
        }

        public void Draw()
        {
            // All four colour channels get the same value. For example, alpha 1 gives 229.5, which
            // is truncated to 229, so every byte stays in range for alpha up to 1.
            a = 255 * alpha * 0.9f;
            Game.spriteBatch.Draw(sprite, pos, new Color((byte)a, (byte)a, (byte)a, (byte)a));
        }
    }
}
