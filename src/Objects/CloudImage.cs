/*
 * A background cloud that drifts left and respawns at the right edge. Its speed and its drawn
 * scale are the same random value, from 0.5 up to 1, so smaller clouds move more slowly.
 */
namespace TerTD.Objects
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public class CloudImage
    {
        public Texture2D sprite;
        public Vector2 pos;
        public double lastSnap;
        public float speed = 1;
        public float scale = 1;
        public List<Snapshot> snapshots = new List<Snapshot>();

        /// <summary>
        /// Starts just off the right edge, at a random height from -10 to 720.
        /// </summary>
        public CloudImage()
        {
            pos = new Vector2(1280, (float)Level.r.NextDouble() * 730 - 10);
            sprite = Game.content.Load<Texture2D>("sprites/level/cloud" + (Level.r.Next(4) + 1));
            speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
            scale = speed;
        }

        public CloudImage(Vector2 _pos)
        {
            pos = _pos;
            sprite = Game.content.Load<Texture2D>("sprites/level/cloud" + (Level.r.Next(4) + 1));
            speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
            scale = speed;
        }

        public void Update()
        {
            // Moves at 50 px per second times speed; for example, speed 0.5 gives 25 px per
            // second.
            pos.X -= (float)Game.gameTime.ElapsedGameTime.TotalSeconds * 50 * speed;
            // Once the cloud passes x -300 it is re-rolled entirely: new height, sprite, speed and
            // scale.
            if (pos.X < -300)
            {
                pos = new Vector2(1280, (float)Level.r.NextDouble() * 730 - 10);
                sprite = Game.content.Load<Texture2D>("sprites/level/cloud" + (Level.r.Next(4) + 1));
                speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
                scale = speed;
            }
        }

        public void Draw()
        {
            // The source rectangle is the whole texture, and the destination is the texture's size
            // multiplied by scale.
            Game.spriteBatch.Draw(sprite, new Rectangle((int)pos.X, (int)pos.Y, (int)(sprite.Width * scale), (int)(sprite.Height * scale)), new Rectangle(0, 0, sprite.Width, sprite.Height), Color.White, 0, Vector2.Zero, SpriteEffects.None, 1);
        }
    }
}
