/*
 * Radial menu for turning a selected player into a block. While selected is set, Update rebuilds
 * one button per option on a ring around the player every frame and shows a tooltip for the
 * hovered button. On a click, it adds the chosen block at the player or at its closest block,
 * deactivates the player and clears the selection. Draw reads the same rects and option list, so
 * Update must run before Draw in each frame. Escape clears the selection without building
 * anything.
 */
namespace TerTD.UI
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    using TerTD.Blocks;
    // The game class, not the XNA one that the using lines above bring in.
    using Game = TerTD.Game;

    public static class ChangeMenu
    {
        /// <summary>
        /// A non-null value opens the menu; setting it to null closes it.
        /// </summary>
        public static Player selected;
        private static List<string> changes;
        private static List<Rectangle> rects = new List<Rectangle>();
        private static Texture2D jumper;
        private static Texture2D normal;
        private static Texture2D speed;
        private static Texture2D speed2;

        public static void Initialize()
        {
            jumper = Game.content.Load<Texture2D>("sprites/blocks/jumper");
            normal = Game.content.Load<Texture2D>("sprites/blocks/default");
            speed = Game.content.Load<Texture2D>("sprites/blocks/block_speed");
            speed2 = Game.content.Load<Texture2D>("sprites/blocks/block_speed2");
        }

        public static void Build()
        {
            changes = Level.changes;
            // The alternate list is used when the player has a closest block. Update then builds
            // at that block's position.
            if (selected.closestBlock != null)
                changes = Level.glaschanges;
            Vector2 center = new Vector2(0, -100);
            // This is integer division: 4 options give 90 degrees per step and 7 give 51. An empty
            // list throws DivideByZeroException.
            float index = 360 / changes.Count;
            rects.Clear();
            for (int i = 0; i < changes.Count; i++)
            {
                // The offset comes from Game.Rotate, given the point (0,-100), the point (0,0) and
                // the i-th step angle.
                Vector2 offset = Game.Rotate(center, center + new Vector2(0, 100), index * i);
                // The ring's centre is the player's physics position scaled to pixels and shifted
                // by (30,35). It is then clamped into the box x 150 to 1130, y 150 to 570.
                Vector2 pos = selected.b.Position * 100 - new Vector2(30, 35);
                pos.X = MathHelper.Clamp(pos.X, 150, 1130);
                pos.Y = MathHelper.Clamp(pos.Y, 150, 570);
                rects.Add(new Rectangle((int)offset.X + (int)pos.X, (int)offset.Y + (int)pos.Y, GUI.change.Width, GUI.change.Height));
            }
        }

        public static void Update()
        {
            if (selected != null)
            {
                // Rebuilt every frame so the ring follows the player as it moves.
                Build();
                for (int i = 0; i < rects.Count; i++)
                {
                    if (HandleInput.mRect.Intersects(rects[i]))
                    {
                        GUI.tooltip = new Tooltip(Tooltip.GetText(changes[i]), new Vector2(rects[i].X + 30, rects[i].Y));
                        GUI.tooltip.Build();
                        // A build needs a fresh click together with HandleInput.leftclicked being
                        // false, so a held button does not build.
                        if (!HandleInput.leftclicked && HandleInput.ClickedOnce(0))
                        {
                            Vector2 pos = selected.b.Position;
                            if (selected.closestBlock != null)
                            {
                                // The new block takes the closest block's place, and that block is
                                // deactivated.
                                pos = selected.closestBlock.b.Position;
                                selected.closestBlock.Deactivate();
                            }
                            switch (changes[i])
                            {
                                case "block":
                                    Level.blocks.Add(new Block(pos, selected));
                                    break;
                                case "jumper":
                                    Level.blocks.Add(new Jumper(pos, selected));
                                    break;
                                case "speed":
                                    Level.blocks.Add(new SpeedBlock(pos, false, selected));
                                    break;
                                case "speed2":
                                    Level.blocks.Add(new SpeedBlock(pos, true, selected));
                                    break;
                            }
                            // Relies on the switch above having just appended the new block, so
                            // the last entry in Level.blocks is the block just built.
                            if (selected.type == "timed")
                            {
                                selected.morphstart = Level.leveltime;
                                selected.morph = Level.blocks[Level.blocks.Count - 1];
                            }
                            selected.Deactivate();
                            selected = null;
                            SoundManager.PlaySound("build");
                            // Smoke is triggered at the pixel position, which is the physics
                            // position times 100.
                            Particles.smoke.Trigger(pos * 100);
                        }
                    }
                }
                if (HandleInput.PressedOnce(Microsoft.Xna.Framework.Input.Keys.Escape))
                    selected = null;
            }
        }


        public static void Draw()
        {
            if (selected != null)
            {
                for (int i = 0; i < rects.Count; i++)
                {
                    Rectangle temp = rects[i];
                    if (temp.Intersects(HandleInput.mRect))
                    {
                        Game.spriteBatch.Draw(GUI.change_hover, rects[i], Color.White);
                    }
                    else
                    {
                        Game.spriteBatch.Draw(GUI.change, rects[i], Color.White);
                    }
                    // Option names not listed below fall back to the normal block icon.
                    Texture2D text = normal;
                    switch (changes[i])
                    {
                        case "block":
                            text = normal;
                            break;
                        case "jumper":
                            text = jumper;
                            break;
                        case "speed":
                            text = speed;
                            break;
                        case "speed2":
                            text = speed2;
                            break;
                    }
                    Game.spriteBatch.Draw(text, new Vector2(rects[i].X + 16, rects[i].Y + 16), Color.White);

                }
            }
        }
    }
}
