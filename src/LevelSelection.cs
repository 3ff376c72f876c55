/*
 * Builds and runs the level-select screen: a background, drifting clouds, fading light rays,
 * floating island platforms and one icon per level. Build fills the static lists for the current
 * worldid. Update advances icons, clouds and rays, but only while the game state is LevelSelect.
 * Draw renders everything in one Immediate sprite batch, and Open switches the game to this screen
 * and resets the camera.
 */
namespace TerTD
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    using TerTD.Blocks;
    using TerTD.Objects;

    public static class LevelSelection
    {
        /// <summary>
        /// Build only ever appends to this list and to levelnames; neither is cleared.
        /// </summary>
        private static List<LevelIcon> levelicons = new List<LevelIcon>();
        public static List<BlockImage> blocks = new List<BlockImage>();
        public static List<BGBlock> bgblocks = new List<BGBlock>();
        public static List<CloudImage> clouds = new List<CloudImage>();
        public static List<LightRay> rays = new List<LightRay>();
        public static int worldid = 1;
        public static List<string> levelnames = new List<string>();
        public static Texture2D bg;

        public static void Initialize()
        {
            Build();
        }

        public static void Open()
        {
            Game.colors = 1f;
            Game.gamestate = GameState.LevelSelect;
            Game.camera.Reset();
        }

        public static void Build()
        {
            // Each block gets its virtual Dispose called before removal; the other lists are
            // simply cleared.
            while (blocks.Count > 0)
            {
                BlockImage first = blocks[0];
                first.Dispose();
                blocks.Remove(first);
            }
            clouds.Clear();
            rays.Clear();
            bgblocks.Clear();

            if (worldid == 1)
            {
                bg = Game.content.Load<Texture2D>("sprites/level/bg_all");
                // Nine names are added, but only the first eight are used, one per icon.
                levelnames.Add("Hello World");
                levelnames.Add("Fall and..");
                levelnames.Add("... Rise");
                levelnames.Add("Leap of Faith");
                levelnames.Add("Not Much Yet");
                levelnames.Add("Not Much Yet");
                levelnames.Add("Not Much Yet");
                levelnames.Add("Not Much Yet");
                levelnames.Add("Not Much Yet");
                for (int i = 1; i <= 8; i++)
                {
                    // Icons form 4 columns by 2 rows, 320 px apart across and 160 px apart down.
                    // Level 1 lands at (116,165), level 4 at (1076,165) and level 5 at (116,325).
                    levelicons.Add(new LevelIcon("Level" + i, new Vector2(116 + ((i - 1) % 4) * 320, 165 + 160 * ((i - 1) / 4)), levelnames[i - 1], i));
                }
                for (int k = 0; k < 12; k++)
                {
                    // Clouds start spread over x from -300 to 1380 and y from 0 to 720, rather
                    // than all at the right edge.
                    clouds.Add(new CloudImage(new Vector2((float)Level.r.NextDouble() * 1680 - 300, (float)Level.r.NextDouble() * 720)));
                }
                for (int i = 0; i < 15; i++)
                {
                    // A random starting alpha staggers the rays so they do not all fade in
                    // together.
                    rays.Add(new LightRay((float)Level.r.NextDouble()));
                }
            	for (int j = 0; j < 3; j++)
	            {
                    for (int i = 0; i < 4; i++)
                    {
                        // Each island is four blocks placed 0.32 apart, which is 32 px. For i = 0,
                        // j = 0 they land at x 128 to 224, y 256; islands are 320 px apart across
                        // and 160 px apart down.
                        blocks.Add(new BlockImage(new Vector2(0.96f + (i * 10 * 0.32f) + 0.32f, 2.56f  + (j * 5 * 0.32f))));
                        blocks.Add(new BlockImage(new Vector2(0.96f + (i * 10 * 0.32f) + 0.32f * 2, 2.56f + (j * 5 * 0.32f))));
                        blocks.Add(new BlockImage(new Vector2(0.96f + (i * 10 * 0.32f) + 0.32f * 3, 2.56f + (j * 5 * 0.32f))));
                        blocks.Add(new BlockImage(new Vector2(0.96f + (i * 10 * 0.32f) + 0.32f * 4, 2.56f + (j * 5 * 0.32f))));
                        // The 2 by 4 background patch hangs below the middle two blocks of each
                        // island. For i = 0, j = 0 its tiles sit at x 160 and 192, starting at y
                        // 288.
                        bgblocks.Add(new BGBlock(160 +  i * 10 * 32, 288  + j * 5 * 32, 2, 4));
                    }
                }     
            }
        }

        public static void Update()
        {
            if (Game.gamestate == GameState.LevelSelect)
            {
                for (int i = 0; i < levelicons.Count; i++)
                {
                    levelicons[i].Update();
                }
                for (int i = 0; i < clouds.Count; i++)
                {
                    clouds[i].Update();
                }
                for (int i = 0; i < rays.Count; i++)
                {
                    rays[i].Update();
                }
            }
        }

        public static void Draw()
        {
            // Immediate mode draws in call order and ignores layer depth, so the order of the
            // loops below decides what appears in front.
            Game.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            Game.spriteBatch.Draw(bg, new Vector2(0, 0), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            Game.DrawDouble(GUI.fonthuge, "World 1 - Sky Islands", new Vector2(400, 10), Color.White);
            for (int i = 0; i < clouds.Count; i++)
            {
                clouds[i].Draw();
            }
            for (int i = 0; i < bgblocks.Count; i++)
            {
                bgblocks[i].DrawImage();
            }
            for (int i = 0; i < blocks.Count; i++)
            {
                blocks[i].Draw();
            }
            for (int i = 0; i < rays.Count; i++)
            {
                rays[i].Draw();
            }
            for (int i = 0; i < levelicons.Count; i++)
            {
                levelicons[i].Draw();
            }
            Game.spriteBatch.End();
        }
    }
}
