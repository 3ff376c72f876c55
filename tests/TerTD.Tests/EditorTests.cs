/*
 * Runs the map editor and a glass scenario through the GameHost helpers that the tests call: Run,
 * Open, Press, Click, Mouse, Frames, Until and Spawn. One test places a block from the toolbar,
 * drags it onto the grid, and then deletes a background block with a right click. One test saves a
 * level and loads it back, comparing a text description of it taken before and after. One test
 * lets a figure walk onto glass, then checks which glass it keeps and what its glass change builds
 * there.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TerTD.Blocks;
using TerTD.UI;
using Xunit;
using static TerTD.Tests.GameHost;

namespace TerTD.Tests
{
    public class EditorTests
    {
        [Fact]
        public void TheToolbarPlacesABlockThatFollowsTheMouseAndSnapsToTheGrid()
        {
            Run(() =>
            {
                Open(1);
                Press(Keys.Y);
                int count = Level.blocks.Count;
                // The jumper's icon, ninth on the toolbar.
                Click(300 + 8 * 40 + 16, 644);
                Mouse(500, 300, true);
                // A single frame with the button held is enough for the new block to appear at
                // index count, right after the blocks the level already had.
                Frames(1);
                Assert.Equal(count + 1, Level.blocks.Count);
                Block placed = Level.blocks[count];
                Assert.IsType<Jumper>(placed);
                Mouse(517, 305, true);
                Frames(2);
                Mouse(517, 305, false);
                Frames(2);
                // The test expects the nearest multiple of 32 pixels to the mouse: 517 / 32 ≈ 16.2
                // gives 512, and 305 / 32 ≈ 9.5 gives 320.
                Assert.Equal(512.0, placed.b.Position.X * 100.0, 2);
                Assert.Equal(320.0, placed.b.Position.Y * 100.0, 2);

                // A right click on an empty spot is expected to drop the current tool, which
                // leaves buildid at -1.
                Click(900, 100, right: true);
                Assert.Equal(-1, Editor.buildid);

                // A background block is drawn 16 pixels up and left of its position, and is deleted there.
                BGBlock bg = new BGBlock(608, 288, 3, 2);
                Level.bgblocks.Add(bg);
                // This click is expected to leave the block in place, while the next one, 6 pixels
                // inside the drawn corner at (592, 272), removes it.
                Click(700, 345, right: true);
                Assert.Contains(bg, Level.bgblocks);
                Click(598, 278, right: true);
                Assert.DoesNotContain(bg, Level.bgblocks);
                Press(Keys.Y);
            });
        }

        /// <summary>
        /// Each element becomes one line of text, so a single string comparison covers every
        /// element. Blocks and background blocks are listed in list order, so a load that reorders
        /// them also fails.
        /// </summary>
        private static string Describe()
        {
            List<string> lines = new List<string>();
            lines.Add("arrow " + Level.arrow.startpos + " " + Level.arrow.rota);
            lines.AddRange(SpawnBar.spawns.Select(s => "spawn " + s));
            lines.AddRange(Level.changes.Select(s => "change " + s));
            lines.AddRange(Level.glaschanges.Select(s => "glaschange " + s));
            foreach (Block b in Level.blocks)
            {
                string line = b.GetType().Name + " " + b.b.UserData + " " + b.b.Position + " " + b.doorcolor;
                if (b is LeverBlock)
                    line += " lever " + ((LeverBlock)b).targetclr;
                if (b is SpeedBlock)
                    line += " reversed " + ((SpeedBlock)b).reversed;
                lines.Add(line);
            }
            lines.AddRange(Level.bgblocks.Select(b => "bgblock " + b.pos + " " + b.size));
            return string.Join("\n", lines);
        }

        [Fact]
        public void SaveThenLoadGivesBackEveryElement()
        {
            Run(() =>
            {
                Open(7);
                // The blocks sit 0.32 units, or 32 pixels, apart on one row, one of each kind that
                // Describe knows.
                Level.blocks.Add(new Block(new Vector2(3.2f, 1.28f), "red"));
                Level.blocks.Add(new LeverBlock(new Vector2(3.52f, 1.28f), "red"));
                Level.blocks.Add(new GlasBlock(new Vector2(3.84f, 1.28f)));
                Level.blocks.Add(new GravityBlock(new Vector2(4.16f, 1.28f)));
                Level.blocks.Add(new Jumper(new Vector2(4.48f, 1.28f)));
                Level.blocks.Add(new SpeedBlock(new Vector2(4.8f, 1.28f), true));
                Level.blocks.Add(new GoalBlock(new Vector2(5.12f, 1.28f)));
                Level.glaschanges.Add("block");
                string saved = Describe();

                Level.name = "TestRoundTrip";
                Editor.Save();
                Editor.Load("TestRoundTrip");
                Assert.Equal(saved, Describe());
            });
        }

        [Fact]
        public void AFigureOnGlassKeepsTheNearerGlassAndBuildsItsGlassChangeThere()
        {
            Run(() =>
            {
                Open(5);
                GlasBlock[] glass = Level.blocks.OfType<GlasBlock>().ToArray();
                Assert.Equal(2, glass.Length);
                Player p = Spawn();
                // At speed 2, Level.Update runs two physics steps per frame.
                Level.speed = 2;
                Until(() => p.b.Position.X > 4.66f, 900, "figure on the second glass");
                Press(Keys.Space);
                // The figure must keep the glass nearest to it, not simply the last glass it
                // touched.
                GlasBlock nearer = glass.OrderBy(g => Vector2.Distance(g.b.Position, p.b.Position)).First();
                Assert.Same(nearer, p.closestBlock);

                // Building the first change must put a jumper where the kept glass stands and must
                // turn that glass inactive.
                Block built = LevelTests.BuildFirstChange(p);
                Assert.IsType<Jumper>(built);
                Assert.Equal(Level.glaschanges[0], "jumper");
                Assert.Equal(nearer.b.Position, built.b.Position);
                Assert.False(nearer.active);
            });
        }
    }
}
