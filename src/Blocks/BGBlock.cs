/*
 * Draws a rectangular patch of 32-pixel background tiles, each with its own shadow, plus a thin
 * shadow strip along the top row. In edit mode, a click on the patch removes it. Each tile is
 * centred on a point 32 px from the previous one, starting at pos, so the covered area begins 16
 * px up and left of pos. Draw and DrawImage lay out the tiles the same way; DrawImage differs only
 * in giving the tile shadow a translucent colour and layer depth 0.
 */
namespace TerTD.Blocks
{
    using Krypton;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public class BGBlock
    {
        public Texture2D sprite;
        public Texture2D shadow;
        public Texture2D shadow_top;
        public int layer;
        public Point size;
        public Point pos;
        /// <summary>
        /// Rebuilt from pos and size on every edit-mode Update. For example, pos (160,288) with
        /// size (2,4) gives the rectangle (144,272,64,128).
        /// </summary>
        private Rectangle hitbox;
        public bool active = true;

        public BGBlock(int x, int y, int width, int height)
        {
            pos = new Point(x, y);
            size = new Point(width, height);
            sprite = Game.content.Load<Texture2D>("sprites/blocks/default_dark");
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            shadow_top = Game.content.Load<Texture2D>("sprites/blocks/shadow_top");
        }

        public void Update()
        {
            if (Level.edit)
            {
                hitbox = new Rectangle(pos.X - 16, pos.Y - 16, size.X * 32, size.Y * 32);
                // Removal needs three things: the cursor over the patch, IsClicked(1) true and
                // HandleInput.rightclicked false.
                if (HandleInput.mRect.Intersects(hitbox) && HandleInput.IsClicked(1) && !HandleInput.rightclicked)
                {
                    Dispose();
                }
            }
        }

        public void Draw()
        {
            for (int j = 0; j < size.Y; j++)
            {
                for (int i = 0; i < size.X; i++)
                {
                    // The shadow is 36 px square, 2 px larger on each side than a tile, so it
                    // shows as a border around the tile drawn over it next.
                    Game.spriteBatch.Draw(shadow, new Rectangle(i * 32 + pos.X - 2, j * 32 + pos.Y - 2, 36, 36), null, Color.White, 0, new Vector2(16, 16), SpriteEffects.None, -1);
                    Game.spriteBatch.Draw(sprite, new Vector2(i * 32 + pos.X, j * 32 + pos.Y) - new Vector2(16, 16), Color.White);
                }
            }
            // The top strip covers only the first row, as one 32 by 3 slice per column.
            for (int i = 0; i < size.X; i++)
            {                 
                Game.spriteBatch.Draw(shadow_top, new Rectangle(i * 32 + pos.X, pos.Y, 32, 3), null, new Color(255, 255, 255, 190), 0, new Vector2(16, 16), SpriteEffects.None, 1);
            }
        }

        public void DrawImage()
        {
            for (int j = 0; j < size.Y; j++)
            {
                for (int i = 0; i < size.X; i++)
                {
                    Game.spriteBatch.Draw(shadow, new Rectangle(i * 32 + pos.X - 2, j * 32 + pos.Y - 2, 36, 36), null, new Color(255, 255, 255, 190), 0, new Vector2(16, 16), SpriteEffects.None, 0);
                    Game.spriteBatch.Draw(sprite, new Vector2(i * 32 + pos.X, j * 32 + pos.Y) - new Vector2(16, 16), Color.White);
                }
            }
            for (int i = 0; i < size.X; i++)
            {
                Game.spriteBatch.Draw(shadow_top, new Rectangle(i * 32 + pos.X, pos.Y, 32, 3), null, new Color(255, 255, 255, 190), 0, new Vector2(16, 16), SpriteEffects.None, 0);
            }
        }

        public void Dispose()
        {
            // Only Level.bgblocks is changed here; LevelSelection keeps its own bgblocks list,
            // which this does not touch.
            sprite = null;
            Level.bgblocks.Remove(this);
        }
    }
}
