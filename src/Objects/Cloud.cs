/*
 * A background cloud that drifts from right to left across the level. While the level plays, it
 * moves by elapsed time. Once well past the left edge, it comes back at x 1280 with a new random
 * height, sprite and speed. It records snapshots using the level's snapshot timing and restores
 * the newest one during rewind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TerTD
{
    namespace Objects
    {
        public class Cloud
        {
            public Texture2D sprite;
            public Vector2 pos;
            public double lastSnap = 0;
            public float speed = 1f;
            public float scale = 1f;

            public Cloud()
            {
                // Height lies in [-10, 720), the sprite is one of four, and speed lies in [0.5,
                // 1.0). Scale equals speed, so smaller clouds drift slower.
                pos = new Vector2(1280, (float)Level.r.NextDouble() * 730 - 10);
                sprite = Game.content.Load<Texture2D>("sprites/level/cloud" + (Level.r.Next(4) + 1));
                speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
                scale = speed;
            }

            public Cloud(Vector2 _pos)
            {
                pos = _pos;
                sprite = Game.content.Load<Texture2D>("sprites/level/cloud" + (Level.r.Next(4) + 1));
                speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
                scale = speed;
            }

            public List<Snapshot> snapshots = new List<Snapshot>();

            public void Update()
            {
                if (Level.isPlaying())
                {
                    // Example: speed 0.8, a 1/60 s frame and Level.speed 1 move the cloud 0.8 * 50
                    // / 60 ≈ 0.67 units left per frame.
                    pos.X -= (float)Game.gameTime.ElapsedGameTime.TotalSeconds * speed * 50 * Level.speed;
                    // Past x -300, the cloud is reused as a new one at the right edge instead of
                    // being removed.
                    if (pos.X < -300)
                    {
                        pos = new Vector2(1280, (float)Level.r.NextDouble() * 730 - 10);
                        sprite = Game.content.Load<Texture2D>("sprites/level/cloud" + (Level.r.Next(4) + 1));
                        speed = (float)Level.r.NextDouble() * 0.5f + 0.5f;
                        scale = speed;
                    }

                    if (Level.DoSnap())
                    {
                        snapshots.Add(new Snapshot(this, snapshots.Count));
                    }
                    
                }

                if (Level.status == PlayType.Rewind)
                {
                    // Rewind acts only while more than one snapshot exists, and a cloud is never
                    // removed here.
                    if (snapshots.Count > 1)
                    {
                        if (Level.DoRewind())
                        {
                            snapshots[snapshots.Count - 1].Load(this);
                        }
                    }
                }
            }

            public void Draw()
            {
                // Draw and DrawFlat differ only in layer depth: -2 here and 0 in DrawFlat.
                Game.spriteBatch.Draw(sprite,
                    new Rectangle((int)pos.X, (int)pos.Y, (int)(sprite.Width * scale), (int)(sprite.Height * scale)),
                    new Rectangle(0, 0, sprite.Width, sprite.Height), 
                    Color.White, 
                    0, 
                    Vector2.Zero, 
                    SpriteEffects.None, 
                    -2.0f);
            }

            public void DrawFlat()
            {
                Game.spriteBatch.Draw(sprite,
                    new Rectangle((int)pos.X, (int)pos.Y, (int)(sprite.Width * scale), (int)(sprite.Height * scale)),
                    new Rectangle(0, 0, sprite.Width, sprite.Height),
                    Color.White,
                    0,
                    Vector2.Zero,
                    SpriteEffects.None,
                    0.0f);
            }
        }
    }
}
