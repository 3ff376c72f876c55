/*
 * Draws one decorative block with a drop shadow and a grass overlay. Its position is given in
 * physics units and scaled by 100 to pixels. It has no body or light hull, and its Update and
 * Dispose do nothing, leaving Draw and Dispose as virtual members for subclasses to override.
 */
namespace TerTD.Blocks
{
    using FarseerPhysics.Dynamics;
    using FarseerPhysics.Factories;
    using Krypton.Lights;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public class BlockImage
    {
        public Texture2D sprite;
        public Texture2D grass;
        public Texture2D shadow;
        public Texture2D shadow_bot;
        public Vector2 pos;
        public bool active = true;
        public Color drawclr = Color.White;


        public BlockImage(Vector2 _pos)
        {
            shadow = Game.content.Load<Texture2D>("sprites/blocks/block_shadow");
            shadow_bot = Game.content.Load<Texture2D>("sprites/blocks/shadow_top");
            sprite = Game.content.Load<Texture2D>("sprites/blocks/default");
            grass = Game.content.Load<Texture2D>("sprites/blocks/default_grass2");
            // For example, (1.28, 2.56) becomes the pixel point (128, 256).
            pos = _pos * 100;
        }

        public void Update()
        {
        }

        public virtual void Draw()
        {
            // All three layers use half the main sprite's size as their origin, so they are
            // centred on pos. The shadow is shifted 2 px up and left, and the grass 1 px up.
            if (shadow != null)
                Game.spriteBatch.Draw(shadow, pos - new Vector2(2, 2), null, Color.White, 0, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, 0);
            Game.spriteBatch.Draw(sprite, pos, null, drawclr, 0, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, 0);
            if (grass != null)
            Game.spriteBatch.Draw(grass, pos - new Vector2(0, 1), null, drawclr, 0, new Vector2(sprite.Width / 2, sprite.Height / 2), 1, SpriteEffects.None, 0);
        }

        public virtual void Dispose()
        {
        }
    }
}
