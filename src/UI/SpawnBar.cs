/*
 * Bottom bar of pending player spawns. spawns holds type strings, and Build lays out one 44×44
 * button per entry, spaced 55 px and centred near x = 657. Build must run again after the list
 * changes so that rects and spawns keep the same indexes. Outside edit mode, Update spawns a
 * Player of the clicked type at the level start, removes it from the list, rebuilds and unpauses
 * at speed 1 or more. Draw paints the strip and each button with a hover state and a type-tinted
 * icon, after Initialize has loaded that icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TerTD.UI
{
    public static class SpawnBar
    {
        /// <summary>
        /// Spawn type names such as "normal", "timed" or "contact", passed to the Player
        /// constructor.
        /// </summary>
        public static List<string> spawns = new List<string>();
        private static int size = 55;
        private static int yoffset = 0;
        private static List<Rectangle> rects = new List<Rectangle>();
        private static Rectangle rewindRect;
        private static Rectangle playRect;
        private static Rectangle forwardRect;
        private static int xoffset = 0;
        private static Texture2D normal;
        public static void Initialize()
        {
            normal = Game.content.Load<Texture2D>("sprites/gui/icons/player_normal");
        }
        public static void Build()
        {           
            yoffset = 0;
                       
            // Example: 3 spawns give 55 × 3 / 2 = 82 by integer division, so buttons start at x
            // 575, 630 and 685.
            xoffset = size * spawns.Count / 2;
            rects.Clear();
            for (int i = 0; i < spawns.Count; i++)
            {                
                rects.Add(new Rectangle(657 - xoffset + size * i, yoffset + 670, 44, 44));                
            }

            rewindRect = new Rectangle(572, 613 + yoffset, 44, 44);
            playRect = new Rectangle(629, 613 + yoffset, 44, 44);
            forwardRect = new Rectangle(686, 613 + yoffset, 44, 44);
        }
        public static void Update()
        {
            if (!Level.edit)
            {
                for (int i = 0; i < rects.Count; i++)
                {
                    if (HandleInput.mRect.Intersects(rects[i]) && !HandleInput.leftclicked && HandleInput.ClickedOnce(0))
                    {
                        // Claims the click so a block under the cursor does not react to the same
                        // press.
                        HandleInput.leftclicked = true;
                        Level.players.Add(new Player(Level.startpos, Level.startdir, spawns[i]));
                        spawns.RemoveAt(i);
                        // Rebuilding after RemoveAt keeps rects in step with the shortened spawns
                        // list.
                        Build();
                        Level.paused = false;
                        // A spawn from the bar always leaves playback moving forward, at least at
                        // speed 1.
                        if (Level.speed < 1)
                        {
                            Level.speed = 1;
                        }
                    }

                    else if (HandleInput.mRect.Intersects(rects[i]) && !HandleInput.rightclicked && HandleInput.ClickedOnce(1) && Level.edit)
                    {
                        HandleInput.rightclicked = true;
                        spawns.RemoveAt(i);
                        Build();
                    }
                }
            }
        }
        public static void Draw()
        {
            if (!Level.edit)
            {
                Game.spriteBatch.Draw(GUI.btm_bg, new Rectangle(0, 660 + yoffset, 1280, 60), null, Color.White);

                Texture2D tmp = normal;

                for (int i = 0; i < rects.Count; i++)
                {
                    if (rects[i].Intersects(HandleInput.mRect))
                    {
                        Game.spriteBatch.Draw(GUI.top_selected_hover, rects[i], Color.White);
                    }
                    else
                    {
                        Game.spriteBatch.Draw(GUI.top_selected, rects[i], Color.White);
                    }

                    Color clr;
                    // Timed spawns are tinted yellow, contact spawns red, and all others white.
                    if (spawns[i] == "timed")
                    {
                        clr = Level.GetColor("yellow");
                    }
                    else if (spawns[i] == "contact")
                    {
                        clr = Level.GetColor("red");
                    }
                    else
                    {
                        clr = Color.White;
                    }
                    // tmp starts as the normal icon and only "normal" sets it, so every type shows
                    // that icon and differs only by tint.
                    switch (spawns[i])
                    {
                        case "normal":
                            tmp = normal;
                            break;

                    }
                    // Icon inset 10 px right and 7 px down inside its button.
                    Game.spriteBatch.Draw(tmp, new Vector2(rects[i].X + 10, rects[i].Y + 7), clr);

                }
            }
        }
    }
}
