/*
 * Drives levels by keyboard and mouse as a player would: pausing, playing, speeding up and
 * rewinding with Space, D, W, A and S; winning Level1; rewinding a figure and a block built from
 * it; the "timed" and "contact" figure types; and Level1's tip buttons. BuildFirstChange is the
 * shared step for the tests that turn a figure into a block. It pauses the level, selects the
 * figure, clicks the ring, and returns the one block appended to Level.blocks.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TerTD.Blocks;
using TerTD.UI;
using Xunit;
using static TerTD.Tests.GameHost;

namespace TerTD.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Pauses the level, clicks the figure and then the first change of its ring.
        /// </summary>
        public static Block BuildFirstChange(Player p)
        {
            // Space toggles pause, so it is pressed only when the level is playing; pressing it on
            // a paused level would resume play.
            if (!Level.isPaused())
                Press(Keys.Space);
            Vector2 at = Pixels(p);
            Click(at);
            Assert.Same(p, ChangeMenu.selected);
            // The ring's first change stands 100 pixels above the figure, less (30, 35).
            Vector2 ring = Vector2.Clamp(at - new Vector2(30, 35), new Vector2(150, 150), new Vector2(1130, 570));
            int count = Level.blocks.Count;
            Click((int)ring.X + 32, (int)ring.Y - 100 + 32);
            // The new block is appended, so it sits at the old count's index.
            Assert.Equal(count + 1, Level.blocks.Count);
            Assert.Null(ChangeMenu.selected);
            return Level.blocks[count];
        }

        [Fact]
        public void SpaceAndTheTimeKeysPausePlayAndRewind()
        {
            Run(() =>
            {
                Open(1);
                Assert.True(Level.isPaused());
                Spawn();
                Frames(1);
                Assert.True(Level.isPlaying());

                Press(Keys.Space);
                Assert.True(Level.isPaused());
                Assert.Equal(0, Level.speed);
                Press(Keys.Space);
                Assert.True(Level.isPlaying());
                Assert.Equal(1, Level.speed);

                // The button at the speed shown pauses, holding D plays after a pause, and W speeds it up.
                Click(1200, 100);
                Assert.True(Level.isPaused());
                // Each key change gets its own frame, so W goes down and up between D frames; the
                // level ends up playing at speed 2.
                Hold(Keys.D);
                Frames(1);
                Hold(Keys.D, Keys.W);
                Frames(1);
                Hold(Keys.D);
                Frames(1);
                Assert.Equal(2, Level.speed);
                Assert.True(Level.isPlaying());
                double played = Level.leveltime;
                Frames(3);
                Assert.True(Level.leveltime > played);

                // With every key released, the level is paused again within two frames.
                Hold();
                Frames(2);
                Assert.True(Level.isPaused());

                // A alone rewinds at speed -1, and leveltime runs backwards.
                Hold(Keys.A);
                Frames(2);
                Assert.Equal(-1, Level.speed);
                Assert.Equal(PlayType.Rewind, Level.status);
                double rewound = Level.leveltime;
                Frames(3);
                Assert.True(Level.leveltime < rewound);
                Hold();
                Frames(1);
            });
        }

        [Fact]
        public void AFigureInLevel1ReachesTheGoalAndLevel2Loads()
        {
            Run(() =>
            {
                Open(1);
                Spawn();
                // Setting the speed directly shortens the wait; 900 frames is the upper bound.
                Level.speed = 3;
                Until(() => Level.levelid == 2, 900, "Level2 loaded");
                Assert.Equal("Level2", Level.name);
                Assert.Empty(Level.players);
                Assert.Contains(Level.blocks, b => b is LeverBlock);
            });
        }

        [Fact]
        public void RewindingToTheStartUndoesFigureBuiltBlockAndGravity()
        {
            Run(() =>
            {
                Open(4);
                Player p = Spawn();
                // Level4's spawn bar holds only this figure; after the rewind, "normal" is back in
                // its first slot.
                Assert.Empty(SpawnBar.spawns);
                Level.speed = 2;
                // Builds only after gravity has flipped and ten more frames have passed, so the
                // block is made under flipped gravity.
                Until(() => Game.world.Gravity.Y < 0, 900, "gravity flipped");
                Frames(10);

                Vector2 stood = p.b.Position;
                Block built = BuildFirstChange(p);
                Assert.True(built.built);
                Assert.False(p.active);
                // The built block takes the figure's place, and the figure goes inactive.
                Assert.Equal(stood, built.b.Position);

                // While rewinding, pressing S once between A frames makes the rewind faster, to
                // speed -2, like W does for play.
                Hold(Keys.A);
                Frames(1);
                Hold(Keys.A, Keys.S);
                Frames(1);
                Hold(Keys.A);
                Assert.Equal(-2, Level.speed);
                Until(() => !Level.players.Contains(p), 1200, "figure back in the spawn bar");
                Hold();
                Frames(1);

                Assert.Equal("normal", SpawnBar.spawns[0]);
                Assert.DoesNotContain(built, Level.blocks);
                // Rewinding to the start also restores the world's downward gravity.
                Assert.True(Game.world.Gravity.Y > 0);
            });
        }

        [Fact]
        public void ATimedFigureComesBackAfterThreeSecondsOfLevelTime()
        {
            Run(() =>
            {
                Open(6);
                Player p = Spawn();
                Assert.Equal("timed", p.type);
                Level.speed = 2;
                // Waits for the figure's first collision before building from it.
                Until(() => p.firstColl, 600, "figure walking");

                Block morph = BuildFirstChange(p);
                Assert.False(p.active);
                Assert.Same(morph, p.morph);
                double built = Level.leveltime;

                // BuildFirstChange left the level paused, so Space resumes it.
                Press(Keys.Space);
                Level.speed = 3;
                Until(() => p.active, 600, "figure back");
                // The figure comes back at least 3000 units of leveltime after the block was
                // built, the test's three seconds, and its block is then inactive.
                Assert.True(Level.leveltime >= built + 3000);
                Assert.False(morph.active);
            });
        }

        [Fact]
        public void AContactFiguresBlockGoesAfterMaxContacts()
        {
            Run(() =>
            {
                Open(7);
                Player contact = Spawn();
                Assert.Equal("contact", contact.type);
                Level.speed = 2;
                // World units are 100 pixels each, so the figure has walked past x = 320 pixels
                // before the jumper is built.
                Until(() => contact.b.Position.X > 3.2f, 600, "figure walking");
                Block jumper = BuildFirstChange(contact);
                Assert.IsType<Jumper>(jumper);

                // The next figure runs into it and back from the wall until it is gone.
                Press(Keys.Space);
                Spawn();
                Level.speed = 3;
                Until(() => !jumper.active, 1800, "block gone");
                Assert.True(contact.contacts >= Level.maxContacts);
            });
        }

        [Fact]
        public void Level1ShowsItsTipWhoseButtonsCloseItAndToggleTips()
        {
            Run(() =>
            {
                Open(1);
                Assert.Single(GUI.tips);
                // The close button lies at (292, -19) from the tip's position (465, 260).
                Click(465 + 292 + 20, 250);
                Assert.Empty(GUI.tips);

                Open(1);
                // The tip's other button, at x = 497, turns tips off, so reopening Level1 shows
                // none.
                Click(465 + 12 + 20, 250);
                Assert.False(Game.showTips);
                Open(1);
                Assert.Empty(GUI.tips);
                Game.showTips = true;
            });
        }
    }
}
